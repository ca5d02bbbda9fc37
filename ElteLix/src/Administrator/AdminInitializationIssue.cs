/*
 * Outcome of console initialization, with None as the zero default.
 */
namespace ElteLix.Administrator
{
    public enum AdminInitializationIssue
    {
        None,
        NoIssue,
        UserDisabled,
        ConnectionFailed,
        InitialisationError,
        NoPermission,
        Online,
        Offline,
        WrongVersion
    }
}
