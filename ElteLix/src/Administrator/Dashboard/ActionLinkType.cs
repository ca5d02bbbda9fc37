/*
 * Two kinds of action link, with the values zero and one.
 */
namespace ElteLix.Administrator.Dashboard
{
    public enum ActionLinkType { HelpLink, AdministratorNode }
}
