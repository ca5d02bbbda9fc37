using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.Security.UI
{
    /// <summary>The levels the basic privilege view grants on an object, each a set of privilege flags.</summary>
    public enum ResourceObjectPermissionLevel
    {
        None,
        View,
        Use,
        Modify,
        FullControl
    }

    /// <summary>Whether a privilege permits the creation of objects.</summary>
    public enum PrivilegeNature
    {
        Inherit,
        Permit,
        Deny
    }

    /// <summary>The privileges a role is denied although a wider privilege grants them.</summary>
    public class NegationPermission
    {
        private readonly HashSet<string> permissions;

        public NegationPermission(params string[] permissions)
        {
            this.permissions = new HashSet<string>(permissions);
        }

        public bool HasGrantedPermission(string permission)
        {
            return permissions.Contains(permission);
        }
    }

    /// <summary>A privilege of the basic privilege view: a level of an object, which a grant gives as flags.</summary>
    public class ResourceObjectPrivilege : Privilege
    {
        public ResourceObjectPrivilege(ResourceObject resourceObject, string privilegeType)
        {
            ResourceObject = resourceObject;
            PrivilegeType = privilegeType;
            PermissionLevel = (int)ResourceObjectPermissionLevel.Use;
        }

        public ResourceObject ResourceObject { get; private set; }

        /// <summary>One of PrivilegeTypes.</summary>
        public string PrivilegeType { get; private set; }

        /// <summary>The ResourceObjectPermissionLevel a grant gives.</summary>
        public int PermissionLevel { get; set; }

        protected override int GrantedFlags
        {
            get { return FlagsOf((ResourceObjectPermissionLevel)PermissionLevel); }
        }

        public static int FlagsOf(ResourceObjectPermissionLevel level)
        {
            switch (level)
            {
                case ResourceObjectPermissionLevel.View: return READ;
                case ResourceObjectPermissionLevel.Use: return BASIC;
                case ResourceObjectPermissionLevel.Modify: return ALTER;
                case ResourceObjectPermissionLevel.FullControl: return ALL;
                default: return NONE;
            }
        }

        public static ResourceObjectPermissionLevel LevelOf(int flags)
        {
            if (flags == ALL)
                return ResourceObjectPermissionLevel.FullControl;
            if ((flags & ALTER) != 0)
                return ResourceObjectPermissionLevel.Modify;
            if ((flags & BASIC) != 0)
                return ResourceObjectPermissionLevel.Use;
            return (flags & READ) != 0 ? ResourceObjectPermissionLevel.View : ResourceObjectPermissionLevel.None;
        }
    }

    /// <summary>The privilege a role holds in a management zone.</summary>
    public class ManagementZonePrivilege : ResourceObjectPrivilege
    {
        public ManagementZonePrivilege(ResourceObject resourceObject)
            : base(resourceObject, PrivilegeTypes.ManagementZone)
        {
        }
    }

    /// <summary>The names under which the zone editor stores a zone's privileges.</summary>
    public static class Permission
    {
        public const string View = "View";
        public const string Modify = "Modify";
        public const string FullControl = "FullControl";
    }

    public static class ViewConfigurationPrivilege
    {
        public const string MANAGEMENTZONE_VIEW = " " + Permission.View;
    }

    public static class ModifyConfigurationPrivilege
    {
        public const string MANAGEMENTZONE_MODIFY = " " + Permission.Modify;
    }

    public static class FullControlPrivilege
    {
        public const string PrivilegeName_FullControl = Permission.FullControl;
        public const string FULL_CONTROL_JOB = " " + Permission.FullControl;
    }

    /// <summary>Matching of privileges by the resource they name.</summary>
    internal static class PrivilegeResource
    {
        /// <summary>Whether both privileges name the same object (the reference type is not stored, so a missing one matches).</summary>
        public static bool ReferenceMatch(ResourcePrivilege resource, ResourcePrivilege other)
        {
            if (resource == null || other == null)
                return false;
            ResourceObject a = resource.ResourceObject, b = other.ResourceObject;
            return string.Equals(a.Name, b.Name, StringComparison.OrdinalIgnoreCase)
                && (string.IsNullOrEmpty(a.ReferenceType) || string.IsNullOrEmpty(b.ReferenceType)
                    || string.Equals(a.ReferenceType, b.ReferenceType, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The privilege on the object in the list, added (with no flags, of the role's list) when there is none.</summary>
        public static ResourcePrivilege Find(IList<ResourcePrivilege> resourcePrivileges, ResourceObject resourceObject, string privilegeType)
        {
            var wanted = new ResourcePrivilege(resourceObject, privilegeType);
            ResourcePrivilege found = resourcePrivileges.FirstOrDefault(rp => ReferenceMatch(rp, wanted));
            if (found == null)
                resourcePrivileges.Add(found = wanted);
            else if (!(found.Privilege is ResourceObjectPrivilege))
            {
                // Read from the store as flags: the level it holds is what a grant gives again.
                int flags = found.Privilege;
                found.Privilege = new ResourcePrivilege(resourceObject, privilegeType).Privilege;
                found.Privilege.PrivilegeFlags = flags;
                if (flags != Privilege.NONE)
                    ((ResourceObjectPrivilege)found.Privilege).PermissionLevel = (int)ResourceObjectPrivilege.LevelOf(flags);
            }
            return found;
        }

        /// <summary>The role's privilege on any object (a new one granting nothing while the list holds none).</summary>
        public static ResourcePrivilege Global(IList<ResourcePrivilege> resourcePrivileges)
        {
            var any = new ResourceObject(ResourceObject.TYPE_ANYOBJECT, string.Empty);
            return resourcePrivileges.Any(rp => rp.ResourceObject.GetResourceType() == ResourceObject.TYPE_ANYOBJECT)
                ? Find(resourcePrivileges, any, PrivilegeTypes.Application)
                : new ResourcePrivilege(any, PrivilegeTypes.Application, (int)ResourceObjectPermissionLevel.None);
        }
    }

    partial class ResourcePrivilege
    {
        public const string ResourcePrivilege_CardId = "CardId";
        public const string ResourcePrivilege_BillingOption = "BillingOption";
        public const int ResourcePrivilege_ManagementZone_TypeId = 1;
        public const string Empty = "";

        private NegationPermission negationPermission = new NegationPermission();

        /// <summary>A privilege of the basic privilege view's kind (PrivilegeTypes) on the object.</summary>
        public ResourcePrivilege(ResourceObject resourceObject, string privilegeType)
            : this(resourceObject)
        {
            privilege = privilegeType == PrivilegeTypes.ManagementZone
                ? new ManagementZonePrivilege(resourceObject)
                : new ResourceObjectPrivilege(resourceObject, privilegeType);
        }

        public ResourcePrivilege(ResourceObject resourceObject, string privilegeType, int permissionLevel)
            : this(resourceObject, privilegeType)
        {
            ((ResourceObjectPrivilege)privilege).PermissionLevel = permissionLevel;
        }

        public ResourcePrivilege(ResourceObject resourceObject, string privilegeType, int permissionLevel, NegationPermission negationPermission)
            : this(resourceObject, privilegeType, permissionLevel)
        {
            this.negationPermission = negationPermission;
        }

        /// <summary>The privilege of the role on itself (the role editors' Create of a role).</summary>
        public ResourcePrivilege(Role role)
            : this(new ResourceObject("Context:Roles", role.Name))
        {
            Role = role;
        }

        /// <summary>The name of the object.</summary>
        public string Name
        {
            get { return ResourceObject.Name; }
        }

        /// <summary>The object's name, as the role editors match it.</summary>
        public string Instance
        {
            get { return Object; }
        }

        /// <summary>The name of the role that holds the privilege.</summary>
        public string Principal
        {
            get { return Role == null ? null : Role.Name; }
        }

        /// <summary>The names of the granted privileges.</summary>
        public string[] Privileges
        {
            get { return UI.Privilege.Names(privilege).ToArray(); }
            set { Privilege = UI.Privilege.FromNames(value); }
        }

        /// <summary>The object's name as the zone grid shows it.</summary>
        public string ObjectName
        {
            get { return ResourceObject.DisplayName; }
        }

        /// <summary>The level the zone grid shows and sets, read from the granted privileges as the grid's rows read it.</summary>
        public ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel PermissionLevel
        {
            get
            {
                string[] names = Privileges;
                if (names.Length == 0)
                    return ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.None;
                if (names.SequenceEqual(new[] { PrivilegeTypes.ReadPrivilege }))
                    return ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.View;
                if (names.SequenceEqual(new[] { PrivilegeTypes.AlterPrivilege }))
                    return ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Modify;
                return names.Length == UI.Privilege.Names(UI.Privilege.ALL).Count()
                    ? ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.FullControl
                    : ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Custom;
            }
            set
            {
                if (value == ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.FullControl)
                    Privilege = UI.Privilege.ALL;
                else
                    Privileges = ResourceObjectPrivilegeEditor.PermissionLevelToPrivileges(value);
            }
        }

        /// <summary>The privilege names an editor has composed for the object.</summary>
        public string Value { get; set; }

        /// <summary>What the entry was made from (a creation permission's attribute).</summary>
        public object Data { get; set; }

        public bool HasError { get; set; }

        public NegationPermission NegationPermission
        {
            get { return negationPermission; }
        }

        /// <summary>Creation is permitted while the entry holds the Alter flag.</summary>
        public PrivilegeNature CreateNature
        {
            get { return (privilege & UI.Privilege.ALTER) != 0 ? PrivilegeNature.Permit : PrivilegeNature.Inherit; }
        }

        /// <summary>Whether the entry holds every privilege (what only an administrator may hand on).</summary>
        public bool ContainsAdminPrivileges()
        {
            return privilege == UI.Privilege.ALL;
        }

        /// <summary>Whether the entry covers the object of the row (by its name; a missing row is the whole context).</summary>
        public bool Contains(DataRow row)
        {
            return row == null || !row.Table.Columns.Contains("name")
                || string.Equals(Convert.ToString(row["name"]), Name, StringComparison.OrdinalIgnoreCase);
        }

        public static string PrivilegeOperation_TypeToString(PrivilegeOperator privilegeOperator)
        {
            return privilegeOperator.ToString();
        }

        /// <summary>Asks whether the privilege should be granted although it reaches past the zone (or into its sub-zones).</summary>
        public static DialogResult ShowExtendedPrivilegeNotice(string privilege, IEnumerable<string> zones = null)
        {
            string text = SR.LoadString("ExtendedPrivilegeNotice." + privilege);
            if (zones != null)
                text += Environment.NewLine + string.Join(", ", zones.ToArray());
            return MessageBox.Show(text, privilege, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
        }
    }
}
