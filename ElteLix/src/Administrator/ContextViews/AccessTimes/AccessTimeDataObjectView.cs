using System;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Administrator.ContextViews.Roles;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.Controls;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.AccessTimes;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    /// <summary>
    /// Provides an Xml detail view for the managing <see cref="AccessTime"/> objects.
    /// </summary>
    public class AccessTimeDataObjectView : DataObjectViewBase
    {
        private AccessTime selectedAccessTime;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private AccessTimeEditorControl accessTimeEditorControl1;
        private System.Windows.Forms.Label accessTimeNameLabel;
        private System.Windows.Forms.TextBox AccessTimeName;
        private ElteLix.Administrator.Controls.ErrorProviderFixed errorProvider;
        private System.Windows.Forms.Label ManagementZoneLabel;
        private System.Windows.Forms.ComboBox ManagementZoneName;

        public AccessTimeDataObjectView()
            : base(typeof(AccessTime))
        {
            InitializeComponent();
            this.AddActions();

            AccessTimeName.GotFocus += OnValueEdited;
            AccessTimeName.KeyUp += new KeyEventHandler(keyUp);
            ManagementZoneName.GotFocus += OnValueEdited;
            accessTimeEditorControl1.ValueEdited += OnValueEdited;
            // a name typed in the grid's cell is stored as one typed in the Name box
            dataObjectGrid1.GridView.CellValueChanged += (sender, e) =>
            {
                if (dataObjectGrid1.GridView.GetRow(e.RowHandle) == selectedAccessTime)
                {
                    RefreshDetailView();
                    OnValueEdited(sender, e);
                }
            };

            Bitmap faImage = new Bitmap(ElteLix.Administrator.Properties.Resources.red_x16_with_disabled_effect,
                new Size(16, 16));

            errorProvider.Icon = Icon.FromHandle(faImage.GetHicon());
        }

        /// <summary>
        /// Updates the <see cref="AccessTimeEditorControl"/>, <see cref="AccessTimeName"/>,
        /// and <see cref="ManagementZoneName"/> controls based on the slected object.
        /// </summary>
        public override void RefreshDetailView()
        {
            if (selectedAccessTime == null)
            {
                accessTimeEditorControl1.PopulateData(new AccessTimeBlockList(new List<AccessTimeBlock>()));
                AccessTimeName.Text = String.Empty;
                ManagementZoneName.SelectedIndex = -1;
            }
            else
            {
                accessTimeEditorControl1.PopulateData(selectedAccessTime.TimeTable);
                AccessTimeName.Text = selectedAccessTime.Name;
                ManagementZoneName.SelectedItem = selectedAccessTime.ManagementZone;
            }

            ActionPane.ScopeNodeType = ActionPane.ActionsResultNode.ScopeNodeType;
            ActionPane.UpdateControls();
        }

        /// <summary>
        /// Sets detail values based on the <see cref="DataObject"/> currently selected.
        /// </summary>
        /// <param name="selectedObjects">The <see cref="DataObject"/> instances last selected.</param>
        protected override void UpdateDetailView(List<DataObject> selectedObjects)
        {
            selectedAccessTime = null;

            // the gridView multi-select is turned off, so this should always have max of one item.
            if (!LoggedInUser.ReadOnlyUser && selectedObjects.Count > 0)
            {
                selectedAccessTime = selectedObjects[0] as AccessTime;

                if (selectedAccessTime != null)
                {
                    AccessTime.LoadAssociations(selectedAccessTime);
                    ManagementZone.LoadAllOfObjects();
                }
            }

            RefreshDetailView();
        }

        public override void RefreshRecords(WaitDialog waitDialog)
        {
            AccessTime.LoadAllOfObjects();
            base.RefreshRecords(waitDialog);
        }
        protected override bool DeleteSelectedObjects()
        {
            foreach (AccessTime accessTime in dataObjectGrid1.GridView.GetSelectedRecords().ConvertAll(o => (AccessTime)o))
                accessTime.Delete();
            LoggedInUser.XmlMenu.RefreshView(MenuTokenStrings.Delete, MenuNodeChoice.ParentNode, MenuPaneOption.Upate);

            return true;
        }

        public override void UpdateActions()
        {
            AddActions();
        }
        /// <summary>
        /// Applies the edited value of the control as the database value.
        /// </summary>
        private void OnValueEdited(object sender, EventArgs e)
        {
            errorProvider.Clear();

            if (selectedAccessTime != null)
            {
                // We can't modify the "Inprogress", "offline" or "online" time-zones, so prevent users from editing them!
                if (selectedAccessTime.Id != AccessTime.InProgressAccessTimeId &&
                    selectedAccessTime.Id != AccessTime.OfflineAccessTimeId &&
                    selectedAccessTime.Id != AccessTime.OnlineAccessTimeId)
                {
                    selectedAccessTime.Name = AccessTimeName.Text;
                    selectedAccessTime.TimeTable = new AccessTimeBlockList(accessTimeEditorControl1.GetAccessTimeBlockList());
                    selectedAccessTime.ManagementZone = ManagementZoneName.SelectedItem as ManagementZone;
                    selectedAccessTime.Update(AdminGlobal.DBClient);
                }
                else
                {
                    FlatDialog.DoOk(
                        String.Format("The access time '{0}' cannot be modified.", selectedAccessTime.Name));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.accessTimeNameLabel = new System.Windows.Forms.Label();
            this.AccessTimeName = new System.Windows.Forms.TextBox();
            this.ManagementZoneLabel = new System.Windows.Forms.Label();
            this.ManagementZoneName = new System.Windows.Forms.ComboBox();
            this.accessTimeEditorControl1 = new ElteLix.Administrator.ContextViews.AccessTimes.AccessTimeEditorControl();
            this.errorProvider = new ElteLix.Administrator.Controls.ErrorProviderFixed();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Size = new System.Drawing.Size(686, 440);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.accessTimeNameLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.AccessTimeName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.ManagementZoneLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ManagementZoneName, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.accessTimeEditorControl1, 0, 2);
            this.tableLayoutPanel1.SetColumnSpan(this.accessTimeEditorControl1, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(686, 440);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // accessTimeNameLabel
            // 
            this.accessTimeNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.accessTimeNameLabel.AutoSize = true;
            this.accessTimeNameLabel.Name = "accessTimeNameLabel";
            this.accessTimeNameLabel.TabIndex = 0;
            this.accessTimeNameLabel.Text = "Name:";
            // 
            // AccessTimeName
            // 
            this.AccessTimeName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.AccessTimeName.Name = "AccessTimeName";
            this.AccessTimeName.TabIndex = 1;
            // 
            // ManagementZoneLabel
            // 
            this.ManagementZoneLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ManagementZoneLabel.AutoSize = true;
            this.ManagementZoneLabel.Name = "ManagementZoneLabel";
            this.ManagementZoneLabel.TabIndex = 2;
            this.ManagementZoneLabel.Text = "Management Zone:";
            // 
            // ManagementZoneName
            // 
            this.ManagementZoneName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ManagementZoneName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ManagementZoneName.Name = "ManagementZoneName";
            this.ManagementZoneName.TabIndex = 3;
            // 
            // accessTimeEditorControl1
            // 
            this.accessTimeEditorControl1.Name = "accessTimeEditorControl1";
            this.accessTimeEditorControl1.Size = new System.Drawing.Size(416, 376);
            this.accessTimeEditorControl1.TabIndex = 4;
            // 
            // AccessTimeDataObjectView
            // 
            this.Name = "AccessTimeDataObjectView";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        void keyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                OnValueEdited(sender, e);
            }
        }
    }
}
