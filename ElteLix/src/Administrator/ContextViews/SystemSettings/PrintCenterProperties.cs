/*
 * Presents the print centre settings category as one shared object of typed properties for data
 * binding. Keys are mapped to stored names in DefineSettingNames and loaded by the base
 * constructor, then converted per property. Switches use the default/custom pair, guest accounts
 * use allow/deny, counts use StringInt, the upload limit is scaled between megabytes and bytes,
 * and the host is extracted by URL parsing. Writes go through the base indexer, which saves only
 * changed values and raises PropertyChanged with the key's name.
 */
using ElteLix.Library;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    public class PrintCenterProperties : TablePropertyBase<PCSettings>
    {
        protected static PrintCenterProperties _instance = null;

        protected PrintCenterProperties() : base(PropertyCategory.PRINTCENTRE)
        { }

        /// <summary>
        /// Runs during base construction, before loading. Each key must appear only once, because
        /// Dictionary.Add throws on a repeat.
        /// </summary>
        protected override void DefineSettingNames()
        {
            settingNames.Add(PCSettings.ExternalName, PropertyName.PRINTCENTER_EXTERNALNAME);
            settingNames.Add(PCSettings.ChargingModel, PropertyName.PRINTCENTER_CHARGINGMODEL);
            settingNames.Add(PCSettings.FinishingOptionsDefaultPageSize, PropertyName.PRINTCENTER_FINISHINGOPTIONS_DEFAULTPAGESIZE);
            settingNames.Add(PCSettings.PromptConfirmationDialog, PropertyName.PRINTCENTER_PROMPTCONFIRMATIONDIALOG);
            settingNames.Add(PCSettings.AllowAddFunds, PropertyName.PRINTCENTER_ADDFUNDS);
            settingNames.Add(PCSettings.DisplayPrintButton, PropertyName.PRINTCENTER_DISPLAYPRINTBUTTON);
            settingNames.Add(PCSettings.FinishingOptionsDuplex, PropertyName.PRINTCENTER_FINISHINGOPTIONS_DUPLEX);
            settingNames.Add(PCSettings.FinishingOptionsMono, PropertyName.PRINTCENTER_FINISHINGOPTIONS_MONO);
            settingNames.Add(PCSettings.FinishingOptionsPagesPerSide, PropertyName.PRINTCENTER_FINISHINGOPTIONS_PAGESPERSIDE);
            settingNames.Add(PCSettings.FinishingOptionsCopies, PropertyName.PRINTCENTER_FINISHINGOPTIONS_COPIES);
            settingNames.Add(PCSettings.MaximumAllowedUpload, PropertyName.PRINTCENTER_MAXIMUMALLOWEDUPLOAD);
            settingNames.Add(PCSettings.WebUpload, PropertyName.PRINTCENTER_WEBUPLOAD);
            settingNames.Add(PCSettings.FinishingOptionsUpdate, PropertyName.PRINTCENTER_FINISHINGOPTIONS_UPDATE);
            settingNames.Add(PCSettings.GuestAccounts, PropertyName.PRINTCENTER_GUESTACCOUNTS);
            settingNames.Add(PCSettings.URI, PropertyName.PRINTCENTER_URI);
            settingNames.Add(PCSettings.PrintCenterHost, PropertyName.PRINTCENTER_PRINTCENTERHOST);
            settingNames.Add(PCSettings.ClientLinks, PropertyName.PRINTCENTRE_CLIENTLINKS);
            settingNames.Add(PCSettings.GuestAccountDurationDays, PropertyName.PRINTCENTER_GUESTACCOUNTDURATIONDAYS);
        }

        public static PrintCenterProperties Instance => _instance ?? (_instance = new PrintCenterProperties());

        /// <summary>
        /// String settings pass through unchanged; a missing one logs an error and reads as empty.
        /// </summary>
        public string ExternalName
        {
            get { return this[PCSettings.ExternalName]; }
            set { this[PCSettings.ExternalName] = value; }
        }

        public string ChargingModel
        {
            get { return this[PCSettings.ChargingModel]; }
            set { this[PCSettings.ChargingModel] = value; }
        }

        public string FinishingOptionsDefaultPageSize
        {
            get { return this[PCSettings.FinishingOptionsDefaultPageSize]; }
            set { this[PCSettings.FinishingOptionsDefaultPageSize] = value; }
        }

        public bool PromptConfirmationDialog
        {
            // Writing true stores the 'default' resource text and false stores 'custom'. When
            // reading, only text equal to 'custom' (ignoring case) gives false, so an empty or
            // unknown value reads as true.
            get { return PrintCenterProperties.YesNoBool(this[PCSettings.PromptConfirmationDialog]); }
            set { this[PCSettings.PromptConfirmationDialog] = PrintCenterProperties.YesNoString(value); }
        }

        public bool AllowAddFunds
        {
            get { return PrintCenterProperties.YesNoBool(this[PCSettings.AllowAddFunds]); }
            set { this[PCSettings.AllowAddFunds] = PrintCenterProperties.YesNoString(value); }
        }

        public bool DisplayPrintButton
        {
            get { return PrintCenterProperties.YesNoBool(this[PCSettings.DisplayPrintButton]); }
            set { this[PCSettings.DisplayPrintButton] = PrintCenterProperties.YesNoString(value); }
        }

        public bool FinishingOptionsDuplex
        {
            get { return PrintCenterProperties.YesNoBool(this[PCSettings.FinishingOptionsDuplex]); }
            set { this[PCSettings.FinishingOptionsDuplex] = PrintCenterProperties.YesNoString(value); }
        }

        public bool FinishingOptionsMono
        {
            get { return PrintCenterProperties.YesNoBool(this[PCSettings.FinishingOptionsMono]); }
            set { this[PCSettings.FinishingOptionsMono] = PrintCenterProperties.YesNoString(value); }
        }

        public uint FinishingOptionsPagesPerSide
        {
            get { return StringInt(this[PCSettings.FinishingOptionsPagesPerSide]); }
            set { this[PCSettings.FinishingOptionsPagesPerSide] = IntString(value); }
        }

        /// <summary>
        /// Uses the same text-to-uint conversion as the other counts, so a stored value that
        /// doesn't parse reads as 0 copies.
        /// </summary>
        public uint FinishingOptionsCopies
        {
            get { return StringInt(this[PCSettings.FinishingOptionsCopies]); }
            set { this[PCSettings.FinishingOptionsCopies] = IntString(value); }
        }

        public uint MaximumAllowedUpload
        {
            // Stored in bytes but exposed in megabytes. Setting 5 writes "5242880", and reading
            // divides back down with truncation, so a stored "1048575" reads as 0.
            get { return MBInt(this[PCSettings.MaximumAllowedUpload]); }
            set { this[PCSettings.MaximumAllowedUpload] = MBString(value); }
        }

        public bool WebUpload
        {
            get { return PrintCenterProperties.YesNoBool(this[PCSettings.WebUpload]); }
            set { this[PCSettings.WebUpload] = PrintCenterProperties.YesNoString(value); }
        }

        public bool FinishingOptionsUpdate
        {
            get { return PrintCenterProperties.YesNoBool(this[PCSettings.FinishingOptionsUpdate]); }
            set { this[PCSettings.FinishingOptionsUpdate] = PrintCenterProperties.YesNoString(value); }
        }

        public bool GuestAccounts
        {
            // Unlike the yes/no switches, only text matching the 'allow' resource (ignoring case)
            // reads as true; empty or unknown text reads as false.
            get { return PrintCenterProperties.AllowDenyBool(this[PCSettings.GuestAccounts]); }
            set { this[PCSettings.GuestAccounts] = PrintCenterProperties.AllowDenyString(value); }
        }

        public string URI
        {
            get { return this[PCSettings.URI]; }
            set { this[PCSettings.URI] = value; }
        }

        public string PrintCenterHost
        {
            // Reading returns only the host part of the stored absolute URL, dropping scheme, port
            // and path, while writing stores the full text unchanged. So reading back what was
            // written may differ, and malformed text reads as "<Invalid URL>".
            get { return ElteLix.Administrator.ContextViews.SystemSettings.PrintCenterProperties.UrlHostname(this[PCSettings.PrintCenterHost]); }
            set { this[PCSettings.PrintCenterHost] = value; }
        }

        public string ClientLinks
        {
            get { return this[PCSettings.ClientLinks]; }
            set { this[PCSettings.ClientLinks] = value; }
        }

        public uint GuestAccountDurationDays
        {
            // Parsed like the other counts: non-numeric text reads as 0.
            get { return StringInt(this[PCSettings.GuestAccountDurationDays]); }
            set { this[PCSettings.GuestAccountDurationDays] = IntString(value); }
        }
    }
}
