/*
 * Authentication system setting ids, holding only KeepMeLoggedIn at 0.
 */
namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    public enum AuthenticationSettings
    {
        KeepMeLoggedIn = 0
    }
}
