/*
 * Exposes one element of a ServiceCollection as a property named "#" plus its index, for example
 * "#2" for index 2, so a property grid can list collection entries. Its value and type come from
 * that element, not from the component argument.
 */
using System;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.Servers
{
    public class ServiceCollectionPropertyDescriptor : PropertyDescriptor
    {
        private ServiceCollection collection = null;
        private int index = -1;

        public ServiceCollectionPropertyDescriptor(ServiceCollection coll, int idx) : base("#" + idx.ToString(), null)
        {
            this.collection = coll;
            this.index = idx;
        }

        public override AttributeCollection Attributes => base.Attributes;

        public override bool CanResetValue(object component) => true;

        /// <summary>
        /// The component type is the runtime type of the wrapped collection.
        /// </summary>
        public override Type ComponentType => collection.GetType();

        public override string DisplayName => base.DisplayName;

        public override string Description => base.Description;

        public override object GetValue(object component) => collection[index];

        public override bool IsReadOnly => false;

        public override string Name => base.Name;

        /// <summary>
        /// This reads the element at the stored index, so the reported type follows whatever object
        /// currently sits there.
        /// </summary>
        public override Type PropertyType => collection[index].GetType();

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component) => true;

        public override void SetValue(object component, object value)
        {
        }
    }
}
