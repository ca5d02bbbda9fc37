/*
 * Fixed dialog that shows a description label and a text box of error messages; callers pass both
 * texts to the constructor.
 */
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// Dialog used in Cost Centre context view to indicate when there is an errors
    /// </summary>
    public partial class DataObjectErrors : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button okButton;
        private ElteLix.Administrator.Controls.PanelLabel errorDescriptionLabel;
        private ElteLix.Administrator.Controls.Line line1;
        private System.Windows.Forms.TextBox errorMessages;

        /// <summary>
        /// Visibility is read from the form height: 300 when shown and 150 when hidden, with 200 as
        /// the line between them.
        /// </summary>
        private bool MessagesVisible
        {
            get { return Height > 200; }
            set { Height = value ? 300 : 150; }
        }

        public DataObjectErrors(string errorDescriptionLabel, string errorMessages)
        {
            InitializeComponent();

            Localize.EvritroFixPanel1(this, false);

            this.errorDescriptionLabel.Text = errorDescriptionLabel;
            this.errorMessages.Text = errorMessages;
        }
    }
}
