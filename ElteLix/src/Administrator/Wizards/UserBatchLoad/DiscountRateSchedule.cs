/*
 * A wizard page with a drop-down list of discount rates, bound to the DiscountRateName property of
 * the wizard data object and emitted as the "-k" switch. The constructor builds the list and wires
 * its SelectedValueChanged event to the base page's combobox_SelectedValueChanged handler. The
 * binding only takes effect once DataBinding has run. No items are added to the list in this
 * class.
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
    public class DiscountRateSchedule : WizardPage, IWizardCommandLineOption
    {
        #region Member Variables

        System.ComponentModel.IContainer components;
        private ComboBox discountRateSelection;

        #endregion

        #region Constructor

        public DiscountRateSchedule()
        {
            InitializeComponent();
            SetResources("Wizards.UserBatchLoadWizard.DiscountRateSchedule.bmp");

            // Sends selection changes to the handler inherited from WizardPage, the same one the
            // other combo-box pages attach.
            discountRateSelection.SelectedValueChanged += new EventHandler(combobox_SelectedValueChanged);
        }
        #endregion

        #region  DataBinding

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            WizardDataObject = wizardDataObject;
            // Binds the selection to DiscountRateName, which the data object starts out as the
            // localized "Standard Rate" text.
            discountRateSelection.DataBindings.Add(new GridDataBinding(wizardDataObject, "DiscountRateName"));
        }
        #endregion

        #region Command Line options
        public string CommandLineOption()
        {
            // With no item selected, the page adds nothing to the command line rather than a bare
            // "-k".
            if (discountRateSelection.SelectedItem == null)
                return string.Empty;
            // The item's text follows the switch with no space, so an item "Staff" gives
            // "-kStaff".
            return "-k" + discountRateSelection.SelectedItem.ToString();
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
            this.discountRateSelection = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            //
            // panelLabel
            //
            this.panelLabel.TabStop = true;
            //
            // discountRateSelection
            //
            this.discountRateSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.discountRateSelection.DropDownWidth = 225;
            this.discountRateSelection.Location = new System.Drawing.Point(242, 140);
            this.discountRateSelection.Name = "discountRateSelection";
            this.discountRateSelection.Size = new System.Drawing.Size(225, 21);
            this.discountRateSelection.TabIndex = 8;
            //
            // DiscountRateSchedule
            //
            this.Controls.Add(this.discountRateSelection);
            this.Name = "DiscountRateSchedule";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
