using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// The row-backed side of a data object (its DataRow, the access of its properties, the query builder's data),
    /// the property helpers its subclasses call and the split information of a create object's children.
    /// </summary>
    public abstract partial class DataObject
    {
        /// <summary>The separator of the id lists a row holds in one column ("1#2#3").</summary>
        public const char HASH_SEPARATOR = '#';

        private Dictionary<string, object> values = new Dictionary<string, object>();
        private PropertyAccessTypes getSet;
        private DataObjectSplitInfo splitInfo;

        /// <summary>The row the object was read from; row-backed objects keep their values in it.</summary>
        [Browsable(false)]
        public DataRow DataRow { get; set; }

        /// <summary>How each property may be accessed; a property that is not ReadWrite is read-only in the grids.</summary>
        [Browsable(false)]
        protected PropertyAccessTypes GetSet
        {
            get { return getSet ?? (getSet = new PropertyAccessTypes(this)); }
        }

        /// <summary>The lists of the data objects loaded so far, by type.</summary>
        public static BindingListCache Cache
        {
            get { return BindingListCache.Cache; }
        }

        [Browsable(false)]
        public bool IsDirty { get; set; }

        /// <summary>Whether the object has no record yet.</summary>
        [Browsable(false)]
        public virtual bool IsNew
        {
            get { return this.Id == 0; }
        }

        /// <summary>The record id (Id) under the name some callers use.</summary>
        [Browsable(false)]
        public int ID
        {
            get { return this.Id; }
            set
            {
                PropertyInfo idProperty = this.GetType().GetProperty("Id", typeof(int));
                if (idProperty != null && idProperty.CanWrite)
                    idProperty.SetValue(this, value, null);
            }
        }

        /// <summary>Whether the logged-on administrator holds the privilege on the object.</summary>
        public bool IsPrivileged(string privilege)
        {
            return this.HasPermission(privilege);
        }

        /// <summary>The value of the property of the name (read and written through its descriptor).</summary>
        public object this[string propertyName]
        {
            get
            {
                PropertyDescriptor property = TypeDescriptor.GetProperties(this)[propertyName];
                return property == null ? null : property.GetValue(this);
            }
            set
            {
                PropertyDescriptor property = TypeDescriptor.GetProperties(this)[propertyName];
                if (property != null)
                    property.SetValue(this, value);
            }
        }

        /// <summary>A copy of the object (null for none).</summary>
        public static DataObject Clone(DataObject dataObject)
        {
            return dataObject == null ? null : dataObject.Clone();
        }

        /// <summary>The key that tells the object from every other: its type and its id.</summary>
        [Browsable(false)]
        public virtual string Key
        {
            get { return this.GetType().Name + ":" + this.Id; }
        }

        /// <summary>The id a list box keys the object by (its Id).</summary>
        [Browsable(false)]
        public int ListBoxId
        {
            get { return this.Id; }
        }

        /// <summary>The text a list box shows for the object.</summary>
        [Browsable(false)]
        public string DisplayText
        {
            get
            {
                var listBoxItem = this as UITypeEditors.IListBoxItem;
                return listBoxItem != null ? listBoxItem.ListBoxDisplayName : this.DisplayValue;
            }
        }

        /// <summary>The object a list box item stands for: the object itself.</summary>
        [Browsable(false)]
        public object Value
        {
            get { return this; }
        }

        /// <summary>Whether the object stands among the included items of a priority list (PriorityEditor).</summary>
        [Browsable(false)]
        public bool IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }
        private bool isValid = true;

        /// <summary>Whether the object's type decides HasPermission itself.</summary>
        [Browsable(false)]
        protected bool OverridesHasPermission
        {
            get { return this.GetType().GetMethod("HasPermission", new[] { typeof(string) }).DeclaringType != typeof(DataObject); }
        }

        [Browsable(false)]
        public DataObjectSplitInfo SplitInfo
        {
            get { return splitInfo ?? (splitInfo = new DataObjectSplitInfo()); }
        }

        /// <summary>The split information of the child list of the name.</summary>
        protected DataObjectSplitInfo GetChildDataObjectType(string childName)
        {
            return SplitInfo.ChildrenInfo[childName];
        }

        /// <summary>The behaviour of the property (GetPropertyBehaviour).</summary>
        public DataObjectPropertyBehaviour GetBehaviour(string propertyName)
        {
            return this.GetPropertyBehaviour(propertyName);
        }

        /// <summary>The settings (behaviour) of the property.</summary>
        protected DataObjectPropertyBehaviour PropertyAttributes(string propertyName)
        {
            return this.GetPropertyBehaviour(propertyName);
        }

        /// <summary>Sets or clears the behaviour flags of the mask for the property.</summary>
        public void SetBehaviorMask(string propertyName, int mask, bool set)
        {
            if ((mask & DataObjectPropertyBehaviour.PropertyUpdateEnabled) != 0)
                this.GetPropertyBehaviour(propertyName).IsReadOnly = !set;
        }

        /// <summary>Runs the query the client's builder holds.</summary>
        public static DataSet GetData(PSComDBClient dbClient)
        {
            return dbClient.SQLBuilderGetData();
        }

        /// <summary>Whether the row is this object's record: the same row, or the same id.</summary>
        protected virtual bool MatchesDataRow(DataRow dataRow)
        {
            if (dataRow == null)
                return false;
            if (ReferenceEquals(dataRow, this.DataRow))
                return true;
            DataColumn idColumn = dataRow.Table.Columns["Id"];
            return idColumn != null && dataRow[idColumn] != DBNull.Value && Convert.ToInt32(dataRow[idColumn]) == this.Id;
        }

        /// <summary>The name of the property the expression reads.</summary>
        protected static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }

        /// <summary>The object a grid's group header row stands for (IGroupRowObject.GroupRowObject).</summary>
        public static DataObject HeaderDataObject
        {
            get { return headerDataObject ?? (headerDataObject = new HeaderRowObject()); }
        }
        private static DataObject headerDataObject;

        private sealed class HeaderRowObject : DataObject { }

        /// <summary>
        /// Marks <paramref name="propertyName"/> of the object in error, and logs <paramref name="message"/>, when a
        /// loaded object of its type is a duplicate of it by <paramref name="isDuplicate"/>.
        /// </summary>
        public static bool CheckForDuplicate<T>(T dataObject, string propertyName, Func<T, bool> isDuplicate, string message) where T : DataObject
        {
            bool duplicate = ObjectPopulation.Instance.GetList(dataObject.GetType()).OfType<T>().Any(isDuplicate);
            if (duplicate)
            {
                LegacyBridge.Instance.AdminServerError.LogFormattedWarning("{0}: {1}", dataObject.GetType().Name, message);
                dataObject.SetPropertyError(propertyName);
            }
            return duplicate;
        }

        /// <summary>
        /// The same check, where a duplicate is another object with equal values of the property and of each column
        /// (a property path such as "Category.Name").
        /// </summary>
        public static bool CheckForDuplicate<T>(T dataObject, string propertyName, string message, params string[] columns) where T : DataObject
        {
            string[] paths = new[] { propertyName }.Concat(columns).ToArray();
            return CheckForDuplicate(dataObject, propertyName, other => !ReferenceEquals(other, dataObject) && paths.All(path => object.Equals(PathValue(other, path), PathValue(dataObject, path))), message);
        }

        private static object PathValue(object value, string path)
        {
            foreach (string name in path.Split('.'))
            {
                PropertyInfo property = value == null ? null : value.GetType().GetProperties().FirstOrDefault(p => p.Name == name);
                value = property == null ? null : property.GetValue(value, null);
            }
            return value;
        }

        /// <summary>
        /// The getter's value, or default(T) while one of the values it rests on (the members of
        /// <paramref name="dependsOn"/>, e.g. <c>new { chargingModel }</c>) is null.
        /// </summary>
        protected T GetPropertyValue<T>(Func<T> getter, object dependsOn)
        {
            if (dependsOn != null && dependsOn.GetType().GetProperties().Any(p => p.GetValue(dependsOn, null) == null))
                return default(T);
            return getter();
        }

        /// <summary>Sets the field of the property the expression names and tells of the change.</summary>
        protected void UpdateSetProperty<T>(ref T propertyField, T value, Expression<Func<T>> property)
        {
            this.SetProperty(GetPropertyName(property), ref propertyField, value);
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }

        protected void NotifyPropertyChanged(string propertyName, object oldValue)
        {
            PropertyInfo property = this.GetType().GetProperty(propertyName);
            this.OnPropertyChanged(propertyName, oldValue, property != null && property.CanRead ? property.GetValue(this, null) : null);
        }

        /// <summary>The value the object holds under the name (set by SetValue or SetProperty(value)), else default.</summary>
        public T GetValue<T>(string name)
        {
            object value;
            return values.TryGetValue(name, out value) && value != null ? (T)value : default(T);
        }

        /// <summary>Holds the value under the name and tells of the change.</summary>
        public void SetValue<T>(string name, T value)
        {
            object oldValue;
            values.TryGetValue(name, out oldValue);
            values[name] = value;
            if (!object.Equals(oldValue, value))
                this.OnPropertyChanged(name, oldValue, value);
        }

        /// <summary>A copy that holds its own values (the rest as MemberwiseClone copies it).</summary>
        private DataObject CopyValues(DataObject clone)
        {
            clone.values = new Dictionary<string, object>(this.values);
            clone.getSet = null;
            return clone;
        }

        /// <summary>The value of the calling property.</summary>
        public T GetProperty<T>([CallerMemberName] string propertyName = null)
        {
            return GetValue<T>(propertyName);
        }

        /// <summary>Sets the value of the calling property.</summary>
        protected void SetProperty<T>(T value, [CallerMemberName] string propertyName = null)
        {
            SetValue(propertyName, value);
        }

        /// <summary>Sets the field of the calling property and tells of the change.</summary>
        protected void SetProperty<T>(ref T propertyField, T value, [CallerMemberName] string propertyName = null)
        {
            this.SetProperty(propertyName, ref propertyField, value);
        }

        /// <summary>Tells that the calling property (or the named one) changed.</summary>
        public new void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>Tells that the property is about to take the value; false when a listener cancels it.</summary>
        protected bool ChangingProperty(string propertyName, object newValue)
        {
            PropertyInfo property = this.GetType().GetProperty(propertyName);
            object oldValue = property != null && property.CanRead ? property.GetValue(this, null) : null;
            return this.OnPropertyChanging(propertyName, oldValue, newValue);
        }

        /// <summary>The access of the properties of one data object, by property name.</summary>
        public class PropertyAccessTypes
        {
            private readonly DataObject owner;
            private readonly Dictionary<string, PSAccessType> accessTypes = new Dictionary<string, PSAccessType>();

            public PropertyAccessTypes(DataObject owner)
            {
                this.owner = owner;
            }

            public PSAccessType this[string propertyName]
            {
                get
                {
                    PSAccessType accessType;
                    return accessTypes.TryGetValue(propertyName, out accessType) ? accessType : PSAccessType.ReadWrite;
                }
                set
                {
                    accessTypes[propertyName] = value;
                    owner.GetPropertyBehaviour(propertyName).IsReadOnly = value != PSAccessType.ReadWrite;
                }
            }
        }

        /// <summary>Whether each child list of a create object is split off with it, by child name.</summary>
        public class DataObjectSplitInfo
        {
            public enum SplitToggle { No, Yes }

            private ChildInfos childrenInfo;

            public SplitToggle EnableAction { get; set; }

            public ChildInfos ChildrenInfo
            {
                get { return childrenInfo ?? (childrenInfo = new ChildInfos()); }
            }

            /// <summary>The children's split information; a child not yet named is added when it is asked for.</summary>
            public class ChildInfos : Dictionary<string, DataObjectSplitInfo>
            {
                public new DataObjectSplitInfo this[string name]
                {
                    get
                    {
                        DataObjectSplitInfo info;
                        if (!TryGetValue(name, out info))
                            Add(name, info = new DataObjectSplitInfo());
                        return info;
                    }
                    set { base[name] = value; }
                }
            }
        }
    }

    /// <summary>A column (matched to the property of that name, in any case) and the value it must hold.</summary>
    public class UniquenessConstraint
    {
        public UniquenessConstraint(string columnName, object value)
        {
            this.ColumnName = columnName;
            this.Value = value;
        }

        public string ColumnName { get; private set; }

        public object Value { get; private set; }

        public bool Matches(object item)
        {
            PropertyInfo property = item.GetType().GetProperties().FirstOrDefault(p => string.Equals(p.Name, this.ColumnName, StringComparison.OrdinalIgnoreCase));
            return property != null && object.Equals(Convert.ToString(property.GetValue(item, null)), Convert.ToString(this.Value));
        }
    }
}
