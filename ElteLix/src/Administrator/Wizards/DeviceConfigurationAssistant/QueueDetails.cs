/*
 * Edits a grid of queues to create. Each row is a QueueObject in DataObjectDCA.SelectedQueues
 * holding server, driver, name and a verificationId that links the row to its error in
 * VerificationContext. The buttons add rows, grid events style the name column, block editing a
 * name before a server is chosen and rerun validation after every cell change. IsValid walks every
 * queue, records at most one failure per row under its verificationId, and marks the page invalid
 * when the list is empty or any row fails; the custom draw handler reads those same errors when
 * painting names.
 */
namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.PrinterDrivers;
    using ElteLix.Administrator.ContextViews.Queues;
    using ElteLix.Administrator.ContextViews.Servers;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Properties;
    using ElteLix.Administrator.Utilities;

    /// <summary>
    /// The queue details page
    /// </summary>
    public partial class QueueDetails : WizardPage
    {
        /// <summary>
        /// Holds validation results keyed by each QueueObject's verificationId; it is created once
        /// in the constructor and reused, and IsValid clears it before each pass.
        /// </summary>
        private VerificationContext VerificationContext;
        private IContainer components;
        private GridControl gridControl1;
        private NotCustomizableGridView gridView1;
        private RepositoryItemComboBox serverRepositoryItemComboBox;
        private RepositoryItemComboBox driverRepositoryItemComboBox;
        private Button addQueueButton;
        private Button removeQueueButton;

        public QueueDetails()
        {
            this.InitializeComponent();

            this.Title = Resources.UBLQueueDetailsTitle;

            this.HelpFile = "default.htm#Section_3_3";

            this.VerificationContext = new VerificationContext();

            this.driverRepositoryItemComboBox.SelectedValueChanged += new EventHandler(this.combobox_SelectedValueChanged);
            this.serverRepositoryItemComboBox.SelectedValueChanged += new EventHandler(this.combobox_SelectedValueChanged);

            // code color details
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;

            this.gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridView1_RowCellStyle);
            this.gridView1.ShowingEditor += new CancelEventHandler(this.gridView1_ShowingEditor);
            this.gridView1.CustomDrawCell += new RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            this.gridView1.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView1_CustomRowCellEditForEditing);
            this.gridView1.CellValueChanged += new CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            this.gridView1.MouseWheel += new MouseEventHandler(this.gridView1_MouseWheel);
        }

        private void gridView1_MouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel event is marked handled only while Ctrl is held, which stops Ctrl+wheel
            // from reaching the grid; plain wheel movement scrolls as usual.
            DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = (Control.ModifierKeys & Keys.Control) == Keys.Control;
        }

        public override bool IsValid(WizardDataObject wizardDataObject)
        {
            bool valid = true;

            DataObjectDCA dataObjectDCA = (DataObjectDCA)wizardDataObject;

            // Old results are cleared first so that queues removed since the last pass leave no
            // errors behind.
            this.VerificationContext.ClearErrors();

            // check for duplicated queue names
            Program program = Program.GetInstance();
            QueueCollection queues = QueueCollection.GetAllQueues(program.Context);

            // validate queues and check for duplicates
            foreach (QueueObject queueObject in ((DataObjectDCA)wizardDataObject).SelectedQueues)
            {
                // Each row's error is reset before its checks, so a row fixed since the last pass
                // loses its old message.
                this.VerificationContext.SetError(queueObject.verificationId, null);

                // Row checks stop at the first failure: server or driver blank, then name blank,
                // then the lookup against the existing queues of the row's server, then any
                // character above 255, for example "€" (8364).
                if (queueObject.Server == null ||
                   queueObject.Driver == null)
                {
                    this.VerificationContext.SetError(queueObject.verificationId, VerificationResult.Failed, Resources.ErrorQueueInvalid);
                    valid = false;
                }
                else if (string.IsNullOrEmpty(queueObject.Name))
                {
                    this.VerificationContext.SetError(queueObject.verificationId, VerificationResult.Failed, Resources.ErrorQueueNameMissing);
                    valid = false;
                }
                else if ((from q in queues.FindByServer(queueObject.Server.Name)
                          where q.Name == queueObject.Name
                          select q).Count() > 0)
                {
                    this.VerificationContext.SetError(queueObject.verificationId, VerificationResult.Failed, Resources.ErrorDuplicateName);
                    valid = false;
                }
                else
                {
                    foreach (char c in queueObject.Name)
                    {
                        if (c > 255)
                        {
                            // queue name has non-unicode characters
                            this.VerificationContext.SetError(queueObject.verificationId, VerificationResult.Failed, Resources.ErrorInvalidQueueName);
                            valid = false;
                            break;
                        }
                    }
                }
            }

            // The queue list is loaded fresh on every call and disposed here once the loop is
            // done.
            queues.Dispose();

            // queue names cannot be duplicated and printer driver must be filled
            if (((DataObjectDCA)wizardDataObject).SelectedQueues.Count == 0)
            {
                {
                    // need to add at least 1 queue
                    valid = false;
                }
            }
            else if (!this.VerificationContext.ValidateAll())
            {
                // queue names or printer driver missing
                valid = false;
            }

            if (valid == false)
            {
                this.ErrorText = Resources.UBLMissingQueueConfigurationError;
            }
            else
            {
                ((ConfigurationAssistantWiz)this.ParentWizard).EnableNextPage();
                this.ErrorText = string.Empty;
            }

            return valid;
        }

        /// <summary>
        /// Returns the data object's own queueObjects list, not a copy, so adding to or removing
        /// from it changes the list the grid is bound to.
        /// </summary>
        public IList<QueueObject> SelectedQueues
        {
            get
            {
                DataObjectDCA dataObjectDCA = (DataObjectDCA)this.WizardDataObject;
                return dataObjectDCA.SelectedQueues;
            }
        }

        /// <summary>
        /// Adds an empty QueueObject to the data object's list; the click handler uses the new
        /// object's verificationId to find the matching grid row.
        /// </summary>
        private QueueObject InsertRow()
        {
            DataObjectDCA dataObjectDCA = (DataObjectDCA)this.WizardDataObject;

            // we manuall add the row b/c the designer cannot figure out the generic type
            QueueObject queueObject = new QueueObject();
            dataObjectDCA.SelectedQueues.Add(queueObject);

            return queueObject;
        }

        private void addQueueButton_Click(object sender, EventArgs e)
        {
            QueueObject queueObject = this.InsertRow();
            // Searches the verificationId column from row 0 for the new object's id as display
            // text, which gives the row handle used to start editing below.
            int rowHandle = this.gridView1.GetRowHandle(this.SelectedQueues.IndexOf(queueObject));

            // brings main form to display
            ConfigurationAssistantWiz assistantForm = this.ParentWizard as ConfigurationAssistantWiz;
            // The window is restored and brought to the front so the grid row opened for editing
            // below can be seen.
            assistantForm.WindowState = FormWindowState.Normal;
            assistantForm.BringToFront();

            // edit the new row
            this.EditCell(rowHandle, "Queue.driver");
        }

        private void removeQueueButton_Click(object sender, EventArgs e)
        {
            // the rows selected in the UI
            int[] selectedRows = this.gridView1.GetSelectedRows();
            if (selectedRows.Length > 0)
            {
                int verificationId = ((QueueObject)this.gridView1.GetRow(selectedRows[0])).verificationId;

                // remove each selected row's queue once from the underlying data, which the grid is bound to
                DataObjectDCA dataObjectDCA = (DataObjectDCA)this.WizardDataObject;
                foreach (QueueObject queueObject in selectedRows.Select(h => (QueueObject)this.gridView1.GetRow(h)).ToList())
                {
                    dataObjectDCA.SelectedQueues.Remove(queueObject);
                }
            }
        }

        private void QueueDetails_Load(object sender, EventArgs e)
        {
            this.Validate();
        }

        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Only a change in a server column affects the driver choices: that row's driver items
            // are cleared when the new server value is null, and any other server value leaves
            // them as they are. Validate runs after every cell change.
            if (e.Column.Name.Contains(".server"))
            {
                // update the driver entries to show available drivers for the selected servers
                RepositoryItemComboBox driverRepositoryItemComboBox = this.GetRepositoryItemComboBox(e.RowHandle, "Queue.driver");
                if (driverRepositoryItemComboBox == null)
                {
                    // nothing
                }
                else if (e.Value == null)
                {
                    driverRepositoryItemComboBox.Items.Clear();
                }
            }

            this.Validate(); // hack for tooltip
        }

        private void gridView1_CustomRowCellEditForEditing(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
        }

        /// <summary>
        /// Styles only the name columns: a row with no server shown gets the ghosted style, a row
        /// with a server but no driver gets the need-attention style, and a complete row keeps the
        /// default look.
        /// </summary>
        private void gridView1_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            if (e.Column.Name.EndsWith(".name"))
            {
                string server = this.gridView1.GetRowCellDisplayText(e.RowHandle, this.gridView1.Columns["Queue.server"]);
                string driver = this.gridView1.GetRowCellDisplayText(e.RowHandle, this.gridView1.Columns["Queue.driver"]);

                if (string.IsNullOrEmpty(server))
                {
                    e.Appearance.Assign(CustomizedGridView.StyleGhosted);
                }
                else if (string.IsNullOrEmpty(driver))
                {
                    e.Appearance.Assign(CustomizedGridView.StyleNeedAttention);
                }
            }
        }

        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridCellInfo info = e.Cell as GridCellInfo;

            // Only name cells in rows where ValidateError returns false for the row's
            // verificationId are drawn here, with the cell's current appearance and bounds; other
            // cells are left to the grid.
            if ((info != null) && e.Column.Name.EndsWith(".name"))
            {
                int verificationId = ((QueueObject)this.gridView1.GetRow(e.RowHandle)).verificationId;

                if (!this.VerificationContext.ValidateError(verificationId))
                {
                    e.Appearance.DrawString(e.Cache, e.DisplayText, info.Bounds);
                }
            }
        }

        private void gridView1_ShowGridMenu(object sender, DevExpress.XtraGrid.Views.Grid.GridMenuEventArgs e)
        {
            // Only the row menu is extended, so the context-menu remove entry and the remove
            // button run the same handler.
            if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Row)
            {
                ((CustomizedGridView)sender).CreateRightClickRowMenu(e.Menu, new EventHandler(this.removeQueueButton_Click));
            }
        }

        private void gridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Refuses to open the editor on a name column while the focused row has no server,
            // which matches the ghosted style those cells get.
            if (this.gridView1.FocusedColumn.Name.EndsWith(".name"))
            {
                string server = this.gridView1.GetRowCellDisplayText(this.gridView1.FocusedRowHandle, this.gridView1.Columns["Queue.server"]);

                e.Cancel = string.IsNullOrEmpty(server);
            }
        }

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            DataObjectDCA dataObjectDCA = (DataObjectDCA)wizardDataObject;

            // BeginUpdate and EndUpdate wrap the data source assignment so the grid redraws once,
            // after the list is attached.
            this.gridControl1.BeginUpdate();
            this.gridControl1.DataSource = dataObjectDCA.SelectedQueues;
            this.gridControl1.EndUpdate();
            this.serverRepositoryItemComboBox.Items.AddRange(BindingListCache.Cache.Populate<Server>(false).ToArray());
            this.driverRepositoryItemComboBox.Items.AddRange(PrinterDriverCollection.GetPrinterDrivers(Program.GetInstance().Context).ToArray());
        }

        private void QueueDetails_Enter(object sender, EventArgs e)
        {
            this.ParentWizard.UpdateFinishButtonVisibility();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
