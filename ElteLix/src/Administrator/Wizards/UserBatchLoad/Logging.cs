/*
 * A wizard page that only shows a read-only, multi-line text panel holding the localized text for
 * the archive log file location. It keeps the shared data object in DataBinding but binds no
 * control to it. It offers no command-line switch, since it does not implement
 * IWizardCommandLineOption.
 */
#region Using directives
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Controls.Wizard;
using ElteLix.Administrator.DataProcessingUtilities;
#endregion

namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
	public class Logging : WizardPage
	{
		#region Member Variables

		System.ComponentModel.IContainer components;
		private PanelLabel panelLabel1;

		#endregion

		#region Constructor

		public Logging()
		{
			InitializeComponent();
			SetResources("Wizards.UserBatchLoadWizard.Logging.bmp");

			// The text is set after InitializeComponent has run, and the designer leaves the
			// panel's Label empty.
			panelLabel1.Text = "UserBatchLoadArchiveLogFileLocation".Localized();
		}

		#endregion

		#region  DataBinding

		public override void DataBinding(WizardDataObject wizardDataObject)
		{
			// Only stores the data object; ArchiveLogFile is not bound to anything on this page.
			WizardDataObject = wizardDataObject;
		}

		#endregion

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
			this.panelLabel1 = new ElteLix.Administrator.Controls.PanelLabel();
			this.SuspendLayout();
			//
			// panelLabel
			//
			this.panelLabel1.TabStop = true;
			//
			// panelLabel1
			//
			this.panelLabel1.BackColor = System.Drawing.Color.White;
			this.panelLabel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelLabel1.Font = new System.Drawing.Font("Courier New", 9.75F);
			this.panelLabel1.Label = "";
			this.panelLabel1.LabelFont = new System.Drawing.Font("Courier New", 9.75F);
			this.panelLabel1.Location = new System.Drawing.Point(236, 104);
			this.panelLabel1.Multiline = true;
			this.panelLabel1.Name = "panelLabel1";
			this.panelLabel1.ReadOnly = true;
			this.panelLabel1.Size = new System.Drawing.Size(236, 104);
			this.panelLabel1.TabIndex = 9;
			//
			// Logging
			//
			this.Controls.Add(this.panelLabel1);
			this.Name = "Logging";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
