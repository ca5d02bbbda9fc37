/*
 * Implements IUIService on top of a PropertyGrid. Dialogs and message boxes are owned by the form
 * that holds the grid. Component editors and tool windows are reported as unavailable, and
 * SetUIDirty does nothing. Styles is an empty Hashtable created in the constructor for callers to
 * fill. GetEditor is an extra helper that returns the selected property's UITypeEditor.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using ElteLix.Administrator.Security.Authorization;
using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.ContextViews.UIServiceProviders
{
    /// <summary>
    /// Implements the UIService Class
    /// </summary>
    public sealed class PropertyGridUIService : IUIService
    {
        #region Data Members
        private PropertyGrid propertyGrid;
        private IDictionary styles;

        #endregion

        public PropertyGridUIService(PropertyGrid grid)
        {
            this.propertyGrid = grid;

            this.styles = new Hashtable();
        }

        /// <summary>
        /// The editor of the selected property when it is of the type asked for.
        /// </summary>
        public object GetEditor(Type editorType, object component)
        {
            // The component argument is ignored; the editor always comes from the grid's current
            // selection.
            GridItem gridItem = this.propertyGrid.SelectedGridItem;
            object editor = (gridItem == null || gridItem.PropertyDescriptor == null) ? null : gridItem.PropertyDescriptor.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
            // The editor is returned only when it is an instance of the requested type; otherwise,
            // or when nothing is selected, the result is null.
            return editorType.IsInstanceOfType(editor) ? editor : null;
        }

        #region IUIService Members
        public bool CanShowComponentEditor(object component)
        {
            return false;
        }

        public IWin32Window GetDialogOwnerWindow()
        {
            // FindForm walks up the grid's parents, so the grid must be placed on a form for
            // dialogs to have an owner.
            return propertyGrid.FindForm();
        }

        public void SetUIDirty()
        {

        }

        public bool ShowComponentEditor(object component, IWin32Window parent)
        {
            return false;
        }

        public DialogResult ShowDialog(Form form)
        {
            return form.ShowDialog(propertyGrid.FindForm());
        }

        public void ShowError(Exception ex, string message)
        {
            // The exception itself is not shown; only the message appears, under the caption
            // "Error".
            MessageBox.Show(propertyGrid.FindForm(), message, "Error",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowError(Exception ex)
        {
            // The exception must not be null, because its Message is read.
            ShowError(ex, ex.Message);
        }

        public void ShowError(string message)
        {
            ShowError(null, message);
        }

        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(propertyGrid.FindForm(), message, caption, buttons);
        }

        public void ShowMessage(string message, string caption)
        {
            ShowMessage(message, caption, MessageBoxButtons.OK);
        }

        public void ShowMessage(string message)
        {
            // The caption is left empty and only an OK button is shown.
            ShowMessage(message, "");
        }

        public bool ShowToolWindow(Guid toolWindow)
        {
            return false;
        }

        public IDictionary Styles
        {
            get
            {
                return styles;
            }
        }
        #endregion
    }
}
