namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using ElteLix.Administrator.Contexts;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Administrator.ContextViews.JobCostMethods;

    /// <summary>
    /// Wizard page for entering the details of the device to configure.
    /// </summary>
    public class DeviceDetails : WizardPage
    {
        /// <summary>
        /// Container for all components used within the page.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Device name label.
        /// </summary>
        private Label deviceName;

        /// <summary>
        /// Device name text box.
        /// </summary>
        private TextBox textBoxDeviceName;

        /// <summary>
        /// Network address text box.
        /// </summary>
        private TextBox textBoxNetworkAddress;

        /// <summary>
        /// Network address label.
        /// </summary>
        private Label networkAddress;

        /// <summary>
        /// Device function label.
        /// </summary>
        private Label deviceFunction;

        /// <summary>
        /// Print function check box.
        /// </summary>
        private CheckBox checkBoxPrint;

        /// <summary>
        /// Copy function check box.
        /// </summary>
        private CheckBox checkBoxCopy;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDetails"/> class.
        /// </summary>
        public DeviceDetails()
        {
            this.InitializeComponent();

            this.checkBoxPrint.CheckedChanged += new EventHandler(this.checkBoxPrint_CheckedChanged);
            this.checkBoxCopy.CheckedChanged += new EventHandler(this.checkBoxCopy_CheckedChanged);
            this.textBoxDeviceName.TextChanged += new EventHandler(this.textBoxDeviceName_TextChanged);
            this.textBoxNetworkAddress.TextChanged += new EventHandler(this.textBoxNetworkAddress_TextChanged);

            this.Title = "Device Details";
            this.checkBoxPrint.Text = StringResources.Is("Print");
            this.checkBoxCopy.Text = StringResources.Is("Copy");

            this.ValidateName();
        }

        /// <summary>
        /// Validates the network address entered.
        /// </summary>
        /// <returns>An error message, or an empty string if the address is valid.</returns>
        private string ValidateNetworkAddress()
        {
            string address = this.textBoxNetworkAddress.Text.Trim();

            if (address.Length == 0)
            {
                return StringResources.Is("A network address is required.");
            }

            if (Uri.CheckHostName(address) == UriHostNameType.Unknown)
            {
                return StringResources.Is("The network address is not valid.");
            }

            return string.Empty;
        }

        /// <summary>
        /// Handles the TextChanged event of the network address text box.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void textBoxNetworkAddress_TextChanged(object sender, EventArgs e)
        {
            this.ValidateSettings(this.textBoxNetworkAddress);
        }

        /// <summary>
        /// Handles the TextChanged event of the device name text box.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void textBoxDeviceName_TextChanged(object sender, EventArgs e)
        {
            this.ValidateName();
        }

        /// <summary>
        /// Validates the device name entered.
        /// </summary>
        private void ValidateName()
        {
            this.ValidateSettings(this.textBoxDeviceName);
        }

        /// <summary>
        /// Handles the CheckedChanged event of the print check box.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void checkBoxPrint_CheckedChanged(object sender, EventArgs e)
        {
            this.ValidateSettings(this.checkBoxPrint);
        }

        /// <summary>
        /// Determines whether a copier can be created.
        /// </summary>
        /// <returns><c>true</c> if job cost methods are available for copying; otherwise <c>false</c>.</returns>
        private bool CanCreateCopier()
        {
            BindingList<JobCostMethod> jobCostMethods = BindingListCache.Cache.Populate<JobCostMethod>(false);

            return jobCostMethods != null && jobCostMethods.Count > 0;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the copy check box.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void checkBoxCopy_CheckedChanged(object sender, EventArgs e)
        {
            this.ValidateSettings(this.checkBoxCopy);
        }

        /// <summary>
        /// Validates the setting held by the given control and marks it when it is not valid.
        /// </summary>
        /// <param name="control">The control to validate.</param>
        private void ValidateSettings(Control control)
        {
            bool valid;

            if (control == this.textBoxDeviceName)
            {
                valid = !string.IsNullOrWhiteSpace(this.textBoxDeviceName.Text);
            }
            else if (control == this.textBoxNetworkAddress)
            {
                valid = string.IsNullOrEmpty(this.ValidateNetworkAddress());
            }
            else if (control == this.checkBoxCopy && this.checkBoxCopy.Checked)
            {
                valid = this.CanCreateCopier();
            }
            else
            {
                valid = this.checkBoxPrint.Checked || this.checkBoxCopy.Checked;
            }

            Color normalColor = control is TextBox ? SystemColors.WindowText : SystemColors.ControlText;
            control.ForeColor = valid ? normalColor : Color.Red;
        }

        /// <summary>
        /// Determines whether the page holds valid settings.
        /// </summary>
        /// <param name="wizardDataObject">The wizard data object.</param>
        /// <returns><c>true</c> if the settings are valid; otherwise <c>false</c>.</returns>
        public override bool IsValid(WizardDataObject wizardDataObject)
        {
            DataObjectDCA dataObjectDCA = wizardDataObject as DataObjectDCA;

            if (dataObjectDCA == null)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(dataObjectDCA.DeviceName))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(this.ValidateNetworkAddress()))
            {
                return false;
            }

            if (!dataObjectDCA.PrintChecked && !dataObjectDCA.CopyChecked)
            {
                return false;
            }

            return !dataObjectDCA.CopyChecked || this.CanCreateCopier();
        }

        /// <summary>
        /// Binds the page controls to the wizard data object.
        /// </summary>
        /// <param name="wizardDataObject">The wizard data object.</param>
        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            DataObjectDCA dataObjectDCA = wizardDataObject as DataObjectDCA;

            if (dataObjectDCA == null)
            {
                return;
            }

            this.textBoxDeviceName.DataBindings.Clear();
            this.textBoxDeviceName.DataBindings.Add("Text", dataObjectDCA, "DeviceName", false, DataSourceUpdateMode.OnPropertyChanged);

            this.textBoxNetworkAddress.DataBindings.Clear();
            this.textBoxNetworkAddress.DataBindings.Add("Text", dataObjectDCA, "NetworkAddress", false, DataSourceUpdateMode.OnPropertyChanged);

            this.checkBoxPrint.DataBindings.Clear();
            this.checkBoxPrint.DataBindings.Add("Checked", dataObjectDCA, "PrintChecked", false, DataSourceUpdateMode.OnPropertyChanged);

            this.checkBoxCopy.DataBindings.Clear();
            this.checkBoxCopy.DataBindings.Add("Checked", dataObjectDCA, "CopyChecked", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Handles the Validated event of the device name text box and fills in the address of a known device.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void textBoxDeviceName_Validated(object sender, EventArgs e)
        {
            if (this.textBoxNetworkAddress.Text.Trim().Length > 0)
            {
                return;
            }

            ControlledDevice existingDevice = BindingListCache.Cache.Populate<ControlledDevice>(false)
                .FirstOrDefault(d => string.Equals(d.Name, this.textBoxDeviceName.Text.Trim(), StringComparison.OrdinalIgnoreCase));

            if (existingDevice != null && existingDevice.NetworkAddress != null)
            {
                this.textBoxNetworkAddress.Text = existingDevice.NetworkAddress.ToString();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources as well as unmanaged ones.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.deviceName = new System.Windows.Forms.Label();
            this.textBoxDeviceName = new System.Windows.Forms.TextBox();
            this.networkAddress = new System.Windows.Forms.Label();
            this.textBoxNetworkAddress = new System.Windows.Forms.TextBox();
            this.deviceFunction = new System.Windows.Forms.Label();
            this.checkBoxPrint = new System.Windows.Forms.CheckBox();
            this.checkBoxCopy = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // deviceName
            // 
            this.deviceName.Location = new System.Drawing.Point(16, 20);
            this.deviceName.Name = "deviceName";
            this.deviceName.Size = new System.Drawing.Size(120, 20);
            this.deviceName.TabIndex = 0;
            this.deviceName.Text = "Device name:";
            this.deviceName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxDeviceName
            // 
            this.textBoxDeviceName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDeviceName.Location = new System.Drawing.Point(140, 20);
            this.textBoxDeviceName.Name = "textBoxDeviceName";
            this.textBoxDeviceName.Size = new System.Drawing.Size(300, 20);
            this.textBoxDeviceName.TabIndex = 1;
            this.textBoxDeviceName.Validated += new System.EventHandler(this.textBoxDeviceName_Validated);
            // 
            // networkAddress
            // 
            this.networkAddress.Location = new System.Drawing.Point(16, 52);
            this.networkAddress.Name = "networkAddress";
            this.networkAddress.Size = new System.Drawing.Size(120, 20);
            this.networkAddress.TabIndex = 2;
            this.networkAddress.Text = "Network address:";
            this.networkAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxNetworkAddress
            // 
            this.textBoxNetworkAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxNetworkAddress.Location = new System.Drawing.Point(140, 52);
            this.textBoxNetworkAddress.Name = "textBoxNetworkAddress";
            this.textBoxNetworkAddress.Size = new System.Drawing.Size(300, 20);
            this.textBoxNetworkAddress.TabIndex = 3;
            // 
            // deviceFunction
            // 
            this.deviceFunction.Location = new System.Drawing.Point(16, 84);
            this.deviceFunction.Name = "deviceFunction";
            this.deviceFunction.Size = new System.Drawing.Size(120, 20);
            this.deviceFunction.TabIndex = 4;
            this.deviceFunction.Text = "Device function:";
            this.deviceFunction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxPrint
            // 
            this.checkBoxPrint.Location = new System.Drawing.Point(140, 84);
            this.checkBoxPrint.Name = "checkBoxPrint";
            this.checkBoxPrint.Size = new System.Drawing.Size(100, 20);
            this.checkBoxPrint.TabIndex = 5;
            this.checkBoxPrint.Text = "Print";
            this.checkBoxPrint.UseVisualStyleBackColor = true;
            // 
            // checkBoxCopy
            // 
            this.checkBoxCopy.Location = new System.Drawing.Point(250, 84);
            this.checkBoxCopy.Name = "checkBoxCopy";
            this.checkBoxCopy.Size = new System.Drawing.Size(100, 20);
            this.checkBoxCopy.TabIndex = 6;
            this.checkBoxCopy.Text = "Copy";
            this.checkBoxCopy.UseVisualStyleBackColor = true;
            // 
            // DeviceDetails
            // 
            this.Controls.Add(this.checkBoxCopy);
            this.Controls.Add(this.checkBoxPrint);
            this.Controls.Add(this.deviceFunction);
            this.Controls.Add(this.textBoxNetworkAddress);
            this.Controls.Add(this.networkAddress);
            this.Controls.Add(this.textBoxDeviceName);
            this.Controls.Add(this.deviceName);
            this.Name = "DeviceDetails";
            this.Size = new System.Drawing.Size(460, 130);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Designer generated code
    }
}
