using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Security.Permissions;

using ElteLix.Administrator.Controls.Wizard;

namespace ElteLix.Administrator.ContextViews.Banks
{
    [ToolboxItem(false)]
    public partial class GuestCardTypeEditorControl : ElteLix.Administrator.ContextViews.UITypeEditors.BaseEditorControl
    {
        public GuestCardTypeEditorControl()
            : this(null)
        {
        }

        public GuestCardTypeEditorControl(IWindowsFormsEditorService editorService) : base(editorService)
        {
            InitializeComponent();
            wizardWorkflowPanel1.Text = Language.R8989_WizardText;
            guestCardTypeBaseEditor1.GuestCardTypeDefinitionSelected += new GuestCardTypeDefinitionSelectedHandler(GuestCardTypeDefinitionSelected);
            wizardWorkflowPanel1.Visible = false;
        }

        public void GuestCardTypeDefinitionSelected(GuestCardTypeDefinition guestCardTypeDefinition)
        {
            WizardController = CreateWizardController(guestCardTypeDefinition);


            WizardController.WizardPagePicker.InitialiseWizardWorkFlow();

            wizardWorkflowPanel1.Initialize(WizardController);
            wizardWorkflowPanel1.Visible = true;
        }



        protected WizardController CreateWizardController(GuestCardTypeDefinition guestCardTypeDefinition)
        {
            GuestCardTypeDefinitionValidator guestCardTypeDefinitionValidator = new GuestCardTypeDefinitionValidator();
            WizardController wizardController = new WizardController(guestCardTypeDefinition, guestCardTypeDefinitionValidator);
            wizardController.AddWizardPage("Banks.GuestCardType.SampleCardId", SampleCardId_WizardPage);
            wizardController.AddWizardPage("Banks.GuestCardType.Layout", Layout_WizardPage);
            wizardController.AddWizardPage("Banks.GuestCardType.AcceptCardsMatching", AcceptCardsMatching_WizardPage);
            wizardController.AddWizardPage("Banks.GuestCardType.ResultCardId", ResultCardId_WizardPage);
            wizardController.FinishButton.Text = Language.R8482_WizardText;
            return wizardController;
        }

        /// <summary>
        /// The wizard controller that distributes commands to the individual wizard pages
        /// that comprise the UI of the screen.
        /// </summary>
        public WizardController WizardController
        {
            get
            {
                return wizardWorkflowPanel1.WizardController;
            }
            set
            {
                wizardWorkflowPanel1.WizardController = value;
            }
        }

        /// <summary>
        /// The collection of guest card types being edited
        /// </summary>
        public BindingList<GuestCardTypeDefinition> GuestCardTypes
        {
            get 
            {
                return guestCardTypeBaseEditor1.GuestCardTypes;
            }
            set
            {
                if (guestCardTypeBaseEditor1.GuestCardTypes != null)
                {
                    guestCardTypeBaseEditor1.GuestCardTypes.ListChanged -= GuestCardTypes_ListChanged;
                }
                BindingList<GuestCardTypeDefinition> modifiedGuestCardTypeDefinitions = new BindingList<GuestCardTypeDefinition>();
                //Copy over all the contents of the original guest card type definitions.
                if (value != null)
                {
                    foreach (GuestCardTypeDefinition gct in value)
                    {
                        modifiedGuestCardTypeDefinitions.Add(new GuestCardTypeDefinition(gct));
                    }
                }

                guestCardTypeBaseEditor1.GuestCardTypes = modifiedGuestCardTypeDefinitions;
                modifiedGuestCardTypeDefinitions.ListChanged += new ListChangedEventHandler(GuestCardTypes_ListChanged);
            }
        }

        private void GuestCardTypes_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged
                || e.ListChangedType == ListChangedType.ItemAdded
                || e.ListChangedType == ListChangedType.ItemDeleted)
            {
                Modified = true;
            }
        }

        #region Page Flow Control
        /// <summary>
        /// Determine which page to go to after the first page of the wizard.
        /// </summary>
        /// <returns> The page to go to: null indicates go to the next page. </returns>
        private Type SampleCardId_WizardPage(WizardDataObject wizardDataObject)
        {
            return null;
        }

        /// <summary>
        /// Determine which page to go to after the second page of the wizard.
        /// </summary>
        /// <returns> The page to go to: null indicates go to the next page. </returns>
        private Type Layout_WizardPage(WizardDataObject wizardDataObject)
        {
            GuestCardTypeDefinition guestCardTypeDefinition = (GuestCardTypeDefinition)wizardDataObject;
            if (guestCardTypeDefinition.Layout == "S")
            {
                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Determine which page to go to after the third page of the wizard.
        /// </summary>
        /// <returns> The page to go to: null indicates go to the next page. </returns>
        private Type AcceptCardsMatching_WizardPage(WizardDataObject wizardDataObject)
        {
            return null;
        }

        /// <summary>
        /// Determine which page to go to after the fourth page of the wizard.
        /// </summary>
        /// <returns> The page to go to: null indicates go to the next page. </returns>
        private Type ResultCardId_WizardPage(WizardDataObject wizardDataObject)
        {
            return null;
        }
        #endregion
    }
}
