namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
  using System;
  using System.ComponentModel;
  using System.Data;
  using System.Linq;
  using System.Drawing.Design;

  using ElteLix.Administrator.Security;
  using ElteLix.Administrator.ContextViews.UITypeEditors;
  using ElteLix.Administrator.ContextViews.TypeConverters;
  using ElteLix.Administrator.ContextViews.DiscountRates;

  /// <summary>
  /// The properties of a Unit's Profile
  /// </summary>
  [ResourceDefinition(ReferenceType = "[Import-Export] Profiles")]
  public partial class ProfileDetail : DataObject
  {
    private string categoryName;

    private Unit                        unit;

    /// <summary>Name of the file to export to.</summary>
    private string                      filename;

    /// <summary>Format of the export file.</summary>
    private FileFormat                  fileFormat;

    /// <summary>Pre-Configured Discounted rates</summary>
    private ElteLix.Administrator.ContextViews.DiscountRates.DiscountRate defaultRate;

    /// <summary>End-Of-Line characters to use</summary>
    private EndOfLine                   eolCharacters;

    /// <summary>Delimiter character to use</summary>
    private Delimiter                   fieldDelimiter;

    /// <summary>Text qualifier character to use</summary>
    private TextQualifier               textQualifier;

    /// <summary>Fields to include in output</summary>
    private Fields                      fieldNames;

    /// <summary>true if the export file should be appended to (not over-written)</summary>
    private bool                        appendToFile;

    /// <summary>true if the export is enabled.</summary>
    private bool                        isActive;

    /// <summary>
    /// If the connection is successful this is the profile interface
    /// </summary>
    private IUnitProfile                profile;


    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="unit">The unit for this detail</param>
    public ProfileDetail(Unit unit)
    {
      System.Diagnostics.Debug.Assert(unit != null);
      this.unit = unit;
      this.DiscountRateRepoSetup();
    }
    #endregion


    #region Public Methods

    /// <summary>
    /// Copy common profile settings from the general profile
    /// </summary>
    /// <param name="generalProfile">profile to get the settings from</param>
    public void CopyCommonSettingsFrom(ProfileDetail generalProfile)
    {
      this.CopyCommonSettingsFromImpl(generalProfile);
    }

    public override void Populate(DataRow dataRow)
    {
      this.PopulateImpl(dataRow);
    }
    #endregion


    #region Public properties

    [PropertySortOrder(0), TypeConverter(typeof(NullListBoxItemTypeConverter<ElteLix.Administrator.ContextViews.DiscountRates.DiscountRate>)), Editor(typeof(NullListBoxEditor<ElteLix.Administrator.ContextViews.DiscountRates.DiscountRate>), typeof(UITypeEditor))]
    public ElteLix.Administrator.ContextViews.DiscountRates.DiscountRate DefaultRate
    {
      get { return this.DefaultRateGet(); }
      set { this.DefaultRateSet(value); }
    }

    [PropertySortOrder(1), FilenameSelector(CheckFileExists = false, Filter = "Text files (*.txt)|*.txt|Comma Delimited File(*.CSV)|*.CSV|All files (*.*)|*.*"), Editor(typeof(FilenameEditor), typeof(UITypeEditor))]
    public string FileName
    {
      get { return this.FileNameGet(); }
      set { this.FileNameSet(value); }
    }

    [PropertySortOrder(2), DefaultValue(EndOfLine.CRLF_Dos), TypeConverter(typeof(EnumDescriptionConverter)), Editor(typeof(EnumListBoxEditor<EndOfLine>), typeof(UITypeEditor))]
    public EndOfLine EolCharacters
    {
      get { return this.EolCharactersGet(); }
      set { this.EolCharactersSet(value); }
    }

    [PropertySortOrder(3), DefaultValue(FileFormat.Delimited), TypeConverter(typeof(EnumDescriptionConverter)), Editor(typeof(EnumListBoxEditor<FileFormat>), typeof(UITypeEditor))]
    public FileFormat FileFormat
    {
      get { return this.FileFormatGet(); }
      set { this.FileFormatSet(value); }
    }

    [PropertySortOrder(4), DefaultValue(Delimiter.TAB), TypeConverter(typeof(EnumDescriptionConverter)), Editor(typeof(EnumListBoxEditor<Delimiter>), typeof(UITypeEditor))]
    public Delimiter FieldDelimiter
    {
      get { return this.FieldDelimiterGet(); }
      set { this.FieldDelimiterSet(value); }
    }

    [PropertySortOrder(5), DefaultValue(TextQualifier.Quote), TypeConverter(typeof(EnumDescriptionConverter)), Editor(typeof(EnumListBoxEditor<TextQualifier>), typeof(UITypeEditor))]
    public TextQualifier TextQualifier
    {
      get { return this.TextQualifierGet(); }
      set { this.TextQualifierSet(value); }
    }

    [PropertySortOrder(6), Editor(typeof(FieldEditor), typeof(UITypeEditor))]
    public Fields FieldNames
    {
      get { return this.FieldNamesGet(); }
      set { this.FieldNamesSet(value); }
    }

    [PropertySortOrder(7), DefaultValue(false), TypeConverter(typeof(YesNoTypeConverter)), Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
    public bool AppendToFile
    {
      get { return this.AppendToFileGet(); }
      set { this.AppendToFileSet(value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="ProfileDetail"/> is active.
    /// </summary>
    /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool IsActive
    {
      get { return this.IsActiveGet(); }
      set { this.IsActiveSet(value); }
    }

    /// <summary>
    /// Gets or sets the IProfile.
    /// Profile interface for later use
    /// </summary>
    /// <value>The profile.</value>
    [Browsable(false)]
    public IUnitProfile IProfile
    {
      get { return this.IProfileGet(); }
      private set { this.IProfileSet(value); }
    }

    #endregion


    #region Public Methods

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      return this.ToStringGet();
    }

    public string GetIniString()
    {
        return this.GetIniStringGet();
    }
    /// <summary>
    /// Updates the property visibilities.
    /// </summary>
    public void UpdatePropertyVisibilities()
    {
      this.UpdatePropertyVisibilitiesImpl();
    }
    #endregion


    #region Private Methods

    /// <summary>
    /// Parses a configuration file
    /// </summary>
    /// <param name="isCategory">Are we looking for category or profile</param>
    /// <param name="sectionName">Name of section to parse</param>
    private void ParseFileTarget(bool isCategory, string sectionName)
    {
      this.ParseFileTargetImpl(isCategory, sectionName);
    }

    
    #endregion


    #region Compare Methods
    /// <summary>
    /// Returns a value indicating whether the user has permission for the 
    /// specified privilege
    /// </summary>
    /// <returns>
    /// <b>True</b> if the user has permission, <b>false</b> if not or if the 
    /// privilege is not valid.
    /// </returns>
    public override bool HasPermission(string privilege)
    {
      return this.HasPermissionImpl(privilege);
    }

    /// <summary>
    /// Returns the ResourceObject representing this object within the SecureRelease
    /// domain.
    /// </summary>
    /// <returns>A ResourceObject which abstractly represents this object in
    /// the context of Administrator's privilege management infrastructure</returns>
    public override ResourceObject GetResourceObject()
    {
      return this.GetResourceObjectImpl();
    }
    #endregion

  }
}
