using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.Servers
{
    /// <summary>
    /// The services of a server; in a property grid each service shows as one expandable entry.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ServiceCollection : List<Service>, ICustomTypeDescriptor
    {
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
            for (int index = 0; index < this.Count; index++)
            {
                properties.Add(new ServiceCollectionPropertyDescriptor(this, index));
            }
            return properties;
        }

        public PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }

        public override string ToString()
        {
            return string.Join(", ", this.ConvertAll(service => service.Name).ToArray());
        }
    }
}
