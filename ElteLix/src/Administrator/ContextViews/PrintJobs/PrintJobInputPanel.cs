/*
 * A Windows Forms panel collects a user name, a set of print groups and a time window for finding
 * print jobs, and raises FindJobHandler when the Find button is clicked or Enter is pressed in the
 * name or group editor. ResetItems rebuilds the group editor from PrintGroupList, putting the
 * AnyPrintGroup entry first, and the check-state handler keeps that entry checked and locked while
 * groups are checked. The Find button follows CanFindJob, which UpdateButtonState re-evaluates on
 * every change to the name or the group selection. Callers then read UserName,
 * SelectedPrintGroupList and SelectedDateTimeFilter, which yields strings such as "last 24 hrs"
 * from a fixed three-entry list built once per process by the static constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using ElteLix.Administrator.ContextViews.PrintGroups;

using Point = System.Drawing.Point;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    public partial class PrintJobInputPanel : UserControl
    {
        #region Static Fields

        /// <summary>
        /// Shared by every panel instance and filled once by the static constructor; entry 0 (24
        /// hours) is both the initial selection and the fallback used by SelectedDateTimeFilter.
        /// </summary>
        static IList<DateTimeFilterItem> DateTimeFilterList;

        #endregion

        #region Instance Fields

        /// <summary>
        /// Placed first in the group list by ResetItems and matched by reference in
        /// AnyPrintGroupSelected, so each panel needs this one instance to stay the same for its
        /// lifetime.
        /// </summary>
        public readonly PrintGroup AnyPrintGroup = new PrintGroup { Name = PrintGroupsContextView.AnyLabel };
        /// <summary>
        /// Index of the AnyPrintGroup item; it keeps its default of 0 in this class, which is the
        /// position ResetItems gives that item.
        /// </summary>
        int AnyPrintGroupIndex;

        IEnumerable<PrintGroup> printGroupList;

        bool enableUserInput = true;

        #endregion

        #region Class Constructors

        /// <summary>
        /// Static constructor for <see cref="PrintJobInputPanel"/> class.
        /// </summary>
        static PrintJobInputPanel()
        {
            // Build date filter lists:
            DateTimeFilterList = new List<DateTimeFilterItem>
            {
                new DateTimeFilterItem(Administrator.StringResources.Properties.Strings.LastDay24Hrs, 24),
                new DateTimeFilterItem(Administrator.StringResources.Properties.Strings.LastWeek168Hrs, 168),
                new DateTimeFilterItem(Administrator.StringResources.Properties.Strings.Last2Weeks, 336),
            };
        }

        #endregion

        #region Instance Constructors

        /// <summary>
        /// Constructor for <see cref="PrintJobInputPanel"/> class.
        /// </summary>
        public PrintJobInputPanel()
        {
            // Must run first, because the lines below set texts and events on controls that it
            // creates.
            InitializeComponent();

            // The designer texts are replaced here with localized strings.
            labelDescription.Text = Administrator.StringResources.Properties.Strings.FindStatement;
            labelUserName.Text = Administrator.StringResources.Properties.Strings.UserName;
            labelPrintGroup.Text = Administrator.StringResources.Properties.Strings.PrintGroup;
            labelJobArrived.Text = Administrator.StringResources.Properties.Strings.JobArrived;
            buttonFindJob.Text = Administrator.StringResources.Properties.Strings.FindButton;
            
            toolTipController1.SetToolTip(labelUserName, Administrator.StringResources.Properties.Strings.FindUsernameToolTip);
            toolTipController1.SetToolTipIconType(labelUserName, DevExpress.Utils.ToolTipIconType.Information);
            // Starts disabled because the user name is empty and nothing is checked, so CanFindJob
            // is false.
            buttonFindJob.Enabled = false;           

            comboBoxEditTime.Properties.Items.AddRange(DateTimeFilterList.ToArray());
            // Selects the 24-hour entry, so SelectedDateTimeFilter returns "last 24 hrs" until the
            // user picks another.
            comboBoxEditTime.SelectedIndex = 0;

            this.checkedComboBoxEditPG.Properties.ReadOnly = true;
            this.checkedComboBoxEditPG.CheckStateChanged += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(checkedComboBoxEditPG_CheckStateChanged);
            checkedComboBoxEditPG.Popup += checkedComboBoxEditPG_OnShowPopup;
            checkedComboBoxEditPG.Closed += checkedComboBoxEditPG_OnClosePopup;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Removes the count text that the popup handler shows on the AnyPrintGroup item, so the
        /// count is visible only while the list is open.
        /// </summary>
        private void checkedComboBoxEditPG_OnClosePopup(object sender, EventArgs e)
        {
            checkedComboBoxEditPG.Properties.Items[AnyPrintGroupIndex].Description = string.Empty;
        }

        void checkedComboBoxEditPG_OnShowPopup(object sender, EventArgs e)
        {
            // Shows how many real groups are checked out of the total, leaving out the
            // AnyPrintGroup item; with 2 of 5 groups checked the item reads "(2 / 5)".
            checkedComboBoxEditPG.Properties.Items[AnyPrintGroupIndex].Description =
                string.Format("({0} / {1})", checkedComboBoxEditPG.Properties.Items.Cast<CheckedListBoxItem>().Where(ci => ci.CheckState == CheckState.Checked && ci.Value != AnyPrintGroup).Count(), this.PrintGroupList.Count());
        }

        /// <summary>
        /// Keeps the AnyPrintGroup entry in step with the individual groups each time one is
        /// checked or unchecked.
        /// </summary>
        void checkedComboBoxEditPG_CheckStateChanged(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            if (sender is CheckedComboBoxEdit)
            {
                var item = ((CheckedComboBoxEdit)sender).Properties.Items[e.Index];
                PrintGroup printGroup = item.Value as PrintGroup;
                if (printGroup != null)
                {
                    // Checking a group always checks and locks the AnyPrintGroup item; unchecking
                    // one leaves it checked only while the editor still counts at least one
                    // checked item.
                    UpdatePrintGroupItem(e.State == CheckState.Checked ? true : checkedComboBoxEditPG.CheckedItemCount > 0);
                    UpdateButtonState();
                }
                else if (e.State == CheckState.Checked)
                {
                    // **** Select the "Select All" item ***
                    ((CheckedComboBoxEdit)sender).Properties.Items[0].CheckState = CheckState.Checked;

                    // *** Clear the list ***
                    checkedComboBoxEditPG.Properties.Items.Clear();

                    // *** Add the rest ***
                    foreach (var pg in PrintGroupList)
                        checkedComboBoxEditPG.Properties.Items.Add(pg);
                    // The list rebuilt here holds the groups only, without the AnyPrintGroup item,
                    // and its first group is disabled.
                    checkedComboBoxEditPG.Properties.Items[0].Enabled = false;
                }
                else
                {
                    // **** Reset the list of items ***

                    // *** Find what is already selected ***
                    var existingSelected = from CheckedListBoxItem ci in checkedComboBoxEditPG.Properties.Items where ci.CheckState == CheckState.Checked select ci.Value as PrintGroup;

                    // Rebuilding the list through ResetItems keeps the check state of every item
                    // that was checked before the rebuild.
                    ResetItems(existingSelected);
                }
            }
        }

        /// <summary>
        /// When enabled is true the AnyPrintGroup item is checked and disabled, so the user cannot
        /// uncheck it by hand; when false it is unchecked and made clickable again.
        /// </summary>
        protected void UpdatePrintGroupItem(bool enabled)
        {            
            ((CheckedListBoxItem)checkedComboBoxEditPG.Properties.Items[AnyPrintGroupIndex]).CheckState = enabled ? CheckState.Checked : CheckState.Unchecked;
            checkedComboBoxEditPG.Properties.Items[AnyPrintGroupIndex].Enabled = !enabled;
        }

        public bool AnyPrintGroupSelected
        {
            get
            {
                // Matches by reference against this panel's AnyPrintGroup; returns false when the
                // item is absent, as in a list rebuilt without it.
                CheckedListBoxItem allProductItem = checkedComboBoxEditPG.Properties.Items.Cast<CheckedListBoxItem>().Where(ci => ci.Value == AnyPrintGroup).FirstOrDefault();
                return allProductItem != null ? allProductItem.CheckState == CheckState.Checked : false;
            }
        }      

        #endregion
 
        #region Public Properties

        public string UserName
        {
            get 
            { 
                return textEditUserName.Text;
            }
            set 
            {
                textEditUserName.Text = value;
            }
        }

        public IEnumerable<PrintGroup> PrintGroupList
        { 
            get
            {
                return printGroupList;
            }
            set
            {
                printGroupList = value;
                // Setting the list clears every check, so SelectedPrintGroupList must be assigned
                // after PrintGroupList, or its selections are lost.
                ResetItems(null);
            }
        }

        /// <summary>
        /// PrintGroupList must be non-null here because it is enumerated; a null existingSelected
        /// simply means nothing is checked.
        /// </summary>
        private void ResetItems(IEnumerable<PrintGroup> existingSelected)
        {
            if (existingSelected == null)
                existingSelected = new List<PrintGroup>();

            checkedComboBoxEditPG.Properties.Items.Clear();
            // The AnyPrintGroup item always goes in first, which is the position
            // AnyPrintGroupIndex relies on.
            checkedComboBoxEditPG.Properties.Items.Add(AnyPrintGroup, existingSelected.Contains(AnyPrintGroup));
            foreach (PrintGroup printGroup in PrintGroupList)
            {
                checkedComboBoxEditPG.Properties.Items.Add(printGroup, existingSelected.Contains(printGroup));
            }
        }

        /// <summary>
        /// The getter returns every checked item holding a PrintGroup, and that includes the
        /// AnyPrintGroup item when it is checked.
        /// </summary>
        public IEnumerable<PrintGroup> SelectedPrintGroupList
        {
            get
            {
                var list = new List<PrintGroup>();

                foreach (CheckedListBoxItem item in checkedComboBoxEditPG.Properties.Items)
                {
                    if (item.CheckState != CheckState.Checked)
                        continue;

                    var printGroup = item.Value as PrintGroup;

                    if (printGroup == null)
                        continue;

                    list.Add(printGroup);
                }

                return list;
            }
            set 
            {
                // Only checks items: groups missing from value keep their current state, and
                // groups with no matching item are ignored; a null value changes nothing.
                if (value != null)
                {
                    value.ToList().ForEach(printGroup =>
                    {
                        var item = checkedComboBoxEditPG.Properties.Items.Cast<CheckedListBoxItem>()
                            .Where(i => i.Value is PrintGroup && i.Value as PrintGroup == printGroup)
                            .FirstOrDefault();

                        if (item != null)
                            item.CheckState = CheckState.Checked;
                    });
                }
            }
        }

        /// <summary>
        /// Valid values are 0 to 2, the three entries of DateTimeFilterList.
        /// </summary>
        public int DateTimeFilterIndex 
        { 
            get
            {
                return comboBoxEditTime.SelectedIndex;
            } 
            set 
            {
                comboBoxEditTime.SelectedIndex = value;
            }
        }

        public string SelectedDateTimeFilter
        {
            get
            {
                // With no selection this falls back to the first entry, giving "last 24 hrs".
                return comboBoxEditTime.SelectedItem != null
                    ? ((DateTimeFilterItem)comboBoxEditTime.SelectedItem).FilterString
                    : DateTimeFilterList[0].FilterString;
            }
        }

        #endregion

        #region Control Events

        private void textEditUserName_TextChanged(object sender, EventArgs args)
        {
            UpdateButtonState();
        }

        private void checkedComboBoxEditPG_TextChanged(object sender, EventArgs args)
        {
            UpdateButtonState();
        }

        private void UpdateButtonState()
        {
            buttonFindJob.Enabled = CanFindJob;
        }

        /// <summary>
        /// Hiding input hides the Find button, the user-name label and the description label only;
        /// the editors themselves stay visible.
        /// </summary>
        public bool EnableUserInput
        {
            get
            {
                return enableUserInput;
            }
            set
            {
                enableUserInput = value;
                buttonFindJob.Visible = labelUserName.Visible = labelDescription.Visible = enableUserInput;               
            }
        }

        /// <summary>
        /// Needs a non-empty user name and at least one checked group item; a checked AnyPrintGroup
        /// item alone is enough because SelectedPrintGroupList counts it.
        /// </summary>
        public bool CanFindJob
        {
            get
            {
                return (UserName != null && UserName.Length > 0)
                    && (SelectedPrintGroupList.Count() > 0);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Fired when the "Find job" button has been clicked
        /// </summary>
        public event EventHandler FindJobHandler;

        private void buttonFindJob_Click(object sender, EventArgs e)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null call.
            EventHandler handler = this.FindJobHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Fired when the "Find jobs" check combo box is about to open.
        /// </summary>
        public event CancelEventHandler PrintGroupPopUpHandler;

        /// <summary>
        /// With a subscriber attached, an empty group list cancels the popup before the subscriber
        /// is asked; otherwise the subscriber may cancel it. With no subscriber the popup opens
        /// unchanged.
        /// </summary>
        private void checkedComboBoxEditPG_QueryPopUp(object sender, CancelEventArgs e) 
        {
            CancelEventHandler handler = this.PrintGroupPopUpHandler;
            if (handler != null)
            {
                if (handler != null)
                {
                    if (this.checkedComboBoxEditPG.Properties.Items.Count == 0)
                    {
                        e.Cancel = true;
                        return;
                    }
                    handler(this, e);
                }
            }         
        }
        #endregion

        #region Keys Handlers

        /// <summary>
        /// Enter acts like the Find button, but only when CanFindJob holds, since the button itself
        /// may be disabled.
        /// </summary>
        private void checkedComboBoxEditPG_Properties_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && CanFindJob)
            {
                buttonFindJob_Click(sender, EventArgs.Empty);
            }
        }

        private void textEditUserName_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && CanFindJob)
            {
                buttonFindJob_Click(sender, EventArgs.Empty);
            }
        }
        #endregion     

        #region Helpers

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True to dispose resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelPrintGroup;
        private System.Windows.Forms.Button buttonFindJob;
        private System.Windows.Forms.Label labelJobArrived;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditTime;
        private NoPanelCheckedComboxBoxEdit checkedComboBoxEditPG;
        private DevExpress.XtraEditors.TextEdit textEditUserName;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Designer layout: the label texts set here are overwritten by the constructor, and the
        /// user name is limited to 40 characters.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxEditTime = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkedComboBoxEditPG = new ElteLix.Administrator.ContextViews.PrintJobs.NoPanelCheckedComboxBoxEdit();
            this.textEditUserName = new DevExpress.XtraEditors.TextEdit();
            this.labelUserName = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelPrintGroup = new System.Windows.Forms.Label();
            this.buttonFindJob = new System.Windows.Forms.Button();
            this.labelJobArrived = new System.Windows.Forms.Label();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkedComboBoxEditPG.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserName.Properties)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(243)))));
            this.panel1.Controls.Add(this.comboBoxEditTime);
            this.panel1.Controls.Add(this.labelJobArrived);
            this.panel1.Controls.Add(this.buttonFindJob);
            this.panel1.Controls.Add(this.labelPrintGroup);
            this.panel1.Controls.Add(this.labelDescription);
            this.panel1.Controls.Add(this.labelUserName);
            this.panel1.Controls.Add(this.textEditUserName);
            this.panel1.Controls.Add(this.checkedComboBoxEditPG);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(8);
            this.panel1.Size = new System.Drawing.Size(668, 172);
            this.panel1.TabIndex = 0;
            // 
            // comboBoxEditTime
            // 
            this.comboBoxEditTime.EditValue = "example";
            this.comboBoxEditTime.Location = new System.Drawing.Point(114, 118);
            this.comboBoxEditTime.Name = "comboBoxEditTime";
            this.comboBoxEditTime.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxEditTime.Properties.Appearance.Options.UseFont = true;
            this.comboBoxEditTime.Properties.AutoExpandAllItems = false;
            this.comboBoxEditTime.Properties.AutoHeight = false;
            this.comboBoxEditTime.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditTime.Size = new System.Drawing.Size(309, 20);
            this.comboBoxEditTime.TabIndex = 6;
            // 
            // checkedComboBoxEditPG
            // 
            this.checkedComboBoxEditPG.Location = new System.Drawing.Point(114, 63);
            this.checkedComboBoxEditPG.Name = "checkedComboBoxEditPG";
            this.checkedComboBoxEditPG.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkedComboBoxEditPG.Properties.Appearance.Options.UseFont = true;
            this.checkedComboBoxEditPG.Properties.AutoExpandAllItems = false;
            this.checkedComboBoxEditPG.Properties.AutoHeight = false;
            this.checkedComboBoxEditPG.Properties.DropDownRows = 5;
            this.checkedComboBoxEditPG.Properties.EditValueSeparator = ",";
            this.checkedComboBoxEditPG.Properties.SeparatorChar = ',';
            this.checkedComboBoxEditPG.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.checkedComboBoxEditPG.Properties.KeyUp += new System.Windows.Forms.KeyEventHandler(this.checkedComboBoxEditPG_Properties_KeyUp);
            this.checkedComboBoxEditPG.Size = new System.Drawing.Size(309, 20);
            this.checkedComboBoxEditPG.TabIndex = 5;
            this.checkedComboBoxEditPG.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.checkedComboBoxEditPG_QueryPopUp);
            this.checkedComboBoxEditPG.EditValueChanged += new System.EventHandler(this.checkedComboBoxEditPG_TextChanged);
            // 
            // textEditUserName
            // 
            this.textEditUserName.Location = new System.Drawing.Point(114, 26);
            this.textEditUserName.Name = "textEditUserName";
            this.textEditUserName.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textEditUserName.Properties.Appearance.Options.UseFont = true;
            this.textEditUserName.Properties.AutoHeight = false;
            this.textEditUserName.Properties.MaxLength = 40;
            this.textEditUserName.Size = new System.Drawing.Size(309, 20);
            this.textEditUserName.TabIndex = 2;
            this.textEditUserName.EditValueChanged += new System.EventHandler(this.textEditUserName_TextChanged);
            this.textEditUserName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textEditUserName_KeyUp);
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUserName.Location = new System.Drawing.Point(3, 9);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(72, 13);
            this.labelUserName.TabIndex = 1;
            this.labelUserName.Text = "User Name:";
            this.labelUserName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDescription.Location = new System.Drawing.Point(0, 0);
            this.labelDescription.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(117, 13);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Text = "Find print jobs made by:";
            // 
            // labelPrintGroup
            // 
            this.labelPrintGroup.AutoSize = true;
            this.labelPrintGroup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPrintGroup.Location = new System.Drawing.Point(3, 60);
            this.labelPrintGroup.Name = "labelPrintGroup";
            this.labelPrintGroup.Size = new System.Drawing.Size(75, 13);
            this.labelPrintGroup.TabIndex = 4;
            this.labelPrintGroup.Text = "Product Group:";
            // 
            // buttonFindJob
            // 
            this.buttonFindJob.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonFindJob.Location = new System.Drawing.Point(114, 143);
            this.buttonFindJob.Name = "buttonFindJob";
            this.buttonFindJob.Padding = new System.Windows.Forms.Padding(8, 2, 8, 2);
            this.buttonFindJob.Size = new System.Drawing.Size(81, 27);
            this.buttonFindJob.TabIndex = 0;
            this.buttonFindJob.Text = "Find";
            this.buttonFindJob.UseVisualStyleBackColor = true;
            this.buttonFindJob.Click += new System.EventHandler(this.buttonFindJob_Click);
            // 
            // labelJobArrived
            // 
            this.labelJobArrived.AutoSize = true;
            this.labelJobArrived.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelJobArrived.Location = new System.Drawing.Point(3, 113);
            this.labelJobArrived.Name = "labelJobArrived";
            this.labelJobArrived.Size = new System.Drawing.Size(68, 13);
            this.labelJobArrived.TabIndex = 12;
            this.labelJobArrived.Text = "Job Arrived:";
            // 
            // toolTipController1
            // 
            this.toolTipController1.ShowBeak = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(3);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(674, 178);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // PrintJobInputPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PrintJobInputPanel";
            this.Size = new System.Drawing.Size(674, 178);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkedComboBoxEditPG.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserName.Properties)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region Private Classes

        /// <summary>
        /// Carries the PrintGroup alongside a CheckedListBoxItem whose value is the group's Name.
        /// </summary>
        class PrintGroupCheckedListBoxItem : CheckedListBoxItem
        {
            public PrintGroupCheckedListBoxItem(PrintGroup printGroup, bool isChecked)
                : base(printGroup.Name, isChecked)
            {
                this.PrintGroup = printGroup;
            }

            public PrintGroup PrintGroup
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// The combo box shows the ToString text, while FilterString gives the hour count as text;
        /// for the 168-hour entry it returns "last 168 hrs".
        /// </summary>
        class DateTimeFilterItem
        {
            private string display;
            private int hours;

            public DateTimeFilterItem(string display, int hours)
            {
                this.display = display;
                this.hours = hours;
            }

            public override string ToString()
            {
                return this.display;
            }

            public string FilterString
            {
                get
                {
                    return String.Concat("last ", hours, " hrs");
                }
            }
        }

        #endregion
    }
}
