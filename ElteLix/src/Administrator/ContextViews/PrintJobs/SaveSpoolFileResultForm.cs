/*
 * Result dialog after spool files are saved, showing the report table in a read-only grid and the
 * report file location as a link. Clicking the link opens the file with its associated program.
 * The data constructor binds the table and then adjusts columns by position, so the table's column
 * order must match SaveSpoolFileReportTableColumnIndexes.
 */
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    public class SaveSpoolFileResultForm : Form
    {
        /// <summary>
        /// Set only by the data constructor and read when the link is clicked.
        /// </summary>
        protected string reportFile;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds gridView1 both as its MainView and as the only entry in its ViewCollection.
        /// </summary>
        private GridControl gridControl1;
        /// <summary>
        /// Made non-editable with the group panel hidden in InitializeComponent, so the report is
        /// shown as a plain read-only list.
        /// </summary>
        private NotCustomizableGridView gridView1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelInformation;
        private System.Windows.Forms.LinkLabel linkLabelOpenReportFile;

        /// <summary>
        /// The window title, information label and OK button texts are assigned here because the
        /// designer leaves them empty.
        /// </summary>
        public SaveSpoolFileResultForm()
        {
            InitializeComponent();
            Text = I18nStrings.pageSaveSpoolFile;
            labelInformation.Text = I18nStrings.lblSaveSpoolFileSaveSuccessful;
            buttonOK.Text = I18nStrings.btnOK;
        }

        /// <summary>
        /// The parameterless constructor runs first through the chain, so the controls and
        /// localized texts exist before the table is bound.
        /// </summary>
        public SaveSpoolFileResultForm(DataTable reportTable, string reportFile)
            : this()
        {
            // No columns are declared in InitializeComponent, so the grid's columns come from the
            // bound table, which the index lookups below rely on.
            gridControl1.DataSource = reportTable;
            this.reportFile = reportFile;
            // The newline puts the path on a second line, and the link label is 30 pixels high to
            // hold both lines.
            linkLabelOpenReportFile.Text = string.Format("{0}\n{1}", I18nStrings.lblSaveSpoolFileSpoolFileLocation, reportFile);
            // Columns are reached by the enum's integer values, so the bound table must supply
            // them in that order.
            gridView1.Columns[(int)SaveSpoolFileReportTableColumnIndexes.BillUNC].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Default;
            // Each of these columns is shown only when its matching ScreenElementOptions value is
            // non-zero.
            gridView1.Columns[(int)SaveSpoolFileReportTableColumnIndexes.CardTypeLabel].Visible = ScreenElementOptions.CardTypeLabel != 0;
            gridView1.Columns[(int)SaveSpoolFileReportTableColumnIndexes.DatespoolName].Visible = ScreenElementOptions.DatespoolName != 0;
            gridView1.Columns[(int)SaveSpoolFileReportTableColumnIndexes.LocalSiteName].Visible = ScreenElementOptions.LocalSiteName != 0;
            gridView1.Columns[(int)SaveSpoolFileReportTableColumnIndexes.ManagerSubject].Visible = ScreenElementOptions.ManagerSubject != 0;
            gridView1.Columns[(int)SaveSpoolFileReportTableColumnIndexes.ManagerMessage].Visible = ScreenElementOptions.ManagerMessage != 0;
            gridView1.Columns[(int)SaveSpoolFileReportTableColumnIndexes.Status].Visible = ScreenElementOptions.Status != 0;
            // Sort positions come straight from the option values; in the DevExpress grid a
            // negative SortIndex leaves a column unsorted.
            gridView1.Columns[(int)SaveSpoolFileReportTableColumnIndexes.SendStatus].SortIndex = (int)ScreenElementOptions.SendStatus;
            gridView1.Columns[(int)SaveSpoolFileReportTableColumnIndexes.DateSent].SortIndex = (int)ScreenElementOptions.DateSent;
            // Fits column widths to the bound data after all visibility and sort changes.
            gridView1.BestFitColumns();
        }

        /// <summary>
        /// Opens the report file through its shell association; Close releases the Process object
        /// without ending the started program.
        /// </summary>
        private void linkLabelOpenReportFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only FileName is set, leaving UseShellExecute at its .NET Framework default of true,
            // which is what lets Start accept a document path.
            Process proc = new Process();
            proc.StartInfo.FileName = reportFile;
            proc.Start();
            proc.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// No FormBorderStyle is set, so the window keeps the default sizable border; the grid is
        /// anchored to all four sides and grows with it, while the link and the OK button stay
        /// along the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl1 = new GridControl();
            this.gridView1 = new NotCustomizableGridView();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelInformation = new System.Windows.Forms.Label();
            this.linkLabelOpenReportFile = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControl1.Location = new System.Drawing.Point(12, 36);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(560, 260);
            this.gridControl1.TabIndex = 1;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(497, 338);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // labelInformation
            // 
            this.labelInformation.AutoSize = true;
            this.labelInformation.Location = new System.Drawing.Point(12, 12);
            this.labelInformation.Name = "labelInformation";
            this.labelInformation.Size = new System.Drawing.Size(0, 13);
            this.labelInformation.TabIndex = 0;
            // 
            // linkLabelOpenReportFile
            // 
            this.linkLabelOpenReportFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelOpenReportFile.Location = new System.Drawing.Point(12, 302);
            this.linkLabelOpenReportFile.Name = "linkLabelOpenReportFile";
            this.linkLabelOpenReportFile.Size = new System.Drawing.Size(560, 30);
            this.linkLabelOpenReportFile.TabIndex = 2;
            this.linkLabelOpenReportFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelOpenReportFile_LinkClicked);
            // 
            // SaveSpoolFileResultForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 373);
            this.Controls.Add(this.linkLabelOpenReportFile);
            this.Controls.Add(this.labelInformation);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.gridControl1);
            this.MinimizeBox = false;
            this.Name = "SaveSpoolFileResultForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
