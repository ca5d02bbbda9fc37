using System;
using System.Collections.Generic;
using System.ComponentModel;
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
    }
}
