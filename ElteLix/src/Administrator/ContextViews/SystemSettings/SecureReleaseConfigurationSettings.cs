/*
 * Names two configuration settings with the fixed values zero and one.
 */
namespace ElteLix.Administrator.ContextViews.SystemSettings {
    public enum SecureReleaseConfigurationSettings {
        OnPrintFailure = 0,
        FreeReprintTag = 1,
    }

}
