/*
 * A wizard page that chooses between processing all domain controller groups and one group picked
 * from a drop-down list. The radio buttons write DomainControllerGroup and
 * DomainControllerGroupName into the shared UserBatchLoadDataObject, and the list is bound to
 * DomainControllerGroupName. A PropertyChanged listener on the data object enables or disables the
 * list whenever DomainControllerGroup changes. CommandLineOption turns the checked button into the
 * "-a" switch: bare for all groups, or followed by the selected group name.
 */
#region Using directives

using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Controls.Wizard;
using ElteLix.Administrator.DataProcessingUtilities;
using ElteLix.Administrator.Security;
using ElteLix.Communications.Contracts;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ComboBox = System.Windows.Forms.ComboBox;
using ElteLix.AssetManagement.ClientProxies;

#endregion

namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
	public class DomainControllerGroupName : WizardPage, IWizardCommandLineOption
	{
		#region Member Variables

		System.ComponentModel.IContainer components;
		private RadioButtonGroup radioButtonGroup1;
		private RadioButton processGroupButton;
		private RadioButton processAllGroupsButton;
		private ComboBox domainControllerGroupSelection;

		#endregion

		#region Constructor

		public DomainControllerGroupName()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Setup the bitmap and text.
			SetResources("Wizards.UserBatchLoadWizard.DomainControllerGroupName.bmp");
		}

		#endregion

		#region Business Routines

		/// <summary>
		/// Get a collection of domain controller group names.
		/// </summary>
		private IEnumerable<string> GetDomainControllerGroups(Control control)
		{
			// Builds a client adapter over a data-service context for the given control and a new
			// channel provider, then asks it for the elements matching the all-groups search.
			return new DomainControllerGroupClientAdapter(new DataServiceControlContext(control)
				,new ClientChannelProvider()).GetElements(DomainControllerGroupSearch.DomainControllerGroupsAll());
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// CheckedChanged fires on both check and uncheck, and either way this resets the group
		/// number to -1 and clears the name.
		/// </summary>
		private void processAllGroupsButton_CheckedChanged(object sender, EventArgs e)
		{
			// Set the dataobject.
			((UserBatchLoadDataObject)WizardDataObject).DomainControllerGroup = -1;
			((UserBatchLoadDataObject)WizardDataObject).DomainControllerGroupName = string.Empty;
		}

		private void processGroupButton_CheckedChanged(object sender, EventArgs e)
		{
			// The list can be used only while the single-group button is checked, so unchecking
			// that button disables it again.
			domainControllerGroupSelection.Enabled = processGroupButton.Checked;

			// Set the dataobject.
			if (processGroupButton.Checked)
			{
				((UserBatchLoadDataObject)WizardDataObject).DomainControllerGroup = -1;
				((UserBatchLoadDataObject)WizardDataObject).DomainControllerGroupName = domainControllerGroupSelection.Text;
			}

		}

		#endregion

		#region  DataBinding

		public override void DataBinding(WizardDataObject wizardDataObject)
		{
			WizardDataObject = wizardDataObject;

			domainControllerGroupSelection.DataBindings.Add(new GridDataBinding(wizardDataObject, "DomainControllerGroupName", false));
			// Listening on the data object means assignments made anywhere, not only by these
			// buttons, update the list's enabled state.
			wizardDataObject.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(wizardDataObject_PropertyChanged);
		}

		private void wizardDataObject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only DomainControllerGroup notifications matter here. A value of 1 disables the
			// list, and any other value, including the -1 the buttons write, enables it.
			if (e.PropertyName == "DomainControllerGroup")
			{
				if (((UserBatchLoadDataObject)WizardDataObject).DomainControllerGroup == 1)
				{
					domainControllerGroupSelection.Enabled = false;
				}
				else
				{
					domainControllerGroupSelection.Enabled = true;
				}
			}
		}
		#endregion

		#region Command Line options
		public string CommandLineOption()
		{
			// The all-groups choice gives a plain "-a"; otherwise the selected item's text is
			// appended, so "Sales" gives "-aSales".
			if (processAllGroupsButton.Checked == true)
			{
				return "-a";
			}
			else
			{
				return "-a" + domainControllerGroupSelection.SelectedItem.ToString();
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
			this.processGroupButton = new System.Windows.Forms.RadioButton();
			this.processAllGroupsButton = new System.Windows.Forms.RadioButton();
			this.domainControllerGroupSelection = new System.Windows.Forms.ComboBox();
			//
			// radioButtonGroup1
			//
			this.radioButtonGroup1.RadioButtons.AddRange(new System.Windows.Forms.RadioButton[] {
			this.processGroupButton,
			this.processAllGroupsButton});
			//
			// processGroupButton
			//
			this.processGroupButton.Location = new System.Drawing.Point(272, 160);
			this.processGroupButton.Name = "processGroupButton";
			this.processGroupButton.Size = new System.Drawing.Size(16, 24);
			this.processGroupButton.TabIndex = 8;
			this.processGroupButton.CheckedChanged += new System.EventHandler(this.processGroupButton_CheckedChanged);
			//
			// processAllGroupsButton
			//
			this.processAllGroupsButton.Checked = true;
			this.processAllGroupsButton.Location = new System.Drawing.Point(272, 225);
			this.processAllGroupsButton.Name = "processAllGroupsButton";
			this.processAllGroupsButton.Size = new System.Drawing.Size(16, 24);
			this.processAllGroupsButton.TabIndex = 9;
			this.processAllGroupsButton.TabStop = true;
			this.processAllGroupsButton.CheckedChanged += new System.EventHandler(this.processAllGroupsButton_CheckedChanged);
			//
			// domainControllerGroupSelection
			//
			this.domainControllerGroupSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.domainControllerGroupSelection.Enabled = false;
			this.domainControllerGroupSelection.Location = new System.Drawing.Point(296, 160);
			this.domainControllerGroupSelection.Name = "domainControllerGroupSelection";
			this.domainControllerGroupSelection.Size = new System.Drawing.Size(204, 21);
			this.domainControllerGroupSelection.TabIndex = 10;
			//
			// panelLabel
			//
			this.panelLabel.TabStop = true;
			//
			// DomainControllerGroupName
			//
			this.Controls.Add(this.domainControllerGroupSelection);
			this.Controls.Add(this.processAllGroupsButton);
			this.Controls.Add(this.processGroupButton);
			this.Name = "DomainControllerGroupName";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
