/*
 * Outcome of console initialization, with None as the zero default.
 */
namespace ElteLix.Administrator
{
    public enum AdminInitializationIssue
    {
        None,
        Online,
        Offline,
        WrongVersion
    }
}
