/*
 * A wizard page with four radio buttons, Insert, Update, Synchronize and Delete. The group is
 * bound to the OperationType property and emitted as the "-o" switch. Each button's Tag holds the
 * matching OperationTypes number as an int. Insert starts checked, which matches the data object's
 * default of Insert.
 */
#region Using directives
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Controls.Wizard;
using System.Windows.Forms;
#endregion

namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
	public class OperationPage : WizardPage, IWizardCommandLineOption
	{
		#region Member Variables

		System.ComponentModel.IContainer components;
		private RadioButtonGroup operationButtonGroup;
		private RadioButton deleteUsers;
		private RadioButton synchronizeUsers;
		private RadioButton updateUsers;
		private RadioButton insertUsers;

		#endregion

		#region Constructor

		public OperationPage()
		{
			InitializeComponent();
			SetResources("Wizards.UserBatchLoadWizard.OperationPage.bmp");
		}

		#endregion

		#region  DataBinding
		public override void DataBinding(WizardDataObject wizardDataObject)
		{
			WizardDataObject = wizardDataObject;
			// Binds the group to OperationType, whose enum values 1 to 4 are the ones placed in
			// the button Tags.
			operationButtonGroup.DataBindings.Add(new GridDataBinding(wizardDataObject, "OperationType"));
		}
		#endregion

		#region Command Line options
		public string CommandLineOption()
		{
			// The selected value follows "-o" with no separator, so a value of 1 gives "-o1".
			return "-o" + operationButtonGroup.SelectedValue;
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
			this.operationButtonGroup = new ElteLix.Administrator.Controls.RadioButtonGroup(this.components);
			this.deleteUsers = new System.Windows.Forms.RadioButton();
			this.synchronizeUsers = new System.Windows.Forms.RadioButton();
			this.updateUsers = new System.Windows.Forms.RadioButton();
			this.insertUsers = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			//
			// panelLabel
			//
			this.panelLabel.TabStop = true;
			//
			// operationButtonGroup
			//
			this.operationButtonGroup.RadioButtons.AddRange(new System.Windows.Forms.RadioButton[] {
            this.deleteUsers,
            this.synchronizeUsers,
            this.updateUsers,
            this.insertUsers});
			//
			// deleteUsers
			//
			this.deleteUsers.Location = new System.Drawing.Point(270, 320);
			this.deleteUsers.Name = "deleteUsers";
			this.deleteUsers.Tag = (int)UserBatchLoadDataObject.OperationTypes.Delete;
			this.deleteUsers.Size = new System.Drawing.Size(140, 25);
			this.deleteUsers.TabIndex = 12;
			//
			// synchronizeUsers
			//
			this.synchronizeUsers.Location = new System.Drawing.Point(270, 255);
			this.synchronizeUsers.Name = "synchronizeUsers";
			this.synchronizeUsers.Tag = (int)UserBatchLoadDataObject.OperationTypes.Synchronize;
			this.synchronizeUsers.Size = new System.Drawing.Size(140, 25);
			this.synchronizeUsers.TabIndex = 11;
			//
			// updateUsers
			//
			this.updateUsers.Location = new System.Drawing.Point(270, 190);
			this.updateUsers.Name = "updateUsers";
			this.updateUsers.Tag = (int)UserBatchLoadDataObject.OperationTypes.Update;
			this.updateUsers.Size = new System.Drawing.Size(140, 25);
			this.updateUsers.TabIndex = 10;
			//
			// insertUsers
			//
			this.insertUsers.Checked = true;
			this.insertUsers.Location = new System.Drawing.Point(270, 125);
			this.insertUsers.Name = "insertUsers";
			this.insertUsers.Tag = (int)UserBatchLoadDataObject.OperationTypes.Insert;
			this.insertUsers.Size = new System.Drawing.Size(140, 25);
			this.insertUsers.TabIndex = 9;
			this.insertUsers.TabStop = true;
			//
			// OperationPage
			//
			this.Controls.Add(this.deleteUsers);
			this.Controls.Add(this.synchronizeUsers);
			this.Controls.Add(this.updateUsers);
			this.Controls.Add(this.insertUsers);
			this.Name = "OperationPage";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
