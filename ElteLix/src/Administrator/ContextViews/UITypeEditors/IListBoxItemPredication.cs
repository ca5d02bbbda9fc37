/*
 * Contract that returns a filter over objects for a list type; the ref parameter lets the
 * implementer set a filter description.
 */
namespace ElteLix.Administrator.ContextViews.UITypeEditors {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing.Design;

    public interface IListBoxItemPredication {
        Func<Object, Boolean> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref String filterDescription);
    }
}
