/*
 * A wizard page that either takes an extraction group from a drop-down list or picks the second
 * radio option. The choice is stored in the ExtractionGroupName and ExtractionGroup properties of
 * the shared data object and emitted as the "-r" switch. DataBinding binds the list and registers
 * the radio group, so that registration exists only after the page has been bound. A state change
 * on the first button sets ExtractionGroup to 1 and copies the list text.
 */
#region Using directives
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Controls.Wizard;
using System;
using System.Windows.Forms;
using ComboBox = System.Windows.Forms.ComboBox;
#endregion

namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
	public class GroupExtraction : WizardPage, IWizardCommandLineOption
	{
		#region Member Variables

		System.ComponentModel.IContainer components;
		private RadioButtonGroup radioButtonGroup1;
		private ComboBox extractionGroupSelection;
		private RadioButton useEvritroGroup;
		private RadioButton dontLoadUser;

		#endregion

		#region Constructor

		public GroupExtraction()
		{
			InitializeComponent();
			SetResources("Wizards.UserBatchLoadWizard.GroupExtraction.bmp");

			// Sends selection changes to the handler inherited from WizardPage.
			extractionGroupSelection.SelectedValueChanged += new EventHandler(combobox_SelectedValueChanged);

		}

		#endregion

		#region  DataBinding

		public override void DataBinding(WizardDataObject wizardDataObject)
		{
			WizardDataObject = wizardDataObject;

			extractionGroupSelection.DataBindings.Add(new GridDataBinding(wizardDataObject, "ExtractionGroupName", false));

			// Here the group registration happens on each DataBinding call, unlike
			// DeleteEvritroUsers, which registers in its constructor.
			RadioButtonGroup.AddRadioButtonGroup(radioButtonGroup1, "GroupExtraction", "ExtractionGroup");
		}
		#endregion

		/// <summary>
		/// This runs on check and on uncheck alike, and both times it writes 1 and the current list
		/// text.
		/// </summary>
		private void useEvritroGroup_CheckedChanged(object sender, EventArgs e)
		{
			//  Set the dataobject.
			((UserBatchLoadDataObject)WizardDataObject).ExtractionGroup = 1;
			((UserBatchLoadDataObject)WizardDataObject).ExtractionGroupName = extractionGroupSelection.Text;
		}

		#region Command Line options
		public string CommandLineOption()
		{
			// When the first button is checked, the selected item's text follows "-r", so "Staff"
			// gives "-rStaff"; otherwise the switch is a bare "-r".
			if (useEvritroGroup.Checked == true)
			{
				return "-r" + extractionGroupSelection.SelectedItem.ToString();
			}
			else
			{
				return "-r";
			}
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
			this.dontLoadUser = new System.Windows.Forms.RadioButton();
			this.useEvritroGroup = new System.Windows.Forms.RadioButton();
			this.extractionGroupSelection = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			//
			// panelLabel
			//
			this.panelLabel.TabStop = true;
			//
			// radioButtonGroup1
			//
			this.radioButtonGroup1.RadioButtons.AddRange(new System.Windows.Forms.RadioButton[] {
            this.useEvritroGroup,
            this.dontLoadUser});
			//
			// dontLoadUser
			//
			this.dontLoadUser.Location = new System.Drawing.Point(270, 250);
			this.dontLoadUser.Name = "dontLoadUser";
			this.dontLoadUser.Size = new System.Drawing.Size(185, 20);
			this.dontLoadUser.TabIndex = 8;
			//
			// useEvritroGroup
			//
			this.useEvritroGroup.Location = new System.Drawing.Point(270, 145);
			this.useEvritroGroup.Name = "useEvritroGroup";
			this.useEvritroGroup.Size = new System.Drawing.Size(185, 20);
			this.useEvritroGroup.TabIndex = 7;
			this.useEvritroGroup.CheckedChanged += new System.EventHandler(this.useEvritroGroup_CheckedChanged);
			//
			// extractionGroupSelection
			//
			this.extractionGroupSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.extractionGroupSelection.DropDownWidth = 225;
			this.extractionGroupSelection.Location = new System.Drawing.Point(270, 170);
			this.extractionGroupSelection.Name = "extractionGroupSelection";
			this.extractionGroupSelection.Size = new System.Drawing.Size(225, 21);
			this.extractionGroupSelection.TabIndex = 9;
			//
			// GroupExtraction
			//
			this.Controls.Add(this.extractionGroupSelection);
			this.Controls.Add(this.dontLoadUser);
			this.Controls.Add(this.useEvritroGroup);
			this.Name = "GroupExtraction";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
