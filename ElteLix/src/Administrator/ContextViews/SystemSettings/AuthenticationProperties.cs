
/*
 * Exposes the authentication settings category as one shared, lazily created object. Its only
 * setting, KeepMeLoggedIn, is stored as default/custom resource text.
 */
namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    public class AuthenticationProperties : TablePropertyBase<AuthenticationSettings>
    {
        protected static AuthenticationProperties _instance = null;

        protected AuthenticationProperties() : base(PropertyCategory.AUTHENTICATION)
        { }

        protected override void DefineSettingNames()
        {
            settingNames.Add(AuthenticationSettings.KeepMeLoggedIn, PropertyName.AUTHENTICATION_KEEPMELOGGEDIN);
        }

        public static AuthenticationProperties Instance => _instance ?? (_instance = new AuthenticationProperties());

        public bool KeepMeLoggedIn
        {
            // Reads as true for any stored text except the 'custom' resource string, even when the
            // setting is missing.
            get { return YesNoBool(this[AuthenticationSettings.KeepMeLoggedIn]); }
            set { this[AuthenticationSettings.KeepMeLoggedIn] = YesNoString(value); }
        }
    }
}
