/*
 * ListView subclass for drop-down editors. Escape closes the hosting drop-down through
 * EditorService, Return is treated as an input key so the list itself receives it, and the list is
 * emptied whenever the bound BindingSource reports a change.
 */
using System.Windows.Forms;
using ElteLix.Library.Utility;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// This class provides a modified version of a ListView that is bound to a BindingSource.
    /// It is used in preference of a DataGrid to display DataObject instances.
    /// </summary>
    public class ListView : System.Windows.Forms.ListView
    {
        private BindingSource dataSource;
        private System.Windows.Forms.Design.IWindowsFormsEditorService editorService = null;

        public ListView()
        {
        }

        public System.Windows.Forms.Design.IWindowsFormsEditorService EditorService
        {
            get
            {
                return editorService;
            }
            set
            {
                editorService = value;
            }
        }

        protected override void OnKeyDown( KeyEventArgs e )
        {
            if( e.KeyValue == (int)Keys.Escape ){
                // EditorService must be set before Escape is pressed, because it is called without
                // a null check; Escape is not passed on to the base handler.
                editorService.CloseDropDown();
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        protected override bool IsInputKey( Keys keyData )
        {
            if( keyData == Keys.Return ){
                return true;
            }
            return base.IsInputKey (keyData);
        }

        public BindingSource DataSource
        {
            get
            {
                return this.dataSource;
            }

            set
            {
                if (this.dataSource != null)
                {
                    this.dataSource.ListChanged -= new ListChangedEventHandler(this.dataSource_ListChanged);
                }

                this.dataSource = value;
                // The new source must not be null, since it is subscribed to at once. The previous
                // source is unhooked first, so only the current source can clear the list.
                this.dataSource.ListChanged += new ListChangedEventHandler(this.dataSource_ListChanged);
            }
        }

        private void dataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Clear removes both the items and the columns.
            this.Clear();
        }

        public void Bind()
        {
        }
    }
}
