using System;

using System.ComponentModel;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Shared.Library;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// Encapsulates the metadata describing the behavior of a data object property. Based
    /// on the .NET PropertyDescriptor however we are derived from standard object in order
    /// that we can be references from an XML configuration file.
    /// </summary>
    public class DataObjectPropertyBehaviour : PropertyNotifications
    {
        /// <summary>
        /// Takes the internal class name. I.e. the java name which is passed to data
        /// objects which are to be saved to the Java object table.
        /// </summary>
        private string javaClassName;

        /// <summary>
        /// Display name for the UI. e.g. for the property grid
        /// </summary>
        private string displayName;

        /// <summary>
        /// UI description of the object (for property grids)
        /// </summary>
        private string description;

        /// <summary>
        /// Determines whether the property is read-only.
        /// </summary>
        private bool isReadOnly;

        /// <summary>
        /// Determines whether the property is browsable
        /// </summary>
        private bool isBrowsable;

        /// <summary>
        /// The default value for the property and the default value attribute
        /// </summary>
        private object defaultValue;

        /// <summary>
        /// Tells whether the value must be filled to save the data object.
        /// </summary>
        private bool isMandatory;

        /// <summary>
        /// Tells whether the property can be merged
        /// </summary>
        private bool isMergable;

        /// <summary>
        /// The type converter associated with this property.
        /// </summary>
        private Type typeConverter;

        /// <summary>
        /// The UI Type editor associated with this property
        /// </summary>
        private Type uiTypeEditor;

        /// <summary>
        /// Allows the extended property to implement the ASCII-only attribute
        /// </summary>
        private bool isAsciiOnly;

        /// <summary>
        /// Determines whether we can reset a data object to its default values. 
        /// e.g. a default driver would probably set this to false otherwise all the
        /// new drivers the user creates - reset to PCL6 definition.
        /// </summary>
        private bool canReset;

        /// <summary>
        /// A range check object for numerical values - can be null.
        /// </summary>
        private IRange rangeChecker;

        /// <summary>
        /// Determines whether this object may be entered or changed by the 
        /// user. Null simply means that the object inherits the rights of its 
        /// parent data object.
        /// </summary>
        private bool? isSecurable;

        /// <summary>
        /// The resource object. This is used to determine which roles
        /// and users to list when the property is securable.
        /// </summary>
        private ResourceObject resourceObject;
        /// <summary>
        /// Initializes default values for property.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        public DataObjectPropertyBehaviour(string propertyName)
        {
            this.PropertyName = propertyName;
            this.IsReadOnly = false;
            this.IsBrowsable = true;
            this.IsMandatory = false;
        }

        /// <summary>
        /// The behaviour of the data object as a whole ("*") or of a property not named yet.
        /// </summary>
        public DataObjectPropertyBehaviour()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Whether the property is left out of the properties the data object shows: when set, or while HiddenWhile holds.
        /// </summary>
        public bool IsHidden
        {
            get { return this.isHidden || (this.HiddenWhile != null && this.HiddenWhile()); }
            set { this.isHidden = value; }
        }

        private bool isHidden;

        /// <summary>A condition under which the property is hidden as well (e.g. while its object is being created).</summary>
        public Func<bool> HiddenWhile { get; set; }

        /// <summary>Whether the property is offered (shown) at all: the opposite of IsHidden.</summary>
        public bool Availability
        {
            get { return !this.IsHidden; }
            set { this.IsHidden = !value; }
        }

        // The settings under the names PropertyAttributes(name) callers use.
        public bool ReadOnly { get { return this.IsReadOnly; } set { this.IsReadOnly = value; } }

        public bool Browsable { get { return this.Availability; } set { this.Availability = value; } }

        public IRange Range { get { return this.RangeChecker; } set { this.RangeChecker = value; } }

        /// <summary>The value the property is reset to: its default value.</summary>
        public object Reset()
        {
            return this.DefaultValue;
        }

        /// <summary>The flag of SetBehaviorMask that lets the property be updated.</summary>
        public const int PropertyUpdateEnabled = 1;

        /// <summary>The object whose property this behaviour describes (set when the object first hands it out).</summary>
        internal DataObjectTypeDescriptor Owner { get; set; }

        /// <summary>The value the property holds now on its object (after an edit: the edited value).</summary>
        public object EditedValue
        {
            get
            {
                var property = this.Owner == null ? null : this.Owner.GetType().GetProperty(this.PropertyName);
                return property == null || !property.CanRead ? null : property.GetValue(this.Owner, null);
            }
        }

        /// <summary>The control the property is edited in.</summary>
        public enum EditControlType { Default, TextBox, ComboBox }

        public EditControlType UIControlType { get; set; }

        /// <summary>The longest text the property takes (0: no limit beyond its entry attribute).</summary>
        public int FieldLength { get; set; }

        /// <summary>Whether the editor may pick the value by itself when only one fits.</summary>
        public bool CanAutoSelect { get; set; }

        // The setters that the data objects chain on Categorise(…).Find(…) and GetPropertyDescriptor(…).
        public DataObjectPropertyBehaviour SetBrowseable(bool browsable) { this.IsBrowsable = browsable; return this; }

        public DataObjectPropertyBehaviour SetReadOnly(bool readOnly) { this.IsReadOnly = readOnly; return this; }

        public DataObjectPropertyBehaviour SetRange(IRange range) { this.RangeChecker = range; return this; }

        public DataObjectPropertyBehaviour SetIntRange(int lower, int upper) { return this.SetRange(new Int32Range(lower, upper)); }

        public DataObjectPropertyBehaviour SetRequired(bool required) { this.IsMandatory = required; return this; }

        public DataObjectPropertyBehaviour SetAllowNull(bool allowNull) { this.IsMandatory = !allowNull; return this; }

        public DataObjectPropertyBehaviour SetCanAutoSelect(bool canAutoSelect) { this.CanAutoSelect = canAutoSelect; return this; }

        /// <summary>
        /// Whether the property is the default property of its object.
        /// </summary>
        public virtual bool IsDefaultProperty()
        {
            return false;
        }

        /// <summary>
        /// Whether the property is a condition that decides what else is displayed.
        /// </summary>
        public virtual bool IsDisplayCondition()
        {
            return false;
        }

        /// <summary>
        /// Copy constructor for serialization.
        /// </summary>
        /// <param name="dataObjectPropertyBehaviour"></param>
        public DataObjectPropertyBehaviour(DataObjectPropertyBehaviour dataObjectPropertyBehaviour)
        {
            this.PropertyName = dataObjectPropertyBehaviour.PropertyName;
            this.IsBrowsable = dataObjectPropertyBehaviour.IsBrowsable;
            this.DefaultValue = dataObjectPropertyBehaviour.DefaultValue;
            this.DisplayName = dataObjectPropertyBehaviour.DisplayName;
            this.Description = dataObjectPropertyBehaviour.Description;
            this.IsReadOnly = dataObjectPropertyBehaviour.IsReadOnly;
            this.IsMandatory = dataObjectPropertyBehaviour.IsMandatory;
            this.TypeConverter = dataObjectPropertyBehaviour.TypeConverter;
            this.UITypeEditor = dataObjectPropertyBehaviour.UITypeEditor;
            this.IsMergable = dataObjectPropertyBehaviour.IsMergable;
            this.IsAsciiOnly = dataObjectPropertyBehaviour.IsAsciiOnly;
            this.CanReset = dataObjectPropertyBehaviour.CanReset;
            this.RangeChecker = dataObjectPropertyBehaviour.RangeChecker;
            this.IsSecurable = dataObjectPropertyBehaviour.IsSecurable;
            this.ResourceObject = dataObjectPropertyBehaviour.ResourceObject;
        }

        /// <summary>
        /// Constructor using the .NET property descriptor.
        /// </summary>
        /// <param name="propertyName">Name of data object property</param>
        /// <param name="reflectedTypeDescriptor">PropertyDescriptor</param>
        public DataObjectPropertyBehaviour(string propertyName, PropertyDescriptor reflectedTypeDescriptor)
            : this(propertyName)
        {
            if (reflectedTypeDescriptor == null)
                return;

            foreach (Attribute attribute in reflectedTypeDescriptor.Attributes)
            {
                // Note that the ReadOnlyAttribute is not reliable c.f.
                // BehaviorManager.SetPropertyBehavior()
                if (attribute is ReadOnlyAttribute)
                    this.IsReadOnly = ( (ReadOnlyAttribute)attribute ).IsReadOnly;
                else if (attribute is BrowsableAttribute)
                    this.IsBrowsable = ( (BrowsableAttribute)attribute ).Browsable;
                else if (attribute is MergablePropertyAttribute)
                    this.IsMergable = ( (MergablePropertyAttribute)attribute ).AllowMerge;
                else if (attribute is DefaultValueAttribute)
                    this.DefaultValue = ( (DefaultValueAttribute)attribute ).Value;
                else if (attribute is DataObjectEntryAttribute)
                    this.IsSecurable = ( attribute as DataObjectEntryAttribute ).IsSecurable;
            }
        }

        /// <summary>
        /// The data object property name.
        /// </summary>
        public string PropertyName
        {
            get
            {
                return javaClassName;
            }

            set
            {
                javaClassName = value;
            }
        }

        /// <summary>
        /// Display name of data objec property.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return displayName;
            }

            set
            {
                displayName = value;
            }
        }

        /// <summary>
        /// Description of data object property.
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Used to determine whether a data object is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }

            set
            {
                isReadOnly = value;
            }
        }

        /// <summary>
        /// Used to determine whether a data object is browsable.
        /// </summary>
        public bool IsBrowsable
        {
            get
            {
                return isBrowsable;
            }

            set
            {
                isBrowsable = value;
            }
        }

        /// <summary>
        /// Default value of the data object property.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return defaultValue;
            }

            set
            {
                defaultValue = value;
            }
        }

        /// <summary>
        /// Determines whether a mandatory property must have a non-null and non-default
        /// value.
        /// </summary>
        public bool IsMandatory
        {
            get
            {
                return isMandatory;
            }

            set
            {
                isMandatory = value;
            }
        }

        /// <summary>
        /// Used to determine whether a property is mergable.
        /// </summary>
        public bool IsMergable
        {
            get
            {
                return isMergable;
            }

            set
            {
                isMergable = value;
            }
        }

        /// <summary>
        /// Used to determine the type of converter required for a property.
        /// </summary>
        public Type TypeConverter
        {
            get
            {
                return typeConverter;
            }

            set
            {
                typeConverter = value;
            }
        }

        /// <summary>
        /// Used to determine the type of editure for a property.
        /// </summary>
        public Type UITypeEditor
        {
            get
            {
                return uiTypeEditor;
            }

            set
            {
                uiTypeEditor = value;
            }
        }

        /// <summary>
        /// Determines whether the property may only for ASCII characters.
        /// </summary>
        public bool IsAsciiOnly
        {
            get
            {
                return isAsciiOnly;
            }

            set
            {
                isAsciiOnly = value;
            }
        }
        /// <summary>
        /// Determines whether the data object may be reset.
        /// </summary>
        public bool CanReset
        {
            get
            {
                return canReset;
            }

            set
            {
                canReset = value;
            }
        }
        /// <summary>
        /// Object for performing range checking
        /// </summary>
        public IRange RangeChecker
        {
            get
            {
                return rangeChecker;
            }

            set
            {
                rangeChecker = value;
            }
        }

        /// <summary>
        /// Determines whether the property may be adjusted by the user, otherwise
        /// inherits the default functional access rights from the object to which
        /// the administrator currently has.
        /// </summary>
        public bool? IsSecurable
        {
            get
            {
                return isSecurable;
            }
            set
            {
                isSecurable = value;
            }
        }

        /// <summary>
        /// Represents the resource object to which the property belongs. This is used to determine
        /// the list of user or roles (for that resource alone) to grant them access rights
        /// to the property when the property is securable.
        /// </summary>
        public ResourceObject ResourceObject
        {
            get
            {
                return resourceObject;
            }
            set
            {
                resourceObject = value;
            }
        }
    }
}
