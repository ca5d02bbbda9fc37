using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

using ElteLix.Administrator.Controls;


namespace ElteLix.Administrator.Controls.Wizard
{
    using ComboBox = System.Windows.Forms.ComboBox;

    /// <summary>
    /// A page in a wizard.
    /// </summary>
	public partial class WizardPage : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WizardPage()
        {
            // Required by Designer.
            InitializeComponent();

            this.wizardPageTooltip.InitialDelay = Properties.Settings.Default.WizardPageTooltipInitialDelay;
            Bitmap _errorBitmap = new System.Drawing.Bitmap(Properties.Resources.Notification1, new Size(16, 16));
            IntPtr _iconHandle = _errorBitmap.GetHicon();
            this.errorProvider.Icon = Icon.FromHandle(_iconHandle);
        }


        /// <summary>
        /// Gets and sets the wizard controller (if any) that owns this page
        /// </summary>
        public WizardController WizardController
        {
            get
            {
                return _wizardController;
            }
            set
            {
                _wizardController = value;
            }
        }

        //===================================================================================================================================================================
        //                                                                  Control Databinding code
        //===================================================================================================================================================================
        
        /// <summary>
        /// Called to bind controls on the form to data object in the wizard
        /// </summary>
        /// <param name="wizardDataObject"></param>
        public virtual void DataBinding(WizardDataObject wizardDataObject)
        {
        }

        
        //===================================================================================================================================================================
        //                                                                  Page title and description code
        //===================================================================================================================================================================

        /// <summary>
        /// Gives the 'Title' shown on the wizard for this page (the page's text when none is set)
        /// </summary>
        public virtual string Title
        {
            get { return title ?? Text; }
            set { title = value; }
        }

        /// <summary>
        /// Gives the 'Description' shown on the wizard for this page
        /// </summary>
        /// <returns></returns>
        public virtual string Description()
        {
            return "MISSING!!!";
        }


        //===================================================================================================================================================================
        //                                                                  INITAL CONTROL TEXT AND TOOLTIP       
        //===================================================================================================================================================================

        /// <summary>
        /// Sets the text of a control from the string resource named rootStringResource + ".text." + controlName.
        /// If the lookup fails the control is left unchanged.
        /// </summary> 
        /// <param name="control">The control to update</param>
        /// <param name="rootStringResource">The root string resource that Tooltip and Text collections will be based on. </param>
        /// <param name="controlName"></param>
        public void UpdateControlTextTooltip(System.Windows.Forms.Control control,string rootStringResource,string controlName)
        {
            try
            {
                control.Text = Language.ResourceManager.GetString(rootStringResource + ".text." + controlName);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Sets the tooltip of a control from the string resource named rootStringResource + ".tooltip." + the control's name.
        /// If the lookup fails the control is left unchanged.
        /// </summary> 
        /// <param name="control">The control to update</param>
        /// <param name="rootStringResource">The root string resource that Tooltip and Text collections will be based on. </param>
        public void UpdateControlTextTooltip(System.Windows.Forms.Control control, string rootStringResource)
        {
            try
            {
                wizardPageTooltip.SetToolTip(control, Language.ResourceManager.GetString(rootStringResource + ".tooltip." + control.Name));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Iterates over a control collection, including child controls, and updates the text of each control
        /// from the string resources based on rootStringResource.
        /// </summary> 
        /// <param name="controlCollection"></param>
        private void UpdateControlTextTooltip(System.Windows.Forms.Control.ControlCollection controlCollection, string rootStringResource)
        {
            try
            {
                foreach (System.Windows.Forms.Control control in controlCollection)
                {
                    UpdateControlTextTooltip(control, rootStringResource, control.Name);
                    if (control.HasChildren == true)
                    {
                        UpdateControlTextTooltip(control.Controls, rootStringResource);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Iterates over the controls on the page and updates their text from the string resources based on RootStringResource.
        /// Controls without a corresponding entry are left unaffected.
        /// </summary>
        public void UpdateControlTextTooltip() 
        {try {this.UpdateControlTextTooltip(Controls,this.RootStringResource);}catch{}  
        }
        /// <summary>
        /// Gets the RootStringResource string resource that Tooltip and Text collections will be based on. 
        /// </summary>
        public string RootStringResource
        {
            get
            {
                return rootStringResource;
            }
            set
            {
                rootStringResource = value;
            }
        }

        /// <summary>
        /// Determines if this page is in a valid state.
        /// Populate error and error icon in this method if applicable.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsValid(WizardDataObject wizardDataObject)
        {
            return true;
        }


        /// <summary>
        /// If it is applicable when put under keyboard control, set control focus to next item in the page to 
        /// be clicked on. Usually this involves setting the focus to a TextBox or a ComboBox allowing the user
        /// to simply select and type what they want and go to the next page.
        /// </summary>
        /// <returns> True if focus was set, else false - in which case the next page Next() control will be
        /// setup to get the focus instead.
        /// </returns>
        public virtual bool SetFocusWhenBecomingNext()
        {
            return false;
        }



        //===================================================================================================================================================================
        //                                                                  THIS IS FOR DEFAULT BINDING - I.E WHERE DATA OBJECT CONTROL CAN HAVE MULTIPLE VALUES
        //===================================================================================================================================================================
        /// <summary>
        /// This is a mechanism for binding to class members where the cast is unchanged. 
        /// </summary>
        /// <param name="control"></param>
        /// <param name="bindingPropertyName"></param>
        private void DataBindingWriteValue(System.Windows.Forms.Control control,string bindingPropertyName)
        {
        }

        protected void combobox_SelectedValueChanged(object sender, EventArgs e)
        {
            Debug.Session(888, "combobox_SelectedValueChanged", "Received combobox_SelectedValueChanged " + ((ComboBox)sender).Text + " " + Convert.ToString(((ComboBox)sender).SelectedValue), DebugLevel.Medium);
            System.Text.StringBuilder tmp = new System.Text.StringBuilder();
            tmp.AppendLine("SelectedValueChanged");
            tmp.AppendLine(sender.GetType().ToString());
            tmp.AppendLine(((ComboBox)sender).Name);
            tmp.AppendLine(Convert.ToString(((ComboBox)sender).SelectedValue));
            tmp.AppendLine(new System.Diagnostics.StackTrace().ToString());
            AdministratorBase.Logger.Log((AdministratorBase.LogData)tmp, ElteLix.Framework.Logging.Category.Information, 0);
		}

        protected void combobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Debug.Session(888, "combobox_SelectedIndexChange", "Received combobox_SelectedIndexChange " + ((ComboBox)sender).Text + " " + ((ComboBox)sender).SelectedIndex.ToString(), DebugLevel.Medium);
            System.Text.StringBuilder tmp = new System.Text.StringBuilder();
            tmp.AppendLine("SelectedIndexChanged");
            tmp.AppendLine(sender.GetType().ToString());
            tmp.AppendLine(((ComboBox)sender).Name);
            tmp.AppendLine(((ComboBox)sender).SelectedIndex.ToString());
            tmp.AppendLine(new System.Diagnostics.StackTrace().ToString());
            AdministratorBase.Logger.Log((AdministratorBase.LogData)tmp, ElteLix.Framework.Logging.Category.Information, 0);
        }

        private void WizardPage_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
        }
    }
}
