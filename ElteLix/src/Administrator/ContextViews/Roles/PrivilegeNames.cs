namespace ElteLix.Administrator.ContextViews.Roles
{
    /// <summary>The names of the privileges and privilege kinds the role editors grant.</summary>
    public static class PrivilegeTypes
    {
        public const string ReadPrivilege = "Read";
        public const string AlterPrivilege = "Alter";
        public const string DeletePrivilege = "Delete";
        public const string Application = "Application";
        public const string ManagementZone = "ManagementZone";
        public const string Queue = "Queue";
    }

    /// <summary>The reference types of the resources the role editors add.</summary>
    public static class ResourceTypes
    {
        public const string AppRole = "AppRole";
        public const string Zone = "Zone";
    }

    /// <summary>What a role may do in a management zone.</summary>
    public enum AccessPermissions
    {
        ReadOnly = 1,
        ReadWrite = 2,
        ModifyRoles = 3,
        FullAccess = 4
    }
}

namespace ElteLix.Administrator.ContextViews.Roles
{
    /// <summary>The ids of the built-in roles.</summary>
    public enum EvritroRole
    {
        EvritroAdmin = 1,
        EvritroTech = 2,
        DBAdmin = 3
    }

    /// <summary>Whether a privilege is granted, revoked or left alone.</summary>
    public enum PrivilegeOperator
    {
        None,
        Grant,
        Revoke
    }

    /// <summary>What a management zone is made of.</summary>
    public enum EvritroManagementZoneTypeEnum
    {
        Domain,
        User
    }

    /// <summary>The privilege that lets a role manage print jobs in a zone.</summary>
    public static class ManageJobsPrivilege
    {
        public const string ADMIN_JOB = "AdminJob";
    }

    /// <summary>The privileges of a manager over the account balances and card ids of users.</summary>
    public static class ManagerCardIDPrivilege
    {
        public const string MANAGER_MANAGE_AC_BALANCE = "ManageAccountBalance";
        public const string MANAGER_VIEW_AC_BALANCE = "ViewAccountBalance";
        public const string MANAGER_VIEW_BILLING_OPTION = "ViewBillingOption";
    }

    /// <summary>The privileges of a manager over the billing option of users.</summary>
    public static class ManagerBillingOptionPrivilege
    {
        public const string BILLING_OPTION_MANAGE = "ManageBillingOption";
        public const string BILLING_OPTION_VIEW = "ViewBillingOption";
    }
}
