namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Class to present a <see cref="DataObject"/> property within a 
    /// <see cref="CustomPropertyExtensionView"/> view.
    /// </summary>
    [DebuggerDisplay("Property={Name}")]
    public class DataObjectPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The <see cref="PropertyDescriptor"/> that <see cref="DataObjectPropertyDescriptor"/> is wrapping.
        /// </summary>
        [NonSerialized()]
        private PropertyDescriptor m_BasePropertyDescriptor;

        /// <summary>
        /// The parent <see cref="DataObject"/>'s <see cref="DataObjectTypeDescriptor"/>.
        /// </summary>
        [NonSerialized()]
        private DataObjectTypeDescriptor m_DataObjectTypeDescriptor;

        /// <summary>
        /// The cached <see cref="DataObjectPropertyBehaviour"/>.
        /// </summary>
        [NonSerialized]
        private DataObjectPropertyBehaviour dataObjectPropertyBehaviour;
        [NonSerialized]
        private DataObjectCustomProperty dataObjectCustomProperty;

        public DataObjectPropertyBehaviour PropertyBehaviour
        {
            get { return this.dataObjectPropertyBehaviour; }
            private set { this.dataObjectPropertyBehaviour = value; }
        }

        private bool HasUpdatePermission { get; set; }

        public DataObjectPropertyDescriptor(DataObjectTypeDescriptor dataObjectTypeDescriptor, PropertyDescriptor propertyDescriptor, DataObjectPropertyBehaviour dataObjectPropertyBehaviour, Attribute[] attributes)
            : base(propertyDescriptor, attributes)
        {
            this.m_DataObjectTypeDescriptor = dataObjectTypeDescriptor;
            this.m_BasePropertyDescriptor = propertyDescriptor;

            this.PropertyBehaviour = dataObjectPropertyBehaviour;

            if (this.PropertyBehaviour != null)
            {
                if (!attributes.Any<Attribute>(a => a is MergablePropertyAttribute))
                {
                    List<Attribute> atts = new List<Attribute>(this.AttributeArray.AsEnumerable());
                    atts.Add(new MergablePropertyAttribute(this.PropertyBehaviour.IsMergable));
                    this.AttributeArray = atts.ToArray();
                }
            }

            if (this.PropertyBehaviour != null)
            {
                if (this.PropertyBehaviour.DefaultValue != null)
                {
                    // Add a DefaultValueAttribute with the property's default value.
                    PropertyInfo piAttribs = this.m_BasePropertyDescriptor.GetType().GetProperty("Attributes",
                        System.Reflection.BindingFlags.IgnoreReturn | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

                    // The read only property "Attributes".
                    if (piAttribs != null)
                    {
                        List<Attribute> atts = new List<Attribute>(this.AttributeArray.AsEnumerable());

                        if (this.PropertyBehaviour.DefaultValue is WrappedNullObject)
                        {
                            atts.Add(new DefaultValueAttribute((string)null));
                        }
                        else
                        {
                            atts.Add(new DefaultValueAttribute(this.PropertyBehaviour.DefaultValue));
                        }

                        this.AttributeArray = atts.ToArray();
                    }
                }
            }
        }

        public DataObjectPropertyDescriptor(DataObjectTypeDescriptor dataObjectTypeDescriptor, string propertyName, DataObjectPropertyBehaviour dataObjectPropertyBehaviour)
            : this(dataObjectTypeDescriptor, propertyName, dataObjectPropertyBehaviour, new Attribute[0])
        {
        }

        /// <summary>
        /// A descriptor of the named property of the object's class that carries only the given attributes.
        /// </summary>
        public DataObjectPropertyDescriptor(DataObjectTypeDescriptor dataObjectTypeDescriptor, string propertyName, DataObjectPropertyBehaviour dataObjectPropertyBehaviour, Attribute[] attributes)
            : base(ReflectedProperty(dataObjectTypeDescriptor, propertyName).Name, attributes)
        {
            this.m_DataObjectTypeDescriptor = dataObjectTypeDescriptor;
            this.m_BasePropertyDescriptor = ReflectedProperty(dataObjectTypeDescriptor, propertyName);
            this.PropertyBehaviour = dataObjectPropertyBehaviour;
        }

        /// <summary>
        /// The property of the object's class with the given name; without a name (the object as a
        /// whole, shown to a user who may not update it) its HasUpdatePermission property.
        /// </summary>
        private static PropertyDescriptor ReflectedProperty(DataObjectTypeDescriptor dataObjectTypeDescriptor, string propertyName)
        {
            return string.IsNullOrEmpty(propertyName)
                ? TypeDescriptor.GetProperties(typeof(DataObjectTypeDescriptor))["HasUpdatePermission"]
                : TypeDescriptor.GetProperties(dataObjectTypeDescriptor.GetType())[propertyName];
        }

        public DataObjectPropertyDescriptor(DataObjectTypeDescriptor dataObjectTypeDescriptor, ref DataObjectCustomProperty dataObjectCustomProperty, Attribute[] attributes)
            : base(dataObjectCustomProperty.Name, attributes)
        {
            this.m_DataObjectTypeDescriptor = dataObjectTypeDescriptor;
            this.SetUpdatePermission((object)this.m_DataObjectTypeDescriptor as DataObject);
            this.dataObjectCustomProperty = dataObjectCustomProperty;
            this.dataObjectCustomProperty.ObjectType = dataObjectTypeDescriptor.GetType();
            this.m_BasePropertyDescriptor = new DataObjectCustomPropertyDescriptor(dataObjectCustomProperty, false, false, attributes);

            this.PropertyBehaviour = dataObjectCustomProperty;
        }

        #region PropertyDescriptor

        /// <summary>
        /// The hash code of the property name.
        /// </summary>
        protected override int NameHashCode
        {
            get
            {
                return base.NameHashCode;
            }
        }

        /// <summary>
        /// A collection attributes for this <see cref="DataObject"/> property.
        /// </summary>
        public override AttributeCollection Attributes
        {
            get
            {
                return base.Attributes;
            }
        }

        /// <summary>
        /// Indicates whether resetting an object changes its value.
        /// </summary>
        /// <param name="component">The component to test for reset capability.</param>
        /// <returns><c>true</c> if resetting the component changes its value; otherwise, <c>false</c></returns>
        public override bool CanResetValue(object component)
        {
            return this.m_BasePropertyDescriptor.CanResetValue(component);
        }
        
        /// <summary>
        /// The type of component this property is bound to.
        /// </summary>
        public override Type ComponentType
        {
            get
            {
                return this.m_BasePropertyDescriptor.ComponentType;
            }
        }

        /// <summary>
        /// Gets the current value of the property on a component.
        /// </summary>
        /// <param name="component">The component for which to retrieve the value.</param>
        /// <returns>The vlaue of a property for a given component.</returns>
        public override object GetValue(object component)
        {
            return this.m_BasePropertyDescriptor.GetValue(component);
        }

        /// <summary>
        /// Name of this <see cref="PropertyDescriptor"/>.
        /// </summary>
        public override string Name
        {
            get
            {
                return base.Name;
            }
        }

        /// <summary>
        /// The category in which this <see cref="DataObject"/> property is to be displayed.
        /// </summary>
        public override string Category
        {
            get
            {
                return base.Category;
            }
        }

        /// <summary>
        /// The name that can be displayed in the property sheet. The label text that appears in the left 
        /// column of the grid within the standard <see cref="ContextViewPropertyEditor"/> window.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return base.DisplayName;
            }
        }

        /// <summary>
        /// The description of the <see cref="DataObject"/> property.
        /// </summary>
        public override string Description
        {
            get
            {
                return base.Description;
            }
        }

        /// <summary>
        /// Determines whether the property is read-only or read/write. 
        /// The Microsoft .NET Framework property grid will attempt to prevent this property from being changed.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return this.m_BasePropertyDescriptor.IsReadOnly;
            }
        }

        public override bool IsBrowsable
        {
            get
            {
                return base.IsBrowsable && (this.PropertyBehaviour == null || this.PropertyBehaviour.IsBrowsable);
            }
        }

        public bool IsMandatory
        {
            get
            {
                return IsBrowsable && !IsReadOnly && this.PropertyBehaviour != null && this.PropertyBehaviour.IsMandatory;
            }
        }

        /// <summary>
        /// The type of this property.
        /// </summary>
        public override Type PropertyType
        {
            get
            {
                return this.m_BasePropertyDescriptor.PropertyType;
            }            
        }

        public Helpers.IRange RangeChecker
        {
            get
            {
                return this.PropertyBehaviour == null ? null : this.PropertyBehaviour.RangeChecker;
            }
        }
        

        /// <summary>
        /// Resets the value for this property of the component to the default value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be reset to the default value.</param>
        public override void ResetValue(object component)
        {
            this.m_BasePropertyDescriptor.ResetValue(component);
        }

        /// <summary>
        /// Determines a value indicating whether the value of this property needs to be persisted.
        /// </summary>
        /// <param name="component">The component with the property to be examined for persistence.</param>
        /// <returns><c>true</c> if the property should be persisted; otherwise, <c>false</c></returns>
        public override bool ShouldSerializeValue(object component)
        {
            return this.m_BasePropertyDescriptor.ShouldSerializeValue(component);
        }

        /// <summary>
        /// Sets the value of the component to a different value.
        /// </summary>
        /// <param name="component"></param>
        /// <param name="value"></param>
        public override void SetValue(object component, object value)
        {
            if (!this.m_BasePropertyDescriptor.IsReadOnly)
                this.m_BasePropertyDescriptor.SetValue(component, value);
        }

        #endregion PropertyDescriptor

        /// <summary>
        /// Appends the given attributes to the array of existing attributes within the attribute collection given.
        /// </summary>
        /// <param name="existing">The collcetion of attributes to add the attributes to.</param>
        /// <param name="newAttrs">The array of attributes to add.</param>
        /// <returns>The attribute collection of hte existing attributes.</returns>        
        public static AttributeCollection AppendAttributeCollection(AttributeCollection existing,
            params Attribute[] newAttrs)
        {
            return new AttributeCollection(AppendAttributes(existing, newAttrs));
        }

        /// <summary>
        /// Appends the given array of attributes to the existing array of attributes within the attribute collection.
        /// </summary>
        /// <param name="existing">The collection of attributes to add to.</param>
        /// <param name="newAttrs">The array of attributes to add.</param>
        /// <returns>The array of the existing attributes.</returns>
        public static System.Attribute[] AppendAttributes(AttributeCollection existing,
            params Attribute[] newAttrs)
        {
            if (existing == null)
            {
                throw new ArgumentNullException("existing");
            }

            if (newAttrs == null)
            {
                return new Attribute[0];
            }

            List<Attribute> attributes = new List<Attribute>(existing.Count + newAttrs.Length);
            foreach (Attribute attr in existing)
            {
                if (attr != null)
                {
                    attributes.Add(attr);
                }
            }

            foreach (Attribute attr in newAttrs)
            {
                if (attr != null)
                {
                    attributes.Add(attr);
                }
            }

            return attributes.ToArray();
        }

        private void SetUpdatePermission(DataObject dataObject)
        {
            if (dataObject != null)
            {
                this.HasUpdatePermission = dataObject.HasUpdatePermission;
            }
            else
            {
                this.HasUpdatePermission = false;
            }
        }
    }
}
