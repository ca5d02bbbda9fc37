/*
 * Lets the user choose either all records or a date range, and checks that range. Two radio
 * buttons decide whether the start and end date and time editors are enabled. Any text change in
 * those four editors raises RangeChanged with this control as sender. A caller checks
 * SelectRangeOnly and calls ValidateSelection with its own ErrorProvider. Only when that returns
 * true does it read StartTime and EndTime, which widen the chosen dates to whole days.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace ElteLix.Administrator.Controls
{
    [ToolboxItem(false)]
    public class TimeRangeControl : UserControl
    {
        #region Private Vars

        /// <summary>
        /// Handler list behind RangeChanged; it is null while nobody is subscribed.
        /// </summary>
        EventHandler rangeChanged;

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.TimeEdit timeEditEnd;
        private DevExpress.XtraEditors.TimeEdit timeEditStart;
        private DevExpress.XtraEditors.DateEdit dateEditEnd;
        private DevExpress.XtraEditors.DateEdit dateEditStart;
        private DevExpress.XtraEditors.LabelControl labelEndTime;
        private DevExpress.XtraEditors.LabelControl labelStartTime;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton radioButtonAllRecords;
        private System.Windows.Forms.RadioButton radioButtonRangeRecords;
        
        #endregion

        #region Constructors

        public TimeRangeControl()
        {//the call below is needed for the designer interaction
            InitializeComponent();

            //Selects all records by default
            CheckOptions_Clicked(this, EventArgs.Empty);

            //Set the dates to default date and ranges
            dateEditEnd.DateTime = DateTime.Today;
            this.dateEditStart.TextChanged += new EventHandler(FireRangeChangedEvent);            
            this.dateEditEnd.TextChanged +=  new EventHandler(FireRangeChangedEvent);            
            this.timeEditStart.TextChanged +=  new EventHandler(FireRangeChangedEvent);            
            this.timeEditEnd.TextChanged +=  new EventHandler(FireRangeChangedEvent);

            // Replaces the designer texts with resource strings; the All records button keeps its
            // designer text.
            this.Text = Resources.Strings.OptionsRange;
            this.radioButtonRangeRecords.Text = Resources.Strings.SelectRecords;
            this.labelEndTime.Text = Resources.Strings.LabelEndTime;
            this.labelStartTime.Text = Resources.Strings.LabelStartTime;
        }

        #endregion

        #region Events

        public event EventHandler RangeChanged
        {
            add
            {
                // Explicit accessors store subscribers in rangeChanged, which
                // FireRangeChangedEvent reads.
                rangeChanged = (EventHandler)Delegate.Combine(rangeChanged, value);
            }
            remove
            {
                rangeChanged = (EventHandler)Delegate.Remove(rangeChanged, value);
            }
        }
        #endregion

        #region Components Dispose Declare and Initialize

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. Date editors use the short date format and mask d, and time
        /// editors the long time format and mask T. Both date editors start with a null value and
        /// both time editors with a preset one.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timeEditEnd = new DevExpress.XtraEditors.TimeEdit();
            this.timeEditStart = new DevExpress.XtraEditors.TimeEdit();
            this.dateEditEnd = new DevExpress.XtraEditors.DateEdit();
            this.dateEditStart = new DevExpress.XtraEditors.DateEdit();
            this.labelEndTime = new DevExpress.XtraEditors.LabelControl();
            this.labelStartTime = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.radioButtonAllRecords = new System.Windows.Forms.RadioButton();
            this.radioButtonRangeRecords = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditEnd.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditStart.Properties)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timeEditEnd
            // 
            this.timeEditEnd.EditValue = new System.DateTime(2007, 8, 14, 16, 20, 44, 843);
            this.timeEditEnd.Location = new System.Drawing.Point(470, 59);
            this.timeEditEnd.Name = "timeEditEnd";
            this.timeEditEnd.Properties.AllowEditDateAndTime = false;
            this.timeEditEnd.Properties.DisplayFormat.FormatString = "T";
            this.timeEditEnd.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.timeEditEnd.Properties.EditFormat.FormatString = "T";
            this.timeEditEnd.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.timeEditEnd.Properties.Mask.EditMask = "T";
            this.timeEditEnd.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
            this.timeEditEnd.Size = new System.Drawing.Size(100, 20);
            this.timeEditEnd.TabIndex = 11;
            // 
            // timeEditStart
            // 
            this.timeEditStart.EditValue = new System.DateTime(2007, 8, 14, 16, 20, 44, 827);
            this.timeEditStart.Location = new System.Drawing.Point(470, 33);
            this.timeEditStart.Name = "timeEditStart";
            this.timeEditStart.Properties.AllowEditDateAndTime = false;
            this.timeEditStart.Properties.DisplayFormat.FormatString = "T";
            this.timeEditStart.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.timeEditStart.Properties.EditFormat.FormatString = "T";
            this.timeEditStart.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.timeEditStart.Properties.Mask.EditMask = "T";
            this.timeEditStart.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
            this.timeEditStart.Size = new System.Drawing.Size(100, 20);
            this.timeEditStart.TabIndex = 7;
            // 
            // dateEditEnd
            // 
            this.dateEditEnd.EditValue = null;
            this.dateEditEnd.Location = new System.Drawing.Point(345, 59);
            this.dateEditEnd.Name = "dateEditEnd";
            this.dateEditEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateEditEnd.Properties.CalendarTimeProperties.AllowEditDateAndTime = false;
            this.dateEditEnd.Properties.CalendarTimeProperties.EditFormat.FormatString = "d";
            this.dateEditEnd.Properties.CalendarTimeProperties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateEditEnd.Properties.CalendarTimeProperties.Mask.EditMask = "d";
            this.dateEditEnd.Properties.DisplayFormat.FormatString = "d";
            this.dateEditEnd.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateEditEnd.Properties.EditFormat.FormatString = "d";
            this.dateEditEnd.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateEditEnd.Properties.Mask.EditMask = "d";
            this.dateEditEnd.Size = new System.Drawing.Size(122, 20);
            this.dateEditEnd.TabIndex = 10;
            // 
            // dateEditStart
            // 
            this.dateEditStart.EditValue = null;
            this.dateEditStart.Location = new System.Drawing.Point(345, 33);
            this.dateEditStart.Name = "dateEditStart";
            this.dateEditStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateEditStart.Properties.CalendarTimeProperties.AllowEditDateAndTime = false;
            this.dateEditStart.Properties.CalendarTimeProperties.EditFormat.FormatString = "d";
            this.dateEditStart.Properties.CalendarTimeProperties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateEditStart.Properties.CalendarTimeProperties.Mask.EditMask = "d";
            this.dateEditStart.Properties.DisplayFormat.FormatString = "d";
            this.dateEditStart.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateEditStart.Properties.EditFormat.FormatString = "d";
            this.dateEditStart.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dateEditStart.Properties.Mask.EditMask = "d";
            this.dateEditStart.Size = new System.Drawing.Size(122, 20);
            this.dateEditStart.TabIndex = 6;
            // 
            // labelEndTime
            // 
            this.labelEndTime.Location = new System.Drawing.Point(238, 59);
            this.labelEndTime.Name = "labelEndTime";
            this.labelEndTime.Size = new System.Drawing.Size(101, 13);
            this.labelEndTime.TabIndex = 8;
            this.labelEndTime.Text = "En&d time and date:";
            // 
            // labelStartTime
            // 
            this.labelStartTime.Location = new System.Drawing.Point(238, 33);
            this.labelStartTime.Name = "labelStartTime";
            this.labelStartTime.Size = new System.Drawing.Size(107, 13);
            this.labelStartTime.TabIndex = 5;
            this.labelStartTime.Text = "&Start time and date:";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.radioButtonAllRecords, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonRangeRecords, 0, 1);
            this.tableLayoutPanel1.Width = 210;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(5);
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            // 
            // radioButtonAllRecords
            // 
            this.radioButtonAllRecords.Checked = true;
            this.radioButtonAllRecords.AutoSize = true;
            this.radioButtonAllRecords.Location = new System.Drawing.Point(7, 7);
            this.radioButtonAllRecords.Name = "radioButtonAllRecords";
            this.radioButtonAllRecords.Size = new System.Drawing.Size(69, 17);
            this.radioButtonAllRecords.TabIndex = 0;
            this.radioButtonAllRecords.TabStop = true;
            this.radioButtonAllRecords.Text = "&All records";
            this.radioButtonAllRecords.UseCompatibleTextRendering = true;
            this.radioButtonAllRecords.UseVisualStyleBackColor = true;
            this.radioButtonAllRecords.Click += new EventHandler(CheckOptions_Clicked);
            // 
            // radioButtonRangeRecords
            // 
            this.radioButtonRangeRecords.AutoSize = true;
            this.radioButtonRangeRecords.Location = new System.Drawing.Point(7, 34);
            this.radioButtonRangeRecords.Name = "radioButtonRangeRecords";
            this.radioButtonRangeRecords.Size = new System.Drawing.Size(97, 17);
            this.radioButtonRangeRecords.TabIndex = 0;
            this.radioButtonRangeRecords.TabStop = true;
            this.radioButtonRangeRecords.Text = "S&elected range";
            this.radioButtonRangeRecords.UseCompatibleTextRendering = true;
            this.radioButtonRangeRecords.UseVisualStyleBackColor = true;
            this.radioButtonRangeRecords.Click += new EventHandler(CheckOptions_Clicked);
            // 
            // RecordSelectControl
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.timeEditEnd);
            this.Controls.Add(this.timeEditStart);
            this.Controls.Add(this.dateEditEnd);
            this.Controls.Add(this.dateEditStart);
            this.Controls.Add(this.labelEndTime);
            this.Controls.Add(this.labelStartTime);
            this.Name = "RecordSelectControl";
            this.Width = 455;
            this.Height = 123;
            ((System.ComponentModel.ISupportInitialize)(this.timeEditEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditEnd.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditStart.Properties)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Designer Get/Set Properties

        public string SelectAllRecordsText
        {
            // Reads and writes the text of the All records radio button.
            get { return radioButtonAllRecords.Text; }
            set { radioButtonAllRecords.Text = value; }
        }

        /// <summary>
        /// Check all the values entered in the Range section
        /// of RecordSelectControl if they are valid values returns true else false
        /// </summary>
        /// <returns></returns>
        public bool ValidateSelection(ErrorProvider errorProvider)
        {
            // In all-records mode nothing is checked and earlier errors on the provider are left
            // in place. errorProvider is only used, and so must only be non-null, in range mode.
            if (SelectRangeOnly)
            {
                bool validationResult = true;

                //Clear previous errors
                errorProvider.Clear();

                //Validate start date
                if (dateEditStart.EditValue == null)
                {
                    errorProvider.SetError(dateEditStart, Resources.Errors.ValidationEmpty);
                    validationResult = false;
                }

                //Validate start time
                if (timeEditStart.EditValue == null)
                {
                    errorProvider.SetError(timeEditStart, Resources.Errors.ValidationEmpty);
                    validationResult = false;
                }

                //Validate end date
                if (dateEditEnd.EditValue == null)
                {
                    errorProvider.SetError(dateEditEnd, Resources.Errors.ValidationEmpty);
                    validationResult = false;
                }

                //Validate end time
                if (timeEditEnd.EditValue == null)
                {
                    errorProvider.SetError(timeEditEnd, Resources.Errors.ValidationEmpty);
                    validationResult = false;
                }

                // All empty fields are reported together before returning. The order check below
                // runs only when every field has a value, because StartTime and EndTime unbox
                // EditValue.
                if (!validationResult)
                {
                    //In case of validation error 
                    return false;
                }
                else
                {
                    //Gets the values for start, end dates and time from RecordSelection control range section
                    DateTime rangeStartDate = this.StartTime;
                    DateTime rangeEndDate = this.EndTime;
                    
                    // Dates compare as whole days. A start on the 5th gives 00:00:00 on the 5th
                    // and an end on the 4th gives 23:59:59 on the 4th, so the end is earlier and
                    // the error goes on the start time editor. Equal dates always pass.
                    if (rangeEndDate <rangeStartDate)
                    {   
                        errorProvider.SetError(timeEditStart, Resources.Errors.MessageEndDateGreaterThanStartDate);
                        validationResult = false;
                        return validationResult;
                    }
                    return validationResult;
                }
            }
            return true;
        }

        /// <summary>
        /// Method to set selection according to mouse click on radio buttons
        /// </summary>
        private void CheckOptions_Clicked(object sender, EventArgs e)
        {
            //checked chose all records enabling and disabling input text boxes            
            bool enabledAndDisplayRange = this.radioButtonRangeRecords.Checked;

            this.dateEditStart.Enabled = enabledAndDisplayRange;
            this.dateEditEnd.Enabled = enabledAndDisplayRange;
            this.timeEditStart.Enabled = enabledAndDisplayRange;
            this.timeEditEnd.Enabled = enabledAndDisplayRange;
            this.labelStartTime.Enabled = enabledAndDisplayRange;
            this.labelEndTime.Enabled = enabledAndDisplayRange;
        }

        private void FireRangeChangedEvent(object sender,EventArgs e)
        {
            // Fires for any of the four editors with this control as sender, so handlers cannot
            // tell which field changed.
            if (rangeChanged != null)
            {
                rangeChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Public Properties

        public bool SelectRangeOnly
        {
            get { return this.radioButtonRangeRecords.Checked; }
        }

        public DateTime StartTime
        {
            get
            {
                // Uses the date editor only and sets the time to midnight; the start time editor's
                // value is never read here. The cast throws when the start date is null, so read
                // this only after ValidateSelection returns true.
                DateTime startTime = (DateTime)dateEditStart.EditValue;
                return new DateTime(startTime.Year, startTime.Month, startTime.Day, 0, 0, 0);
            }
        }

        public DateTime EndTime
        {
            get
            {
                // Uses the end date at 23:59:59 so the whole last day falls inside the range; the
                // end time editor's value is not read.
                DateTime startTime = (DateTime)dateEditEnd.EditValue;
                return new DateTime(startTime.Year, startTime.Month, startTime.Day, 23, 59, 59);
            }
        }

        #endregion        
    }
}
