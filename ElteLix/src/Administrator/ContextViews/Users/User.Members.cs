using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Groups;
using System.Linq.Expressions;

namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>The user's property helpers and the state its setters and updates share.</summary>
    public partial class User
    {
        /// <summary>Sets the field of the property the expression names and tells of the change; true when it changed.</summary>
        bool Set<T>(Expression<Func<User, T>> property, ref T field, T value)
        {
            T oldValue = field;
            SetProperty(PropertyName(property), ref field, value);
            return !EqualityComparer<T>.Default.Equals(oldValue, field);
        }

        /// <summary>Sets a value that follows from another property (the group's cost-centre constraints).</summary>
        bool DelayedSet<T>(Expression<Func<User, T>> property, ref T field, T value)
        {
            return Set(property, ref field, value);
        }

        /// <summary>Reads the row again after the constructor set the defaults.</summary>
        protected void Changed(DataRow dataRow)
        {
            if (dataRow != null)
                Populate(dataRow);
        }

        /// <summary>Tells the grid that the user's values changed (all of them when no property is named).</summary>
        protected void POScrollableDataObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e == null ? string.Empty : e.PropertyName);
        }

        /// <summary>Whether the text fits the field's length; else the administrator is told and false is returned.</summary>
        static bool MaximumLengthCheck(string field, int maximumLength, string text)
        {
            if (text == null || text.Length <= maximumLength)
                return true;
            MessageBox.Show(string.Format("{0}: {1} > {2}", field, text.Length, maximumLength), field, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>The user groups the console has read, by id.</summary>
        static class GroupTable
        {
            public static IEnumerable<Group> GetGroups(int id)
            {
                foreach (Group group in BindingListCache.Cache.Populate<Group>())
                    if (group.Id == id)
                        yield return group;
            }
        }

        /// <summary>Whether the list item holds a value for the property (items without one are left out of the lists).</summary>
        static bool PropertyChanged<T, TValue>(T source, Expression<Func<T, TValue>> property)
        {
            return PropertyChanged(source, PropertyName(property));
        }

        static bool PropertyChanged(object source, string propertyName)
        {
            var descriptor = source == null ? null : TypeDescriptor.GetProperties(source)[propertyName];
            return descriptor != null && descriptor.GetValue(source) != null;
        }

        /// <summary>The name of the property the expression reads.</summary>
        static string PropertyName<T, TValue>(Expression<Func<T, TValue>> property)
        {
            Expression body = property.Body is UnaryExpression ? ((UnaryExpression)property.Body).Operand : property.Body;
            return ((MemberExpression)body).Member.Name;
        }

        protected static string PropertyName<T>(Expression<Func<T, object>> property)
        {
            return PropertyName<T, object>(property);
        }

        /// <summary>The type's name, the root of its resource keys.</summary>
        protected static string PropertyName<T>()
        {
            return typeof(T).Name;
        }

        /// <summary>The descriptor of the property the expression reads.</summary>
        static PropertyDescriptor PropertyDescriptor<T>(Expression<Func<T, object>> property)
        {
            return TypeDescriptor.GetProperties(typeof(T))[PropertyName(property)];
        }

        /// <summary>The privileges a role must grant to be offered as a user's access level.</summary>
        public static readonly string[] RolePrivileges = { ElteLix.Administrator.Security.ResourceDefinitionAttribute.PrivilegesUpdate };

        /// <summary>"Last, First" as the name setters build it.</summary>
        [Browsable(false)]
        public string FullName { get; private set; }

        /// <summary>Set when the role or billing option changes: the update then takes the privileges from the role.</summary>
        [Browsable(false)]
        public bool ResetPrivilegesFromRole { get; set; }

        [Browsable(false)]
        public bool DisableDuplicateChecks { get; set; }

        [Browsable(false)]
        public bool DisableAlerts { get; set; }

        // What a new user allows in the view (set by UserCreate).
        protected bool AllowRename { get; set; }
        protected bool EnableDelete { get; set; }
        protected bool EnableDuplicate { get; set; }
        protected bool EnableRefresh { get; set; }
        protected bool EnableReselection { get; set; }
        protected bool EnableUpdate { get; set; }
        protected bool CascadeInsertOrUpdate { get; set; }
        protected bool CascadeRefresh { get; set; }

        // The user's server API settings, which the insert hands to the database.
        protected bool Api_ini_servers { get; set; }
        protected bool Api_moodle_key_servers { get; set; }
        protected bool Api_moodle_object_servers { get; set; }
        protected bool Api_moodle_type_servers { get; set; }
        protected int License_server_id { get; set; }
        protected string Api_ini_file_location { get; set; }
        protected string Api_moodle_key { get; set; }
        protected string Api_moodle_object { get; set; }
        protected string Api_moodle_type { get; set; }

        /// <summary>The id of the user's purse (column PRI_PurID).</summary>
        [Browsable(false)]
        public int PRI_PurID
        {
            get { return RowValue<int>("PRI_PurID"); }
        }

        /// <summary>1 for a service account (column PRI_IsService), which the view leaves out of its selections.</summary>
        [Browsable(false)]
        public int IsService
        {
            get { return RowValue<int>("PRI_IsService"); }
        }

        T RowValue<T>(string column)
        {
            return DataRow != null && DataRow.Table.Columns.Contains(column) ? DataRow[column].GetDataRowValue<T>() : default(T);
        }

        /// <summary>Whether the user's privileges may be denied: a user whose access level does not manage users.</summary>
        bool CanDeny
        {
            get { return this.AccessLevel == null || !this.AccessLevel.AllowManageUsers; }
        }

        private readonly PrivilegeList _privilegeTable = new PrivilegeList();

        /// <summary>The privileges the access-level fix-up left the user with.</summary>
        PrivilegeList PrivilegeTable
        {
            get { return _privilegeTable; }
        }
    }
}
