namespace ElteLix.Administrator.ContextViews.Roles
{
    public partial class UserAccountsResourcePrivilegesEditor
    {
        /// <summary>The kind of accounts whose privileges the editor sets.</summary>
        public enum AccountSelectionType
        {
            User,
            Group
        }

        /// <summary>Which accounts the editor's list holds: the accounts of users or of groups.</summary>
        public AccountSelectionType UserAccountSelection { get; set; }
    }
}
