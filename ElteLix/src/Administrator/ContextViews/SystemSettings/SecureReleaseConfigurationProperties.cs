
/*
 * Exposes the secure release configuration category as a shared object with two string settings,
 * OnPrintFailure and FreeReprintTag. Both are stored and returned as raw text.
 */
namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    public class SecureReleaseConfigurationProperties : TablePropertyBase<SecureReleaseConfigurationSettings>
    {
        protected static SecureReleaseConfigurationProperties _instance = null;

        /// <summary>
        /// Uses the UPRELEASE category, so ReloadData fetches only rows filed under that category.
        /// </summary>
        protected SecureReleaseConfigurationProperties() : base(PropertyCategory.UPRELEASE)
        { }

        protected override void DefineSettingNames()
        {
            settingNames.Add(SecureReleaseConfigurationSettings.OnPrintFailure, PropertyName.SR_ONPRINTFAILURE);
            settingNames.Add(SecureReleaseConfigurationSettings.FreeReprintTag, PropertyName.SR_FREEREPRINTTAG);
        }

        /// <summary>
        /// Built once on first access. The constructor is protected, so outside subclasses this
        /// property is the way to obtain an instance.
        /// </summary>
        public static SecureReleaseConfigurationProperties Instance => _instance ?? (_instance = new SecureReleaseConfigurationProperties());

        public string OnPrintFailure
        {
            get { return this[SecureReleaseConfigurationSettings.OnPrintFailure]; }
            set { this[SecureReleaseConfigurationSettings.OnPrintFailure] = value; }
        }

        public string FreeReprintTag
        {
            get { return this[SecureReleaseConfigurationSettings.FreeReprintTag]; }
            set { this[SecureReleaseConfigurationSettings.FreeReprintTag] = value; }
        }
    }
}
