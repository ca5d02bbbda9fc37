/*
 * Models one resource object's privileges for one role as a grid row, keeping the privilege state
 * in a private one-row DataTable whose first column holds the role key and whose other int columns
 * hold one privilege each, 1 meaning granted and 0 revoked. The instance grant and revoke methods
 * write those cells, and HasPrivilege reads them back. Raising PropertyChanged also accepts
 * pending table changes. Static helpers build SQL text, with quotes and brackets escaped, to
 * insert or clear rows in [Security].[ResourceGrantedPrivilege] and to read database permissions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.Management;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;

using ElteLix.BaseComLib;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.TypeConverters;

namespace ElteLix.Administrator.Security.UI
{
    [DebuggerDisplay("ResourceObject: {ResourceObject} Id={Id} ParentID={ParentId}")]
    partial class ResourcePrivilege : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for Role; grant and revoke take their own role argument and match it
        /// against the key stored in the table, not against this field.
        /// </summary>
        private Role role;

        public ResourcePrivilege() { }

        public ResourcePrivilege(ResourceObject resourceObject)
            : this()
        {
            ResourceObject = resourceObject;
        }

        /// <summary>
        /// Each privileges value must have at least one element, since only its first is stored;
        /// e.g. role key "Ops" with {"VW": [1], "AP": [0]} yields columns Role, VW, AP and the
        /// single row ("Ops", 1, 0).
        /// </summary>
        public ResourcePrivilege(ResourceObject resourceObject, Role role, Dictionary<string, IEnumerable<int?>> privileges)
            : this(resourceObject)
        {
            Role = role;

            // Build a new datatable with the privilege state
            rolePrivileges = new DataTable("Privileges");
            rolePrivileges.Columns.Add("Role", typeof(string)); // add Role column

            List<object> columnData = new List<object>(); // contains list of data to add to row
            columnData.Add(role.PrimaryKey); // add role primary key

            // add other privilege columns
            foreach (KeyValuePair<string, IEnumerable<int?>> privilegeKVP in privileges)
            {
                rolePrivileges.Columns.Add(privilegeKVP.Key, typeof(int));
                columnData.Add(privilegeKVP.Value.First());
            }

            DataRow privilegeRow = rolePrivileges.NewRow();

            privilegeRow.ItemArray = columnData.ToArray();
            rolePrivileges.Rows.Add(privilegeRow);

            // Only the AD, VW, AP, DL and CH columns, matched case-insensitively, go into this
            // list; other privilege keys stay in the table but not here.
            columnPrivileges = rolePrivileges.Columns.Cast<DataColumn>().Where(
                    dc => dc.ColumnName.Equals("AD", StringComparison.InvariantCultureIgnoreCase) ||
                          dc.ColumnName.Equals("VW", StringComparison.InvariantCultureIgnoreCase) ||
                          dc.ColumnName.Equals("AP", StringComparison.InvariantCultureIgnoreCase) ||
                          dc.ColumnName.Equals("DL", StringComparison.InvariantCultureIgnoreCase) ||
                          dc.ColumnName.Equals("CH", StringComparison.InvariantCultureIgnoreCase)).ToList();

            // Accepting here marks the initial row as unchanged, so later grant or revoke edits
            // show up as modified until the next accept in OnPropertyChanged.
            rolePrivileges.AcceptChanges();
        }

        #region Privilege State
        /// <summary>
        /// Set only by the three-argument constructor; with the other constructors both fields stay
        /// null.
        /// </summary>
        private List<DataColumn> columnPrivileges;
        private DataTable rolePrivileges;
        #endregion Privilege State

        [Browsable(false)]
        public int Id { get; set; }
        [Browsable(false)]
        public int ParentId { get; set; }
        [Browsable(false)]
        public bool IsVisible { get; set; }

        [Browsable(false)]
        public ResourcePrivilege ParentResourcePrivilege { get; set; }

        /// <summary>
        /// Type and Object read through ResourceObject, so they need an instance built with a
        /// resource object.
        /// </summary>
        public string Type
        {
            get { return ResourceObject.ObjectType.ToString(); }
        }

        [DataObjectGridColumn]
        public string Object
        {
            get { return ResourceObject.ObjectName; }
        }

        public override string ToString()
        {
            return Object;
        }

        [Browsable(false)]
        public ResourceObject ResourceObject { get; private set; }

        [Browsable(false)]
        public bool IsSecurableResource { get; set; }

        [Browsable(false)]
        public Role Role
        {
            get { return role; }
            set { role = value; }
        }

        [Browsable(false)]
        public ResourcePrivilege GlobalResourcePrivilege { get; set; }

        /// <summary>
        /// Writes grantRevoke into the row whose Role cell equals role.PrimaryKey and returns
        /// whether that row existed; the public callers ignore the result.
        /// </summary>
        private bool GrantRevokePrivilege(Role role, string privilege, int grantRevoke)
        {
            bool found = false;

            var privilegeRowToSet = from dr in rolePrivileges.Rows.Cast<DataRow>()
                                    where dr.Field<string>("Role") == role.PrimaryKey
                                    select dr;

            // The table holds one row, so this matches only when the role's key equals the key
            // stored by the constructor; any other role changes nothing.
            if (privilegeRowToSet.Count() == 1)
            {
                // The column is matched by exact, case-sensitive name, unlike the case-insensitive
                // filter in the constructor.
                DataColumn dataColumn = (from dc in rolePrivileges.Columns.Cast<DataColumn>()
                                         where dc.ColumnName == privilege
                                         select dc).SingleOrDefault();
                found = true;

                privilegeRowToSet.First().SetField(dataColumn, grantRevoke);
            }

            return found;
        }

        /// <summary>
        /// Sets the privilege(s) of the role.
        /// </summary>
        /// <param name="role">The role to grant the privilege(s).</param>
        /// <param name="privileges">The names of the privileges.</param>
        public void GrantPrivileges(Role role, string[] privileges)
        {
            // Grant access
            foreach (string privilege in privileges)
                GrantPrivilege(role, privilege);
        }

        public void GrantPrivilege(Role role, string privilege)
        {
            GrantRevokePrivilege(role, privilege, 1 /* GrantPrivilege*/);
        }

        /// <summary>
        /// Removes the privilege(s) from a given role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <param name="privileges">The names of the privileges.</param>
        public void RevokePrivileges(Role role, string[] privileges)
        {
            // Revoke access
            foreach (string privilege in privileges)
                RevokePrivilege(role, privilege);
        }

        public void RevokePrivilege(Role role, string privilege)
        {
            GrantRevokePrivilege(role, privilege, 0 /* RevokePrivilege */);
        }

        /// <summary>
        /// A cell counts as granted only when it is an int equal to CheckState.Checked (1); revoked
        /// cells hold 0 and empty cells fail the int test. The privilege column must exist in the
        /// table.
        /// </summary>
        public bool HasPrivilege(string privilege)
        {
            // test that the privilege table has this privilege
            foreach (DataRow privilegeRow in rolePrivileges.Rows)
                if (privilegeRow[privilege] is int && (int)privilegeRow[privilege] == (int)CheckState.Checked)
                {
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Stops at the first privilege not held; with no arguments it returns true.
        /// </summary>
        public bool HasPrivileges(params string[] privileges)
        {
            // Check that the role has all the privileges specified.
            foreach (string privilege in privileges)
                if (!HasPrivilege(privilege))
                    return false;

            return true;
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Handlers run before the accept below, so they can still see the edited row as modified.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);

            // acceptchanges on table so we know all changes are actually changed ones.
            if (rolePrivileges != null) rolePrivileges.AcceptChanges();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion INotifyPropertyChanged Members

        #region Static Functions
        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL string, e.g. O'Brien
        /// becomes O''Brien.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Doubles closing brackets so the value can sit inside [ ] as a SQL identifier, e.g. a]b
        /// becomes a]]b.
        /// </summary>
        private static string EscapeSqlIdentifier(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }

        private static string[] RefreshResourcePrivileges(ResourceObject resourceObject)
        {
            String query;
            string[] privileges = null;

            query = String.Format("SELECT name FROM sys.database_permissions " +
                            "WHERE OBJECT_NAME(major_id) = '{0}'",
                            EscapeSqlLiteral(resourceObject.Name));

            using (PSComDBClient client = new PSComDBClient())
            {
                // Drops every permission row that has the value "ALTER" in any column.
                var settings = (from row in client.GetSecurityResourceDataTable(query).Rows.Cast<DataRow>()
                                where row.ItemArray.Contains("ALTER") == false 
                                select row);

                // Returns null, not an empty array, when no permission remains after the filter.
                if (settings.Count() > 0)
                {
                    privileges = new string[settings.Count()];

                    int i = 0;
                    foreach (DataRow dr in settings)
                        privileges[i++] = (string)dr.ItemArray[0];
                }
            }
            
            return privileges;
        }

        public static void RevokePrivileges(string role, ResourceObject resourceObject, IEnumerable<string> privileges)
        {
            // e.g. privileges VW and AP give "[VW] = NULL, [AP] = NULL", clearing those columns in
            // the row matching the role and object name.
            string columns = string.Join(", ", privileges.Select(p => string.Format("[{0}] = NULL", EscapeSqlIdentifier(p))).ToArray());
                
            string query = string.Format("UPDATE [Security].[ResourceGrantedPrivilege] " + 
                                        "SET {0} " + 
                                        "WHERE [Role] = '{1}' AND [ObjectName] = '{2}'", 
                                        columns, 
                                        EscapeSqlLiteral(role), 
                                        EscapeSqlLiteral(resourceObject.Name));
            using (PSComDBClient client = new PSComDBClient())
            {
                client.SQLNonQuery(query);
            }
        }

        public static void GrantPrivileges(string role, ResourceObject resourceObject, IEnumerable<string> privileges)
        {
            string columns = string.Join(",", privileges.Select(p => string.Format("[{0}]", EscapeSqlIdentifier(p))).ToArray());

            // Opens the value list with the quoted role and object name, then appends one 1 per
            // privilege; e.g. role Ops, object Jobs and privileges VW, AP give ('Ops','Jobs',1,1).
            string values = string.Format("('{0}','{1}',", EscapeSqlLiteral(role), EscapeSqlLiteral(resourceObject.Name));

            for (int i = 0; i < privileges.Count(); i++)
                values += "1,";

            // Removes the trailing comma left by the loop, or the one after the object name when
            // there are no privileges.
            values = values.TrimEnd(',');

            values += ")";

            // Column order matches the value order: Role, ObjectName, then the privilege columns
            // in the same sequence used for the 1 values.
            string query = string.Format("INSERT INTO [Security].[ResourceGrantedPrivilege]([Role],[ObjectName],{0}) VALUES {1}", columns, values);
            using (PSComDBClient client = new PSComDBClient())
            {
                client.SQLNonQuery(query);
            }
        }
        #endregion

        #region DBControl Functions
        /// <summary>
        /// All three instance methods run the same ApplyGlobalLocalRolePrivileges routine, so they
        /// behave identically whatever their names.
        /// </summary>
        public void GrantPrivileges() { ApplyGlobalLocalRolePrivileges(); }

        public void RevokePrivileges() { ApplyGlobalLocalRolePrivileges(); }

        public void ApplyPrivileges() { ApplyGlobalLocalRolePrivileges(); }
        #endregion
    }
}
