#region Using directives
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Controls.Wizard;
#endregion

namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
	public class DomainControllerName : WizardPage, IWizardCommandLineOption
	{
		#region Member Variables

		System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox domainControllerNameEntry;

		#endregion

		#region Constructor

		public DomainControllerName()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Setup the bitmap and text.
			SetResources("Wizards.UserBatchLoadWizard.DomainControllerName.bmp");
		}

		#endregion

		#region  DataBinding

		public override void DataBinding(WizardDataObject wizardDataObject)
		{
			WizardDataObject = wizardDataObject;
			domainControllerNameEntry.DataBindings.Add(new GridDataBinding(wizardDataObject, "DomainControllerName"));
		}
		#endregion

		#region Command Line options
		public string CommandLineOption()
		{
			return "-y" + domainControllerNameEntry.Text;
		}
		#endregion

		/// <summary>
		/// If the domain controller name is empty, then keep the focus on this wizardpage.
		/// </summary>
		public override bool SetFocusWhenBecomingNext()
		{
			if (domainControllerNameEntry.Text.Length == 0)
			{
				return true;
			}
			else
			{
				return base.SetFocusWhenBecomingNext();
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.domainControllerNameEntry = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			//
			// panelLabel
			//
			this.panelLabel.TabStop = true;
			//
			// domainControllerNameEntry
			//
			this.domainControllerNameEntry.DropDownWidth = 204;
			this.domainControllerNameEntry.Location = new System.Drawing.Point(242, 110);
			this.domainControllerNameEntry.Name = "domainControllerNameEntry";
			this.domainControllerNameEntry.Size = new System.Drawing.Size(204, 21);
			this.domainControllerNameEntry.TabIndex = 8;
			//
			// DomainControllerName
			//
			this.Controls.Add(this.domainControllerNameEntry);
			this.Name = "DomainControllerName";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
