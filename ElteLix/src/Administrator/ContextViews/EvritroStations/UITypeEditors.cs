using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.Sites;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
	/// <summary>
	/// EvritroStationColumnsWidths class. Widths are based on percentage.
	/// </summary>
	public class EvritroStationColumnsWidths : BaseEditorControl
	{
		private System.ComponentModel.IContainer components;

		int[] splitSizes;

		private EvritroStationColumnWidthButton jobNameButton;
		private EvritroStationColumnWidthButton ownerButton;
		private System.Windows.Forms.Label columnWidthLabel;
		private System.Windows.Forms.Panel panel1;
		private EvritroStationColumnWidthSplitter splitter1;
		private EvritroStationColumnWidthButton dateTimeButton;
		private EvritroStationColumnWidthSplitter splitter2;

		public EvritroStationColumnsWidths()
		{
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			splitSizes = new int[] { 33, 33, 34 };
		}

		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="editorService"></param>
		public EvritroStationColumnsWidths(IWindowsFormsEditorService editorService)
			: this()
		{
			this.EditorService = editorService;

			columnWidthLabel.Text = SR.Text("EvritroStation.ColumnWidths.Title");
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			FixButtonLocations();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			SyncSplitterSizes();
		}
		/// <summary>
		/// Sizes the buttons so that the splitter moves with the buttons.
		/// </summary>
		private void FixButtonLocations()
		{
			jobNameButton.Left = 0;
			
			splitter1.Left = jobNameButton.Width;
			ownerButton.Left = splitter1.Right;
			
			splitter2.Left = ownerButton.Right;

			// This corrects any rounding error
			dateTimeButton.Left = splitter2.Right;
			dateTimeButton.Width = panel1.ClientSize.Width - dateTimeButton.Left;
		}

		private void SyncSplitterSizes()
		{
			// Syncs the two variables used to represenet the iternal state.
			jobNameButton.SetSizePercentage(splitSizes[0]);
			ownerButton.SetSizePercentage(splitSizes[1]);
			dateTimeButton.SetSizePercentage(splitSizes[2]);

			FixButtonLocations();
		}

		public int[] SplitSizes
		{
			get { return splitSizes; }
			set
			{
				splitSizes = value;
				SyncSplitterSizes();				
			}
		}

		private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// Reset the button width based on the position of the splitter
			jobNameButton.Width = splitter1.Left - jobNameButton.Left;
			splitSizes[0] = (int) (100F * jobNameButton.Width / panel1.ClientSize.Width);
			ownerButton.Width = splitter2.Left - ownerButton.Left;
			splitSizes[1] = (int)(100F * ownerButton.Width / panel1.ClientSize.Width);
			dateTimeButton.Width = panel1.ClientSize.Width - dateTimeButton.Left;
			splitSizes[2] = (int)(100F * dateTimeButton.Width / panel1.ClientSize.Width);
		}

		private void splitter2_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// Reset the button width based on the position of the splitter
			ownerButton.Width = splitter2.Left - ownerButton.Left;
			splitSizes[1] = (int)(100F * ownerButton.Width / panel1.ClientSize.Width);
			dateTimeButton.Width = panel1.ClientSize.Width - dateTimeButton.Left;
			splitSizes[2] = (int)(100F * dateTimeButton.Width / panel1.ClientSize.Width);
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
		private void InitializeComponent()
        {
			this.panel1 = new System.Windows.Forms.Panel();
			this.columnWidthLabel = new System.Windows.Forms.Label();
			this.dateTimeButton = new EvritroStationColumnWidthButton();
			this.ownerButton = new EvritroStationColumnWidthButton();
			this.jobNameButton = new EvritroStationColumnWidthButton();
			this.splitter1 = new EvritroStationColumnWidthSplitter();
			this.splitter2 = new EvritroStationColumnWidthSplitter();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.columnWidthLabel);
			this.panel1.Controls.Add(this.dateTimeButton);
			this.panel1.Controls.Add(this.ownerButton);
			this.panel1.Controls.Add(this.jobNameButton);
			this.panel1.Controls.Add(this.splitter1);
			this.panel1.Controls.Add(this.splitter2);
			this.panel1.Location = new System.Drawing.Point(64, 56);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(272, 160);
			this.panel1.TabIndex = 0;
			// 
			// columnWidthLabel
			// 
			this.columnWidthLabel.AutoSize = true;
			this.columnWidthLabel.BackColor = System.Drawing.Color.Transparent;
			this.columnWidthLabel.Location = new System.Drawing.Point(40, 24);
			this.columnWidthLabel.Name = "columnWidthLabel";
			this.columnWidthLabel.Size = new System.Drawing.Size(0, 16);
			this.columnWidthLabel.TabIndex = 3;
			// 
			// dateTimeButton
			// 
			this.dateTimeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.dateTimeButton.ForeColor = System.Drawing.SystemColors.WindowText;
			this.dateTimeButton.Location = new System.Drawing.Point(168, 48);
			this.dateTimeButton.Name = "dateTimeButton";
			this.dateTimeButton.Size = new System.Drawing.Size(104, 64);
			this.dateTimeButton.TabIndex = 2;
			this.dateTimeButton.Text = "dateTimeButton";
			this.dateTimeButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ownerButton
			// 
			this.ownerButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ownerButton.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ownerButton.Location = new System.Drawing.Point(88, 48);
			this.ownerButton.Name = "ownerButton";
			this.ownerButton.Size = new System.Drawing.Size(56, 64);
			this.ownerButton.TabIndex = 1;
			this.ownerButton.Text = "ownerButton";
			this.ownerButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// jobNameButton
			// 
			this.jobNameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.jobNameButton.ForeColor = System.Drawing.SystemColors.WindowText;
			this.jobNameButton.Location = new System.Drawing.Point(8, 48);
			this.jobNameButton.Name = "jobNameButton";
			this.jobNameButton.Size = new System.Drawing.Size(80, 64);
			this.jobNameButton.TabIndex = 0;
			this.jobNameButton.Text = "jobNameButton";
			this.jobNameButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(88, 48);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 64);
			this.splitter1.TabIndex = 4;
			this.splitter1.TabStop = false;
			this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
			// 
			// splitter2
			// 
			this.splitter2.Location = new System.Drawing.Point(168, 48);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(3, 64);
			this.splitter2.TabIndex = 5;
			this.splitter2.TabStop = false;
			this.splitter2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter2_SplitterMoved);
			// 
			// EvritroStationColumnsWidths
			// 
			this.Controls.Add(this.panel1);
			this.Name = "EvritroStationColumnsWidths";
			this.Size = new System.Drawing.Size(496, 312);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

        }
        #endregion

	}

	internal class EvritroStationColumnWidthsEditor : BaseUITypeEditor
	{
		public EvritroStationColumnWidthsEditor()
			: base(typeof(EvritroStationColumnsWidths))
		{

		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			EvritroStationColumnsWidths entryControl = (EvritroStationColumnsWidths)control;
			entryControl.SplitSizes = (int[])value;
			
		}

		public override object Value(Control control, object originalValue)
		{
			EvritroStationColumnsWidths entryControl = (EvritroStationColumnsWidths)control;

			return entryControl.SplitSizes;
		}
	}


	/// <summary>
	/// A special button that has a new focus draw so that the underlying splitter will display.
	/// </summary>
	internal class EvritroStationColumnWidthButton : Button
	{

		public EvritroStationColumnWidthButton()
		{

		}

		protected override bool ShowFocusCues
		{
			get
			{
				// Don't show the focus rectangle.  Well, we could.  
				// But it would only get painted on top of the next button
				// because the buttons overlap slightly.  Not cool.
				return false;
			}
		}

		string baseText;
		private string BaseText
		{
			get
			{
				if (baseText == null)
					baseText = Text;
				return baseText;
			}
			set
			{
				baseText = value;
			}
		}

		public void SetSizePercentage(int size)
		{
			Text = BaseText + ": " + size.ToString() + " %";
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
		}

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
		}

	}

	/// <summary>
	/// A special splitter
	/// </summary>
	internal class EvritroStationColumnWidthSplitter : Splitter
	{
		public EvritroStationColumnWidthSplitter()
		{

		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.FillRectangle(new SolidBrush(SystemColors.ControlDarkDark), 1, 0, Width - 4, Height);

			e.Graphics.DrawLine(Pens.Black, 0, 0, 0, Height);
			e.Graphics.DrawLine(Pens.Black, Width, 0, Width, Height);
		}
	}

    /// <summary>
    /// This converter just gets rid of the ToString() display attribute.
    /// </summary>
    internal class EvritroStationConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is EvritroStation)
            {
                // Returns empty
                return "";
            }
            else
                return base.ConvertTo(context, culture, value, destType);
        }
    }

}
