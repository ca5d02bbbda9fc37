/*
 * A modal dialog that reads and writes one stored plugin value for a single record, chosen by Id
 * and PluginType. Callers must set both properties before showing the form, because the Load
 * handler reads them to decide which stored procedure to call. On Load, the value from the
 * selected query is put into the embedded PluginEditorControl. The OK click writes the editor's
 * PluginsValue back through the matching update procedure. Both handlers log every exception and
 * return quietly when a PSException is found within two levels of InnerException; all other
 * exceptions are rethrown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.ContextViews.Banks;
using ElteLix.Administrator.Controls;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Shared.Library;

namespace ElteLix.Administrator.ServersViewContext
{
    /// <summary>
    /// This allows customers to edit the Plugins loaded that are loaded in PrintSignupService and the PaymentDeviceMananger.
    /// </summary>
    public class PluginSelectionForm : Form
    {
        public PluginSelectionForm()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        public int Id { get; set; }

        /// <summary>
        /// Has no storage of its own; it reads and writes the editor control's plugin type, which
        /// the editor and both handlers use.
        /// </summary>
        [Browsable(false)]
        public PluginEditorControl.PluginTypes PluginType
        {
            get
            {
                return pluginEditorControl1.PluginType;
            }
            set
            {
                pluginEditorControl1.PluginType = value;
            }
        }

        /// <summary>
        /// Saves the editor's current value. The OK button already carries DialogResult.OK, so this
        /// handler does the database write and keeps the dialog open when that write fails.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A new connection is made for the single update and disposed as soon as the using
                // block ends.
                using (var dbClient = new PSComDBConnection())
                {
                    switch (pluginEditorControl1.PluginType)
                    {
                        case PluginEditorControl.PluginTypes.PrintSignupService:
                            dbClient.ExecuteNonQuery("SignupModule@UpdatePrintSignupPlugins", CommandType.StoredProcedure, "@dwID", Id, "@dwPluginsEnum", pluginEditorControl1.PluginsValue);
                            break;
                        case PluginEditorControl.PluginTypes.PaymentDeviceManager:
                            dbClient.ExecuteNonQuery("SignupModule@UpdatePaymentDevicePlugins", CommandType.StoredProcedure, "@dwID", Id, "@dwPluginsEnum", pluginEditorControl1.PluginsValue);
                            break;
                        case PluginEditorControl.PluginTypes.EdiService:
                            dbClient.ExecuteNonQuery("EdiModule@UpdateEdiServicePlugins", CommandType.StoredProcedure, "@dwID", Id, "@dwPluginsEnum", pluginEditorControl1.PluginsValue);
                            break;
                        default:
                            // An unsupported plugin type writes nothing. The resulting PSException
                            // is treated as handled by the catch below.
                            PSException.Throw(Logging.LogLevel.Fatal, null, CommonException.InvalidOperation);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Error(ex);
                // 'is' returns false for null, so the first two tests need no null check; only the
                // third level has to guard the intermediate InnerException. A PSException nested
                // deeper than that is rethrown.
                if (ex is PSException || ex.InnerException is PSException || (ex.InnerException != null && ex.InnerException.InnerException is PSException))
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }
                throw;
            }
        }

        /// <summary>
        /// Runs when the form loads, so Id and PluginType must already be set. The query result
        /// seeds the editor before the user sees it.
        /// </summary>
        private void PluginSelectionForm_Load(object sender, EventArgs e)
        {
            try
            {
                using (var dbClient = new PSComDBConnection())
                {
                    PSComDataSet pluginData;
                    switch (pluginEditorControl1.PluginType)
                {
                    case PluginEditorControl.PluginTypes.PrintSignupService:
                        pluginData = new PSComDataSet(new PSComDataTable("GetPrintSignupPlugins", dbClient, "@dwID", Id));
                        // Takes the second column of the first row of the first table and parses
                        // it through its string form; for example, a cell holding 12 gives 12. An
                        // empty result or non-numeric text throws an exception that is not a
                        // PSException, and that exception is rethrown.
                        pluginEditorControl1.PluginsValue = Convert.ToInt32(pluginData.Tables[0].Rows[0].ItemArray[1].ToString());
                        break;
                    case PluginEditorControl.PluginTypes.PaymentDeviceManager:
                        pluginData = new PSComDataSet(new PSComDataTable("GetPaymentDevicePlugins", dbClient, "@dwID", Id));
                        pluginEditorControl1.PluginsValue = Convert.ToInt32(pluginData.Tables[0].Rows[0].ItemArray[1].ToString());
                        break;
                    case PluginEditorControl.PluginTypes.EdiService:
                        pluginData = new PSComDataSet(new PSComDataTable("GetEdiServicePlugins", dbClient, "@dwID", Id));
                        pluginEditorControl1.PluginsValue = Convert.ToInt32(pluginData.Tables[0].Rows[0].ItemArray[1].ToString());
                        break;
                    default:
                        PSException.Throw(Logging.LogLevel.Fatal, null, CommonException.InvalidOperation);
                        break;
                }
                }
            }
            catch (Exception ex)
            {
                Logging.Error(ex);
                if (ex is PSException || ex.InnerException is PSException || (ex.InnerException != null && ex.InnerException.InnerException is PSException))
                {
                    okButton.Enabled = false;
                    return;
                }
                throw;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on the disposing path; the child controls
            // are released through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.pluginEditorControl1 = new ElteLix.Administrator.ContextViews.UITypeEditors.PluginEditorControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.okButton);
            this.panel1.Controls.Add(this.cancelButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 262);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(384, 40);
            this.panel1.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(216, 9);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(297, 9);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // pluginEditorControl1
            // 
            this.pluginEditorControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pluginEditorControl1.Location = new System.Drawing.Point(0, 0);
            this.pluginEditorControl1.Name = "pluginEditorControl1";
            this.pluginEditorControl1.Size = new System.Drawing.Size(384, 262);
            this.pluginEditorControl1.TabIndex = 0;
            // 
            // PluginSelectionForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 302);
            this.Controls.Add(this.pluginEditorControl1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PluginSelectionForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PluginSelectionForm_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private ElteLix.Administrator.ContextViews.UITypeEditors.PluginEditorControl pluginEditorControl1;
    }
}
