/*
 * The user view's related lists: the transactions, queued jobs and printed jobs of the selected user.
 * Its item toggles the list on; the list then shows, in a window of its own, the records that the
 * selection's filter picks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.PrintJobs;
using ElteLix.Administrator.ContextViews.Transactions;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Users
{
    public partial class UserDataView
    {
        /// <summary>The related lists by view name, each reading its records with a filter.</summary>
        private static readonly Dictionary<string, Func<PSComDBClient, string, DataTable>> relatedViews = new Dictionary<string, Func<PSComDBClient, string, DataTable>>
        {
            { "Evritro.Administrator.TransactionDataView", Transaction.Populate },
            { "Evritro.Administrator.QueueDataView", QueuedPrintJob.Populate },
            { "Evritro.Administrator.JobDataView", PrintedPrintJob.Populate }
        };

        private string relatedView;

        /// <summary>Turns the related list on (or off again) and tells the callback whether it is shown (1) or not (0).</summary>
        private void ToggleViewAction(string viewName, ContextViewMenuItem action, Action<int> shown)
        {
            action.Checked = !action.Checked;
            this.relatedView = action.Checked ? viewName : null;
            shown(action.Checked ? 1 : 0);
        }

        /// <summary>Shows the records of the related list that the filter picks, while the list is on.</summary>
        private void SetViewsFilterForSelection(string filter, List<DataObject> selectedObjects)
        {
            if (this.relatedView == null)
                return;
            try
            {
                DataTable records;
                using (PSComDBClient dbClient = this.CreateNewDbConnection())
                    records = relatedViews[this.relatedView](dbClient, filter);
                using (Form form = new Form { Text = this.relatedView, Width = 800, Height = 400 })
                {
                    form.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = records, ReadOnly = true });
                    form.ShowDialog(this.integratedForm);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this.integratedForm, ex.Message, this.relatedView, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
