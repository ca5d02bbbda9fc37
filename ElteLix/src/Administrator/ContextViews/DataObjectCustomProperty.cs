using System;
using System.Collections.Generic;


namespace ElteLix.Administrator.ContextViews
{
    public partial class DataObjectCustomProperty : DataObjectPropertyBehaviour
    {
        private object value;
        private string category;
        private Type componentType;
        private List<Attribute> attributes = new List<Attribute>();
        private int maxLength;

        /// <summary>
        /// We use manual serialization to Smallxml - it cuts down on file size. This is
        /// the copy constructor.
        /// </summary>
        /// <param name="dataObjectCustomProperty"></param>
        public DataObjectCustomProperty(DataObjectCustomProperty dataObjectCustomProperty)
            : base(dataObjectCustomProperty)
        {
            this.Value = dataObjectCustomProperty.Value;
            this.Category = dataObjectCustomProperty.Category;
            this.Attributes = new List<Attribute>(dataObjectCustomProperty.Attributes);
            this.MaxLength = dataObjectCustomProperty.MaxLength;
        }

        /// <summary>
        /// We must have a default constructor.
        /// </summary>
        public DataObjectCustomProperty()
            : this("DataObject_Property")
        {
        }

        /// <summary>
        /// Constructor - attributes are initialized.
        /// </summary>
        /// <param name="propertyName">Property name of the data object</param>
        public DataObjectCustomProperty(string propertyName)
            : base(propertyName)
        {
            this.Attributes = new List<Attribute>();
        }

        /// <summary>
        /// Property constructor that takes the data object property and the custom
        /// property value.
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <param name="value">Property value</param>
        public DataObjectCustomProperty(string propertyName, object value)
            : this(propertyName)
        {
            this.Category = "DataObject_Property";
            this.Value = value;
        }

        /// <summary>
        /// The category of the property e.g. Network, Automatic, Security etc.
        /// </summary>
        public string Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }

        /// <summary>
        /// The value of the custom property
        /// </summary>
        public object Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Component type - returns the value of the value property type.
        /// </summary>
        /// <remarks>This property can be ignored.</remarks>
        public Type ComponentType
        {
            get
            {
                return componentType;
            }
            set
            {
                componentType = value;
            }
        }

        /// <summary>
        /// Property type returns the null type. c.f. Component type
        /// </summary>
        public virtual Type PropertyType
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The attributes associated with this custom property e.g. read-only etc.
        /// </summary>
        public List<Attribute> Attributes
        {
            get
            {
                return attributes;
            }
            private set
            {
                attributes = value;
            }
        }

        /// <summary>
        /// Maximum length that may be entered in the property (in characters).
        /// </summary>
        public string Name
        {
            get { return this.PropertyName; }
            set { this.PropertyName = value; }
        }

        public PropertyDataType Type { get; set; }

        /// <summary>
        /// Whether the value is calculated rather than entered.
        /// </summary>
        public bool Calculated { get; set; }

        /// <summary>
        /// The type of the data object that holds the property.
        /// </summary>
        public Type ObjectType { get; set; }

        public Attribute[] GetAttributes()
        {
            return this.attributes.ToArray();
        }

        public int MaxLength
        {
            get
            {
                return maxLength;
            }
            set
            {
                maxLength = value;
            }
        }

        // The editor and converter types under the names the views set.
        public Type EditorType { get { return this.UITypeEditor; } set { this.UITypeEditor = value; } }

        public Type Editor { get { return this.UITypeEditor; } set { this.UITypeEditor = value; } }

        public Type TypeConverterType { get { return this.TypeConverter; } set { this.TypeConverter = value; } }

        public Type ConverterType { get { return this.TypeConverter; } set { this.TypeConverter = value; } }

        public Type ValueType { get { return this.TypeConverter; } set { this.TypeConverter = value; } }

        // What a role's custom property carries: its key, the role that must hold the privilege, whether the
        // role's name is added to the display name, and the permission levels of the create and the criterion.
        public string Key { get; set; }

        public string RequiredPrivilegeOwner { get; set; }

        public bool AppendDisplayName { get; set; }

        public object CreatePrivilegeNature { get; set; }

        public object CriterionOsqlParameter { get; set; }

        public bool Hidden { get { return this.IsHidden; } set { this.IsHidden = value; } }

        /// <summary>The range the value is built within (RangeChecker).</summary>
        public Helpers.IRange ConstructionValue { get { return this.RangeChecker; } set { this.RangeChecker = value; } }

        /// <summary>Whether the value can be edited (the opposite of IsReadOnly).</summary>
        public bool WriteMode { get { return !this.IsReadOnly; } set { this.IsReadOnly = !value; } }

        /// <summary>Whether several objects' values are edited at once (IsMergable).</summary>
        public bool MergeDataTypesSupported { get { return this.IsMergable; } set { this.IsMergable = value; } }

        /// <summary>The name of the resource manager whose strings name the property.</summary>
        public string ResourceManagerId { get; set; }

        /// <summary>The property the value shows.</summary>
        public System.Reflection.PropertyInfo PropertyDescriptor { get; set; }

        /// <summary>Works out the value when it is read; null for a plain value.</summary>
        public Delegate EvaluateDelegate { get; set; }

    }

    public enum PropertyDataType
    {
        Text,
        Integer,
        List,
        Memo,
    }
}
