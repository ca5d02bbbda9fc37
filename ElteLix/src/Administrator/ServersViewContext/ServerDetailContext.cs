/*
 * Edits the name and description of the Server held by the owning ServerContentPanel.
 * UpdateDisplay copies the Server values into the two text boxes, and CommitChanges copies them
 * back and saves only when the name has no error. In the name box, Enter moves focus to the owning
 * panel. That focus change runs Validating, which checks a changed name through
 * TypeHelper.ValidateName and shows failures with the ErrorProvider, and then LostFocus, which
 * ends the edit through the panel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Networking;
using ElteLix.Administrator.ContextViews.Servers;
using static ElteLix.Administrator.Resources;
using ElteLix.Library.Configuration;
using ElteLix.Library.Utility;
using ElteLix.Shared.Library;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ServersViewContext
{
    [ToolboxItem(false)]
    partial class ServerDetailContext : UserControl
    {
        /// <summary>
        /// Every access to Server goes through this field, so it must be set before any handler
        /// runs.
        /// </summary>
        ServerContentPanel serverContentPanel;

        void ServerName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Moving focus away from the box is what triggers the Validating and LostFocus
            // handlers.
            if (e.KeyChar == (char)Keys.Return)
            {
                this.serverContentPanel.Focus();
            }
        }

        protected Server Server
        {
            get
            {
                return serverContentPanel.Server;
            }
        }

        private void ServerName_Validating(object sender, CancelEventArgs e)
        {
            // An unchanged name skips the database check entirely.
            if (ServerName.Text != Server.ServerName)
            {
                try
                {
                    using (PSComDBClient dbClient = new PSComDBClient())
                    {
                        ValidationData val = new ValidationData(dbClient, this, new ValidationDataArgs(Server.ServerId, ServerName.Text, AdministratorPath.Section.Server));
                        TypeHelper.ValidateName(val);
                    }              
                }
                catch (ValidationException vx)
                {
                    // Cancelling keeps focus in the name box until the name is accepted, and the
                    // error icon shows the validation message.
                    e.Cancel = true;
                    errorProvider1.SetError(ServerName, vx.Message);
                }
            }
        }
        public void UpdateDisplay()
        {
            ServerName.Text = Server.ServerName;
            ServerDescription.Text = Server.Description;
        }

        public void CommitChanges()
        {
            Server.ServerName = this.ServerName.Text;
            Server.Description = this.ServerDescription.Text;
            // GetError returns an empty string when no error is set, so the save runs only for a
            // name that passed validation.
            if (errorProvider1.GetError(ServerName).Length == 0)
            {
                UpdateDatabase();
            }

        }

        /// <summary>
        /// Clears the name error when the panel reports success. A PSException, including one
        /// nested up to two levels deep, is logged and swallowed; any other exception is logged and
        /// rethrown.
        /// </summary>
        private void UpdateDatabase()
        {
            try
            {
                if (serverContentPanel.UpdateDatabase())
                {
                    errorProvider1.SetError(ServerName, null);
                }
            }
            catch (Exception ex)
            {
                Logging.Error(ex);
                if (ex is PSException || ex.InnerException is PSException || (ex.InnerException != null && ex.InnerException.InnerException is PSException)) return;
                throw;
            }
        }
        /// <summary>
        /// Ends the pending edit on the shared Server. It does not copy the text boxes into the
        /// Server; only CommitChanges does that.
        /// </summary>
        private void ServerName_LostFocus(object sender, EventArgs e)
        {
            UpdateDatabase();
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
            this.ServerDetailGroup = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ServerNameLabel = new System.Windows.Forms.Label();
            this.ServerName = new System.Windows.Forms.TextBox();
            this.DescriptionLabel = new System.Windows.Forms.Label();
            this.ServerDescription = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.ServerDetailGroup.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // ServerDetailGroup
            // 
            this.ServerDetailGroup.Controls.Add(this.tableLayoutPanel1);
            this.ServerDetailGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ServerDetailGroup.Location = new System.Drawing.Point(0, 0);
            this.ServerDetailGroup.Name = "ServerDetailGroup";
            this.ServerDetailGroup.Padding = new System.Windows.Forms.Padding(10);
            this.ServerDetailGroup.Size = new System.Drawing.Size(500, 150);
            this.ServerDetailGroup.TabIndex = 0;
            this.ServerDetailGroup.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.ServerNameLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ServerName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.DescriptionLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ServerDescription, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 23);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(480, 117);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // ServerNameLabel
            // 
            this.ServerNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ServerNameLabel.AutoSize = true;
            this.ServerNameLabel.Location = new System.Drawing.Point(3, 6);
            this.ServerNameLabel.Name = "ServerNameLabel";
            this.ServerNameLabel.Size = new System.Drawing.Size(72, 13);
            this.ServerNameLabel.TabIndex = 0;
            this.ServerNameLabel.Text = "Server name:";
            // 
            // ServerName
            // 
            this.ServerName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ServerName.Location = new System.Drawing.Point(81, 3);
            this.ServerName.Name = "ServerName";
            this.ServerName.Size = new System.Drawing.Size(396, 20);
            this.ServerName.TabIndex = 1;
            this.ServerName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ServerName_KeyPress);
            this.ServerName.Validating += new System.ComponentModel.CancelEventHandler(this.ServerName_Validating);
            this.ServerName.LostFocus += new System.EventHandler(this.ServerName_LostFocus);
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.AutoSize = true;
            this.DescriptionLabel.Location = new System.Drawing.Point(3, 29);
            this.DescriptionLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(63, 13);
            this.DescriptionLabel.TabIndex = 2;
            this.DescriptionLabel.Text = "Description:";
            // 
            // ServerDescription
            // 
            this.ServerDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ServerDescription.Location = new System.Drawing.Point(81, 29);
            this.ServerDescription.Multiline = true;
            this.ServerDescription.Name = "ServerDescription";
            this.ServerDescription.Size = new System.Drawing.Size(396, 85);
            this.ServerDescription.TabIndex = 3;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // ServerDetailContext
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ServerDetailGroup);
            this.Name = "ServerDetailContext";
            this.Size = new System.Drawing.Size(500, 150);
            this.ServerDetailGroup.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox ServerDetailGroup;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label ServerNameLabel;
        private System.Windows.Forms.Label DescriptionLabel;
        private System.Windows.Forms.TextBox ServerDescription;
        private System.Windows.Forms.TextBox ServerName;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
