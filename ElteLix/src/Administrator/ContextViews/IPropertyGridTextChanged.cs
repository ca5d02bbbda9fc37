/*
 * Handles text changes in a PropertyGrid editor, given the descriptor of the property being
 * edited.
 */
using System.ComponentModel;


namespace ElteLix.Administrator.ContextViews
{
    internal interface IPropertyGridTextChanged
    {
        void PropertyGridTextChanged(object sender, System.EventArgs e, PropertyDescriptor propertyDescriptor);
    }
}
