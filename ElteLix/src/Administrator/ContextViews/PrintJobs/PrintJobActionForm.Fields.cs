namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    partial class PrintJobActionForm
    {
        /// <summary>The form's texts, looked up by their readable keys.</summary>
        private readonly LocaleStrings locale = new LocaleStrings();

        private DevExpress.Utils.ImageCollection imageCollection1;

        /// <summary>The console's authorisation: whether the logged-on user holds a privilege on a resource.</summary>
        private static class ConfigurationManager
        {
            public static AuthorisationManager GetAuthorisationManager()
            {
                return new AuthorisationManager();
            }

            public sealed class AuthorisationManager
            {
                public bool HasAccessTo(ElteLix.Administrator.Security.ResourceObject resourceObject, string privilege)
                {
                    return Scope.GetInstance().IsPermittedFor(resourceObject, privilege);
                }
            }
        }

        /// <summary>Whether jobs can be charged: the printing feature of the licence.</summary>
        private static class PrintCharging
        {
            public static bool Enabled
            {
                get { return AdminGlobal.IsFeatureLicenced(ElteLix.Uniprint.BaseComClient.PSLicence.ELicenceFeature.kBFPrinting, false); }
            }
        }

        private sealed class LocaleStrings
        {
            public string GetString(string key)
            {
                return Localization.GetString(key);
            }
        }
    }
}
