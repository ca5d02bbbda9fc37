/*
 * A WinForms dialog for choosing which records to archive and where to write them. The right-hand
 * group holds fixed purge, text and CSV options, each file option with its own filename box and
 * save button. The left-hand group is filled at run time through SetSelectionOption,
 * SetSelectionLabel or AddSelectionControl. ValidateAll enables OK only when every checked file
 * option has a usable name and ValidateSelection passes. RangeArchiveForm adds a time-range
 * control and replaces the selection check with that control's own.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.Properties;

namespace ElteLix.Administrator.Controls
{
    public class ArchiveForm : Form
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox selectionGroupBox;
        private GroupBox actionGroupBox;
        private Button buttonCancel;
        private Button buttonOk;
        private CheckBox checkBoxPurge;
        private CheckBox checkBoxText;
        private CheckBox checkBoxCSV;
        private Button buttonOpenText;
        private Button buttonOpenCSV;
        private TextBox textBoxTextFilename;
        private TextBox textBoxCSVFilename;
        private ErrorProvider errorProvider1;
        protected ToolTip toolTip1;

        #region Constructor, Init, Event Handling

        public ArchiveForm()
        {
            InitializeComponent();

            // These texts replace the designer defaults, such as the fixed "Action(s) to Perform"
            // caption on the action group.
            this.buttonOk.Text = Resources.OkButtonText;
            this.buttonCancel.Text = Resources.CancelButtonText;

            this.selectionGroupBox.Text = Resources.ArchiveSelectionMethod;
            this.actionGroupBox.Text = Resources.ArchiveSelectionAction;
            this.checkBoxPurge.Text = Resources.ArchivePurgeRecords;
            this.checkBoxText.Text = Resources.ArchiveRecordsToTextFile;
            this.checkBoxCSV.Text = Resources.ArchiveRecordsToCSV;

            this.toolTip1.SetToolTip(this.checkBoxPurge, Resources.ArchivePurgeTT);
            this.toolTip1.SetToolTip(this.checkBoxText, Resources.ArchiveTextTT);
            this.toolTip1.SetToolTip(this.checkBoxCSV, Resources.ArchiveCsvTT);
        }


        protected override void OnShown(EventArgs e)
        {
            // A title the caller sets before showing the form is kept; only an empty title falls
            // back to the default text.
            if (string.IsNullOrEmpty(Title))
                Title = Resources.ArchiveDialogTitle;
            base.OnShown(e);
        }
        #endregion


        #region Public Methods

        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// Each filename is null unless its option is checked, so callers can tell "no file" apart
        /// from an empty name.
        /// </summary>
        public string CSVFilename
        {
            get { return this.checkBoxCSV.Checked ? this.textBoxCSVFilename.Text : null; }
        }

        public string TextFilename
        {
            get { return this.checkBoxText.Checked ? this.textBoxTextFilename.Text : null; }
        }

        /// <summary>Whether the archive is written as comma-separated values.</summary>
        public bool OutputCSV
        {
            get { return this.checkBoxCSV.Checked; }
        }

        /// <summary>Shows the form and tells whether the user chose OK.</summary>
        public bool Yes
        {
            // Each read of this property opens the form modally again.
            get { return ShowDialog() == DialogResult.OK; }
        }

        public bool DumpToFile
        {
            get { return (this.checkBoxCSV.Checked || this.checkBoxText.Checked); }
        }

        public bool PurgeDatabaseRecords
        {
            get { return this.checkBoxPurge.Checked; }
        }

        /// <summary>
        /// Places a radio button 30 pixels lower per index; for example, index 2 lands at Top + 90.
        /// Index 0 starts checked, and the index is stored in Tag for GetSelection.
        /// </summary>
        public RadioButton SetSelectionOption(int index, string prompt)
        {
            var rb = new RadioButton();
            rb.Location = new Point(this.selectionGroupBox.Left + 10, this.selectionGroupBox.Top + 30 + 30 * index);
            rb.Width = this.selectionGroupBox.Width - 15;
            rb.Checked = (index == 0);
            rb.Text = prompt;
            rb.Tag = index;
            rb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            selectionGroupBox.Controls.Add(rb);

            return rb;
        }

        /// <summary>
        /// Uses the same 30-pixel row spacing as SetSelectionOption, so a label and a radio button
        /// given the same index share a row.
        /// </summary>
        public void SetSelectionLabel(int index, string prompt, Color foreColor)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(this.selectionGroupBox.Left + 10, this.selectionGroupBox.Top + 30 + 30 * index);
            label.Width = this.selectionGroupBox.Width - 15;
            label.Text = prompt;
            label.ForeColor = foreColor;

            selectionGroupBox.Controls.Add(label);
        }


        /// <summary>
        /// Returns the Tag of the first checked radio button in control order, or 0 when none is
        /// checked. Every radio button in the group must carry an int Tag, or the cast throws.
        /// </summary>
        public int GetSelection()
        {
            foreach (Control control in selectionGroupBox.Controls)
            {

                if (control is RadioButton)
                {
                    if (((RadioButton)control).Checked)
                    {
                        return (int)control.Tag;
                    }
                }
            }
            return 0;
        }


        #region Validation controls
        /// <summary>
        /// Wired to both filename boxes' Validating events and, in RangeArchiveForm, to the range
        /// control. An unchecked file option always counts as valid.
        /// </summary>
        protected void ValidateAll(object sender, System.EventArgs e)
        {
            if ((!this.checkBoxText.Checked || this.ValidateFilename(this.textBoxTextFilename)) &&
                (!this.checkBoxCSV.Checked || this.ValidateFilename(this.textBoxCSVFilename)) &&
                this.ValidateSelection(this.errorProvider1))
            {
                this.buttonOk.Enabled = true;
            }
            else
            {
                this.buttonOk.Enabled = false;
            }

        }

        protected virtual bool ValidateSelection(ErrorProvider errorProvider)
        {
            // With no radio button checked, the group shows the error text; an empty string clears
            // it.
            bool radioChecked = selectionGroupBox.Controls.OfType<RadioButton>().Any(rb => rb.Checked);
            errorProvider.SetError(selectionGroupBox, radioChecked ? string.Empty : Resources.SpecifyArchiveSelection);

            return radioChecked;
        }

        protected void AddSelectionControl(Control control)
        {
            selectionGroupBox.Controls.Add(control);
        }
        #endregion

        #endregion



        #region Private Methods
        /// <summary>
        /// Rejects blank names, names containing invalid path characters, and paths with no file
        /// part. For example, "C:\out\" fails because GetFileName returns an empty string for it.
        /// </summary>
        private bool ValidateFilename(Control textbox)
        {
            String fname = textbox.Text.Trim();
            if (fname.Length == 0 || fname.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0 || System.IO.Path.GetFileName(fname).Length == 0)
            {
                this.errorProvider1.SetError(textbox, Resources.SpecifyValidArchiveFile);
                return false;
            }
            this.errorProvider1.SetError(textbox, null);
            return true;
        }

        /// <summary>
        /// Starts the save dialog in My Documents, or in the folder of the name already typed, and
        /// writes the chosen path back to the box matching the clicked button.
        /// </summary>
        private void OpenFile_Click(object sender, EventArgs e)
        {
            string ext;

            using (SaveFileDialog saveArchiveFileDialog = new SaveFileDialog())
            {
                saveArchiveFileDialog.FileName = null;
                saveArchiveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                saveArchiveFileDialog.Filter = Resources.ArchiveSaveFilter;
                saveArchiveFileDialog.DefaultExt = "txt";

                if (sender == this.buttonOpenCSV)
                {
                    saveArchiveFileDialog.DefaultExt = "csv";

                    ext = this.textBoxCSVFilename.Text;
                    // Only a typed name with a file part moves the start folder. For a bare name
                    // such as "out.csv", GetDirectoryName returns an empty string.
                    if (System.IO.Path.GetFileNameWithoutExtension(ext).Length != 0)
                        saveArchiveFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(ext);
                }
                else if (sender == this.buttonOpenText)
                {
                    saveArchiveFileDialog.DefaultExt = "txt";

                    ext = this.textBoxTextFilename.Text;
                    if (System.IO.Path.GetFileNameWithoutExtension(ext).Length != 0)
                        saveArchiveFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(ext);
                }

                if (DialogResult.OK == saveArchiveFileDialog.ShowDialog(this))
                {
                    if (sender == this.buttonOpenCSV)
                        this.textBoxCSVFilename.Text = saveArchiveFileDialog.FileName;
                    else if (sender == this.buttonOpenText)
                        this.textBoxTextFilename.Text = saveArchiveFileDialog.FileName;
                }
            }
        }

        /// <summary>
        /// Toggling either file option clears its filename, so re-checking it starts from a blank
        /// name.
        /// </summary>
        private void CheckedChanged(object sender, EventArgs e)
        {
            // in this case, we enable/disable the text box with the button
            if (sender == this.checkBoxCSV)
            {
                this.buttonOpenCSV.Enabled = this.checkBoxCSV.Checked;
                this.textBoxCSVFilename.Text = null;
                this.textBoxCSVFilename.Enabled = this.checkBoxCSV.Checked;
            }
            else if (sender == this.checkBoxText)
            {
                this.buttonOpenText.Enabled = this.checkBoxText.Checked;
                this.textBoxTextFilename.Text = null;
                this.textBoxTextFilename.Enabled = this.checkBoxText.Checked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds an outer one-column table whose row 1 holds the two group boxes side by side and
        /// whose row 2 holds OK and Cancel. Both file options are set to Checked before their
        /// CheckedChanged handlers are attached, so the start-up values do not clear the filename
        /// boxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new Button();
            this.buttonOk = new Button();

            // 
            // buttons
            // 
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = Resources.ActionFormOK;
            this.buttonOk.DialogResult = DialogResult.OK;

            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = Resources.ActionFormCancel;
            this.buttonCancel.DialogResult = DialogResult.Cancel;

            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;

            TableLayoutPanel tableLayoutPanel = new TableLayoutPanel();
            TableLayoutPanel tableLayoutButtons = new TableLayoutPanel();

            tableLayoutPanel.SuspendLayout();
            tableLayoutButtons.SuspendLayout();

            tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel.AutoSize = true;
            tableLayoutPanel.MinimumSize = new System.Drawing.Size(400, 100);
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.RowCount = 3;
            tableLayoutPanel.TabIndex = 0;

            tableLayoutButtons.AutoSize = true;
            tableLayoutButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutButtons.Dock = System.Windows.Forms.DockStyle.Right;
            tableLayoutButtons.Location = new System.Drawing.Point(0, 0);
            tableLayoutButtons.ColumnCount = 2;
            tableLayoutButtons.RowCount = 1;
            tableLayoutButtons.Controls.Add(this.buttonOk, 0, 0);
            tableLayoutButtons.Controls.Add(this.buttonCancel, 1, 0);

            tableLayoutPanel.Controls.Add(tableLayoutButtons, 0, 2);

            this.Controls.Add(tableLayoutPanel);

            // 
            // this
            // 
            ClientSize = new System.Drawing.Size(400, 336);
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            AutoSize = true;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            MinimumSize = new System.Drawing.Size(400, 200);
            MaximizeBox = false;
            MinimizeBox = false;

            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.selectionGroupBox = new System.Windows.Forms.GroupBox();
            this.actionGroupBox = new System.Windows.Forms.GroupBox();
            this.checkBoxPurge = new System.Windows.Forms.CheckBox();
            this.checkBoxText = new System.Windows.Forms.CheckBox();
            this.checkBoxCSV = new System.Windows.Forms.CheckBox();
            this.buttonOpenText = new System.Windows.Forms.Button();
            this.buttonOpenCSV = new System.Windows.Forms.Button();
            this.textBoxTextFilename = new ElteLix.Administrator.Controls.TextBox();
            this.textBoxCSVFilename = new ElteLix.Administrator.Controls.TextBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            tableLayoutPanel.Controls.Add(this.tableLayoutPanel1, 0, 1);

            this.tableLayoutPanel1.SuspendLayout();
            this.actionGroupBox.SuspendLayout();
            this.selectionGroupBox.SuspendLayout();

            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.MinimumSize = new System.Drawing.Size(290, 150);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.TabIndex = 0;
            this.tableLayoutPanel1.Controls.Add(this.selectionGroupBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.actionGroupBox, 1, 0);
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;

            // 
            // selectionGroupBox
            // 
            this.selectionGroupBox.Location = new System.Drawing.Point(3, 3);
            this.selectionGroupBox.AutoSize = true;
            this.selectionGroupBox.AutoSizeMode      = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.selectionGroupBox.MinimumSize = new System.Drawing.Size(145, 145);
        
            // 
            //actionGroupBox
            // 
            this.actionGroupBox.Location = new System.Drawing.Point(148 + 3, 3);
            this.actionGroupBox.Size = new System.Drawing.Size(139, 210);
            // 
            // checkBoxPurge //
            this.checkBoxPurge.Location = new System.Drawing.Point(4, 20);
            this.checkBoxPurge.Size = new System.Drawing.Size(131, 24);
            // 
            // checkBoxText
            // 
            this.checkBoxText.Location = new System.Drawing.Point(4, 46);
            this.checkBoxText.Size = new System.Drawing.Size(131, 28);
            this.checkBoxText.Checked = true;      // start-up value
            this.checkBoxText.Tag = this.textBoxTextFilename;
            this.checkBoxText.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // checkBoxCSV
            // 
            this.checkBoxCSV.Location = new System.Drawing.Point(4, 126);
            this.checkBoxCSV.Size = new System.Drawing.Size(131, 28);
            this.checkBoxCSV.Checked = true;      // start-up value
            this.checkBoxCSV.Tag = this.textBoxCSVFilename;
            this.checkBoxCSV.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // buttonOpenText
            // 
            this.buttonOpenText.Location = new System.Drawing.Point(4, 98);
            this.buttonOpenText.Size = new System.Drawing.Size(131, 23);
            this.buttonOpenText.Text = Resources.ArchiveChangeFile;
            this.buttonOpenText.Click += new System.EventHandler(this.OpenFile_Click);
            // 
            // buttonOpenCSV
            // 
            this.buttonOpenCSV.Location = new System.Drawing.Point(4, 178);
            this.buttonOpenCSV.Size = new System.Drawing.Size(131, 23);
            this.buttonOpenCSV.Text = Resources.ArchiveChangeFile;
            this.buttonOpenCSV.Click += new System.EventHandler(this.OpenFile_Click);
            // 
            // textBoxTextFilename
            // 
            this.textBoxTextFilename.Location = new System.Drawing.Point(4, 74);
            this.textBoxTextFilename.Size = new System.Drawing.Size(131, 20);
            this.textBoxTextFilename.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateAll);
            // 
            // textBoxCSVFilename
            // 
            this.textBoxCSVFilename.Location = new System.Drawing.Point(4, 154);
            this.textBoxCSVFilename.Size = new System.Drawing.Size(131, 20);
            this.textBoxCSVFilename.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateAll);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // toolTip1
            // 

            this.actionGroupBox.ResumeLayout(false);
            this.actionGroupBox.Controls.Add(this.checkBoxPurge);
            this.actionGroupBox.Controls.Add(this.checkBoxText);
            this.actionGroupBox.Controls.Add(this.checkBoxCSV);
            this.actionGroupBox.Controls.Add(this.buttonOpenText);
            this.actionGroupBox.Controls.Add(this.buttonOpenCSV);
            this.actionGroupBox.Controls.Add(this.textBoxTextFilename);
            this.actionGroupBox.Controls.Add(this.textBoxCSVFilename);
            this.actionGroupBox.Name = "actionGroupBox";
            this.actionGroupBox.TabIndex = 1;
            this.actionGroupBox.TabStop = false;
            this.actionGroupBox.Text = "Action(s) to Perform";
            this.actionGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;

            checkBoxPurge.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
            checkBoxText.Anchor  = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
            checkBoxCSV.Anchor   = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
            buttonOpenText.Anchor= (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
            buttonOpenCSV.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);

            this.selectionGroupBox.ResumeLayout();

            // 
            // ArchiveDialog
            // 

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                        

            this.tableLayoutPanel1.ResumeLayout();
            
            tableLayoutButtons.ResumeLayout();
            tableLayoutPanel.ResumeLayout();
        }
        #endregion

        #endregion
    }

    #region Class RangeArchiveDialogForm
    /// <summary>
    ///     Archive form that allows the user to select a range of dates the output should cover archived items.
    /// </summary>

    public class RangeArchiveForm : ArchiveForm
    {

        /// <summary> archive selection </summary>
        public RangeArchiveForm()
            : this(string.Empty)
        {
        }

        /// <summary> archive selection </summary>
        public RangeArchiveForm(string selectAllRecordsText)
        {
            // RangeChanged reruns ValidateAll, so the OK button follows the date choice as well as
            // the filenames.
            this.timeRange = new TimeRangeControl();
            this.timeRange.RangeChanged += new System.EventHandler(this.ValidateAll);

            // An empty text keeps the control's own wording for selecting all records.
            if (!string.IsNullOrEmpty(selectAllRecordsText))
            {
                this.timeRange.SelectAllRecordsText = selectAllRecordsText;
            }
            this.AddSelectionControl(this.timeRange);
        }

        #region Public Methods

        /// <summary>
        /// Replaces the radio-button check entirely: only the time-range control decides whether
        /// the selection is valid.
        /// </summary>
        protected override bool ValidateSelection(ErrorProvider errorProvider)
        {
            return this.timeRange.ValidateSelection(errorProvider);
        }

        // Date range
        public bool     SelectRangeOnly { get { return this.timeRange.SelectRangeOnly;  }}
        public DateTime StartTime       { get { return this.timeRange.StartTime;        }}
        public DateTime EndTime         { get { return this.timeRange.EndTime;          }}
        // The range as the archives read it: null when all records are chosen.
        public DateTime? StartDate      { get { return SelectRangeOnly ? StartTime : (DateTime?)null; } }
        public DateTime? EndDate        { get { return SelectRangeOnly ? EndTime : (DateTime?)null; } }
        /// <summary>The transaction type to archive; null archives every type.</summary>
        public int? TransactionType     { get; set; }
        #endregion

        #region Members and Variables
        private TimeRangeControl     timeRange;
        #endregion
    }
    #endregion
}
