using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Roles;

namespace ElteLix.Administrator.Security.UI
{
    public class RolePrivilegesForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button saveButton;
        private Button cancelButton;
        private RolePrivilegesEditor rolePrivilegesEditor1;
        private System.Windows.Forms.Button revertButton;

		public RolePrivilegesForm()
        {
            InitializeComponent();
        }

        public RolePrivilegesForm(IEnumerable<ResourceObject> resourceObjects)
            : this() 
        {
            var securableResourceObjects = resourceObjects.Where(ro => ro.IsSecurable).Select(ro => ro).ToList();
            var selectedResourceObjects = securableResourceObjects.Where(ro => ro.IsSecurable).Select(ro => ro).ToList();

            if (selectedResourceObjects.Count() == 0)
                selectedResourceObjects = securableResourceObjects.Where(o => o.IsUserGroup() || o.IsUserAccount()).Select(o => o).ToList();
            
            this.rolePrivilegesEditor1.HideObjectPrivileges();
            
            var waitDialog = new Microsoft.ManagementConsole.Advanced.WaitDialog();
            waitDialog.AutomaticProgress(new TimeSpan(0, 0, 2));
            waitDialog.ActionDescription = "Please wait";
            waitDialog.Text = "Preparing to persist, please wait...";
            waitDialog.ResultText = "Still preparing to persist...";
            string errorMessage = null;
            ThreadPool.QueueUserWorkItem(stateObject =>
            {
                try
                {
                    rolePrivilegesEditor1.SetupResourceObjects(securableResourceObjects, selectedResourceObjects);
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                }
                finally
                {
                    waitDialog.Stop(true);
                }
            });

            waitDialog.ShowDialog(new WindowWrapper(Process.GetCurrentProcess().MainWindowHandle));
            if (errorMessage != null)
            {
                MessageBox.Show("Failed to persist entries.\r\n" + errorMessage, "Sorry", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            
            this.rolePrivilegesEditor1.PropertyChanged += rolePrivilegesEditor1_PropertyChanged;
        }

        internal RolePrivilegesForm(Role role, BindingList<ResourcePrivilege> resourcePrivileges,
                                    IEnumerable<ResourceObject> selectedResourceObjects)
            : this()
        {
            this.rolePrivilegesEditor1.SelectedRole = role;
            rolePrivilegesEditor1.SetupResourcePrivileges(resourcePrivileges);
            rolePrivilegesEditor1.Refresh(selectedResourceObjects);
            this.rolePrivilegesEditor1.PropertyChanged += rolePrivilegesEditor1_PropertyChanged;
            rolePrivilegesEditor1.HideRoleSelection();
            revertButton.Visible = false;
        }

        private void rolePrivilegesEditor1_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.CompareOrdinal(e.PropertyName, "Privilege") == 0)
            {
                this.Text = "Role Privilege Editor*";
                revertButton.Visible = true;
                cancelButton.Text = "&Cancel";
            }
			else if (string.CompareOrdinal(e.PropertyName, "SelectedRowChange") == 0 ||
			         string.CompareOrdinal(e.PropertyName, "ResetPrivileges") == 0)
            {
                this.Text = "Role Privilege Editor";
                revertButton.Visible = false;
            }
        }

        private void revertButton_Click(object sender, EventArgs e)
        {
            rolePrivilegesEditor1.RevertPrivileges();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
			rolePrivilegesEditor1.AddPrivileges(() =>
			{
				MessageBox.Show(this, "Couldn't apply changes. Try again or contact your Administrator.", "Sorry",
				                MessageBoxButtons.OK, MessageBoxIcon.Stop);
				this.Text = "Role Privilege Editor*";
				revertButton.Visible = true;
			});

            this.Text = "Role Privilege Editor";
            revertButton.Visible = false;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.saveButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.rolePrivilegesEditor1 = new ElteLix.Administrator.Security.UI.RolePrivilegesEditor();
            this.revertButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveButton.Location = new System.Drawing.Point(729, 697);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(100, 23);
            this.saveButton.TabIndex = 1;
            this.saveButton.Text = "&Apply";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(835, 697);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // rolePrivilegesEditor1
            // 
            this.rolePrivilegesEditor1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.rolePrivilegesEditor1.Location = new System.Drawing.Point(-1, 0);
            this.rolePrivilegesEditor1.Name = "rolePrivilegesEditor1";
            this.rolePrivilegesEditor1.Size = new System.Drawing.Size(948, 703);
            this.rolePrivilegesEditor1.TabIndex = 0;
            // 
            // revertButton
            // 
            this.revertButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.revertButton.Location = new System.Drawing.Point(623, 697);
            this.revertButton.Name = "revertButton";
            this.revertButton.Size = new System.Drawing.Size(100, 23);
            this.revertButton.TabIndex = 3;
            this.revertButton.Text = "&Revert";
            this.revertButton.UseVisualStyleBackColor = true;
            this.revertButton.Visible = false;
            this.revertButton.Click += new System.EventHandler(this.revertButton_Click);
            // 
            // RolePrivilegesForm
            // 
            this.ClientSize = new System.Drawing.Size(946, 729);
            this.CancelButton = this.cancelButton;
            this.ControlBox = false;
            this.Controls.Add(this.revertButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.rolePrivilegesEditor1);
            this.MinimumSize = new System.Drawing.Size(700, 500);
            this.Name = "RolePrivilegesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Role Privilege Editor";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
