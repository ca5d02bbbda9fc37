/*
 * Contract for a control with a settable selected item and a change event typed by the generic
 * handler over Object.
 */
namespace ElteLix.Administrator.ContextViews.UITypeEditors {
    using System;
    using System.Windows.Forms;
    using System.Drawing.Design;

    public interface ISelectionChanged {
        event SelectedValueChangedHandler<Object> SelectedValueChanged;
        Object SelectedItem { get; set; }
    }
}
