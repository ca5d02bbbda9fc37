/*
 * Provides the drop-down control for choosing an export profile's view: a combo box of report
 * functions, a description label and a button that opens a preview form. The combo is reloaded
 * from the database whenever the control's visibility changes. Each selection resizes the control
 * to match the preview editor, loads the view into the preview form and stores it as the bound
 * value.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.DataExports
{
    [ToolboxItem(false)]
    public class ExportViewNameEditControl : BaseEditorControl
    {
        private ExportPreviewFrom previewForm;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBoxViews;
        private System.Windows.Forms.Button buttonPreview;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelSeparator;

        public ExportViewNameEditControl()
            : this(null)
        {
        }


        public ExportViewNameEditControl(System.Windows.Forms.Design.IWindowsFormsEditorService editorService)
            : base(editorService)
        {
            InitializeComponent();
            comboBoxViews.SelectedIndexChanged += new System.EventHandler(this.comboBoxViews_SelectedIndexChanged);
        }

        public ExportViewName SelectedView
        {
            get
            {
                return comboBoxViews.SelectedItem as ExportViewName;
            }
            set
            {
                comboBoxViews.SelectedItem = value;
            }
        }

        /// <summary>
        /// Runs both when the control is shown and when it is hidden, so the list is fetched again
        /// each time.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            PopulateComboBox();
        }

        private void PopulateComboBox()
        {
            int previous = comboBoxViews.SelectedIndex;
            comboBoxViews.BeginUpdate();
            comboBoxViews.Items.Clear();
            DataTable dataTable = null;
            // The database round trip runs under a wait cursor; each time, a client is opened,
            // asked for the views and closed.
            DisplayUtils.ExecuteWithWaitCursor(this,
                new WaitCallback(delegate
                {
                    PSComClient objClient = new PSComClient();
                    objClient.InitClient(System.Configuration.ConfigurationManager.AppSettings["CONFIG_FILE"]); ;
                    objClient.OpenDbClient(false);
                    dataTable = this.PopulateReports(objClient.GetDbClient());
                    objClient.CloseDbClient();
                }));
            // Setting SelectedView raises SelectedIndexChanged, so restoring the bound view during
            // the reload also reruns the preview loading and resizing.
            foreach (DataRow item in dataTable.AsEnumerable())
            {
                var evn = new ExportViewName(item);
                comboBoxViews.Items.Add(evn);
                if (this.EditorBoundValue != null)
                  if (evn.Name == ((ExportViewName)this.EditorBoundValue).Name)
                    this.SelectedView = evn;
            }
            comboBoxViews.EndUpdate();
        }

        /// <summary>
        /// Closes the drop-down before showing the modal preview and keeps the combo and button
        /// disabled until the preview returns. The preview's column list is cleared first, so
        /// CollectViews starts from an empty list.
        /// </summary>
        private void buttonPreview_Click(object sender, EventArgs e)
        {
            base.EditorService.CloseDropDown();
            comboBoxViews.Enabled = buttonPreview.Enabled = false;
            this.previewForm.Columns.DataExport.ColumnCollection.Clear();
            this.previewForm.CollectViews(this.SelectedView);
            base.EditorService.ShowDialog(previewForm);
            comboBoxViews.Enabled = buttonPreview.Enabled = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                // previewForm is created in InitializeComponent but is not added to components, so
                // it is disposed here explicitly.
                previewForm.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.previewForm = new ElteLix.Administrator.ContextViews.DataExports.ExportPreviewFrom();
            this.comboBoxViews = new System.Windows.Forms.ComboBox();
            this.buttonPreview = new System.Windows.Forms.Button();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelSeparator = new System.Windows.Forms.Label();
            this.SuspendLayout();

            /* ControlPopup only defines the default height, but nothing else */
            if (this.MinimumSize.Height <= 0)
                this.MinimumSize = new Size(this.MinimumSize.Width, 320);

            // 
            // comboBoxViews
            // 
            this.comboBoxViews.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxViews.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxViews.FormattingEnabled = true;
            this.comboBoxViews.Location = new System.Drawing.Point(8, 24);
            this.comboBoxViews.Name = "comboBoxViews";
            this.comboBoxViews.Size = new System.Drawing.Size(312, 26);
            this.comboBoxViews.TabIndex = 0;

            // 
            // buttonPreview
            // 
            this.buttonPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.buttonPreview.Location = new System.Drawing.Point(240, 288);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Size = new System.Drawing.Size(80, 24);
            this.buttonPreview.TabIndex = 2;
            this.buttonPreview.Text = "Preview >>";
            this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
            // 
            // labelSeparator
            // 
            this.labelSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSeparator.Location = new System.Drawing.Point(10, 160);
            this.labelSeparator.Name = "labelSeparator";
            this.labelSeparator.Size = new System.Drawing.Size(308, 2);
            this.labelSeparator.TabIndex = 0;
            this.labelSeparator.Text = "";
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDescription.Location = new System.Drawing.Point(16, 60);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(300, 78);
            this.labelDescription.TabIndex = 1;
            this.labelDescription.Text = "";
            // 
            // ExportViewNameEditControl
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.buttonPreview);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.labelSeparator);
            this.Controls.Add(this.comboBoxViews);
            this.Name = "ExportViewNameEditControl";
            this.Size = new System.Drawing.Size(450, 320);
            this.ResumeLayout(false);
        }

        private System.Data.DataTable PopulateReports(PSComDBClient dbClient)
        {
            return ExportViewName.Populate(dbClient);
        }

        #region non-autogenerated

        /// <summary>
        /// Shows the view's description and then adjusts the layout. If the control reaches below
        /// the preview editor's group control, the panel shrinks to just below the description.
        /// Otherwise the control takes the group control's height and the separator, description
        /// and button are placed relative to its bottom.
        /// </summary>
        private void comboBoxViews_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.labelDescription.Text = this.SelectedView.ToString();
            ExportPreviewFrom.ColumnInformation ci = new ExportPreviewFrom.ColumnInformation();
            this.Dock = DockStyle.None;
            this.MinimumSize = new Size(this.MinimumSize.Width, 400);
            if (this.Bounds.Bottom > this.previewForm.Editor.groupControl.Bottom)
            {
                this.baseEditorPanel.Size = new Size(this.Width, this.labelDescription.Bottom + 20);
            }
            else
            {
                this.Height = this.previewForm.Editor.groupControl.Height;
                this.Width = this.previewForm.Editor.panelControl.Left + this.previewForm.Editor.panelControl.Width;
                labelSeparator.Location = new Point(this.labelSeparator.Left, this.previewForm.Editor.groupControl.Height - 15);
                // For a group height of 400 the separator sits at 385, so the description's top is
                // 400 - 7 - 39 = 354 for a 78-pixel label, which centres it in the gap below the
                // separator.
                labelDescription.Location = new Point(this.labelDescription.Left, this.previewForm.Editor.groupControl.Height - ((this.previewForm.Editor.groupControl.Height - labelSeparator.Top) / 2) - (labelDescription.Height / 2));
                buttonPreview.Location = new Point(this.buttonPreview.Left, this.previewForm.Editor.groupControl.Height - 35);
                this.Top = this.Bounds.Top;
                this.Left = this.Bounds.Left;
            }
            // The preview form's ViewName setter ignores null and resets its column wrappers when
            // the view changes. The value read back from it becomes the editor's result.
            this.previewForm.DataExport.ViewName = (ExportViewName)this.comboBoxViews.SelectedItem;
            previewForm.LoadViews(this.comboBoxViews.SelectedItem as ExportViewName, previewForm.Text, ci);
            this.EditorBoundValue = this.previewForm.DataExport.ViewName;
        }

        #endregion
    }
}
