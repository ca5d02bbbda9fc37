using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>What the grid is doing with a data object while its database action runs.</summary>
    public enum DataObjectCurrentOperation
    {
        None,
        Inserting,
        Updating,
        Deleting,
        Refreshing
    }

    /// <summary>The database operation in progress (set by DataObjectGrid.dataObjectAction).</summary>
    public static class DataObjectDetails
    {
        [ThreadStatic]
        private static DataObjectCurrentOperation currentOperation;

        public static DataObjectCurrentOperation CurrentOperation
        {
            get { return currentOperation; }
            set { currentOperation = value; }
        }
    }

    /// <summary>Whether the property grid is being filled from the object's data or edited normally.</summary>
    public enum PropertyGridPopulationState
    {
        normal,
        dataObject
    }

    /// <summary>The properties of one data object that stand in one category ("Category.General").</summary>
    public class DataObjectPropertyCategory
    {
        private readonly DataObject owner;

        public DataObjectPropertyCategory(DataObject owner, string category)
        {
            this.owner = owner;
            this.Category = category;
        }

        public string Category { get; private set; }

        /// <summary>The names of the properties whose category key is the category or ends with it.</summary>
        public IEnumerable<string> PropertyNames
        {
            get
            {
                return from property in owner.GetType().GetProperties()
                       let key = property.GetCustomAttributesData()
                                         .Where(a => typeof(System.ComponentModel.CategoryAttribute).IsAssignableFrom(a.Constructor.DeclaringType) && a.ConstructorArguments.Count == 1)
                                         .Select(a => a.ConstructorArguments[0].Value as string).FirstOrDefault()
                       where key != null && (key == Category || key.EndsWith("." + Category, StringComparison.Ordinal))
                       select property.Name;
            }
        }

        /// <summary>The behaviour of the category's property of the name (in any case); null when the category has none.</summary>
        public DataObjectPropertyBehaviour Find(string propertyName)
        {
            string name = PropertyNames.FirstOrDefault(n => string.Equals(n, propertyName, StringComparison.OrdinalIgnoreCase));
            return name == null ? null : owner.GetPropertyBehaviour(name);
        }
    }

    public abstract partial class DataObject
    {
        /// <summary>Whether the object is in error: a property in error, or an information message of a reason the test takes.</summary>
        protected bool HasErrorCondition(Func<InformationReason, bool> reason)
        {
            return this.HasErrorCondition() || (this.informationMessages != null && this.informationMessages.Any(message => reason(message.Reason)));
        }

        private int updateChangesDepth;
        private Dictionary<string, string> validationDescriptors;

        /// <summary>The properties of the object in the category.</summary>
        public DataObjectPropertyCategory Categorise(string category)
        {
            return new DataObjectPropertyCategory(this, category);
        }

        /// <summary>The behaviour (range, read-only, mandatory…) of the property of the name.</summary>
        public DataObjectPropertyBehaviour GetPropertyDescriptor(string propertyName)
        {
            return this.GetPropertyBehaviour(propertyName);
        }

        /// <summary>The behaviours of the object's properties, by property name.</summary>
        protected DataObjectPropertyBehaviours propertyDescriptors
        {
            get { return new DataObjectPropertyBehaviours(this); }
        }

        public class DataObjectPropertyBehaviours
        {
            private readonly DataObject owner;

            public DataObjectPropertyBehaviours(DataObject owner)
            {
                this.owner = owner;
            }

            public DataObjectPropertyBehaviour this[string propertyName]
            {
                get { return owner.GetPropertyBehaviour(propertyName); }
            }
        }

        /// <summary>The name the object shows: its name property, else its Name, else its text.</summary>
        [Browsable(false)]
        public virtual string DisplayName
        {
            get
            {
                PropertyInfo nameProperty = this.NamePropertyInfo ?? this.GetType().GetProperty("Name", typeof(string));
                return nameProperty != null ? nameProperty.GetValue(this, null) as string : this.ToString();
            }
        }

        /// <summary>The messages an edit in the property grid gives rise to; a plain data object has none.</summary>
        public virtual List<string> PropertyGridOnPropertyChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            return new List<string>();
        }

        /// <summary>Whether the database holds a record of the type with the id (read through the type's Populate).</summary>
        public static bool InRepository(int id, Type typeOfDataObject, Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            DataTable dataTable;
            DatabaseTableMap.Table(typeOfDataObject).Select(dbClient, null, out dataTable);
            DataColumn idColumn = dataTable.Columns.Cast<DataColumn>().FirstOrDefault(c => string.Equals(c.ColumnName, "Id", StringComparison.OrdinalIgnoreCase));
            return idColumn != null && dataTable.Rows.Cast<DataRow>().Any(row => row[idColumn] != DBNull.Value && Convert.ToInt32(row[idColumn]) == id);
        }

        /// <summary>Whether the other object is the same record: the same type and id.</summary>
        public bool AreEqual(DataObject other)
        {
            return other != null && other.GetType() == this.GetType() && other.Id == this.Id;
        }

        /// <summary>The key of the object (Key: its type and id).</summary>
        [Browsable(false)]
        public string ObjectKey
        {
            get { return this.Key; }
        }

        /// <summary>The custom property of the name; for a real property of the name, its behaviour (null for none).</summary>
        public DataObjectCustomProperty GetCustomProperty(string name)
        {
            DataObjectCustomProperty customProperty = this.HasCustomProperties() ? this.GetCustomProperties().ToList().Find(name, false) : null;
            if (customProperty != null || this.GetType().GetProperty(name) == null)
                return customProperty;
            if (!(this.PropertyBehaviours[name] is DataObjectCustomProperty))
                this.PropertyBehaviours[name] = new DataObjectCustomProperty(name);
            return (DataObjectCustomProperty)this.GetPropertyBehaviour(name);
        }

        [Browsable(false)]
        public PropertyGridPopulationState PropertyGridPopulationState { get; set; }

        [Browsable(false)]
        public bool HideActionProperties { get; set; }

        [Browsable(false)]
        public bool IsMarkedForUpdate { get; set; }

        [Browsable(false)]
        public bool IsDataChanged { get; set; }

        /// <summary>The row the object's pending update is written to.</summary>
        [Browsable(false)]
        public DataRow DataRowForUpdate { get; set; }

        /// <summary>Whether amounts are cut (not rounded) to the currency's decimal places.</summary>
        [Browsable(false)]
        public bool TruncateToDecimalPlaces { get; set; }

        /// <summary>Whether the entry takes a new value; a change outside an update marks the object dirty.</summary>
        protected bool EntryValueChanged<T>(T currentValue, T newValue)
        {
            bool changed = !EqualityComparer<T>.Default.Equals(currentValue, newValue);
            if (changed && updateChangesDepth == 0)
                this.IsDirty = true;
            return changed;
        }

        /// <summary>Starts writing the object's changes to the database.</summary>
        protected void BeginUpdateChanges()
        {
            updateChangesDepth++;
        }

        /// <summary>Ends writing the object's changes: the object holds no unsaved change.</summary>
        protected void EndUpdateChanges()
        {
            if (updateChangesDepth > 0)
                updateChangesDepth--;
            if (updateChangesDepth == 0)
                this.IsDirty = false;
        }

        /// <summary>Sets the field of the calling property and tells of the change.</summary>
        protected void SetPropertyValue<T>(ref T propertyField, T value, [CallerMemberName] string propertyName = null)
        {
            this.SetProperty(propertyName, ref propertyField, value);
        }

        /// <summary>Whether the new value differs from the previous one, so the record must be updated.</summary>
        protected static bool RequiresPropertyUpdate<T>(T previousValue, T newValue)
        {
            return !EqualityComparer<T>.Default.Equals(previousValue, newValue);
        }

        /// <summary>Saves the object through its update action when that is required; false when the save failed.</summary>
        protected bool UpdateIfConnected(bool updateRequired)
        {
            if (!updateRequired)
                return true;
            try
            {
                DataObjectGrid.dataObjectAction(BindingListCache.Cache.ListHolding(this), DatabaseAction.Update, AdminGlobal.DBClient, null, this);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionManager.HandleException(ex);
                return false;
            }
        }

        /// <summary>Tells that the calling property's value changed (e.g. back to its previous value).</summary>
        protected void OnPropertyValueChanged([CallerMemberName] string propertyName = null)
        {
            this.OnPropertyChanged(propertyName);
        }

        /// <summary>Shows the saved value of the calling property in the views' text boxes, by telling of the change.</summary>
        protected static void UpdateDataObjectTextBox(DataObject dataObject, object value, [CallerMemberName] string propertyName = null)
        {
            dataObject.OnPropertyChanged(propertyName);
        }

        /// <summary>Ties the column to the calling property, whose validation ValidateProperty runs.</summary>
        protected void SetValidationDescriptor(string columnName, [CallerMemberName] string propertyName = null)
        {
            if (validationDescriptors == null)
                validationDescriptors = new Dictionary<string, string>();
            validationDescriptors[columnName] = propertyName;
        }

        /// <summary>
        /// Runs the validation of the property the column stands for (mandatory, entry length, range) against the
        /// value; a failure is kept as the property's error message, a pass clears it. True when the value is valid.
        /// </summary>
        protected bool ValidateProperty(string columnName, object value, [CallerMemberName] string propertyName = null)
        {
            string mapped;
            if (validationDescriptors != null && validationDescriptors.TryGetValue(columnName, out mapped))
                propertyName = mapped;

            DataObjectPropertyBehaviour behaviour = this.GetPropertyBehaviour(propertyName);
            PropertyInfo property = this.GetType().GetProperty(propertyName);
            DataObjectEntryAttribute entry = property == null ? null : (DataObjectEntryAttribute)Attribute.GetCustomAttribute(property, typeof(DataObjectEntryAttribute));
            int maxLength = behaviour.FieldLength > 0 ? behaviour.FieldLength : entry != null ? entry.Length : 0;
            bool empty = value == null || value == DBNull.Value || (value is string && ((string)value).Length == 0);

            string message = null;
            if (empty && behaviour.IsMandatory)
                message = this.MandatoryMessageText(propertyName);
            else if (value is string && maxLength > 0 && ((string)value).Length > maxLength)
                message = SR.GetString("DataObject.Validation.TooLong", propertyName, maxLength);
            else if (!empty && behaviour.RangeChecker != null && !behaviour.RangeChecker.Contains(value))
                message = SR.GetString("DataObject.Validation.OutOfRange", propertyName);

            if (message == null)
                this.RemoveInformationMessage(propertyName, InformationReason.Error);
            else
                this.SetInformationMessage(propertyName, InformationReason.Error, message);
            return message == null;
        }

        /// <summary>A parameter of the name whose value the caller sets (DBNull until then).</summary>
        protected static SqlParameter GetSqlParameter(string parameterName)
        {
            return new SqlParameter { ParameterName = parameterName, Value = DBNull.Value };
        }

        /// <summary>Adds a parameter of the name to the command's parameters.</summary>
        protected static SqlParameter AddSqlParameter(SqlParameterCollection parameters, string parameterName)
        {
            return parameters.Add(GetSqlParameter(parameterName));
        }

        /// <summary>
        /// Fills the table with one row of the object's plain-valued properties, in the state that makes a data
        /// adapter run the command of the current operation (insert: added, delete: deleted, else modified).
        /// </summary>
        protected DataTable PopulateDataTableWithSingleDataObject(DataTable dataTable)
        {
            var properties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                 .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && IsPlainType(p.PropertyType)).ToList();
            foreach (PropertyInfo property in properties)
            {
                if (!dataTable.Columns.Contains(property.Name))
                    dataTable.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            }

            DataRow row = dataTable.NewRow();
            foreach (PropertyInfo property in properties)
                row[property.Name] = property.GetValue(this, null) ?? DBNull.Value;
            dataTable.Rows.Add(row);

            switch (DataObjectDetails.CurrentOperation)
            {
                case DataObjectCurrentOperation.Inserting:
                    break;
                case DataObjectCurrentOperation.Deleting:
                    row.AcceptChanges();
                    row.Delete();
                    break;
                default:
                    row.AcceptChanges();
                    row.SetModified();
                    break;
            }
            return dataTable;
        }

        private static bool IsPlainType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(byte[]) || type == typeof(Guid);
        }

        /// <summary>Orders this object against another by the value of the property of the name (text in any case).</summary>
        protected int PropertyCompareTo(string propertyName, object obj)
        {
            if (obj == null)
                return 1;
            PropertyInfo mine = this.GetType().GetProperty(propertyName);
            PropertyInfo theirs = obj.GetType().GetProperty(propertyName);
            if (mine == null || theirs == null)
                return string.Compare(this.ToString(), obj.ToString(), StringComparison.CurrentCultureIgnoreCase);
            object a = mine.GetValue(this, null), b = theirs.GetValue(obj, null);
            if (a is string || b is string)
                return string.Compare(a as string, b as string, StringComparison.CurrentCultureIgnoreCase);
            return Comparer.Default.Compare(a, b);
        }

        public partial class InformationMessage
        {
            /// <summary>A message that tells nothing.</summary>
            public static InformationMessage Empty
            {
                get { return new InformationMessage(); }
            }

            /// <summary>The message (Message) under the names other callers use.</summary>
            public string Description { get { return this.Message; } set { this.Message = value; } }

            public string Text { get { return this.Message; } set { this.Message = value; } }

            /// <summary>What the user should do about it.</summary>
            public string Instructions { get; set; }

            /// <summary>Where more is told about it.</summary>
            public string Link { get; set; }

            // How the message is shown in a message box.
            public System.Windows.Forms.MessageBoxButtons Buttons { get; set; }
            public System.Windows.Forms.MessageBoxIcon Icon { get; set; }
            public System.Windows.Forms.MessageBoxDefaultButton DefaultButton { get; set; }
            public System.Windows.Forms.MessageBoxOptions Options { get; set; }
            public string HelpFilePath { get; set; }
            public string HelpKeyword { get; set; }
            public System.Windows.Forms.HelpNavigator HelpNavigator { get; set; }
        }
    }
}
