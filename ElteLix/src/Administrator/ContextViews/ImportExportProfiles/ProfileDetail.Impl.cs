/*
 * The bodies of ProfileDetail's members: the file settings of a unit's (or one category's) import/export
 * profile, read from the profile row or from the unit's configuration section, copied from the general
 * detail, and written out as lines of the unit's INI text for the import/export tool (a unit's general detail under
 * the unit's section, a category's under the category's), with the source the import's records come from.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    using System;
    using System.Data;
    using ElteLix.Administrator.Security;
    using System.Text;

    public partial class ProfileDetail
    {
        /// <summary>The detail whose field list is the plain one (no per-category columns).</summary>
        public static readonly ProfileDetail Simple = new ProfileDetail(Unit.None);

        /// <summary>Whether an import overwrites the attributes of the records it finds (general detail).</summary>
        [System.ComponentModel.Browsable(false)]
        public bool OverwriteAttributes { get; set; }

        /// <summary>The library the import/export tool exchanges the records with (general detail).</summary>
        [System.ComponentModel.Browsable(false)]
        public string ExportImportLibrary { get; set; }

        /// <summary>The apportionment table the import spreads the charges by (0: none; general detail).</summary>
        [System.ComponentModel.Browsable(false)]
        public int? ApportionmentTable { get; set; } = 0;

        /// <summary>Where the import's records come from: 0 the detail's file, 1 the local dump, 2 the dump of the host below.</summary>
        [System.ComponentModel.Browsable(false)]
        public int RegistrySource { get; set; }

        [System.ComponentModel.Browsable(false)]
        public string RegistrySourceHost { get; set; }

        public ProfileDetail(IUnitProfile profile, string categoryName)
            : this(profile == null ? Unit.None : profile.Unit)
        {
            this.profile = profile;
            this.categoryName = categoryName;
            if (profile != null && profile.IniParser != null)
                this.ParseFileTarget(!string.IsNullOrEmpty(categoryName), string.IsNullOrEmpty(categoryName) ? this.unit.ToString() : categoryName);
        }

        public ProfileDetail(DataRow dataRow, Unit unit)
            : this(unit)
        {
            this.Populate(dataRow);
        }

        /// <summary>The starting values: no default rate, and the defaults the properties declare.</summary>
        private void DiscountRateRepoSetup()
        {
            this.defaultRate = null;
            this.eolCharacters = EndOfLine.CRLF_Dos;
            this.fileFormat = FileFormat.Delimited;
            this.fieldDelimiter = Delimiter.TAB;
            this.textQualifier = TextQualifier.Quote;
        }

        private void CopyCommonSettingsFromImpl(ProfileDetail generalProfile)
        {
            this.defaultRate = generalProfile.defaultRate;
            this.eolCharacters = generalProfile.eolCharacters;
            this.fileFormat = generalProfile.fileFormat;
            this.fieldDelimiter = generalProfile.fieldDelimiter;
            this.textQualifier = generalProfile.textQualifier;
            this.appendToFile = generalProfile.appendToFile;
        }

        private void PopulateImpl(DataRow dataRow)
        {
            if (dataRow == null)
                return;
            DataColumnCollection columns = dataRow.Table.Columns;
            if (columns.Contains("FileName") && !(dataRow["FileName"] is DBNull))
                this.filename = dataRow["FileName"].ToString();
            if (columns.Contains("AppendToFile") && !(dataRow["AppendToFile"] is DBNull))
                this.appendToFile = Convert.ToBoolean(dataRow["AppendToFile"]);
            if (columns.Contains("IsActive") && !(dataRow["IsActive"] is DBNull))
                this.isActive = Convert.ToBoolean(dataRow["IsActive"]);
            if (columns.Contains("OverwriteAttributes") && !(dataRow["OverwriteAttributes"] is DBNull))
                this.OverwriteAttributes = Convert.ToBoolean(dataRow["OverwriteAttributes"]);
            if (columns.Contains("ExportImportLibrary") && !(dataRow["ExportImportLibrary"] is DBNull))
                this.ExportImportLibrary = dataRow["ExportImportLibrary"].ToString();
        }

        private ElteLix.Administrator.ContextViews.DiscountRates.DiscountRate DefaultRateGet() { return this.defaultRate; }
        private void DefaultRateSet(ElteLix.Administrator.ContextViews.DiscountRates.DiscountRate value) { this.defaultRate = value; }
        private string FileNameGet() { return this.filename; }
        private void FileNameSet(string value) { this.filename = value; }
        private EndOfLine EolCharactersGet() { return this.eolCharacters; }
        private void EolCharactersSet(EndOfLine value) { this.eolCharacters = value; }
        private FileFormat FileFormatGet() { return this.fileFormat; }
        private void FileFormatSet(FileFormat value) { this.fileFormat = value; this.UpdatePropertyVisibilities(); }
        private Delimiter FieldDelimiterGet() { return this.fieldDelimiter; }
        private void FieldDelimiterSet(Delimiter value) { this.fieldDelimiter = value; }
        private TextQualifier TextQualifierGet() { return this.textQualifier; }
        private void TextQualifierSet(TextQualifier value) { this.textQualifier = value; }
        // A detail of no unit's profile (the import profile's general template) has no field names.
        private Fields FieldNamesGet() { return this.fieldNames ?? (this.profile == null ? null : this.fieldNames = new Fields(this, this.profile)); }
        private void FieldNamesSet(Fields value) { this.fieldNames = value; }
        private bool AppendToFileGet() { return this.appendToFile; }
        private void AppendToFileSet(bool value) { this.appendToFile = value; }
        private bool IsActiveGet() { return this.isActive; }
        private void IsActiveSet(bool value) { this.isActive = value; }
        private IUnitProfile IProfileGet() { return this.profile; }
        private void IProfileSet(IUnitProfile value) { this.profile = value; }

        private string ToStringGet()
        {
            return this.filename ?? string.Empty;
        }

        /// <summary>The detail's settings as INI lines, under the category's section when it is one category's.</summary>
        private string GetIniStringGet()
        {
            StringBuilder builder = new StringBuilder();
            if (!string.IsNullOrEmpty(this.categoryName))
                builder.AppendFormat("[{0}]{1}", this.categoryName, Environment.NewLine);
            else if (this.profile != null)
                builder.AppendFormat("[{0}]{1}", this.unit, Environment.NewLine);
            builder.AppendFormat("IsActive={0}{1}", this.isActive, Environment.NewLine);
            builder.AppendFormat("FileName={0}{1}", this.filename, Environment.NewLine);
            builder.AppendFormat("FileFormat={0}{1}", this.fileFormat, Environment.NewLine);
            builder.AppendFormat("EolCharacters={0}{1}", this.eolCharacters, Environment.NewLine);
            builder.AppendFormat("FieldDelimiter={0}{1}", this.fieldDelimiter, Environment.NewLine);
            builder.AppendFormat("TextQualifier={0}{1}", this.textQualifier, Environment.NewLine);
            builder.AppendFormat("AppendToFile={0}{1}", this.appendToFile, Environment.NewLine);
            builder.AppendFormat("RegistrySource={0}{1}", this.RegistrySource, Environment.NewLine);
            builder.AppendFormat("RegistrySourceHost={0}{1}", this.RegistrySourceHost, Environment.NewLine);
            builder.AppendFormat("DefaultRate={0}{1}", this.defaultRate == null ? null : this.defaultRate.Name, Environment.NewLine);
            builder.AppendFormat("FieldNames={0}{1}", this.fieldNames == null ? null : string.Join(",", this.fieldNames.ConvertAll(f => f.Name)), Environment.NewLine);
            return builder.ToString();
        }

        /// <summary>The delimiter and the text qualifier apply to delimited files only.</summary>
        private void UpdatePropertyVisibilitiesImpl()
        {
            bool delimited = this.fileFormat == FileFormat.Delimited;
            this.GetBehaviour("FieldDelimiter").IsHidden = !delimited;
            this.GetBehaviour("TextQualifier").IsHidden = !delimited;
        }

        /// <summary>Takes the settings from the unit's configuration section (or the category's).</summary>
        private void ParseFileTargetImpl(bool isCategory, string sectionName)
        {
            IniParser parser = this.profile.IniParser;
            string section = "[" + sectionName + "]";
            this.filename = parser.GetString(section, "FileName") ?? this.filename;
            this.appendToFile = parser.GetBool(section, "AppendToFile") ?? this.appendToFile;
            this.isActive = parser.GetBool(section, "IsActive") ?? (this.isActive || !isCategory);
            this.RegistrySource = parser.GetInteger(section, "RegistrySource") ?? this.RegistrySource;
            this.RegistrySourceHost = parser.GetString(section, "RegistrySourceHost") ?? this.RegistrySourceHost;
            EndOfLine eol;
            if (Enum.TryParse(parser.GetString(section, "EolCharacters"), out eol)) this.eolCharacters = eol;
            FileFormat format;
            if (Enum.TryParse(parser.GetString(section, "FileFormat"), out format)) this.fileFormat = format;
            Delimiter delimiter;
            if (Enum.TryParse(parser.GetString(section, "FieldDelimiter"), out delimiter)) this.fieldDelimiter = delimiter;
            TextQualifier qualifier;
            if (Enum.TryParse(parser.GetString(section, "TextQualifier"), out qualifier)) this.textQualifier = qualifier;
        }

        /// <summary>A detail is granted what the profile it belongs to is granted.</summary>
        private bool HasPermissionImpl(string privilege)
        {
            DataObject owner = this.profile as DataObject;
            return owner != null ? owner.HasPermission(privilege) : base.HasPermission(privilege);
        }

        private ResourceObject GetResourceObjectImpl()
        {
            DataObject owner = this.profile as DataObject;
            return owner != null ? owner.GetResourceObject() : base.GetResourceObject();
        }
    }
}
