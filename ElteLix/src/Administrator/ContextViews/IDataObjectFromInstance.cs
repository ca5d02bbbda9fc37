/*
 * Produces a data object from an instance and one of its property descriptors.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System.ComponentModel;

    public interface IDataObjectFromInstance
    {
        DataObject dataObject(object instance, PropertyDescriptor propertyDescriptor);
    }
}
