using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ServiceProcess;
using ElteLix.Administrator.Controls;


namespace ElteLix.Administrator.PrintMigrationAssistant
{
    public class AssistantPopupControl : UserControl
    {
        #region Delegates

        public delegate void DialogResultHandler(object sender, EventArgs e);

        #endregion


        #region Public Events

        public event DialogResultHandler OnDialogResult
        {
            add { onDialogResult += value; }
            remove { onDialogResult -= value; }
        }

        #endregion


        #region Private Fields

        private DialogResultHandler onDialogResult;
        private IContainer components;
        protected Panel contentsPanel;
        protected Button okButton;
        protected Button cancelButton;
        private DialogResult dialogResult;
        private PropertySheetConfigurationInfo propertySheetConfigurationInfo;
        private ErrorProviderFixed errorProvider;

        #endregion


        #region Public Properties

        public DialogResult DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; }
        }

        public PropertySheetConfigurationInfo PropertySheetConfigurationInfo
        {
            get { return propertySheetConfigurationInfo; }
            private set { propertySheetConfigurationInfo = value; }
        }
        #endregion


        #region Public Methods

        public void SetPropertySheetConfigurationInfo(PropertySheetConfigurationState state, string text)
        {
            PropertySheetConfigurationInfo.State = state;
            PropertySheetConfigurationInfo.Text = text;
        }

        #endregion


        #region Public Properties

        public bool HasError
        {
            get
            {
                // assume this means the settings are unusable

                SetPropertySheetConfigurationInfo(PropertySheetConfigurationState.Error, "");

                // return that their is an error

                return true;
            }
        }

        public bool HasWarning
        {
            get
            {
                // assume this means the settings are not sufficient but can be used
                SetPropertySheetConfigurationInfo(PropertySheetConfigurationState.Error, "");

                // return that their is an error
                return true;
            }
        }
        /// <summary>The answers the popup reads and sets.</summary>
        public virtual ConfigurationAssistant.ConfigurationAssistantDataObject DataObject
        {
            get { return configurationAssistantDataObject; }
            set { configurationAssistantDataObject = value; }
        }

        protected ConfigurationAssistant.ConfigurationAssistantDataObject ConfigurationAssistantDataObject
        {
            get { return configurationAssistantDataObject; }
        }

        protected ConfigurationAssistant.ConfigurationAssistantDataObject configurationAssistantDataObject = new ConfigurationAssistant.ConfigurationAssistantDataObject();

        /// <summary>The popup's own values by name (its designer seeds them).</summary>
        public Dictionary<string, object> Resources { get; } = new Dictionary<string, object>();

        /// <summary>Raised when the popup's answers change.</summary>
        public new event EventHandler Update;

        /// <summary>The popup's answers changed: OK is offered when they are acceptable.</summary>
        protected void AssistantPopupControl_Update(object sender, EventArgs e)
        {
            okButton.Enabled = IsAcceptable;
            if (Update != null && sender != this)
                Update(this, EventArgs.Empty);
        }

        public ErrorProviderFixed ErrorProvider
        {
            get { return errorProvider; }
            set { errorProvider = value; }
        }

        #endregion


        #region Constructors

        public AssistantPopupControl()
        {
            InitializeComponent();
            okButton.BackColor = cancelButton.BackColor = ExtraColors.ControlBackground;
            PropertySheetConfigurationInfo = new PropertySheetConfigurationInfo();
        }

        #endregion


        /// <summary>The page's own controls (added after the base's) stand in front of the contents panel.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            contentsPanel.SendToBack();
        }

        #region Protected Methods

        protected void SetError(ErrorProvider errorProvider, Control control, string value)
        {
            errorProvider.SetError(control, value);

            if (string.IsNullOrEmpty(value))
            {
                SetPropertySheetConfigurationInfo(PropertySheetConfigurationState.Ready, "");
            }
            else
            {
                SetPropertySheetConfigurationInfo(PropertySheetConfigurationState.Error, "");
            }
        }


        /// <summary>
        /// Bind to the configuration assistant data object
        /// </summary>
        public void BindToConfigurationAssistantData(ConfigurationAssistant.ConfigurationAssistantDataObject configurationAssistantDataObject)
        {
            // When any of the properties in any of the pages change the Assistant looks at the whole object and decides if it can configure

            configurationAssistantDataObject.PropertyChanged += new PropertyChangedEventHandler(configurationAssistantDataObject_PropertyChanged);
        }


        protected virtual void configurationAssistantDataObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }


        #endregion


        #region Public Methods


        public void SetDialogResult(DialogResult dialogResult)
        {
            DialogResult = dialogResult;
        }

        public virtual bool IsAcceptable
        {
            get
            {
                // default is that there are no invalid entries
                return true;
            }
        }

        public void EnableOkButton(object sender, EventArgs e)
        {
            if (IsAcceptable)
            {
                okButton.Enabled = true;
                
                DialogResult = DialogResult.OK;
            }
        }

        #endregion

        #region Protected/Private Methods

        private void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            if (onDialogResult != null)
                onDialogResult(this, e);

        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            if (onDialogResult != null)
                onDialogResult(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.contentsPanel = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // contentsPanel
            // 
            this.contentsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contentsPanel.Location = new System.Drawing.Point(0, 0);
            this.contentsPanel.Name = "contentsPanel";
            this.contentsPanel.Size = new System.Drawing.Size(470, 352);
            this.contentsPanel.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(296, 360);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 26);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(384, 360);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(74, 26);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // AssistantPopupControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.contentsPanel);
            this.Name = "AssistantPopupControl";
            this.Size = new System.Drawing.Size(470, 400);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

    }
}
