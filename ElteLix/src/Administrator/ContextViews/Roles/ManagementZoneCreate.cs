/*
 * Extends a zone with the fields needed to create one: one custom property per matching role, each
 * holding the permission level to grant that role on the new zone. The constructor builds these
 * properties from the role pool, EnumItemPredication hides level choices that clash with a
 * property's current settings, and Create writes a privilege row for each role left at Permit.
 * Create inserts the zone and then its privilege rows, which name the new zone's Id.
 */
namespace ElteLix.Administrator.ContextViews.Roles
{
    using ElteLix.Administrator.ContextViews.TypeConverters;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Uniprint.BaseComClient;
    using System;
    using System.ComponentModel;
    using System.Linq;

    [SRDisplayName("ManagementZone.Insert.DisplayName"), AdministratorHelpTopic(39500)]
    public class ManagementZoneCreate : ManagementZone, IDatabaseCreateAction, IEnumItemPredication
    {
        public ManagementZoneCreate()
        {
            // Template copied for every role; by default a role's privilege and criterion are both
            // Permit.
            DataObjectCustomProperty template = new DataObjectCustomProperty();
            template.Name = "MZRMZ";
            template.CriterionOsqlParameter = ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Permit;
            template.CreatePrivilegeNature = ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Permit;
            template.ValueType = typeof(ElteLix.Administrator.ContextViews.TypeConverters.EnumDescriptionConverter);
            template.Editor = typeof(EnumListBoxEditor<ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel>);
            // Takes the roles that implement real access rights (no template roles), reading them
            // all from the database at once.
            foreach (Role role in Roles())
            {
                DataObjectCustomProperty property = new DataObjectCustomProperty(template);
                property.Name = role.Name;
                property.RequiredPrivilegeOwner = role.Name;
                property.Key = role.Name;
                property.AppendDisplayName = false;
                // Roles whose names end in "Owner" default to Inherit, so Create writes no
                // privilege row for them unless the user changes the level to Permit.
                if (role.Name.EndsWith("Owner"))
                {
                    property.CreatePrivilegeNature = ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Inherit;
                    property.CriterionOsqlParameter = ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Inherit;
                }
                base.AddCustomProperty(property);
            }
        }

        private static System.Collections.Generic.IEnumerable<Role> Roles()
        {
            using (PSComDBClient dbClient = Administrator.DB.GetClient())
            {
                return Role.Populate(dbClient).Rows.Cast<System.Data.DataRow>().Select(row => new Role(row))
                    .Where(r => (r.Flags & RoleFlags.Template) == 0).ToList();
            }
        }

        public void Create(PSComDBClient dbClient)
        {
            // The zone itself first: the privilege rows name its Id.
            dbClient.Execute("INSERT INTO EVRITRO!PRNTR!MANGD!ZONE (name) VALUES (?)", AdmUtilities.CreateOsqlParameter("Name", KnownOsqlTypes.VarChar, this.Name));
            this.Id = (int)dbClient.LastIdentity;
            // Only properties whose privilege level is Permit produce an insert; Inherit and the
            // other levels (and the properties that carry none) write nothing.
            foreach (var prop in this.GetCustomProperties().Where(cp => Equals(cp.CreatePrivilegeNature, ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Permit)))
            {
                // Role and type reference are embedded as quoted literals after escaping, and the
                // zone Id is passed as the integer parameter of both placeholders.
                dbClient.Execute(string.Format(@"INSERT privileges WITH PARAM(role = '{0}', tsref = '{1}', inst = ?) UNIQUE COMPARE " +
                    @"(tsref = '{1}' AND  role = '{0}' AND inst = ?) UNIQUE RETURN (ret_id = id, ret_is_new = is_new)",
                    EscapeOsqlLiteral(prop.RequiredPrivilegeOwner), EscapeOsqlLiteral("Privileges:Management Zone")), AdmUtilities.CreateOsqlParameter("instance", KnownOsqlTypes.Integer, this.Id),
                    AdmUtilities.CreateOsqlParameter("compareInstance", KnownOsqlTypes.Integer, this.Id));
            }
        }

        /// <summary>
        /// Turns the value into text and doubles every single quote, so a'b becomes a''b inside the
        /// quoted literal; a null value becomes an empty string.
        /// </summary>
        private static string EscapeOsqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Returns false to hide an enum value from the level list editor; any context that is not
        /// a custom property shows every value.
        /// </summary>
        public bool EnumItemPredication(ITypeDescriptorContext context, Type enumType, Enum value)
        {
            DataObjectCustomProperty instance;
            if (!(context.Instance is DataObjectCustomProperty))
            {
                return true;
            }
            instance = (DataObjectCustomProperty) context.Instance;
            bool flag = (ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel) instance.CreatePrivilegeNature == ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Permit;
            object enableOsqlParameter = instance.CriterionOsqlParameter;
            // Two cases hide a value: with a Permit privilege and a Deny criterion, the Deny
            // choice is hidden; with a non-Permit privilege and a criterion that is not a
            // permission level, Permit and Select are hidden.
            if (((flag && (enableOsqlParameter != null)) &&
                ((enableOsqlParameter is ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel) &&
                (((ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel) enableOsqlParameter == ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Deny)) &&
                (((ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel) ((int) (object) value) == ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Deny)))) ||
                ((!flag &&
                (!(enableOsqlParameter is ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel))) &&
                (((((ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel) ((int) (object) value) == ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Permit)) ||
                (((ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel) ((int) (object) value) ==
                ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.Select))))))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gives this class its own root for string resource lookup, separate from the one for
        /// plain zones.
        /// </summary>
        public override string SRRootName
        {
            get
            {
                return "ManagementZoneCreate";
            }
        }
    }
}
