using System.Collections.Generic;
using System.Windows.Forms;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Queues
{
    partial class QueueDataView
    {
        /// <summary>The texts the queue actions ask with (readable keys; a key without text stands for itself).</summary>
        private static class Messages
        {
            public static string confirm_restore_printer_object
            {
                get { return SR.GetString("confirm_restore_printer_object"); }
            }
        }

        /// <summary>The queues the grid has selected.</summary>
        private List<DataObject> Selection
        {
            get { return SelectedObjects ?? new List<DataObject>(); }
        }

        /// <summary>The queue the grid has focused (it stays when an action clears the Selection).</summary>
        private DataObject SelectedObject
        {
            get { return Grid.GridView.GetFocusedRow() as DataObject; }
        }

        /// <summary>Asks the administrator to confirm an action; true for Yes.</summary>
        private bool Confirm(string text)
        {
            return MessageBox.Show(this, text, ElteLix.Administrator.Resources.Strings.ConfirmationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>After an action on the server: shows the queues as the server now holds them when asked to.</summary>
        private void ErrorCheck(bool refresh)
        {
            if (refresh)
                RefreshRecordsNoThrow();
        }
    }
}
