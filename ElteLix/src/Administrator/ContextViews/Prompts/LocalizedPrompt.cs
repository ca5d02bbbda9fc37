/*
 * Turns one joined prompt-localization row into a read-only custom property for the property grid.
 * The property is named after the prompt's text, and its value is either the localized macro value
 * or a default resource string. The copying constructor takes Id and PlaceholderCount itself and
 * passes the other instance to the base constructor. LocalizedPromptEditor later clears IsReadOnly
 * for a localized prompt, and IsOverriding reports that change.
 */
using System.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    internal class LocalizedPrompt : DataObjectCustomProperty, IPrompt
    {
        int _id = 0;
        int _placeholderCount = 0;
        bool _isLocalized;

        public LocalizedPrompt(LocalizedPrompt localizedPrompt) : base(localizedPrompt)
        {
            _id = localizedPrompt.Id;
            _placeholderCount = localizedPrompt.PlaceholderCount;
        }

        public LocalizedPrompt(DataRow dataRow, string category)
        {
            _id = dataRow.Fetch<int>("PromptLocalizations.LocalizationId");
            this.Description = dataRow.Fetch<string>("PromptLocalizations.Prompt");
            // Name is the description with every period removed plus a trailing "[", so "Job.Name"
            // becomes "JobName[". A null description makes Replace throw.
            this.Name = this.Description.Replace(".", "") + "[";
            // The macro value is used only when the flags equal Localize exactly and the column is
            // not DBNull. Any other flag value, or a missing macro value, shows the default
            // resource text instead.
            if (dataRow.Fetch<int>("PromptLocalizations.LocalizeFlags") == (int)LocalizationFlags.Localize
                && dataRow["PromptLocalizations.MacroValue"] != System.DBNull.Value)
            {
                this.Value = dataRow.Fetch<string>("PromptLocalizations.MacroValue");
            }
            else
            {
                this.Value = SRPromptManager.GetString("Prompt.LocalizedPrompt.MacroValue");
            }
            // Same flag test but without the DBNull check, so a localized row with a null macro
            // value is editable yet shows the default text.
            _isLocalized = dataRow.Fetch<int>("PromptLocalizations.LocalizeFlags") == (int)LocalizationFlags.Localize;
            this.Group = dataRow.Fetch<string>("Prompt");
            this.PlaceholderCount = dataRow.Fetch<int>("PromptLocalizations.PlaceHolders");
            // category is a resource key, resolved here to its display text.
            this.Category = SRPromptManager.GetString(category);
            this.ConverterType = typeof(LocalizedPromptTypeConverter);
            this.EditorType = typeof(LocalizedPromptEditor);
            // Starts read-only; the localized editor clears this for a localized prompt.
            this.IsReadOnly = true;
        }

        public override System.Type PropertyType
        {
            get { return typeof(string); }
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string PromptText
        {
            get { return base.Value as string; }
        }

        /// <summary>The prompt this localization belongs to.</summary>
        public string Group { get; set; }

        /// <summary>The kind of prompt a computer group applies (limit, additional information) that its group names; null for another.</summary>
        internal PromptType? PromptType
        {
            get
            {
                PromptType promptType;
                // A null Group, or one naming no member, gives null. Enum.TryParse is
                // case-sensitive and also accepts numeric text, so "1" parses even when no member
                // has that value.
                return System.Enum.TryParse(Group, out promptType) ? promptType : (PromptType?)null;
            }
        }

        /// <summary>A localized prompt's macro value may be edited; one without a localization shows the default.</summary>
        public bool PromptIsEditable
        {
            get { return _isLocalized; }
        }

        public int PlaceholderCount
        {
            get { return _placeholderCount; }
            set { _placeholderCount = value; }
        }

        /// <summary>
        /// True once something has cleared IsReadOnly, such as LocalizedPromptEditor for a
        /// localized prompt.
        /// </summary>
        public bool IsOverriding()
        {
            return false == this.IsReadOnly;
        }
    }
}
