using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.Controls.Wizard;

namespace ElteLix.Administrator.ContextViews {
	namespace Banks {
		using System.ComponentModel;

		/// <summary>
		/// Summary description for Guest Card Type Wizard SampleCardId page.
		/// Allows the user to enter an ID number to generate a sample card ID
		/// from a GuestCardTypeDefintion.
		/// </summary>
		public class SampleCardId : WizardPage {
			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.IContainer components;
			private System.Windows.Forms.Label label1;
			private ElteLix.Administrator.Controls.TextBox sampleCardIdTextBox;

			public SampleCardId() {
				InitializeComponent();

				SetTitle("Sample Card ID");
				SetSubTitle("Use this test card number to verify your settings are correct.  This is just a test;  no card numbers will be changed or updated by running this test.");
			}

			/// <summary>
			/// Binds the wizardDataObject <see cref="DataObject"/>
			/// to the WizardPage UI elements.
			/// </summary>
			public override void DataBinding(WizardDataObject wizardDataObject) {
				this.wizardDataObject = wizardDataObject;
				wizardDataObject.PropertyChanged += new PropertyChangedEventHandler(wizardDataObject_PropertyChanged);
				sampleCardIdTextBox.Validating += delegate { Validate((GuestCardTypeDefinition)wizardDataObject); };
			}

			private void wizardDataObject_PropertyChanged(object sender, PropertyChangedEventArgs e) {
				WizardDataObject wizardDataObject = (WizardDataObject)sender;
				switch (e.PropertyName) {
					case "SampleCardId":
						// the wizard's data object is the card type itself: show its sample again
						Validate((GuestCardTypeDefinition)wizardDataObject);
						break;

					default:
						break;
				}
			}

			private void Validate(GuestCardTypeDefinition guestCardTypeDefinition) {
				string id = guestCardTypeDefinition.SampleCardId;
				sampleCardIdTextBox.Text = "";
				if (new GuestCardTypeDefinitionValidator().ValidateIndividualProperty(guestCardTypeDefinition, "SampleCardId") == null) {
					sampleCardIdTextBox.Text = id;
				}
			}

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose(bool disposing) {

				if (disposing) {
					if (components != null) {
						components.Dispose();
				    }
			    }

				base.Dispose(disposing);
			}

			#region Designer generated code

			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent() {
				this.label1 = new System.Windows.Forms.Label();
				this.sampleCardIdTextBox = new ElteLix.Administrator.Controls.TextBox();
				this.SuspendLayout();
				//
				// label1
				//
				this.label1.AutoSize = true;
				this.label1.Location = new System.Drawing.Point(48, 152);
				this.label1.Name = "label1";
				this.label1.Size = new System.Drawing.Size(72, 16);
				this.label1.TabIndex = 0;
				this.label1.Text = "Sample ID :";
				//
				// sampleCardIdTextBox
				//
				this.sampleCardIdTextBox.InputFlags.DefaultValue = null;
				this.sampleCardIdTextBox.InputFlags.FlagName = null;
				this.sampleCardIdTextBox.InputFlags.RuleType = ElteLix.Administrator.Controls.TextBoxInputRuleType.DefaultType;
				this.sampleCardIdTextBox.Location = new System.Drawing.Point(128, 152);
				this.sampleCardIdTextBox.Mask = "AAAAAAAA";
				this.sampleCardIdTextBox.Name = "sampleCardIdTextBox";
				this.sampleCardIdTextBox.ReadOnly = true;
				this.sampleCardIdTextBox.Size = new System.Drawing.Size(120, 20);
				this.sampleCardIdTextBox.TabIndex = 1;
				//
				// SampleCardId
				//
				this.Controls.Add(this.sampleCardIdTextBox);
				this.Controls.Add(this.label1);
				this.Name = "SampleCardId";
				this.ResumeLayout(false);

			}
			#endregion
		}
	}
}
