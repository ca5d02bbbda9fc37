using System;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace ElteLix.Administrator
{
    /// <summary>
    /// Looks keys up in a ResourceManager; a key the resources do not hold stands for itself.
    /// </summary>
    internal static class ResourceLookup
    {
        public static string Get(ResourceManager manager, string key)
        {
            try {
                return manager.GetString(key, CultureInfo.CurrentUICulture) ?? key;
            } catch (MissingManifestResourceException) {
                return key;
            }
        }
    }

    /// <summary>
    /// The console's readable strings, with the string helpers its forms use.
    /// </summary>
    public static class Strings
    {
        public static readonly ResourceManager ResourceManager =
            new ResourceManager("ElteLix.Administrator.Strings", typeof(Strings).Assembly);

        public static CultureInfo CurrentCulture
        {
            get { return CultureInfo.CurrentUICulture; }
        }

        private static string Get(string key)
        {
            return ResourceLookup.Get(ResourceManager, key);
        }

        /// <summary>True when the text is null, empty or white space.</summary>
        public static bool Empty(string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }

        /// <summary>True when the two texts differ.</summary>
        public static bool Differ(string a, string b, bool ignoreCase)
        {
            return string.Compare(a ?? string.Empty, b ?? string.Empty, ignoreCase, CultureInfo.CurrentCulture) != 0;
        }

        public static bool EqualIgnoreCase(string a, string b)
        {
            return string.Equals(a, b, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>True when both are null or both are equal.</summary>
        public static bool NullSafeEquals(string a, string b)
        {
            return string.Equals(a, b, StringComparison.CurrentCulture);
        }

        public static string Add { get { return Get("Add"); } }
        public static string AssociatingDeviceOfflineStatus { get { return Get("AssociatingDeviceOfflineStatus"); } }
        public static string AssociatingDeviceOfflineStatusForDevice { get { return Get("AssociatingDeviceOfflineStatusForDevice"); } }
        public static string BadLoginCredentials { get { return Get("BadLoginCredentials"); } }
        public static string Close { get { return Get("Close"); } }
        public static string ConfirmationTitle { get { return Get("ConfirmationTitle"); } }
        public static string DeletingReleaseStation { get { return Get("DeletingReleaseStation"); } }
        public static string DeletingThese { get { return Get("DeletingThese"); } }
        public static string DeletingTheseQuestion { get { return Get("DeletingTheseQuestion"); } }
        public static string DeletingThis { get { return Get("DeletingThis"); } }
        public static string DeletingThisQuestion { get { return Get("DeletingThisQuestion"); } }
        public static string Device { get { return Get("Device"); } }
        public static string DeviceControlled { get { return Get("DeviceControlled"); } }
        public static string DeviceState { get { return Get("DeviceState"); } }
        public static string DeviceStateUpdated { get { return Get("DeviceStateUpdated"); } }
        public static string DeviceType { get { return Get("DeviceType"); } }
        public static string DoNotChange { get { return Get("DoNotChange"); } }
        public static string Driver { get { return Get("Driver"); } }
        public static string EDIEvritroStation_WaitForAuthEnabled_NoAccessTimesMsg { get { return Get("EDIEvritroStation_WaitForAuthEnabled_NoAccessTimesMsg"); } }
        public static string ExceededRetries { get { return Get("ExceededRetries"); } }
        public static string FailedToCreateMessage { get { return Get("FailedToCreateMessage"); } }
        public static string FailedToRestoreWindowsPrinter { get { return Get("FailedToRestoreWindowsPrinter"); } }
        public static string Failure { get { return Get("Failure"); } }
        public static string FindButton { get { return Get("FindButton"); } }
        public static string FindStatement { get { return Get("FindStatement"); } }
        public static string FindUsernameToolTip { get { return Get("FindUsernameToolTip"); } }
        public static string FirstUser { get { return Get("FirstUser"); } }
        public static string Hide { get { return Get("Hide"); } }
        public static string JobArrived { get { return Get("JobArrived"); } }
        public static string LabelEndTime { get { return Get("LabelEndTime"); } }
        public static string LabelStartTime { get { return Get("LabelStartTime"); } }
        public static string Last { get { return Get("Last"); } }
        public static string LastDay { get { return Get("LastDay"); } }
        public static string LastWeek { get { return Get("LastWeek"); } }
        public static string LogonFailed { get { return Get("LogonFailed"); } }
        public static string MustSelectARole { get { return Get("MustSelectARole"); } }
        public static string New { get { return Get("New"); } }
        public static string NonCriticalApplicationError { get { return Get("NonCriticalApplicationError"); } }
        public static string OMCannotDeleteMixtureOfObjects { get { return Get("OMCannotDeleteMixtureOfObjects"); } }
        public static string OptionsRange { get { return Get("OptionsRange"); } }
        public static string PrintEnvironment_Options { get { return Get("PrintEnvironment_Options"); } }
        public static string PrintEnvironment_Preview { get { return Get("PrintEnvironment_Preview"); } }
        public static string PrintEnvironment_SecureReleaseHere { get { return Get("PrintEnvironment_SecureReleaseHere"); } }
        public static string PrintEnvironment_SecureReleaseHereDescription { get { return Get("PrintEnvironment_SecureReleaseHereDescription"); } }
        public static string PrintEnvironment_SelectDescription { get { return Get("PrintEnvironment_SelectDescription"); } }
        public static string PrintEnvironment_TrackPrinting { get { return Get("PrintEnvironment_TrackPrinting"); } }
        public static string PrintEnvironment_TrackPrintingDescription { get { return Get("PrintEnvironment_TrackPrintingDescription"); } }
        public static string PrintGroup { get { return Get("PrintGroup"); } }
        public static string PrintServer { get { return Get("PrintServer"); } }
        public static string RegistryLastValueName { get { return Get("RegistryLastValueName"); } }
        public static string ReleaseQueue { get { return Get("ReleaseQueue"); } }
        public static string ReleaseQueueAssigned { get { return Get("ReleaseQueueAssigned"); } }
        public static string ReleaseStation { get { return Get("ReleaseStation"); } }
        public static string ReleaseStationAssigned { get { return Get("ReleaseStationAssigned"); } }
        public static string SecureAdminLogonId { get { return Get("SecureAdminLogonId"); } }
        public static string SelectRecords { get { return Get("SelectRecords"); } }
        public static string Server { get { return Get("Server"); } }
        public static string ServerErrorMessage { get { return Get("ServerErrorMessage"); } }
        public static string ServerTimedOut { get { return Get("ServerTimedOut"); } }
        public static string SomeRecords { get { return Get("SomeRecords"); } }
        public static string ThisRecord { get { return Get("ThisRecord"); } }
        public static string TitleStatsFormat { get { return Get("TitleStatsFormat"); } }
        public static string Unavailable { get { return Get("Unavailable"); } }
        public static string UncontrolledDevice { get { return Get("UncontrolledDevice"); } }
        public static string UnknownLogonFailure { get { return Get("UnknownLogonFailure"); } }
        public static string UserName { get { return Get("UserName"); } }
        public static string Warning { get { return Get("Warning"); } }
        public static string WzLastPageDescription { get { return Get("WzLastPageDescription"); } }
        public static string WzLastPageTitle { get { return Get("WzLastPageTitle"); } }
        public static string deleteFailure { get { return Get("deleteFailure"); } }
        public static string failureToCommit { get { return Get("failureToCommit"); } }
    }

    /// <summary>
    /// Localized texts of the dashboard and the overview, looked up by readable keys.
    /// </summary>
    public static class Localization
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("ElteLix.Administrator.Localization", typeof(Localization).Assembly);

        public static string GetString(string key, params object[] args)
        {
            string text = ResourceLookup.Get(resourceManager, key);
            return (args == null || args.Length == 0) ? text : string.Format(CultureInfo.CurrentCulture, text, args);
        }

        /// <summary>The text of a list's entry: looked up by list and map code, else by the map code.</summary>
        public static string Load(string list, object entries = null, string mapCode = null)
        {
            string key = (mapCode == null) ? list : list + "." + mapCode;
            string text = ResourceLookup.Get(resourceManager, key);
            return (text == key && mapCode != null) ? mapCode : text;
        }
    }

    /// <summary>
    /// Strings stored under numeric ids; an id the table does not hold stands for itself.
    /// </summary>
    public static class StringTable
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("ElteLix.Administrator.StringTable", typeof(StringTable).Assembly);

        public static string Get(int id)
        {
            return ResourceLookup.Get(resourceManager, id.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// A message box whose caption is a string-table id (0 for the application's name).
    /// </summary>
    public static class PSMessageBox
    {
        public static DialogResult Show(int captionId, string text, MessageBoxIcon icon)
        {
            string caption = (captionId == 0) ? AdminGlobal.ApplicationName : StringTable.Get(captionId);
            return AdminGlobal.ShowMessageBox(text, caption, MessageBoxButtons.OK, icon);
        }
    }

    /// <summary>
    /// Readable strings of the controls' editors.
    /// </summary>
    public static class Resource
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("ElteLix.Administrator.Resource", typeof(Resource).Assembly);

        private static string Get(string key)
        {
            return ResourceLookup.Get(resourceManager, key);
        }

        public static string AnimationSpeedFayre { get { return Get("AnimationSpeedFayre"); } }
        public static string AnimationSpeedMedium { get { return Get("AnimationSpeedMedium"); } }
        public static string AnimationSpeedNone { get { return Get("AnimationSpeedNone"); } }
        public static string AnimationSpeedSlow { get { return Get("AnimationSpeedSlow"); } }
        public static string HotTrackStyleBorder { get { return Get("HotTrackStyleBorder"); } }
        public static string HotTrackStyleNone { get { return Get("HotTrackStyleNone"); } }
        public static string HotTrackStyleText { get { return Get("HotTrackStyleText"); } }
        public static string DiscountRateInsert { get { return Get("DiscountRateInsert"); } }
        public static string EnvironmentInsert { get { return Get("EnvironmentInsert"); } }
        public static string PrivilegeAdminister { get { return Get("PrivilegeAdminister"); } }
    }

    /// <summary>
    /// The language resources of the content pages and wizard pages.
    /// </summary>
    public static class Language
    {
        /// <summary>The language resources; GetString throws when none are installed, which callers catch.</summary>
        public static readonly ResourceManager ResourceManager =
            new ResourceManager("ElteLix.Administrator.Language", typeof(Language).Assembly);

        public static string ScriptErrorMessage
        {
            get { return ResourceLookup.Get(ResourceManager, "ScriptErrorMessage"); }
        }

        public static string R8002_WizardText
        {
            get { return ResourceLookup.Get(ResourceManager, "R8002_WizardText"); }
        }

        public static string R8378_WizardText
        {
            get { return ResourceLookup.Get(ResourceManager, "R8378_WizardText"); }
        }

        public static string R8382_WizardText
        {
            get { return ResourceLookup.Get(ResourceManager, "R8382_WizardText"); }
        }

        public static string R8394_WizardText
        {
            get { return ResourceLookup.Get(ResourceManager, "R8394_WizardText"); }
        }

        public static string R8482_WizardText
        {
            get { return ResourceLookup.Get(ResourceManager, "R8482_WizardText"); }
        }

        public static string R8523_WizardText
        {
            get { return ResourceLookup.Get(ResourceManager, "R8523_WizardText"); }
        }

        public static string R8668_WizardText
        {
            get { return ResourceLookup.Get(ResourceManager, "R8668_WizardText"); }
        }

        public static string R8710_WizardText
        {
            get { return ResourceLookup.Get(ResourceManager, "R8710_WizardText"); }
        }

        public static string R8795_WizardText
        {
            get { return ResourceLookup.Get(ResourceManager, "R8795_WizardText"); }
        }

        public static string R8989_WizardText
        {
            get { return ResourceLookup.Get(ResourceManager, "R8989_WizardText"); }
        }
    }
}
