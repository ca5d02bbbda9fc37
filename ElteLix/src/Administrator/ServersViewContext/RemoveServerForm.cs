/*
 * A modal picker that lists the servers supplied by the caller and exposes the one the
 * administrator selects. The caller shows the dialog, checks for DialogResult.OK and reads
 * SelectedServer; the form itself changes no data. The constructor builds the controls, replaces
 * the designer text with localized strings, and lets ServerHelper prepare and fill the combo box.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Controls;
using static ElteLix.Administrator.Resources;
using ElteLix.Library.UtilityControls;

namespace ElteLix.Administrator.ServersViewContext
{
    /// <summary>
    /// Shows the caller's servers in a drop-down list and reports the chosen one, holding no state
    /// beyond its controls. The OK and Cancel buttons carry their DialogResult values and are also
    /// the form's accept and cancel buttons, so clicking them, or pressing Enter or Escape, closes
    /// the modal dialog with that result without any click handler. The drop-down-list style lets
    /// the user pick only listed entries, never type a name.
    /// </summary>
    public class RemoveServerForm : Form
    {
        /// <summary>
        /// The designer container holds the tooltip, so disposing it releases the tooltip; the
        /// child controls are released through base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only when called from Dispose(), not from the finalizer.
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
        /// The calls must stay in this order: controls are created first, strings applied next, and
        /// the combo box is prepared before it is filled.
        /// </summary>
        public RemoveServerForm(Server[] servers)
        {
            InitializeComponent();
            LoadStringResources();
            // The prompt text for the empty combo box comes from a numbered string-table entry.
            ServerHelper.InitializeServerComboBox(comboBoxServer, StringTable.Get(94419));
            // The caller's array is handed to ServerHelper as is; this form neither filters nor
            // sorts it.
            ServerHelper.LoadAvailableServers(comboBoxServer, servers);
        }

        /// <summary>
        /// Returns null when nothing is selected, or when the selected entry is not a Server,
        /// because the 'as' cast gives null.
        /// </summary>
        public Server SelectedServer
        {
            get
            {
                return comboBoxServer.SelectedItem as Server;
            }
        }

        /// <summary>
        /// Replaces the designer defaults such as "Server:" and "OK" with resource strings, and
        /// gives the combo box and its label the same tooltip.
        /// </summary>
        private void LoadStringResources()
        {
            // The form's accessible name and description both use the same resource string.
            this.AccessibleDescription = ElteLix.Administrator.Resources.ObjectNames.ContextView_RemoveServerForm;
            this.AccessibleName = ElteLix.Administrator.Resources.ObjectNames.ContextView_RemoveServerForm;

            buttonOk.Text = ElteLix.Administrator.Resources.ObjectNames.Button_RemoveServerForm_Ok;
            buttonCancel.Text = ElteLix.Administrator.Resources.ObjectNames.Button_RemoveServerForm_Cancel;
            labelServer.Text = ElteLix.Administrator.Resources.ObjectNames.Label_RemoveServerForm_Server;
            labelWarning.Text = ElteLix.Administrator.Resources.ObjectNames.Label_RemoveServerForm_Warning;

            comboBoxServer.AccessibleDescription = ElteLix.Administrator.Resources.ObjectNames.ComboBox_RemoveServerForm_Server;
            comboBoxServer.AccessibleName = ElteLix.Administrator.Resources.ObjectNames.ComboBox_RemoveServerForm_Server;

            this.toolTip1.SetToolTip(this.comboBoxServer, ElteLix.Administrator.Resources.ObjectNames.RemoveServerForm_Server_ToolTip);
            this.toolTip1.SetToolTip(this.labelServer, ElteLix.Administrator.Resources.ObjectNames.RemoveServerForm_Server_ToolTip);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Only the tooltip goes into the components container, so it is the only object the
        /// Dispose override releases through that container.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.comboBoxServer = new System.Windows.Forms.ComboBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelServer = new System.Windows.Forms.Label();
            this.labelWarning = new System.Windows.Forms.Label();
            this.labelSeparator = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.Location = new System.Drawing.Point(12, 15);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new System.Drawing.Size(41, 13);
            this.labelServer.TabIndex = 0;
            this.labelServer.Text = "Server:";
            // 
            // comboBoxServer
            // 
            this.comboBoxServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxServer.FormattingEnabled = true;
            this.comboBoxServer.Location = new System.Drawing.Point(70, 12);
            this.comboBoxServer.Name = "comboBoxServer";
            this.comboBoxServer.Size = new System.Drawing.Size(282, 21);
            this.comboBoxServer.TabIndex = 1;
            // 
            // labelWarning
            // 
            this.labelWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelWarning.Location = new System.Drawing.Point(12, 45);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new System.Drawing.Size(340, 40);
            this.labelWarning.TabIndex = 2;
            // 
            // labelSeparator
            // 
            this.labelSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelSeparator.Location = new System.Drawing.Point(12, 92);
            this.labelSeparator.Name = "labelSeparator";
            this.labelSeparator.Size = new System.Drawing.Size(340, 2);
            this.labelSeparator.TabIndex = 3;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(196, 104);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(277, 104);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // RemoveServerForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(364, 139);
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.comboBoxServer);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.labelSeparator);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoveServerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Created in InitializeComponent, so it stays null if that method never runs, which is why
        /// Dispose checks it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBoxServer;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.Label labelSeparator;
        /// <summary>
        /// LoadStringResources gives the label and the combo box the same tooltip text through this
        /// component.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
