using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Threading;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Shared.Library;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews
{
    [Serializable]
    [TypeConverter(typeof(PropertySortOrderTypeConverter))]
    public abstract partial class DataObject : DataObjectTypeDescriptor, IErrorInfo, IDataErrorInfo, IComparable
    {
        private const string dataObjectPropertyName  = "####DATA_OBJECT####";

        protected ManagementZone _managementZone = null;
        protected bool ignoreFilter              = false;
        protected bool _changedDuringPopulate    = false;

        private List<InformationMessage> informationMessages;
        private List<string> propertiesWithErrors;

        protected PropertyInfo namePropertyInfo;

        protected List<string> PropertiesWithWarnings
        {
            get
            {
                if (this.informationMessages != null)
                {
                    var messages = this.informationMessages.Where(im => im.Reason == InformationReason.Redundant || im.Reason == InformationReason.None);

                    var properties = new List<string>();
                    foreach (var item in messages)
                    {
                        if (!properties.Contains(item.PropertyName))
                        {
                            properties.Add(item.PropertyName);
                        }
                    }

                    return properties;
                }

                return null;
            }

            set
            {
                // Do nothing, just here for the properties grid
            }
        }

        public InformationMessage SetInformationMessage(string propertyName, InformationReason reason, string message)
        {
            int indexOfInformationMessage = -1;
            if (this.informationMessages == null)
            {
                this.informationMessages = new List<InformationMessage>();
            }
            else
            {
                indexOfInformationMessage = this.informationMessages.FindIndex(im => im.PropertyName == propertyName && im.Reason == reason);
            }

            InformationMessage informationMessage = new InformationMessage(propertyName, reason, message);

            if (indexOfInformationMessage >= 0)
            {
                this.informationMessages[indexOfInformationMessage] = informationMessage;
            }
            else
            {
                this.informationMessages.Add(informationMessage);
            }

            return informationMessage;
        }

        public void RemoveInformationMessage(string propertyName, InformationReason reason)
        {
            if (this.informationMessages != null)
            {
                int index = this.informationMessages.FindIndex(im => im.PropertyName == propertyName && im.Reason == reason);
                if (index >= 0)
                {
                    this.informationMessages.RemoveAt(index);
                }
            }
        }

        protected virtual string MandatoryMessageText(string propertyName)
        {
            return string.Format(SRLocaliser.Instance.SRmr.GetString("ValidatePropertyValues.Mandatory.ErrorMessage.Format"), propertyName);
        }

        private InformationMessage GetStoredInformationMessage(string propertyName, InformationReason reason)
        {
            if (this.informationMessages != null)
            {
                return this.informationMessages.FirstOrDefault(im => im.PropertyName == propertyName && im.Reason == reason);
            }

            return null;
        }

        public virtual InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            return this.GetStoredInformationMessage(propertyName, reason);
        }

        public string GetMessage(string propertyName, InformationReason reason)
        {
            var message = this.GetInformationMessage(propertyName, reason);

            if (message != null)
            {
                return message.Message;
            }

            return null;
        }

        public void ClearInformationMessages(InformationReason reason)
        {
            if (this.informationMessages != null)
            {
                this.informationMessages.RemoveAll(im => im.Reason == reason);
            }
        }

        public void ClearInformationMessages()
        {
            this.informationMessages = null;
            this.PropertiesWithWarnings = null;
        }

        public DataObject()
        {          
            this.IsReadOnly = false;
            this.ManagementZoneProperty = null;
            this.SetupManagementZone();
        }

        public DataObject(DataRow dataRow) : this()
        {
            this.DataRow = dataRow;
            if (dataRow != null)
            {
                this.ApplyBulkChanges(obj =>
                {
                    obj.Populate(dataRow);
                });
            }
        }

        public partial class InformationMessage
        {
            public InformationMessage(string propertyName, InformationReason reason, string message)
            {
                this.PropertyName = propertyName;
                this.Reason = reason;
                this.Message = message;
            }

            public InformationMessage() : this(null, InformationReason.None, null)
            {
            }

            public InformationMessage(string message) : this(null, InformationReason.None, message)
            {
            }

            public InformationMessage(string propertyName, InformationReason reason) : this(propertyName, reason, null)
            {
            }

            /// <summary>A message with its title (no property, no reason).</summary>
            public InformationMessage(string message, string title) : this(null, InformationReason.None, message)
            {
                this.Title = title;
            }

            public string PropertyName { get; set; }
            public InformationReason Reason { get; set; }
            public string Message { get; set; }
            public string Title { get; set; }
        }

        public static void SetReadOnly(DataObject obj, bool bRecursively)
        {
            obj.IsReadOnly = true;
            if (bRecursively)
            {
                obj.ApplyBulkChanges(child => child.IsReadOnly = true);
            }
        }

        public virtual DataObject PropertyObject()
        {
            return this;
        }

        public void SetupManagementZone()
        {
            this.ManagementZoneProperty = TypeDescriptor.GetProperties(typeof(DataObject)).Find("ManagementZone", true);
            this.DBManagementZone = null;
            if (this.ManagementZone != null)
            {
                this.DBManagementZone = this.ManagementZone.Id;
            }
        }

        [Browsable(false)]
        public bool ManagementZonePrivileges
        {
            get
            {
                if (LegacyBridge.Instance.IsMzAdminForMz(this._managementZone))
                {
                    return true;
                }

                if (this._managementZone == null)
                {
                    return false;
                }

                return PrincipalHasZonePrivilege(ApartmentState.MTA, Thread.CurrentPrincipal, p =>
                {
                    if (p.Roles == null)
                        return false;
                    IEnumerable<Role> roles = p.Roles.Where(r => r.ManagementZone != null && r.ManagementZone.Equals(this._managementZone) &&  r.Status == AdministrativeStatus.Active);
                    if (roles != null && roles.Any())
                        return true;                   
                    return false;
                });
            }
        }

        protected System.Nullable<int> DBManagementZone { get; set; }

        protected PropertyDescriptor ManagementZoneProperty { get; set; }

        [SRCategory("DataObject.Category.General")]
        [PropertySortOrder(9999)]
        [TypeConverter(typeof(ListBoxItemTypeConverter<ManagementZone>))]
        [ListBox("Name", Privileges = "Read,Update")]
        [DataObjectGridColumn(HideByDefault = true, ExcludedIfNotBrowsable = true)]
        [Editor(typeof(ListBoxEditor<ManagementZone>), typeof(UITypeEditor))]
        public virtual ManagementZone ManagementZone
        {
            get
            {               
                if (this._managementZone == null)
                {
                    if (this.ManagementZoneProperty != null)
                    {
                        // the descriptor of this very property would only read it again
                        return this.ManagementZoneProperty.ComponentType == typeof(DataObject) ? null : this.ManagementZoneProperty.GetValue(this) as ManagementZone;
                    }
                    LegacyBridge.Instance.AdminServerError.CatastrophicFailure(SRLocaliser.Instance.SRmr.GetString("ManagementZone.CatastrophicError"));
                }
                return this._managementZone;
            }

            set
            {
                this._managementZone = value;
            }
        }

        [Browsable(false)]
        public virtual bool IgnoreFilter
        {
            get
            {
                return this.ignoreFilter;
            }
            set
            {
                this.ignoreFilter = value;
            }
        }

        #region ChangedDuringPopulate
        [Browsable(false)]
        public bool ChangedDuringPopulate
        {
            get
            {
                return this._changedDuringPopulate;
            }
            set
            {
                this._changedDuringPopulate = value;
            }
        }
        #endregion

        public virtual List<string> DefaultPropertyGridExpandedItems() { return null; }

        // This clears all errors and warnings and revalidates the object.
        public void ResetErrorsAndWarnings()
        {
            this.ClearInformationMessages();
            this.ClearObjectError();
            this.ValidatePropertyValues(new InformationReason[] { InformationReason.None, InformationReason.Redundant, InformationReason.Error });
        }

        protected virtual bool DuplicateDataObjectCheckRequired(string propertyName)
        {
            return this.NamePropertyInfo != null && string.Compare(this.NamePropertyInfo.Name, propertyName, true) == 0;
        }

        public override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (e.PropertyName != DataObject.dataObjectPropertyName)
            {
                this.ValidatePropertyValues(new InformationReason[] { InformationReason.None, InformationReason.Redundant, InformationReason.Error });
                if (this.DuplicateDataObjectCheckRequired(e.PropertyName) && this.DuplicatePropertyName != null && this.DuplicatePropertyValue != null)
                {
                    this.DuplicateDataObjectCheck();
                }
            }
            base.OnPropertyChanged(e);
        }

        protected virtual bool HasPropertyMandatoryValue(string propertyName)
        {
            var propertyDescriptor = this.PropertyObject().GetType().GetProperties().FirstOrDefault(p =>
                    string.CompareOrdinal(p.Name, propertyName) == 0);

            var value = (propertyDescriptor != null) ? propertyDescriptor.GetValue(this.PropertyObject(), null) : null;

            return value != null;
        }

        public override void customProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyDescriptor pd = (PropertyDescriptor)sender;

            this.OnPropertyChanged(new PropertyChangedEventArgs(pd.Name));
        }

        public override void customProperty_PropertyChanging(object sender, CancelPropertyNotificationEventArgs e)
        {
        }

        public virtual void Populate(DataRow dataRow)
        {
            var sav = this.ignoreFilter;
            this.ignoreFilter = true;

            try
            {
                //set the property on this object instance equal to the value from the database if the names match
                foreach (PropertyDescriptor pd in this.GetProperties())
                {
                    if(pd.IsReadOnly || pd.IsBrowsable == false) 
                        continue;

                    DataColumn dc = dataRow.Table.Columns[pd.Name];
                    if (dc != null)
                    {
                        Type pdType = pd.PropertyType;

                        if (pdType == typeof(System.Nullable<Int32>))
                            pdType = typeof(Int32);
                        else if (pdType == typeof(System.Nullable<Single>))
                            pdType = typeof(Single);
                        else if (pdType == typeof(System.Nullable<Double>))
                            pdType = typeof(Double);
                        else if (pdType == typeof(System.Nullable<Boolean>))
                            pdType = typeof(Boolean);
                        else if (pdType == typeof(System.Nullable<DateTime>))
                            pdType = typeof(DateTime);

                        if (dataRow[dc] != DBNull.Value)
                        {
                            object obj = dataRow[dc];
                            if (!pdType.IsInstanceOfType(obj))
                            {
                                if (obj is Int32 && pdType.IsEnum)
                                {
                                    obj = Enum.Parse(pdType, obj.ToString(), true);
                                }
                                else if (pdType.GetCustomAttributes(typeof(TypeConverterAttribute), false) is object[] typeConverters && typeConverters.Length > 0)
                                {
                                    var typeConverterAttribute = typeConverters[0] as TypeConverterAttribute;
                                    if (typeConverterAttribute != null)
                                    {
                                        var converter = (TypeConverter)Activator.CreateInstance(Type.GetType(typeConverterAttribute.ConverterTypeName), new Type[1] { this.GetType() });
                                        obj = converter.ConvertFrom(obj.ToString());
                                    }
                                }
                                else if (typeof(IConvertible).IsAssignableFrom(pdType))
                                {
                                    obj = Convert.ChangeType(obj, pdType);
                                }
                                else
                                {
                                    // no conversion to the property's type: the subclass's Populate reads the column
                                    continue;
                                }
                            }
                            pd.SetValue(this, obj);
                        }
                        else if (pdType == typeof(byte[]))
                        {
                            pd.SetValue(this, new byte[] { });
                        }

                        if ((pdType == typeof(string)) && (dataRow[dc] == DBNull.Value))
                            pd.SetValue(this, "");
                    }
                } //end foreach
            }
            catch (ElteLixException ex)
            {
                ex.SRRethrow(ElteLixException.ExceptionIdEnum.PopulateDataObject, "Thrown from populate in the SystemSettings_29 class");
            }
            finally
            {
                this.ignoreFilter = sav;

                this.ResetErrorsAndWarnings();
                this.ValidatePropertyValues(new InformationReason[] { InformationReason.None, InformationReason.Redundant, InformationReason.Error });
            }
        }

        public virtual object DefaultValue(PropertyDescriptor propertyDescriptor)
        {
            if (propertyDescriptor.PropertyType == typeof(System.Nullable<int>))
            {
                return -1;
            }

            if (propertyDescriptor.PropertyType == typeof(byte[]))
            {
                return new byte[] { 0 };
            }

            return null;
        }

        public void DefaultValues()
        {
            this.ApplyBulkChanges(obj =>
            {
                foreach (PropertyDescriptor propertyDescriptor in obj.GetProperties())
                {
                    var defaultValue = obj.DefaultValue(propertyDescriptor);
                    if (defaultValue != null)
                    {
                        if (propertyDescriptor.GetValue(obj) == null)
                        {
                            LegacyBridge.Instance.AdminServerError.LogFormattedWarning(SRLocaliser.Instance.SRmr.GetString("DataObject.InfoTracker.DefaultValueSet"),
                                propertyDescriptor.Name);

                            propertyDescriptor.SetValue(obj, defaultValue);
                        }
                    }
                }
            });            
        }

        public void ResetValues()
        {
            this.ApplyBulkChanges(obj =>
            {
                foreach (PropertyDescriptor propertyDescriptor in obj.GetProperties())
                {
                    Object defaultValue = obj.DefaultValue(propertyDescriptor);
                    if (defaultValue == null)
                    {
                        Type type = propertyDescriptor.PropertyType;
                        if (type.IsValueType)
                        {
                            defaultValue = Activator.CreateInstance(type);
                        }
                    }

                    propertyDescriptor.SetValue(obj, defaultValue);
                }
            });
        }

        public static DataTable Populate(PSComDBClient dbClient)
        {
            return Populate(dbClient, null);
        }

        public static DataTable Populate(PSComDBClient dbClient, string whereFilter)
        {
            System.Data.DataTable result = null;
            try
            {
            }
            finally
            {
                if (result == null)
                {
                    result = new DataTable();
                }
            }
            return result;
        }

        #region Database Actions
        private static readonly Dictionary<Type, ContextViewControl> mainContextViews = new Dictionary<Type, ContextViewControl>();

        [Browsable(false)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// The record id of the object: the Id it declares as a list item or as a property of its own.
        /// </summary>
        [Browsable(false)]
        public int Id
        {
            get
            {
                var listBoxItem = this as IListBoxItem;
                if (listBoxItem != null)
                {
                    return listBoxItem.Id;
                }
                PropertyInfo idProperty = this.GetType().GetProperties().FirstOrDefault(p => p.Name == "Id" && p.DeclaringType != typeof(DataObject) && p.PropertyType == typeof(int));
                return idProperty != null ? (int)idProperty.GetValue(this, null) : 0;
            }
        }

        private readonly Dictionary<string, IBindingList> controlDataSources = new Dictionary<string, IBindingList>();

        /// <summary>
        /// Sets the list from which the editor of a property offers its values.
        /// </summary>
        protected void SetControlDataSource(IBindingList dataSource, string propertyName, object valueMember, string displayMember)
        {
            this.controlDataSources[propertyName] = dataSource;
        }

        /// <summary>
        /// Checks the roles of the logged-in administrator, in the apartment the check needs.
        /// </summary>
        protected static bool PrincipalHasZonePrivilege(ApartmentState apartmentState, System.Security.Principal.IPrincipal principal, Func<ZonePrincipal, bool> check)
        {
            Func<bool> evaluate = () => principal != null && check(new ZonePrincipal(
                ObjectPopulation.Instance.GetList(typeof(Role)).Cast<Role>().Where(role => principal.IsInRole(role.Name)).ToList()));

            if (Thread.CurrentThread.GetApartmentState() == apartmentState)
            {
                return evaluate();
            }

            bool result = false;
            var thread = new Thread(() => result = evaluate());
            thread.SetApartmentState(apartmentState);
            thread.Start();
            thread.Join();
            return result;
        }

        [Browsable(false)]
        public string UniqueObjectPropertyDisplayName { get; set; }

        /// <summary>
        /// The text that stands for this object in lists.
        /// </summary>
        [Browsable(false)]
        public virtual string DisplayValue
        {
            get
            {
                var listBoxItem = this as IListBoxItem;
                return listBoxItem != null ? listBoxItem.ListBoxDisplayName : this.ToString();
            }
        }

        public DataObjectUIHandler GetUIHandler()
        {
            return new DataObjectUIHandler(this);
        }

        protected bool AfterConstructorRefreshFromDatabaseFlag { get; set; }

        /// <summary>
        /// Registers the view that lists the data objects of a type and of the types derived from it.
        /// </summary>
        public static void SetMainContextView(Type typeOfDataObject, ContextViewControl contextView)
        {
            lock (mainContextViews)
            {
                mainContextViews[typeOfDataObject] = contextView;
            }
        }

        [Browsable(false)]
        public ContextViewControl MainContextView
        {
            get
            {
                lock (mainContextViews)
                {
                    ContextViewControl contextView;
                    for (Type type = this.GetType(); type != null; type = type.BaseType)
                    {
                        if (mainContextViews.TryGetValue(type, out contextView))
                        {
                            return contextView;
                        }
                    }
                    return null;
                }
            }
        }

        [Browsable(false)]
        public virtual string ResourceType
        {
            get
            {
                var definition = (ResourceDefinitionAttribute)Attribute.GetCustomAttribute(this.GetType(), typeof(ResourceDefinitionAttribute), true);
                return definition != null ? definition.ReferenceType : null;
            }
        }

        public virtual bool HasPrivilege(string privilege, bool temporary)
        {
            var principal = Thread.CurrentPrincipal as Principal;
            if (principal == null)
            {
                return false;
            }
            return temporary ? principal.HasTemporaryPermission(this.GetResourceObject(), privilege) : principal.HasPermission(this.GetResourceObject(), privilege);
        }

        public virtual bool HasAnyPrivilege(string[] privileges, bool temporary)
        {
            return privileges.Any(privilege => this.HasPrivilege(privilege, temporary));
        }

        /// <summary>
        /// A copy of the object with the same values.
        /// </summary>
        public virtual DataObject Clone()
        {
            return this.CopyValues((DataObject)this.MemberwiseClone());
        }

        public T GetPropertyValue<T>(string propertyName)
        {
            PropertyInfo propertyInfo = this.GetType().GetProperty(propertyName);
            object value = propertyInfo != null ? propertyInfo.GetValue(this, null) : null;
            if (value is T)
            {
                return (T)value;
            }
            if (value != null && typeof(T) == typeof(string))
            {
                return (T)(object)value.ToString();
            }
            return default(T);
        }

        /// <summary>
        /// The object that the insert form edits and creates: the one handed in, else this one.
        /// </summary>
        public virtual DataObject Create(DataObject dataObject)
        {
            return dataObject ?? this;
        }

        /// <summary>
        /// Deletes this object from the database and from the cached list that holds it.
        /// </summary>
        public void Delete()
        {
            DataObjectGrid.dataObjectAction(BindingListCache.Cache.ListHolding(this), DatabaseAction.Delete, AdminGlobal.DBClient, null, this);
        }

        public Type ToType()
        {
            return this.GetType();
        }

        /// <summary>
        /// Performs a database action on this object through the client of an interface.
        /// </summary>
        public void UpdateDataObjectAsLicensed(PSComDBClient dbClient, Interface.InterfaceType interfaceType, string privileges, DatabaseAction databaseAction)
        {
            DataObjectGrid.dataObjectAction(BindingListCache.Cache.ListHolding(this), databaseAction, dbClient, null, this);
        }

        /// <summary>
        /// Whether the action on a resource object reached the client: only for an existing administrator.
        /// </summary>
        public static bool UpdateObjectOnClientRightNow(DatabaseAction databaseAction, ResourceObject resourceObject, bool adminExists, PSComDBClient dbClient, Interface.InterfaceType interfaceType, string privileges, string whereFilter)
        {
            return adminExists && resourceObject != null && dbClient != null;
        }

        /// <summary>
        /// Reads this object again from the rows its type's Populate returns.
        /// </summary>
        public virtual void Refresh(PSComDBClient dbClient)
        {
            this.Refresh(dbClient, client =>
            {
                DataTable dataTable;
                DatabaseTableMap.Table(this.GetType()).Select(client, null, out dataTable);
                return dataTable;
            });
        }

        /// <summary>
        /// A data object without statements of its own has nothing to write.
        /// </summary>
        public virtual void Update(PSComDBClient dbClient)
        {
        }

        public virtual void Delete(PSComDBClient dbClient)
        {
        }

        /// <summary>
        /// Reads this object again from the row of the fetched table that matches it.
        /// </summary>
        protected void Refresh(PSComDBClient dbClient, Func<PSComDBClient, DataTable> fetch)
        {
            DataTable dataTable = fetch(dbClient);
            var finder = this as IFindObjectWithDataRow;
            if (dataTable == null || finder == null)
            {
                return;
            }
            DataRow dataRow = dataTable.Rows.Cast<DataRow>().FirstOrDefault(finder.GetObjectMatchFunction());
            if (dataRow != null)
            {
                this.ApplyBulkChanges(obj => obj.Populate(dataRow));
            }
        }

        protected void Update<TResult>(PSComDBClient dbClient, Func<PSComDBClient, TResult> update)
        {
            update(dbClient);
        }

        protected void Delete<TResult>(PSComDBClient dbClient, Func<PSComDBClient, TResult> delete)
        {
            delete(dbClient);
        }
        #endregion

        public static object First(Type typeOfObject)
        {
            return First(typeOfObject, source => source == null);
        }

        public static object First(Type typeOfObject, Func<object, bool> predicate)
        {
            LegacyBridge.Tracer.BeginMethod(string.Format(SRLocaliser.Instance.SRmr.GetString("DataObject.InfoTracker.First"), typeOfObject.Name));

            object result = null;
            IBindingList list = ObjectPopulation.Instance.GetList(typeOfObject);

            if (list != null)
                try
                {
                    result = list.Cast<object>().FirstOrDefault(predicate);
                }
                catch (InvalidOperationException operationException)
                {
                    LegacyBridge.Instance.AdminServerError.Log(operationException);
                    throw;
                }
                catch (Exception ex)
                {
                    LegacyBridge.Instance.AdminServerError.Log(ex);
                    throw;
                }

            LegacyBridge.Tracer.BeginMethod(SRLocaliser.Instance.SRmr.GetString("Tracer.Method.Success"));

            return result;
        }

        public static T First<T>() where T : class
        {
            return DataObject.First<T>(source => source == null);
        }

        public static T First<T>(Func<T, bool> predicate) where T : class
        {
            return First(predicate, true);
        }

        public static T First<T>(Func<T, bool> predicate, bool rethrowException) where T : class
        {
            Type typeOfObject = typeof(T);

            IBindingList list = ObjectPopulation.Instance.GetList(typeOfObject);         

            T result = First(list, predicate, false);

            if (result == null)
            {
                try
                {
                    object[] attributes = typeOfObject.GetCustomAttributes(typeof(RefreshDataObjectPolicy), true);
                    if (attributes != null && attributes.Length > 0)
                    {
                        var policy = attributes[0] as RefreshDataObjectPolicy;
                        if (policy != null && policy.RefreshAllDataObjects == RefreshAllDataObjectsPolicy.True)
                        {
                            LegacyBridge.Tracer.Warn(SRLocaliser.Instance.SRmr.GetString("DataObject.RefreshingAllDataObjects"), "EvritroAdmin.Resources");
                            list = ObjectPopulation.Instance.RefreshList(typeOfObject, false, null);
                        }
                        else
                        {
                            list = ObjectPopulation.Instance.RepopulateList(typeOfObject);
                        }
                    }
                    else
                    {
                        list = ObjectPopulation.Instance.RepopulateList(typeOfObject);
                    }

                    result = First(list, predicate, rethrowException);
                }
                catch (Exception ex)
                {
                    LegacyBridge.Instance.AdminServerError.Log(ex);
                }

            }

            return result;
        }

        public static T First<T>(IBindingList bindingList, Func<T, bool> predicate, bool rethrowException) where T : class
        {
            T result = default(T);

            if (bindingList != null)
                try
                {
                    result = bindingList.Cast<T>().FirstOrDefault(predicate);
                }
                catch (InvalidOperationException operationException)
                {
                    LegacyBridge.Instance.AdminServerError.Log(operationException);
                    if (rethrowException)
                    {
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    LegacyBridge.Instance.AdminServerError.Log(ex);
                    throw;
                }

            return result;
        }

        [Browsable(false)]
        public InsertPropertyGrid InsertPropertyGridDialog { get; set; }

        #region IErrorInfo Interface Methods

        string System.ComponentModel.IDataErrorInfo.Error
        {
            get
            {
                if ((this.propertiesWithErrors == null) && (this.PropertiesWithWarnings == null))
                {
                    return false.ToString();
                }

                if (this.propertiesWithErrors != null && this.propertiesWithErrors.Any())
                {
                    return true.ToString();
                }

                if (this.PropertiesWithWarnings == null)
                {
                    return false.ToString();
                }

                return string.Format(@"W:{0}", this.PropertiesWithWarnings.Count);
            }
        }

        string System.ComponentModel.IDataErrorInfo.this[string propertyName]
        {
            get
            {
                if (this.propertiesWithErrors == null)
                {
                    return false.ToString();
                }

                return this.propertiesWithErrors.Contains(propertyName).ToString();
            }
        }

        private void SetPropertyError(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return;
            }

            if (this.propertiesWithErrors == null)
            {
                this.propertiesWithErrors = new List<string>();
            }

            if (!this.propertiesWithErrors.Contains(propertyName))
            {
                this.propertiesWithErrors.Add(propertyName);
            }

            if (this.informationMessages != null)
            {
                int index;

                while ((index = this.informationMessages.FindIndex(im => im.PropertyName == propertyName && (im.Reason == InformationReason.Redundant || im.Reason == InformationReason.None))) >= 0)
                {
                    this.informationMessages.RemoveAt(index);
                }
            }
        }

        string IErrorInfo.Error
        {
            get
            {
                var sb = new System.Text.StringBuilder();
                if (this.propertiesWithErrors != null && this.propertiesWithErrors.Count > 0)
                {
                    sb.AppendFormat(@"E:{0}", this.propertiesWithErrors.Count);
                }

                if (this.PropertiesWithWarnings != null && this.PropertiesWithWarnings.Count > 0)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(@", ");
                    }

                    sb.AppendFormat(@"W:{0}", this.PropertiesWithWarnings.Count);
                }
                
                return sb.ToString();
            }

            set
            {
                this.SetPropertyError(value);
            }
        }

        string IErrorInfo.this[string propertyName]
        {
            get
            {
                bool descendentHasError = false;
                foreach (PropertyDescriptor propertyDescriptor in this.GetProperties())
                {
                    var errorInfo = propertyDescriptor.GetValue(this) as IErrorInfo;
                    if (errorInfo != null && errorInfo.ObjectOrParentHasErrorCondition())
                    {
                        descendentHasError = true;
                    }
                }

                if (descendentHasError)
                {
                    return null;
                }

                if (this.propertiesWithErrors == null || this.propertiesWithErrors.Contains(propertyName) == false)
                {
                    return null;
                }

                return string.Format(SRLocaliser.Instance.SRmr.GetString("IDataErrorInfo.Item.get.Message"), propertyName);
            }

            set
            {
                if (this.propertiesWithErrors == null)
                {
                    this.propertiesWithErrors = new List<string>();
                }

                this.propertiesWithErrors.Add(propertyName);
            }
        }

        public void SetObjectError()
        {
            this.propertiesWithErrors = new List<string>();
        }

        public void ClearObjectError()
        {
            this.propertiesWithErrors = null;
        }

        public virtual bool HasErrorCondition()
        {
            return this.propertiesWithErrors != null && this.propertiesWithErrors.Any();
        }

        public virtual bool HasWarningCondition()
        {
            return this.PropertiesWithWarnings != null && this.PropertiesWithWarnings.Any();
        }

        public virtual void ValidatePropertyValues(IEnumerable<InformationReason> checkForMessageType)
        {
            if (this.HasErrorCondition() && LegacyBridge.Instance.AdminServerError.ComponentTracer.Settings.Level == ElteLix.Shared.Tracer.EventLevel.Debug)
            {
                return;
            }

            this.ClearInformationMessages();

            this.ApplyBulkChanges(obj =>
            {
                #region Mandatory fields
                foreach (PropertyDescriptor propertyDescriptor in obj.GetProperties())
                {
                    if (!this.HasPropertyMandatoryValue(propertyDescriptor.Name))
                    {
                        var hasManagementZone = this.DBManagementZone.HasValue;
                        if (hasManagementZone == true)
                        {
                            DataObject.InformationMessage informationMessage = new DataObject.InformationMessage(propertyDescriptor.Name, InformationReason.Error, this.MandatoryMessageText(propertyDescriptor.Name));
                            if (this.informationMessages == null)
                            {
                                this.informationMessages = new List<InformationMessage>();
                            }

                            this.informationMessages.Add(informationMessage);
                        }
                        else
                        {
                            this.SetPropertyError(propertyDescriptor.Name);
                        }
                    }
                }
                #endregion

                // Iterate over the property grid's data objects to do inter-property and cross-object validation
                // (an object that refers back to one being validated, such as a detail to its unit, is not validated again)
                validating = validating ?? new List<DataObject>();
                validating.Add(obj);
                try
                {
                    foreach (DataObject child in obj.GetProperties().Cast<PropertyDescriptor>().Select(pd => pd.GetValue(obj)).OfType<DataObject>().Where(child => !validating.Any(v => ReferenceEquals(v, child))).ToList())
                    {
                        child.ApplyBulkChanges(this2 =>
                        {
                            this2.ValidatePropertyValues(checkForMessageType);
                        });
                    }
                }
                finally
                {
                    validating.RemoveAt(validating.Count - 1);
                }
            });
        }

        /// <summary>The objects whose children are being validated on this thread.</summary>
        [ThreadStatic]
        private static List<DataObject> validating;

        bool IErrorInfo.ObjectOrParentHasErrorCondition()
        {
            bool result = this.HasErrorCondition();
            if (result == false)
            {
                this.ApplyBulkChanges(obj =>
                {
                    result = result || obj.HasErrorCondition();
                });
            }

            return result;
        }

        void IErrorInfo.Clear()
        {
            this.ApplyBulkChanges(obj =>
            {
                obj.ClearObjectError();
            });            
        }

        #endregion

        protected List<IListBoxItem> RefreshList(List<IListBoxItem> originalList, List<IListBoxItem> newList)
        {
            // First step: Go through original list, pull out all items which also exist in new list.
            // What is left should be items which do not exist in the new list - log those.
            var changedItems = new List<IListBoxItem>(originalList);
            foreach (IListBoxItem listBoxItem in newList)
            {
                for (int i = 0; i < changedItems.Count; ++i)
                {
                    if (listBoxItem.Id == changedItems[i].Id)
                    {
                        changedItems.RemoveAt(i);
                        --i;
                    }
                }
            }

            foreach (IListBoxItem removedItem in changedItems)
            {
                LegacyBridge.Tracer.Debug(string.Format(SRLocaliser.Instance.SRmr.GetString("DataObject.RefreshList.RemovedItem.Message"), removedItem.ListBoxDisplayName), "EvritroAdmin.Resources");
            }

            // Now we go through the original list to determine which items within it also exist in the new list.
            // Those which do (and the new item is within the management zone of the data object), those are added
            // to the new list. Those which don't are omitted.
            foreach (IListBoxItem item in originalList)
            {
                if (newList.Contains(item))
                {
                    bool blankZone = (this.ManagementZone == null || this.ManagementZone.Id < 0);
                    if (blankZone || this.IgnoreFilter || (item is DataObject && this.ManagementZone.Equals(((DataObject)item).ManagementZone)))
                    {
                        newList.Add(item);
                    }
                }
            }

            newList.Sort((item1, item2) => 
            {
                return string.Compare(item1.ListBoxDisplayName, item2.ListBoxDisplayName, StringComparison.CurrentCulture);
            });

            return newList;
        }

        protected virtual PropertyInfo NamePropertyInfo
        {
            get
            {
                return this.namePropertyInfo;
            }
            set
            {
                this.namePropertyInfo = value;
            }
        }

        protected virtual string DuplicatePropertyName
        {
            get 
            {
                return null;
            }
        }

        [Browsable(false)]
        public virtual string DuplicatePropertyValue
        {
            get
            {
                var namePropertyInfo = this.NamePropertyInfo;
                return (namePropertyInfo != null) ? namePropertyInfo.GetValue(this, null) as string : null;
            }
        }

        public virtual Func<object, bool> UniqueObjectFunc()
        {
            string name = this.DuplicatePropertyValue;
            if (name != null)
            {
                return obj =>
                {
                    return !object.ReferenceEquals(this, obj) && string.Compare(name, this.NamePropertyInfo.GetValue(obj, null) as string, true) == 0;
                };
            }
            else
            {
                return null;
            }
        }

        public virtual void DuplicateDataObjectCheck()
        {
            if (this.DuplicatePropertyName != null && this.DuplicatePropertyValue != null)
            {
                DataObject duplicateObject = (DataObject.First<object>(ObjectPopulation.Instance.GetList(this.GetType()), this.UniqueObjectFunc(), false) as DataObject);
                if (duplicateObject != null)
                {
                    string duplicatePropertyValue = this.PropertyObject().DuplicatePropertyValue;
                    LegacyBridge.Instance.AdminServerError.LogFormattedWarning(SRLocaliser.Instance.SRmr.GetString("DataObject.InfoTracker.DuplicateDataObject"), this.GetType().Name, duplicatePropertyValue);
                    this.SetPropertyError(this.DuplicatePropertyName);
                }
            }
        }

        int IComparable.CompareTo(object obj)
        {
            int result = 0;

            if (obj is ElteLix.Administrator.ContextViews.TypeConverters.ListBoxItemTypeConverter.ListBoxItemTypeConverterStandardValuesCollection)
            {
                return -1;
            }

            if (this.ManagementZone == null || !(obj is DataObject) || ((DataObject)obj).ManagementZone == null)
            {
                result = 1;
            }
            else if (this.ManagementZone.CompareTo(((DataObject)obj).ManagementZone) == -1)
            {
                result = -1;
            }            

            return result;
        }

        #region IListBoxItem Interface Methods

        public static bool ListValidation<T>(List<IListBoxItem> list) where T : IListBoxItem
        {
            bool wasValidated = false;

            var validationCollection = ObjectPopulation.Instance.GetList(typeof (T));
            foreach (var item in new List<IListBoxItem>(list))
            {
                if (!validationCollection.Contains(item))
                {
                    list.Remove(item);
                    wasValidated = true;
                }
            }

            return wasValidated;
        }

        public static IListBoxItem ListItemValidation<T>(IListBoxItem item) where T : IListBoxItem
        {
            if (item == null)
            {
                return item;
            }

            var validationCollection = ObjectPopulation.Instance.GetList(typeof(T));
            return validationCollection.Contains(item) ? item : null;
        }


        #endregion

        #region Resource Methods

        public virtual bool HasPermission(string privilege)
        {
            return this.HasPrivilege(privilege, false);
        }

        /// <summary>
        /// Checks a given array of privileges to see if this object has every one of those privileges within its
        /// management zone.
        /// </summary>
        /// <param name="privileges">An array of privileges to check for.</param>
        /// <returns>True if the object has every privilege in the array, false otherwise.</returns>
        public virtual bool HasAllPermission(string[] privileges)
        {
            bool hasAll = true;
            foreach (string priv in privileges)
            {
                if (!this.HasPermission(priv))
                {
                    hasAll = false;
                    break;
                }
            }

            return hasAll;
        }

        /// <summary>
        /// Checks all privileges to see if this object has that privilege within its management zone.
        /// </summary>
        /// <param name="privileges">An array of privileges to check for.</param>
        /// <returns>True if the privilege is present, false otherwise.</returns>
        public virtual bool HasAnyPermission(string[] privileges)
        {
            return this.HasAnyPrivilege(privileges, false);                
        }

        /// <summary>
        /// Checks if this data object has the privilege passed in as a temporary privilege.
        /// </summary>
        /// <param name="privilege">The privilege to check.</param>
        /// <returns>True if the user has the privilege, but the privilege expires.</returns>
        public virtual bool HasTemporaryPermission(string privilege)
        {
            return this.HasPrivilege(privilege, true);
        }

        /// <summary>
        /// Builds the actual resourceObject string basd upon this data object's management
        /// zone and the resource reference string.
        /// </summary>
        /// <returns>The fully qualified resourceObject string.</returns>
        public virtual ResourceObject GetResourceObject()
        {
            if (this.ManagementZone != null)
            {
                ResourceObject resource = base.GetResourceObject();
                resource.Item = this;
                resource.ParentId = this.ManagementZone.ResourceObject().ReferenceId;
                return resource;
            }

            return base.GetResourceObject();
        }
        #endregion

        /// <summary>
        /// Gets the common privileges required to create a new data object.
        /// </summary>
        /// <returns>The minimum required privileges.</returns>
        public virtual IEnumerable<string> NewDataObjectPrivileges()
        {
            return new string[] { "New" };
        }

        public virtual bool CanDeleteDataObject()
        {
            return this.HasPermission("Delete") && Thread.CurrentPrincipal.HasPrivilege(this.ResourceType, this.GetResourceObject(), "Read");
        }

        #region Management Zone
        private void SetupManagementZoneCombo()
        {
            IBindingList list = ObjectPopulation.Instance.GetList(typeof(ManagementZone));
            this.SetControlDataSource(list, "ManagementZone", null, "Name");
        }

        private static int MzSort(ManagementZone mz)
        {
            var mzmi = mz as ManagementZone.AdminMzManagementZone;
            return (mzmi != null) ? -10000 : mz.Id;
        }

        private static string GetManagementZoneTypeDisplayName(PropertyDescriptor propertyDescriptor)
        {
            var mzta = (ManagementZoneTypeAttribute)propertyDescriptor.Attributes[typeof(ManagementZoneTypeAttribute)];
            return (mzta) == null ? SRLocaliser.Instance.SRmr.GetString("DataObject.MzTypeDisplayName") : mzta.DisplayName;
        }

        private static string GetManagementZoneTypeDescription(PropertyDescriptor propertyDescriptor)
        {
            var mzta = (ManagementZoneTypeAttribute)propertyDescriptor.Attributes[typeof(ManagementZoneTypeAttribute)];
            return (mzta == null) ? SRLocaliser.Instance.SRmr.GetString("DataObject.MzTypeDescription") : mzta.Description;
        }

        private static bool IsNotAdminManagementZone(ManagementZone mz)
        {
            var mzmi = mz as ManagementZone.AdminMzManagementZone;
            return mzmi == null;
        }

        private static bool IsUnassignedManagementZone(object obj)
        {
            var mz = obj as ManagementZone;
            return mz != null && mz.Id == -1;
        }

        private static bool IsNullOrStandardValues(object source)
        {
            return source == null || source is ElteLix.Administrator.ContextViews.TypeConverters.ListBoxItemTypeConverter.ListBoxItemTypeConverterStandardValuesCollection;
        }

        private bool IsManagementZonePropertyHidden(string pn)
        {
            return !this.ignoreFilter && this.managementZonePropertyHidden(pn);
        }

        private bool IsRestrictedByManagementZone(string pn)
        {
            return this.ignoreFilter || this.restrictByManagementZone(pn);
        }

        private bool managementZonePropertyHidden(string propertyName)
        {
            if (string.Compare("ManagementZone", propertyName, true) == 0)
            {
                if (this.ManagementZoneProperty != null)
                {
                    var attr = (ListBoxAttribute)this.ManagementZoneProperty.Attributes[typeof(ListBoxAttribute)];
                    if (attr != null)
                    {
                        var arrPrivileges = attr.Privileges.Split(',');
                        if (arrPrivileges != null)
                        {
                            foreach (string privilege in arrPrivileges)
                            {
                                if (string.Compare("Update", privilege, true) == 0)
                                {
                                    this.managementZonePropertyHiddenBrowsableAttribute.SetReadOnly(false);
                                    return false;
                                }
                            }
                        }
                    }
                }

                this.managementZonePropertyHiddenBrowsableAttribute.SetReadOnly(true);
                return true;
            }
            
            return false;
        }

        private bool restrictByManagementZone(string propertyName)
        {
            if (string.Compare("ManagementZone", propertyName, true) == 0)
            {
                var security = ManagementZoneUniPrintPrivilegeManager.Instance.GetSecurityLevelForResourceType(this.ResourceType);

                if (this.ManagementZone is ManagementZone.AdminMzManagementZone && security == ManagementZoneSecurityLevel.Strict)
                {
                    return false;
                }
                
                if (this.ManagementZone is ManagementZone.WinMzManagementZone && (security == ManagementZoneSecurityLevel.Strict || security == ManagementZoneSecurityLevel.Relaxed))
                {
                    return false;
                }                

                if (this.ManagementZonePrivileges)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        private BrowsableAttribute managementZonePropertyHiddenBrowsableAttribute
        {
            get
            {
                var bao = PropertyDescriptorExtensions.GetAttribute<BrowsableAttribute>(this.customProperties.Find("ManagementZone", true), true);
                if (bao == null)
                {
                    this.customProperties.Find("ManagementZone", true).Attributes.Add(new BrowsableAttribute(false));
                    bao = PropertyDescriptorExtensions.GetAttribute<BrowsableAttribute>(this.customProperties.Find("ManagementZone", true), true);
                }

                System.Diagnostics.Debug.Assert(bao != null, string.Format("Missing Browsable attribute in {0}Descriptor ", "ManagementZone"));
                return bao;
            }
        }
    }
}
