/*
 * Generic event delegate whose argument carries a selection change typed by T.
 */
namespace ElteLix.Administrator.ContextViews.UITypeEditors {
    public delegate void SelectedValueChangedHandler<T>(object sender, SelectedObjectChanged<T> e);
}
