/*
 * The texts of a password change (none ship: a text is its own key).
 */
namespace ElteLix.Administrator.ContextViews.DataObjects
{
    public static class PasswordUpdates
    {
        public const string StringsMismatchError = "PasswordUpdates.StringsMismatchError";
    }
}
