/*
 * A wizard page with one row for each of three purses: a label with the purse name from system
 * properties, a drop-down of localized Balance, Limit and Ignore options, and a currency box for
 * the amount. The option lists are bound to Purse1Option through Purse3Option, and the boxes to
 * Purse1Value through Purse3Value. Each list drives both the base page's shared index handler and
 * its own handler, which disables the amount box when the option text starts with I. Unlike the
 * other option pages, this page's command-line switch is always empty.
 */
#region Using directives
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Controls.Wizard;
using ElteLix.Administrator.ContextViews.SystemSettings;
using ElteLix.Administrator.DataProcessingUtilities;
using System;
using System.Windows.Forms;
using ComboBox = System.Windows.Forms.ComboBox;
#endregion

namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
	public class UserBalance : WizardPage, IWizardCommandLineOption
	{
		#region Member Variables

		System.ComponentModel.IContainer components;
		private Label purse1Label;
		private ComboBox purse1Option;
		private ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox purse1Value;
		private ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox purse2Value;
		private ComboBox purse2Option;
		private Label purse2Label;
		private ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox purse3Value;

		private ComboBox purse3Option;
		private Label purse3Label;

		#endregion

		#region Constructor

		public UserBalance()
		{
			InitializeComponent();
			SetResources("Wizards.UserBatchLoadWizard.UserBalance.bmp");

			// Purse names are read once, at construction, from the SystemProperties singleton.
			purse1Label.Text = SystemProperties.Instance.Purse1Name;
			purse2Label.Text = SystemProperties.Instance.Purse2Name;
			purse3Label.Text = SystemProperties.Instance.Purse3Name;

			// One array fills all three lists, so each offers Balance, Limit and Ignore at indexes
			// 0, 1 and 2.
			string[] options = new string[]
			    {
			        "Balance".Localized(),
			        "Limit".Localized(),
			        "Ignore".Localized()
			    };
			purse1Option.Items.AddRange(options);
			purse2Option.Items.AddRange(options);
			purse3Option.Items.AddRange(options);

			// The base handler is added before the per-purse handler, so it runs first on each
			// change.
			purse1Option.SelectedIndexChanged += new EventHandler(combobox_SelectedIndexChanged);
			purse2Option.SelectedIndexChanged += new EventHandler(combobox_SelectedIndexChanged);
			purse3Option.SelectedIndexChanged += new EventHandler(combobox_SelectedIndexChanged);

			purse1Option.SelectedIndexChanged += new EventHandler(purse1Option_SelectedIndexChanged);
			purse2Option.SelectedIndexChanged += new EventHandler(purse2Option_SelectedIndexChanged);
			purse3Option.SelectedIndexChanged += new EventHandler(purse3Option_SelectedIndexChanged);
		}
		#endregion

		#region  DataBinding
		public override void DataBinding(WizardDataObject wizardDataObject)
		{
			WizardDataObject = wizardDataObject;

			purse1Option.DataBindings.Add(new GridDataBinding(wizardDataObject, "Purse1Option"));
			purse2Option.DataBindings.Add(new GridDataBinding(wizardDataObject, "Purse2Option"));
			purse3Option.DataBindings.Add(new GridDataBinding(wizardDataObject, "Purse3Option"));
			// Each currency box starts at "0", is limited by the designer to five characters, and
			// is bound to the matching double property.
			purse1Value.DataBindings.Add(new GridDataBinding(wizardDataObject, "Purse1Value"));
			purse2Value.DataBindings.Add(new GridDataBinding(wizardDataObject, "Purse2Value"));
			purse3Value.DataBindings.Add(new GridDataBinding(wizardDataObject, "Purse3Value"));
		}
		#endregion

		/// <summary>
		/// Compares the upper-cased first character with 'I', so an option whose text begins with i
		/// or I, such as an English "Ignore", disables the amount box, and any other option enables
		/// it.
		/// </summary>
		private void purse1Option_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (purse1Option.Text.ToUpper()[0] == 'I')
			{
				purse1Value.Enabled = false;
			}
			else
			{
				purse1Value.Enabled = true;
			}
		}

		/// <summary>
		/// Applies the same first-letter rule to the second purse's list and box.
		/// </summary>
		private void purse2Option_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (purse2Option.Text.ToUpper()[0] == 'I')
			{
				purse2Value.Enabled = false;
			}
			else
			{
				purse2Value.Enabled = true;
			}
		}

		/// <summary>
		/// Applies the same first-letter rule to the third purse's list and box.
		/// </summary>
		private void purse3Option_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (purse3Option.Text.ToUpper()[0] == 'I')
			{
				purse3Value.Enabled = false;
			}
			else
			{
				purse3Value.Enabled = true;
			}
		}

		#region Command Line options
		/// <summary>
		/// Purse settings add nothing to the command line; callers always get an empty string.
		/// </summary>
		public string CommandLineOption()
		{
			return "";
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
			this.purse1Label = new System.Windows.Forms.Label();
			this.purse1Option = new System.Windows.Forms.ComboBox();
			this.purse1Value = new ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox();
			this.purse2Value = new ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox();
			this.purse2Option = new System.Windows.Forms.ComboBox();
			this.purse2Label = new System.Windows.Forms.Label();
			this.purse3Value = new ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox();
			this.purse3Option = new System.Windows.Forms.ComboBox();
			this.purse3Label = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// panelLabel
			//
			this.panelLabel.TabStop = true;
			//
			// purse1Label
			//
			this.purse1Label.Location = new System.Drawing.Point(242, 108);
			this.purse1Label.Name = "purse1Label";
			this.purse1Label.Size = new System.Drawing.Size(108, 16);
			this.purse1Label.TabIndex = 12;
			//
			// purse1Option
			//
			this.purse1Option.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.purse1Option.DropDownWidth = 125;
			this.purse1Option.Location = new System.Drawing.Point(374, 104);
			this.purse1Option.Name = "purse1Option";
			this.purse1Option.Size = new System.Drawing.Size(123, 21);
			this.purse1Option.TabIndex = 7;
			//
			// purse1Value
			//
			this.purse1Value.Location = new System.Drawing.Point(503, 102);
			this.purse1Value.MaxLength = 5;
			this.purse1Value.Name = "purse1Value";
			this.purse1Value.Size = new System.Drawing.Size(66, 22);
			this.purse1Value.TabIndex = 8;
			this.purse1Value.Text = "0";
			this.purse1Value.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			// purse2Value
			//
			this.purse2Value.Location = new System.Drawing.Point(503, 136);
			this.purse2Value.MaxLength = 5;
			this.purse2Value.Name = "purse2Value";
			this.purse2Value.Size = new System.Drawing.Size(66, 22);
			this.purse2Value.TabIndex = 11;
			this.purse2Value.Text = "0";
			this.purse2Value.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			// purse2Option
			//
			this.purse2Option.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.purse2Option.DropDownWidth = 125;
			this.purse2Option.Location = new System.Drawing.Point(374, 135);
			this.purse2Option.Name = "purse2Option";
			this.purse2Option.Size = new System.Drawing.Size(123, 21);
			this.purse2Option.TabIndex = 10;
			//
			// purse2Label
			//
			this.purse2Label.Location = new System.Drawing.Point(242, 138);
			this.purse2Label.Name = "purse2Label";
			this.purse2Label.Size = new System.Drawing.Size(108, 16);
			this.purse2Label.TabIndex = 14;
			//
			// purse3Value
			//
			this.purse3Value.Location = new System.Drawing.Point(503, 170);
			this.purse3Value.MaxLength = 5;
			this.purse3Value.Name = "purse3Value";
			this.purse3Value.Size = new System.Drawing.Size(66, 22);
			this.purse3Value.TabIndex = 14;
			this.purse3Value.Text = "0";
			this.purse3Value.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			// purse3Option
			//
			this.purse3Option.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.purse3Option.DropDownWidth = 125;
			this.purse3Option.Location = new System.Drawing.Point(374, 169);
			this.purse3Option.Name = "purse3Option";
			this.purse3Option.Size = new System.Drawing.Size(123, 21);
			this.purse3Option.TabIndex = 13;
			//
			// purse3Label
			//
			this.purse3Label.Location = new System.Drawing.Point(242, 172);
			this.purse3Label.Name = "purse3Label";
			this.purse3Label.Size = new System.Drawing.Size(108, 16);
			this.purse3Label.TabIndex = 16;
			//
			// UserBalance
			//
			this.Controls.Add(this.purse3Value);
			this.Controls.Add(this.purse3Option);
			this.Controls.Add(this.purse3Label);
			this.Controls.Add(this.purse2Value);
			this.Controls.Add(this.purse2Option);
			this.Controls.Add(this.purse2Label);
			this.Controls.Add(this.purse1Value);
			this.Controls.Add(this.purse1Option);
			this.Controls.Add(this.purse1Label);
			this.Name = "UserBalance";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
