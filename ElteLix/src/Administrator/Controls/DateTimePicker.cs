/*
 * Combines a time spinner and a DevExpress date editor into one control. Its Value takes the
 * calendar date from the date editor and the time of day from the spinner. Edits in either child
 * raise the control's single Change event through the shared changeHandler delegate. Setting Value
 * writes the same DateTime into both children. Clear and ResetValue empty the date editor and
 * clear or zero the spinner, after which Value falls back to whatever the spinner holds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Media;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;

namespace ElteLix.Administrator.Controls
{
    public partial class DateTimePicker : UserControl
    {
        public DateTimePicker() : base()
        {
            InitializeComponent();
            // Overrides the current time that InitializeComponent assigns to the spinner, so a new
            // control starts at DateTime.MinValue.
            Value = DateTime.MinValue;
        }

        /// <summary>
        /// Clear all the components of the Date/Time.
        /// </summary>
        public void Clear()
        {
            if (this.timeUpDown != null)
                this.timeUpDown.Clear();
            if (this.datePicker != null)
                this.datePicker.EditValue = null;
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

        protected virtual void OnChange(EventArgs e)
        {
            EventHandler eh = this.changeHandler;

            if ((eh != null))
                eh(this, e);
        }

        private void OnDatePickerEditValueChanged(object sender, EventArgs e)
        {
            OnChange(EventArgs.Empty);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.alignmentPanel = new AlignmentPanel();
            this.datePicker = new DatePicker();
            this.timeUpDown = new TimeUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.datePicker)).BeginInit();
            this.SuspendLayout();
            // 
            // datePicker
            // 
            this.datePicker.EditValue = null;
            this.datePicker.Location = new System.Drawing.Point(150, 0);
            this.datePicker.Name = "datePicker";
            this.datePicker.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.datePicker.Properties.Mask.UseMaskAsDisplayFormat = false;
            this.datePicker.Properties.ShowClear = false;
            this.datePicker.Size = new System.Drawing.Size(75, 20);
            this.datePicker.TabIndex = 0;
            this.datePicker.EditValueChanged += new System.EventHandler(this.OnDatePickerEditValueChanged);
            // 
            // timeUpDown
            // 
            this.timeUpDown.Indentation = 2;
            this.timeUpDown.Location = new System.Drawing.Point(0, 0);
            this.timeUpDown.Name = "timeUpDown";
            this.timeUpDown.ShowTime = true;
            this.timeUpDown.Size = new System.Drawing.Size(125, 24);
            this.timeUpDown.TabIndex = 1;
            this.timeUpDown.Value = System.DateTime.Now;
            this.timeUpDown.Change += new System.EventHandler(this.OnDatePickerEditValueChanged); 
            // 
            // alignmentPanel
            // 
            this.alignmentPanel.Control = this.datePicker;
            this.alignmentPanel.Dock = System.Windows.Forms.DockStyle.Right;            
            this.alignmentPanel.Location = new System.Drawing.Point(129, 0);
            this.alignmentPanel.Name = "alignmentPanel";
            this.alignmentPanel.Size = new System.Drawing.Size(88, 21);
            this.alignmentPanel.TabIndex = 2;
            // 
            // DateTimePicker
            // 
            this.Controls.Add(this.timeUpDown);
            this.Controls.Add(this.alignmentPanel);   
            this.Name = "DateTimePicker";
            this.Size = new System.Drawing.Size(217, 24);
            ((System.ComponentModel.ISupportInitialize)(this.datePicker)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        [
            Category(CategoryName.Behavior), 
            Description("Determines whether the control is read-only."), 
            DefaultValue(false)
        ]
        public virtual bool ReadOnly
        {
            get
            {
                // Read-only state is reported from the date editor alone; without a date editor
                // the getter answers false.
                return this.datePicker != null && this.datePicker.Properties.ReadOnly;
            }
            set
            {
                if (this.datePicker != null)
                    this.datePicker.Properties.ReadOnly = value;
                this.timeUpDown.ReadOnly = value;
            }
        }

        /// <summary>
        /// Both child controls feed OnChange, so one Change subscription hears edits to either the
        /// date or the time.
        /// </summary>
        public event EventHandler Change
        {
            add
            {
                this.changeHandler = (EventHandler)Delegate.Combine(this.changeHandler, value);
            }
            remove
            {
                this.changeHandler = (EventHandler)Delegate.Remove(this.changeHandler, value);
            }
        }

        [
            Category(CategoryName.Behavior), 
            Description("Determines the current time to display.")
        ]
        public DateTime Value
        {
            get
            {
                DateTime time = this.timeUpDown == null ? DateTime.MinValue : this.timeUpDown.Value;
                // For example, a date editor holding a day at midnight and a spinner at 14:30 give
                // that day at 14:30. If the date editor holds no DateTime, the spinner's full
                // value is returned as is.
                if (this.datePicker != null && this.datePicker.EditValue is DateTime)
                    return ((DateTime)this.datePicker.EditValue).Date + time.TimeOfDay;
                return time;
            }
            set
            {
                if (this.datePicker != null)
                    this.datePicker.EditValue = value;
                if (this.timeUpDown != null)
                    this.timeUpDown.Value = value;
            }
        }

        private void ResetValue()
        {
            if (this.timeUpDown != null)
                this.timeUpDown.Value = DateTime.MinValue;

            if (this.datePicker != null)
                this.datePicker.EditValue = null;
        }

        /// <summary>
        /// Designer serialization hook for Value, found by name and paired with ResetValue. Value
        /// is written only when the spinner differs from DateTime.MinValue or the date editor is
        /// not empty.
        /// </summary>
        private bool ShouldSerializeValue()
        {
            return (this.timeUpDown != null && this.timeUpDown.Value != DateTime.MinValue)
                || (this.datePicker != null && this.datePicker.EditValue != null);
        }

        #region Private fields
        private EventHandler changeHandler;

        // State
        private System.ComponentModel.Container components = null;

        // Components
        private AlignmentPanel alignmentPanel;
        private DatePicker datePicker;
        private TimeUpDown timeUpDown;
        #endregion   
    }
}
