/*
 * Handles validation of PropertyGrid text for the property whose descriptor is passed in.
 */
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews
{
    internal interface IPropertyGridTextValidating
    {
        void PropertyGridTextValidating(object sender, System.EventArgs e, PropertyDescriptor propertyDescriptor);
    }
}
