/*
 * The property descriptors of a data object's custom properties (the value lives in the
 * DataObjectCustomProperty), and the behaviour registered for a property that has none of its own.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.ComponentModel;
    using ElteLix.Shared.Library;

    public class DataObjectCustomPropertyDescriptor : PropertyDescriptor
    {
        private readonly DataObjectCustomProperty customProperty;

        public DataObjectCustomPropertyDescriptor(DataObjectCustomProperty customProperty, bool isDefaultProperty, bool isDisplayCondition, Attribute[] attributes)
            : base(customProperty.Name, attributes)
        {
            this.customProperty = customProperty;
            this.IsDefaultProperty = isDefaultProperty;
            this.IsDisplayCondition = isDisplayCondition;
        }

        public DataObjectCustomProperty CustomProperty
        {
            get { return this.customProperty; }
        }

        public bool IsDefaultProperty { get; private set; }

        public bool IsDisplayCondition { get; private set; }

        public bool IsHidden
        {
            get { return this.customProperty.IsHidden; }
        }

        public override Type ComponentType
        {
            get { return this.customProperty.ObjectType ?? typeof(DataObject); }
        }

        public override bool IsReadOnly
        {
            get { return this.Attributes.Contains(ReadOnlyAttribute.Yes); }
        }

        public override Type PropertyType
        {
            get { return this.customProperty.PropertyType ?? (this.customProperty.Value != null ? this.customProperty.Value.GetType() : typeof(object)); }
        }

        public override string Category
        {
            get { return this.customProperty.Category ?? base.Category; }
        }

        public override string DisplayName
        {
            get { return this.customProperty.DisplayName ?? base.DisplayName; }
        }

        public override string Description
        {
            get { return this.customProperty.Description ?? base.Description; }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return this.customProperty.Value;
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            // a handler of the custom property may cancel the change
            if (this.customProperty.OnPropertyChanging(this, new CancelPropertyNotificationEventArgs(this.Name, this.customProperty.Value, value)))
            {
                return;
            }
            this.customProperty.Value = value;
            this.customProperty.OnPropertyChanged(this, new PropertyChangedEventArgs(this.Name));
            this.OnValueChanged(component, EventArgs.Empty);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }

    /// <summary>
    /// The behaviour of a property for which the data object registers none: the defaults.
    /// </summary>
    public class NullPropertyBehaviour : DataObjectPropertyBehaviour
    {
    }
}
