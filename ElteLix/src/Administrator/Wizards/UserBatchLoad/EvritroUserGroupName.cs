/*
 * A wizard page with two radio choices and a drop-down list of user groups. The list is bound to
 * EvritroUserGroupName and emitted as the "-g" switch. Any state change of the first button copies
 * the list's current text into the data object and sets EvritroUserGroup to -1; the second button
 * has no handler in this class. The list also feeds the base page's combobox_SelectedValueChanged
 * handler.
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
	public class EvritroUserGroupName : WizardPage, IWizardCommandLineOption
	{
		#region Member Variables

		System.ComponentModel.IContainer components;
		private RadioButtonGroup radioButtonGroup1;
		private ComboBox evritroUserGroupSelection;
		private RadioButton evritroUserGroup;
		private RadioButton extractGroup;

		#endregion

		#region Constructor

		public EvritroUserGroupName()
		{
			InitializeComponent();
			SetResources("Wizards.UserBatchLoadWizard.EvritroUserGroupName.bmp");

			// Hooks the shared handler inherited from WizardPage for selection changes.
			evritroUserGroupSelection.SelectedValueChanged += new EventHandler(combobox_SelectedValueChanged);
		}
		#endregion

		#region  DataBinding

		public override void DataBinding(WizardDataObject wizardDataObject)
		{
			WizardDataObject = wizardDataObject;

			// Binds the selection by the property name EvritroUserGroupName, which must match the
			// data object.
			evritroUserGroupSelection.DataBindings.Add(new GridDataBinding(wizardDataObject, "EvritroUserGroupName"));
		}
		#endregion

		/// <summary>
		/// This runs on both check and uncheck, so the data object receives the list text whichever
		/// way the button moves.
		/// </summary>
		private void evritroUserGroup_CheckedChanged(object sender, EventArgs e)
		{
			// Set the dataobject.
			((UserBatchLoadDataObject)WizardDataObject).EvritroUserGroup = -1;
			((UserBatchLoadDataObject)WizardDataObject).EvritroUserGroupName = evritroUserGroupSelection.Text;
		}

		#region Command Line options
		public string CommandLineOption()
		{
			// With nothing selected, the page contributes an empty string instead of a bare "-g".
			if (evritroUserGroupSelection.SelectedItem == null)
				return string.Empty;
			// The item text follows the switch directly, so "Staff" gives "-gStaff".
			return "-g" + evritroUserGroupSelection.SelectedItem.ToString();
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
			this.extractGroup = new System.Windows.Forms.RadioButton();
			this.evritroUserGroup = new System.Windows.Forms.RadioButton();
			this.evritroUserGroupSelection = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			//
			// panelLabel
			//
			this.panelLabel.TabStop = true;
			//
			// radioButtonGroup1
			//
			this.radioButtonGroup1.RadioButtons.AddRange(new System.Windows.Forms.RadioButton[] {
            this.evritroUserGroup,
            this.extractGroup});
			//
			// extractGroup
			//
			this.extractGroup.Location = new System.Drawing.Point(270, 240);
			this.extractGroup.Name = "extractGroup";
			this.extractGroup.Size = new System.Drawing.Size(185, 20);
			this.extractGroup.TabIndex = 7;
			//
			// evritroUserGroup
			//
			this.evritroUserGroup.Location = new System.Drawing.Point(270, 135);
			this.evritroUserGroup.Name = "evritroUserGroup";
			this.evritroUserGroup.Size = new System.Drawing.Size(185, 20);
			this.evritroUserGroup.TabIndex = 6;
			this.evritroUserGroup.CheckedChanged += new System.EventHandler(this.evritroUserGroup_CheckedChanged);
			//
			// evritroUserGroupSelection
			//
			this.evritroUserGroupSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.evritroUserGroupSelection.DropDownWidth = 225;
			this.evritroUserGroupSelection.Location = new System.Drawing.Point(270, 160);
			this.evritroUserGroupSelection.Name = "evritroUserGroupSelection";
			this.evritroUserGroupSelection.Size = new System.Drawing.Size(225, 21);
			this.evritroUserGroupSelection.TabIndex = 8;
			//
			// EvritroUserGroupName
			//
			this.Controls.Add(this.evritroUserGroupSelection);
			this.Controls.Add(this.extractGroup);
			this.Controls.Add(this.evritroUserGroup);
			this.Name = "EvritroUserGroupName";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
