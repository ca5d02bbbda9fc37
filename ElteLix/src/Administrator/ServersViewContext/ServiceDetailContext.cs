/*
 * Shows a print sign-up service's bank and plugin list, and changes them. UpdateDisplay binds the
 * bank combo box to the bank list of the server held by the owning panel, and copies the service's
 * name and plugins. Committing a bank choice writes it straight to the database for all of the
 * server's services. The plugins button opens PluginSelectionForm, for EDI or for sign-up, and
 * enables the service when that dialog returns OK. Both handlers set the parent form's
 * DialogResult to OK and close it in finally, so this control is meant to sit inside a form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Banks;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Controls;
using ElteLix.Shared.Library;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ServersViewContext
{
    [ToolboxItem(false)]
    class ServiceDetailContext : UserControl
    {
        private PrintSignUpService service;
        private ServerContentPanel serverContentPanel;
        private string serviceDisplayName;

        /// <summary>
        /// Sets the combo box data source, visibility, style and tooltip on every call, so it can
        /// be called again after the server's banks change.
        /// </summary>
        public void UpdateDisplay()
        {
            this.ServiceDisplayName = service.ServiceDisplayName;
            this.ServiceBankListComboBox.Visible = true;
            this.ServiceBankListComboBox.Enabled = true;
            this.ServiceBankListComboBox.DataSource = serverContentPanel.Server.Banks;
            this.ServiceBankListComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.toolTip1.SetToolTip(this.ServiceBankListComboBox, ElteLix.Administrator.Resources.ObjectNames.ServiceDetailBankListComboBox_ToolTip);
            this.Plugins = service.Plugins;
        }
        #region Bank list management

        /// <summary>
        /// Reacts only to edits of a bank's BankName property. The list is re-read and the
        /// selection is set back to the same index position. DataSource must be a
        /// BindingList&lt;Bank&gt; for the cast to work.
        /// </summary>
        private void BankListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged &&
                e.PropertyDescriptor.Name == "BankName")
            {
                // A bank name change may change the order of the list
                int selectedIndex = ServiceBankListComboBox.SelectedIndex;
                ((BindingList<Bank>)ServiceBankListComboBox.DataSource).ResetBindings();

                // Keep the currently selected bank
                ServiceBankListComboBox.SelectedIndex = selectedIndex;
            }
        }
        #endregion

        /// <summary>
        /// The setter also writes the name into the group box caption.
        /// </summary>
        public string ServiceDisplayName
        {
            get
            {
                return serviceDisplayName;
            }
            set
            {
                serviceDisplayName = value;
                ServiceDetailGroup.Text = serviceDisplayName;
            }
        }

        /// <summary>
        /// Null when the combo box has no selection.
        /// </summary>
        public Bank Bank
        {
            get
            {
                return ServiceBankListComboBox.SelectedItem as Bank;
            }
        }

        public string Plugins
        {
            get { return this.ServicePlugins.Text; }
            set { this.ServicePlugins.Text = value; }
        }

        /// <summary>
        /// Fires only for a selection made by the user, not for one made in code. The chosen bank
        /// is written with the all-services id, so it applies to every service on this server.
        /// </summary>
        private void ServiceBankListComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                using (PSComDBClient dbClient = new PSComDBClient())
                {
                    dbClient.ExecuteNonQuery(DbNames.SetServerBankProcedure, DbNames.ServerIdParameter, this.serverContentPanel.Server.ServerId, DBKeys.KEY_BANK_ID, ((Bank)ServiceBankListComboBox.SelectedItem).BankId, "@dwServiceID", Service.AllServicesId);
                }
                this.ParentForm.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Unlike the other handlers in this program, this catch does not log. The finally
                // block still closes the parent form, including when a non-PSException is
                // rethrown.
                if (ex is PSException || ex.InnerException is PSException || (ex.InnerException != null && ex.InnerException.InnerException is PSException)) return;
                throw;
            }
            finally
            {
                if (this.ParentForm != null)
                {
                    this.ParentForm.Close();
                }
            }
        }

        /// <summary>
        /// Labels the group with the service's group suffix. It then opens the matching plugin
        /// dialog with this control's form as owner, and sets the service to enabled when that
        /// dialog returns OK.
        /// </summary>
        private void PluginsButton_Click(object sender, EventArgs e)
        {

            PluginSelectionForm pluginForm = null;

            try
            {
                ServiceDetailGroup.Text = String.Format("{0} ({1})", serviceDisplayName, service.ServiceViewContext_GroupLabel);
                // EDI services are keyed by their EDI id, and sign-up services by their server id;
                // the plugin form passes this value as @dwID.
                if(service.IsEdiService)
                    pluginForm = new PluginSelectionForm() { StartPosition = FormStartPosition.CenterParent, Id = this.service.EdiId, PluginType = PluginEditorControl.PluginTypes.EdiService };
                else
                    pluginForm = new PluginSelectionForm() { StartPosition = FormStartPosition.CenterParent, Id = this.service.ServerId, PluginType = PluginEditorControl.PluginTypes.PrintSignupService };
                if (pluginForm.ShowDialog(ParentForm) == DialogResult.OK)
                {
                    using (var dbClient = new PSComDBClient())
                    {
                        // Runs on OK whatever plugin value was saved, and uses the service's own
                        // id, not the id given to the plugin form.
                        dbClient.ExecuteNonQuery("ServerModule@SetServiceEnableValue", CommandType.StoredProcedure, "@dwServiceEnabled", 1, "@dwServiceID", this.service.Id); // Enable the PrintSignupService(PSSU)
                    }
                }
                // The parent form gets DialogResult.OK even when the plugin dialog was cancelled.
                this.ParentForm.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                if (ex is PSException || ex.InnerException is PSException || (ex.InnerException != null && ex.InnerException.InnerException is PSException))
                {
                    MessageBox.Show(this.ParentForm, ex.Message);
                    return;
                }
                throw;
            }
            finally
            {
                if (pluginForm != null)
                {
                    pluginForm.Dispose();
                }
                if (this.ParentForm != null)
                {
                    this.ParentForm.Close();
                }
            }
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
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceDetailGroup = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.BankLabel = new System.Windows.Forms.Label();
            this.PluginLabel = new System.Windows.Forms.Label();
            this.ServiceBankListComboBox = new ElteLix.Administrator.Controls.ComboBox();
            this.ServicePlugins = new System.Windows.Forms.TextBox();
            this.PluginsButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ServiceDetailGroup.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ServiceDetailGroup
            // 
            this.ServiceDetailGroup.Controls.Add(this.tableLayoutPanel1);
            this.ServiceDetailGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ServiceDetailGroup.Location = new System.Drawing.Point(0, 0);
            this.ServiceDetailGroup.Name = "ServiceDetailGroup";
            this.ServiceDetailGroup.Padding = new System.Windows.Forms.Padding(10);
            this.ServiceDetailGroup.Size = new System.Drawing.Size(500, 100);
            this.ServiceDetailGroup.TabIndex = 0;
            this.ServiceDetailGroup.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Controls.Add(this.BankLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ServiceBankListComboBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.PluginLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ServicePlugins, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.PluginsButton, 2, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 23);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(480, 67);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // BankLabel
            // 
            this.BankLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.BankLabel.AutoSize = true;
            this.BankLabel.Location = new System.Drawing.Point(3, 7);
            this.BankLabel.Name = "BankLabel";
            this.BankLabel.Size = new System.Drawing.Size(35, 13);
            this.BankLabel.TabIndex = 0;
            this.BankLabel.Text = "Bank:";
            // 
            // ServiceBankListComboBox
            // 
            this.ServiceBankListComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ServiceBankListComboBox.Location = new System.Drawing.Point(52, 3);
            this.ServiceBankListComboBox.Name = "ServiceBankListComboBox";
            this.ServiceBankListComboBox.Size = new System.Drawing.Size(344, 21);
            this.ServiceBankListComboBox.TabIndex = 1;
            this.ServiceBankListComboBox.SelectionChangeCommitted += new System.EventHandler(this.ServiceBankListComboBox_SelectionChangeCommitted);
            // 
            // PluginLabel
            // 
            this.PluginLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.PluginLabel.AutoSize = true;
            this.PluginLabel.Location = new System.Drawing.Point(3, 36);
            this.PluginLabel.Name = "PluginLabel";
            this.PluginLabel.Size = new System.Drawing.Size(43, 13);
            this.PluginLabel.TabIndex = 2;
            this.PluginLabel.Text = "Plugins:";
            // 
            // ServicePlugins
            // 
            this.ServicePlugins.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ServicePlugins.Location = new System.Drawing.Point(52, 32);
            this.ServicePlugins.Name = "ServicePlugins";
            this.ServicePlugins.ReadOnly = true;
            this.ServicePlugins.Size = new System.Drawing.Size(344, 20);
            this.ServicePlugins.TabIndex = 3;
            // 
            // PluginsButton
            // 
            this.PluginsButton.AutoSize = true;
            this.PluginsButton.Location = new System.Drawing.Point(402, 30);
            this.PluginsButton.Name = "PluginsButton";
            this.PluginsButton.Size = new System.Drawing.Size(75, 23);
            this.PluginsButton.TabIndex = 4;
            this.PluginsButton.Text = "...";
            this.PluginsButton.UseVisualStyleBackColor = true;
            this.PluginsButton.Click += new System.EventHandler(this.PluginsButton_Click);
            // 
            // ServiceDetailContext
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ServiceDetailGroup);
            this.Name = "ServiceDetailContext";
            this.Size = new System.Drawing.Size(500, 100);
            this.ServiceDetailGroup.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox ServiceDetailGroup;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label BankLabel;
        private System.Windows.Forms.Label PluginLabel;
        private ElteLix.Administrator.Controls.ComboBox ServiceBankListComboBox;
        private System.Windows.Forms.TextBox ServicePlugins;
        private System.Windows.Forms.Button PluginsButton;
        protected System.Windows.Forms.ToolTip toolTip1;
    }
}
