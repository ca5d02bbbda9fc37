/*
 * Reacts to a value change in a PropertyGrid and returns a list of strings to the caller.
 */
using System.Collections.Generic;
using System.Windows.Forms;


namespace ElteLix.Administrator.ContextViews
{
    internal interface IPropertyGridOnPropertyChanged
    {
        List<string> PropertyGridOnPropertyChanged(object sender, PropertyValueChangedEventArgs e);
    }
}
