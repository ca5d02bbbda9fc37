/*
 * A wizard page with three radio choices, Retain, Deactivate and Delete. The choice is bound to
 * the DeleteEvritroUsers property of the shared wizard data object and turned into the "-d"
 * command-line switch. The constructor builds the controls and registers the group with
 * RadioButtonGroup before DataBinding is ever called. CommandLineOption then reads whatever value
 * the group holds at that moment.
 */
#region Using directives
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Controls.Wizard;
using System.Windows.Forms;
#endregion

namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    public class DeleteEvritroUsers : WizardPage, IWizardCommandLineOption
    {
        #region Member Variables

        System.ComponentModel.IContainer components;
        private RadioButtonGroup radioButtonGroup1;
        private RadioButton retain;
        private RadioButton delete;
        private RadioButton deactivate;

        #endregion

        #region Constructor

        public DeleteEvritroUsers()
        {
            InitializeComponent();
            SetResources("Wizards.UserBatchLoadWizard.DeleteEvritroUsers.bmp");

            // Registers the group under two string keys once per page instance, here in the
            // constructor rather than in DataBinding.
            RadioButtonGroup.AddRadioButtonGroup(radioButtonGroup1, "DeleteEvritroUsersButton", "DeleteEvritroUsersCode");

        }

        #endregion

        #region Command Line options
        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            WizardDataObject = wizardDataObject;
            // Binds the group's value to the DeleteEvritroUsers property by that exact name, so
            // the string must match the data object's property.
            radioButtonGroup1.DataBindings.Add(new GridDataBinding(wizardDataObject, "DeleteEvritroUsers"));
        }

        public string CommandLineOption()
        {
            // The group's SelectedValue follows the switch with no separator, so a value of 2
            // gives "-d2"; by C# concatenation a null value gives a bare "-d".
            return "-d" + radioButtonGroup1.SelectedValue;
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer components are released only on an explicit Dispose, not on the
            // finalizer path.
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
            this.retain = new System.Windows.Forms.RadioButton();
            this.delete = new System.Windows.Forms.RadioButton();
            this.deactivate = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            //
            // panelLabel
            //
            this.panelLabel.TabStop = true;
            //
            // radioButtonGroup1
            //
            this.radioButtonGroup1.RadioButtons.AddRange(new System.Windows.Forms.RadioButton[] {
            this.delete,
            this.retain,
            this.deactivate});
            //
            // retain
            //
            this.retain.Checked = true;
            this.retain.Location = new System.Drawing.Point(270, 125);
            this.retain.Name = "retain";
            this.retain.Size = new System.Drawing.Size(82, 23);
            this.retain.TabIndex = 8;
            this.retain.TabStop = true;
            this.retain.Text = "Retain";
            //
            // delete
            //
            this.delete.Location = new System.Drawing.Point(270, 355);
            this.delete.Name = "delete";
            this.delete.Size = new System.Drawing.Size(82, 23);
            this.delete.TabIndex = 9;
            this.delete.Text = "Delete";
            //
            // deactivate
            //
            this.deactivate.Location = new System.Drawing.Point(270, 240);
            this.deactivate.Name = "deactivate";
            this.deactivate.Size = new System.Drawing.Size(90, 23);
            this.deactivate.TabIndex = 12;
            this.deactivate.Text = "Deactivate";
            //
            // DeleteEvritroUsers
            //
            this.Controls.Add(this.deactivate);
            this.Controls.Add(this.delete);
            this.Controls.Add(this.retain);
            this.Name = "DeleteEvritroUsers";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
