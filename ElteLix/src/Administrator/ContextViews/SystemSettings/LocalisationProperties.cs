
/*
 * Exposes the localisation settings category as a shared object with two plain string settings,
 * the date and time formats. The base class loads these from the settings table and writes them
 * back.
 */
namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    public class LocalisationProperties : TablePropertyBase<L10NSettings>
    {
        protected static LocalisationProperties _instance = null;

        protected LocalisationProperties() : base(PropertyCategory.LOCALISATION)
        { }

        protected override void DefineSettingNames()
        {
            settingNames.Add(L10NSettings.DateFormat, PropertyName.LOCALISATION_DATEFORMAT);
            settingNames.Add(L10NSettings.TimeFormat, PropertyName.LOCALISATION_TIMEFORMAT);
        }


        /// <summary>
        /// Created on first access; every later read returns the same object and its cached values.
        /// </summary>
        public static LocalisationProperties Instance => _instance ?? (_instance = new LocalisationProperties());

        public string DateFormat
        {
            get { return this[L10NSettings.DateFormat]; }
            set { this[L10NSettings.DateFormat] = value; }
        }

        public string TimeFormat
        {
            get { return this[L10NSettings.TimeFormat]; }
            set { this[L10NSettings.TimeFormat] = value; }
        }
    }
}
