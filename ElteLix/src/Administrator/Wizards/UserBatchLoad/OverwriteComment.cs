/*
 * A wizard page with Yes and No radio buttons, tagged with the YesNo values 1 and 2. The group is
 * bound to the OverwriteComment property and emitted as the "-v" switch. Yes starts checked, which
 * matches the data object's default.
 */
#region Using directives
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Controls.Wizard;
using System.Windows.Forms;
#endregion

namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
	public class OverwriteComment : WizardPage, IWizardCommandLineOption
	{
		#region Member Variables

		System.ComponentModel.IContainer components;
		private RadioButtonGroup radioButtonGroup1;
		private RadioButton no;
		private RadioButton yes;

		#endregion

		#region Constructor

		public OverwriteComment()
		{
			InitializeComponent();
			SetResources("Wizards.UserBatchLoadWizard.OverwriteComment.bmp");
		}
		#endregion

		#region  DataBinding

		public override void DataBinding(WizardDataObject wizardDataObject)
		{
			WizardDataObject = wizardDataObject;
			// Binds by the property name OverwriteComment, which must match the data object.
			radioButtonGroup1.DataBindings.Add(new GridDataBinding(wizardDataObject, "OverwriteComment"));
		}
		#endregion

		#region Command Line options
		public string CommandLineOption()
		{
			// No separator follows the switch, so a value of 2 gives "-v2".
			return "-v" + radioButtonGroup1.SelectedValue;
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer components are released only when disposing is true.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.radioButtonGroup1 = new ElteLix.Administrator.Controls.RadioButtonGroup(this.components);
			this.no = new System.Windows.Forms.RadioButton();
			this.yes = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			//
			// panelLabel
			//
			this.panelLabel.TabStop = true;
			//
			// radioButtonGroup1
			//
			this.radioButtonGroup1.RadioButtons.AddRange(new System.Windows.Forms.RadioButton[] {
            this.yes,
            this.no});
			//
			// no
			//
			this.no.Location = new System.Drawing.Point(270, 235);
			this.no.Name = "no";
			this.no.Tag = (int)UserBatchLoadDataObject.YesNo.No;
			this.no.Size = new System.Drawing.Size(96, 24);
			this.no.TabIndex = 8;
			//
			// yes
			//
			this.yes.Checked = true;
			this.yes.Location = new System.Drawing.Point(270, 165);
			this.yes.Name = "yes";
			this.yes.Tag = (int)UserBatchLoadDataObject.YesNo.Yes;
			this.yes.Size = new System.Drawing.Size(96, 24);
			this.yes.TabIndex = 7;
			this.yes.TabStop = true;
			//
			// OverwriteComment
			//
			this.Controls.Add(this.no);
			this.Controls.Add(this.yes);
			this.Name = "OverwriteComment";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
