using System.Windows.Forms;
using ElteLix.Administrator.Controls.Wizard;
using ElteLix.Administrator.Controls;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.Banks
{
    #region ContextView
    public partial class Layout : WizardPage
    {
        #region Methods
        /// <summary>
        /// Constructor
        /// </summary>
		public Layout()
			: base()
		{
			InitializeComponent();
            RootStringResource = Language.R8989_WizardText;
            UpdateControlTextTooltip();
		}
        #endregion

        #region Programmatic Databinding

        /// <summary>
        /// Called to bind controls on the form to data object in the wizard
        /// </summary>
        /// <param name="wizardDataObject"></param>
        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            GuestCardTypeDefinition guestCardTypeDefinition = (GuestCardTypeDefinition)wizardDataObject;
            this.layoutTextBox.Text = (guestCardTypeDefinition.Layout == "" ? "" : guestCardTypeDefinition.Layout);
            Validate(guestCardTypeDefinition);
            wizardDataObject.PropertyChanged += new PropertyChangedEventHandler(wizardDataObject_PropertyChanged);
        }
        void wizardDataObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Layout")
            {
                Validate((GuestCardTypeDefinition)sender);
            }
        }
        #endregion
        /// <summary>
        /// Validates the layout and shows or clears the error on the page.
        /// </summary>
        private void Validate(GuestCardTypeDefinition guestCardTypeDefinition)
        {
            GuestCardTypeDefinitionValidator validator = new GuestCardTypeDefinitionValidator();
            Error validationError;
            validationError = validator.ValidateIndividualProperty(guestCardTypeDefinition, "Layout");
            if (validationError != null && (errorProvider.GetError(this.layoutTextBox) == null || errorProvider.GetError(this.layoutTextBox) == ""))
            {
                this.errorProvider.SetErrorWithCount(layoutTextBox, validationError.ToString());
            }
            else
            {
                //If no error, but one was there before then remove it.
                if (this.errorProvider.GetError(this.layoutTextBox) != null && this.errorProvider.GetError(this.layoutTextBox) != "")
                {
                    this.errorProvider.SetError(this.layoutTextBox, "");
                }
            }
        }
    }
    #endregion
}
