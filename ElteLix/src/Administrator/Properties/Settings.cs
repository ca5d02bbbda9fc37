using System.Configuration;
using System.Drawing;

namespace ElteLix.Administrator.Properties
{
    /// <summary>
    /// The console's application settings with their defaults.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool DataAccessEnableSQLv10Mode
        {
            get { return (bool)this["DataAccessEnableSQLv10Mode"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool MobilePrintRedirect
        {
            get { return (bool)this["MobilePrintRedirect"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("500")]
        public int WizardPageTooltipInitialDelay
        {
            get { return (int)this["WizardPageTooltipInitialDelay"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("Window")]
        public Color DefaultTableColor
        {
            get { return (Color)this["DefaultTableColor"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("UserBatchLoad.log")]
        public string UserBatchLogDefaultFile
        {
            get { return (string)this["UserBatchLogDefaultFile"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue(".log")]
        public string UserBatchLogExtension
        {
            get { return (string)this["UserBatchLogExtension"]; }
        }
    }
}
