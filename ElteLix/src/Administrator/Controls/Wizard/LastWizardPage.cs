/*
 * Final wizard page that shows a fixed prompt to press Finish, binds no data and takes its title
 * and description from resources. InitializeComponent sets IsFinishPage to true on this page.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ElteLix.Administrator.Controls.Wizard
{
    public class LastWizardPage : WizardPage
    {
        private System.ComponentModel.IContainer components;
        private Label label1;

        public LastWizardPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This page neither reads nor writes the wizard data object.
        /// </summary>
        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            
        }

        /// <summary>
        /// Title and Description come from resource strings, so they are not fixed in this class.
        /// </summary>
        public override string Title
        {
            get { return Resources.Strings.WzLastPageTitle; }
        }

        public override string Description()
        {
            return Resources.Strings.WzLastPageDescription;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(199, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Push Finish when you are ready to begin.";
            // 
            // LastWizardPage
            // 
            this.Controls.Add(this.label1);
            this.IsFinishPage = true;
            this.Controls.SetChildIndex(this.label1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
