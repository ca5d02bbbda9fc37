/*
 * Provides the console's sign-in page. It prefills the last user ID from the registry and sends
 * the entered ID and password to AdminGlobal.LogonServices. On success it reloads services and
 * builds the administrator nodes under the root node. Each logon result is handled differently:
 * name-resolution failures are retried a few times, timeouts are counted and followed by a
 * one-second pause, and other failures clear the password. LogonFormView hosts the control, passes
 * itself in through IFormViewControl.Initialize, and sets focus each time it is shown.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using Microsoft.ManagementConsole;
using Microsoft.Win32;
using System.Drawing;

namespace ElteLix.Administrator
{
    public class LogonControl : UserControl, IFormViewControl
    {
        private LogonFormView logonFormView;
        private readonly FormViewManager formViewManager = new FormViewManager();
        /// <summary>
        /// This counter is static, so consecutive timeouts are counted across every LogonControl
        /// instance. Only a successful logon resets it.
        /// </summary>
        private static int FailedLogonCount;
        private Thread SleepThread;

        public LogonControl()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            Font = SystemFonts.MessageBoxFont;
            BackColor = Color.Transparent;

            DescriptionLabel.Text = Strings.FirstUser;
            DescriptionLabel.BackColor = AppScheme.OddPageBackgroundColor;

            // Set the last user we logged in as, as the default
            try
            {
                // A missing key leaves the ID box empty. A read error is shown as a non-critical
                // message and does not stop the control from loading.
                RegistryKey rkRoot = Registry.CurrentUser.OpenSubKey(AdminGlobal.RegistryRoot);
                if (rkRoot != null)
                {
                    using (rkRoot)
                    {
                        LogonID.Text = (string)rkRoot.GetValue(Strings.RegistryLastValueName);
                    }
                }
            }
            catch (Exception e)
            {
                formViewManager.ShowMessage(Strings.NonCriticalApplicationError, e.Message);
            }

            // Switch the graphic if the user is not running on Remote
            if (CultureInfoManager.CurrentUICultureName == CultureInfoManager.IDPrime)
            {
                // Show the secondary logon graphic
                panel2.Visible = true;
                // The label is created without text and spans both columns of the top row, whose
                // height is raised to 30.
                Label label = new Label();
                label.Dock = DockStyle.Fill;
                label.Visible = true;
                label.Padding = new System.Windows.Forms.Padding(5);
                label.TextAlign = ContentAlignment.MiddleRight;
                tableLayoutPanel2.Controls.Add(label, 0, 0);
                tableLayoutPanel2.SetColumnSpan(label, 2);
                tableLayoutPanel2.RowStyles[0].Height = 30F;
            }
            else
            {
                // Need to hook the text box enter events to scroll the text,
                // And pre-select the text content.
                LogonID.Enter += new EventHandler(textBox_Enter);
                Password.Enter += new EventHandler(textBox_Enter);
            }
        }

        private void textBox_Enter(object sender, EventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box != null)
            {
                // Scroll the text to the beginning if its not empty.
                if (box.TextLength > 0)
                {
                    // Selecting from the start with the largest possible length covers the whole
                    // text, so typing replaces it.
                    box.SelectionStart = 0;
                    box.SelectionLength = Int32.MaxValue;
                }
            }
        }

        #region IFormViewControl Members

        void IFormViewControl.Initialize(FormView parentSelectionFormView)
        {
            // LogonSuccess passes this view to SvrCfg.ReloadServices, so this must run before any
            // logon attempt.
            logonFormView = (LogonFormView)parentSelectionFormView;
        }

        #endregion

        public void setFocus()
        {
            // When the ID was prefilled from the registry, the cursor goes straight to the
            // password box.
            if (Strings.Empty(LogonID.Text) == false)
            {
                Password.Focus();
            }
            else
            {
                LogonID.Focus();
            }
        }

        private void LogonButton_Click(object sender, EventArgs e)
        {
            try
            {
                PerformLogon();
            }
            catch (Exception ex)
            {
                formViewManager.ShowMessage(Strings.NonCriticalApplicationError, ex.Message);
            }
        }

        private void PerformLogon()
        {
            if
            (
                Strings.Empty(LogonID.Text)
                ||
                Strings.Empty(Password.Text)
            )
            {
                // Empty fields fail here without calling the logon service.
                formViewManager.ShowMessage(Strings.LogonFailed, Strings.BadLoginCredentials);
                LogonFailed();
                return;
            }

            const int Retries = 3;
            const int SleepTime = 150;
            switch (AdminGlobal.LogonServices.Logon(LogonID.Text, Password.Text, true, AdminGlobal.Debug))
            {
                case Services.LogonResult.OK:
                    FailedLogonCount = 0;
                    Password.SelectAll();
                    LogonSuccess();
                    // The ID is stored in the environment variable only when the variable is
                    // unset. LogonSuccess has already updated it if it differed.
                    if (Strings.Empty(Environment.GetEnvironmentVariable(Strings.SecureAdminLogonId)))
                    {
                        Environment.SetEnvironmentVariable(Strings.SecureAdminLogonId, LogonID.Text);
                    }
                    break;

                case Services.LogonResult.Failed:
                    formViewManager.ShowMessage(Strings.LogonFailed, Strings.BadLoginCredentials);
                    LogonFailed();
                    break;

                case Services.LogonResult.NameResolutionFailure:
                    // This allows up to three retries, 150 ms apart. Example: the first call fails
                    // name resolution, the first retry fails again, and the second retry returns
                    // OK. Retries is then forced to 0, the loop ends, and logon succeeds after
                    // three service calls in all.
                    int retries = Retries;
                    Services.LogonResult retryResult = Services.LogonResult.NameResolutionFailure;
                    do
                    {
                        try
                        {
                            if (retries > 0)
                            {
                                Cursor = Cursors.WaitCursor;
                                Thread.Sleep(SleepTime);
                                retries = retries - 1;
                                retryResult = AdminGlobal.LogonServices.Logon(LogonID.Text, Password.Text, true, AdminGlobal.Debug);
                                // Any result other than a name-resolution failure stops the
                                // retries. Only OK counts as success below, so Failed or Timeout
                                // here is reported as an unknown failure.
                                if (retryResult != Services.LogonResult.NameResolutionFailure)
                                {
                                    retries = 0;
                                }
                            }
                        }
                        finally
                        {
                            Cursor = Cursors.Default;
                        }
                    }
                    while (retries > 0);
                    if (retryResult == Services.LogonResult.OK)
                    {
                        FailedLogonCount = 0;
                        Password.SelectAll();
                        LogonSuccess();
                    }
                    else
                    {
                        formViewManager.ShowMessage(Strings.LogonFailed, Strings.UnknownLogonFailure);
                        LogonFailed();
                    }
                    break;

                case Services.LogonResult.Timeout:
                    // This is a post-increment, so timeoutRetries holds the count before this
                    // timeout. The first four consecutive timeouts give 0 to 3. The fifth gives 4,
                    // the first value above Retries, which switches the title to ExceededRetries.
                    int timeoutRetries = FailedLogonCount++;
                    formViewManager.ShowMessage((timeoutRetries > Retries ? Strings.ExceededRetries : Strings.LogonFailed), Strings.ServerTimedOut);

                    // Disable sign-in for at least one second
                    SleepThread = new Thread(new ThreadStart(delegate { Thread.Sleep(1000); }));
                    SleepThread.Start();
                    // UI messages are pumped with Application.DoEvents while the helper thread
                    // sleeps, so the form keeps repainting. The button is disabled during each
                    // pass and re-enabled by the finally block.
                    while (SleepThread.IsAlive)
                    {
                        try
                        {
                            Cursor = Cursors.WaitCursor;
                            LogonButton.Enabled = false;
                            Application.DoEvents();
                        }
                        finally
                        {
                            Cursor = Cursors.Default;
                            LogonButton.Enabled = true;
                        }
                    }

                    // The password is kept for another try until timeouts pass the retry limit.
                    // After that it is cleared like any other failure.
                    if (timeoutRetries > Retries)
                    {
                        LogonFailed();
                    }
                    break;

                case Services.LogonResult.ServerError:
                    formViewManager.ShowMessage(Strings.LogonFailed, Strings.ServerErrorMessage);
                    LogonFailed();
                    break;

                default:
                    formViewManager.ShowMessage(Strings.LogonFailed, Strings.UnknownLogonFailure);
                    LogonFailed();
                    break;
            }
        }

        private void LogonFailed()
        {
            // Only the password is cleared. The ID is kept and selected so it can be corrected or
            // reused.
            Password.Text = String.Empty;

            if (Strings.Empty(LogonID.Text))
            {
                LogonID.Focus();
            }
            else
            {
                LogonID.SelectAll();
                Password.Focus();
            }
        }

        private void LogonSuccess()
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // Exceptions from here propagate to the click and Enter handlers, which show them
                // as non-critical errors. The finally block restores the cursor either way.
                SvrCfg.ReloadServices(logonFormView);

                AdminNode adminNode = (AdminNode)AdminGlobal.adminSnapIn.RootNode;
                // Administrator nodes are created on the root node before OnLogin is raised on it.
                adminNode.CreateAdministratorNodes();
                adminNode.OnLogin();

                if (Strings.Differ(Environment.GetEnvironmentVariable(Strings.SecureAdminLogonId), LogonID.Text, true))
                {
                    Environment.SetEnvironmentVariable(Strings.SecureAdminLogonId, LogonID.Text);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ReturnOrEnter_Down(object sender, KeyEventArgs e)
        {
            // This handler is wired to the KeyDown of the ID box, password box and sign-in button,
            // so Enter in any of them signs in. Marking the key handled keeps it from being
            // processed further.
            if (e.KeyCode == Keys.Enter)
            {
                try
                {
                    PerformLogon();
                }
                catch (Exception ex)
                {
                    formViewManager.ShowMessage(Strings.NonCriticalApplicationError, ex.Message);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.LogonIDLabel = new System.Windows.Forms.Label();
            this.LogonButton = new System.Windows.Forms.Button();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.LogonID = new System.Windows.Forms.TextBox();
            this.Password = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.DescriptionLabel = new ElteLix.Administrator.Controls.PanelLabel();
            this.logonStatusLabel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(210, 20);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(377, 385);
            this.panel1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.label1, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.LogonIDLabel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.LogonButton, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.PasswordLabel, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.LogonID, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.Password, 1, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(377, 385);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 2);
            this.label1.Location = new System.Drawing.Point(3, 102);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 11);
            this.label1.Size = new System.Drawing.Size(22, 9);
            this.label1.TabIndex = 4;
            this.label1.Text = " ";
            // 
            // LogonIDLabel
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.LogonIDLabel, 2);
            this.LogonIDLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LogonIDLabel.Location = new System.Drawing.Point(3, 0);
            this.LogonIDLabel.Name = "LogonIDLabel";
            this.LogonIDLabel.Size = new System.Drawing.Size(371, 30);
            this.LogonIDLabel.TabIndex = 0;
            this.LogonIDLabel.Text = "User ID:";
            this.LogonIDLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // LogonButton
            // 
            this.LogonButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.LogonButton.Location = new System.Drawing.Point(275, 152);
            this.LogonButton.Name = "LogonButton";
            this.LogonButton.Size = new System.Drawing.Size(100, 32);
            this.LogonButton.TabIndex = 5;
            this.LogonButton.Text = "&Sign in";
            this.LogonButton.Click += new System.EventHandler(this.LogonButton_Click);
            this.LogonButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReturnOrEnter_Down);
            // 
            // PasswordLabel
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.PasswordLabel, 2);
            this.PasswordLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PasswordLabel.Location = new System.Drawing.Point(3, 51);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(371, 25);
            this.PasswordLabel.TabIndex = 2;
            this.PasswordLabel.Text = "Password:";
            this.PasswordLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // LogonID
            // 
            this.LogonID.Dock = System.Windows.Forms.DockStyle.Left;
            this.LogonID.Location = new System.Drawing.Point(3, 33);
            this.LogonID.Name = "LogonID";
            this.LogonID.Size = new System.Drawing.Size(280, 20);
            this.LogonID.TabIndex = 1;
            this.LogonID.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReturnOrEnter_Down);
            // 
            // Password
            // 
            this.Password.Dock = System.Windows.Forms.DockStyle.Left;
            this.Password.Location = new System.Drawing.Point(3, 84);
            this.Password.Name = "Password";
            this.Password.Size = new System.Drawing.Size(280, 20);
            this.Password.TabIndex = 3;
            this.Password.UseSystemPasswordChar = true;
            this.Password.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReturnOrEnter_Down);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.BackgroundImage = global::ElteLix.Administrator.Properties.Resources.LogonPanel;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 20);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(210, 385);
            this.panel2.TabIndex = 1;
            this.panel2.Visible = false;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 210F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 1, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(15, 0, 3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(587, 405);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.BackColor = System.Drawing.Color.MediumSpringGreen;
            this.DescriptionLabel.BackColorAlpha = ((byte)(100));
            this.DescriptionLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.DescriptionLabel.Location = new System.Drawing.Point(0, 385);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(586, 19);
            this.DescriptionLabel.TabIndex = 1;
            this.DescriptionLabel.Text = "This is the first time this application is being used. Please enter your ID and " +
    "password to create the first user account.";
            this.DescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // logonStatusLabel
            // 
            this.logonStatusLabel.AutoSize = true;
            this.logonStatusLabel.Location = new System.Drawing.Point(253, 489);
            this.logonStatusLabel.Name = "logonStatusLabel";
            this.logonStatusLabel.Size = new System.Drawing.Size(39, 13);
            this.logonStatusLabel.TabIndex = 2;
            this.logonStatusLabel.Text = "Label1";
            this.logonStatusLabel.Visible = false;
            // 
            // LogonControl
            // 
            this.Controls.Add(this.logonStatusLabel);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.DescriptionLabel);
            this.Name = "LogonControl";
            this.Size = new System.Drawing.Size(586, 404);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private ElteLix.Administrator.Controls.PanelLabel DescriptionLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label LogonIDLabel;
        private System.Windows.Forms.Button LogonButton;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.TextBox LogonID;
        private System.Windows.Forms.TextBox Password;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label logonStatusLabel;
    }

    class LogonFormView : FormView, ITreeHierarchy
    {
        protected LogonControl logonControl;

        public LogonFormView()
        {
        }

        protected override void OnInitialize(AsyncStatus status)
        {
            // Assumes the hosted control is a LogonControl; the cast throws for any other control
            // type.
            logonControl = (LogonControl)Control;
        }

        protected override void OnShow()
        {
            // This runs on each show, so focus lands in the password box whenever an ID is already
            // filled in.
            logonControl.setFocus();
        }
    }
}
