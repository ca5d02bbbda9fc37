using System;
using ComboBox = System.Windows.Forms.ComboBox;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.Controls.Wizard;
using ElteLix.Administrator.Controls;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.Banks
{
    #region ContextView
    public partial class AcceptCardsMatching : WizardPage
    {
        #region Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public AcceptCardsMatching()
            : base()
        {
            InitializeComponent();
            RootStringResource = Language.R8002_WizardText;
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
            this.matchingExpressionTextBox.Text = (guestCardTypeDefinition.MatchingExpression == "" ? "" : guestCardTypeDefinition.MatchingExpression);
            Validate(guestCardTypeDefinition);
            wizardDataObject.PropertyChanged += new PropertyChangedEventHandler(wizardDataObject_PropertyChanged);
        }
        void wizardDataObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MatchingExpression")
            {
                Validate((GuestCardTypeDefinition)sender);
            }
        }
        #endregion
        /// <summary>
        /// Validates the matching expression and shows or clears the error on the page.
        /// </summary>
        private void Validate(GuestCardTypeDefinition guestCardTypeDefinition)
        {
            GuestCardTypeDefinitionValidator validator = new GuestCardTypeDefinitionValidator();
            Error validationError;
            validationError = validator.ValidateIndividualProperty(guestCardTypeDefinition, "MatchingExpression");
            if (validationError != null && (errorProvider.GetError(this.matchingExpressionTextBox) == null || errorProvider.GetError(this.matchingExpressionTextBox) == ""))
            {
                this.errorProvider.SetErrorWithCount(matchingExpressionTextBox, validationError.ToString());
            }
            else
            {
                //If no error, but one was there before then remove it.
                if (this.errorProvider.GetError(this.matchingExpressionTextBox) != null && this.errorProvider.GetError(this.matchingExpressionTextBox) != "")
                {
                    this.errorProvider.SetError(this.matchingExpressionTextBox, "");
                }
            }
        }
    }


    public partial class GuestCardTypeBaseEditor : System.Windows.Forms.UserControl
    {
        private GuestCardTypeDefinitionSelectedHandler guestCardTypeDefinitionSelected;

        public event GuestCardTypeDefinitionSelectedHandler GuestCardTypeDefinitionSelected 
        {
            add { guestCardTypeDefinitionSelected += value; }
            remove { guestCardTypeDefinitionSelected -= value; }
        }

        public GuestCardTypeBaseEditor()
        {
            InitializeComponent();

            guestCardTypeDescription.GuestCardTypeDefinitionSelected += new GuestCardTypeDefinitionSelectedHandler(
                delegate(GuestCardTypeDefinition guestCardTypeDefinition)
                { guestCardTypeSelection.GuestCardTypeDefinitionSelecionChanged(guestCardTypeDefinition); });
            guestCardTypeSelection.GuestCardTypeDefinitionSelected += new GuestCardTypeDefinitionSelectedHandler(
                delegate( GuestCardTypeDefinition guestCardTypeDefinition)
                { guestCardTypeDescription.GuestCardTypeDefinitionSelectionChanged(guestCardTypeDefinition);});
        }

        #region Event Handlers

        private void addAdditionalCards_Click(object sender, EventArgs e)
        {
            GuestCardTypeActionsControl.addAdditionalCards(sender, e);
        }

        private void deleteCardType_Click(object sender, EventArgs e)
        {
            GuestCardTypeActionsControl.deleteCardType(sender, e);
        }

        private void UpdateControlSurface()
        {
            if (GuestCardTypes != null && GuestCardTypes.Count > 1)
            {
                this.GuestCardTypeActionsControl = this.guestCardTypeSelection;
                this.deleteCardType.Enabled = true;
                this.guestCardTypeSelection.Visible = true;
                this.guestCardTypeSelection.GuestCardTypeDefinitionSelecionChanged(this.GuestCardTypes[0]);
            }
            else if (GuestCardTypes != null && GuestCardTypes.Count == 1 && GuestCardTypes[0].IsComplete == true)
            {
                this.deleteCardType.Enabled = true;
                this.GuestCardTypeActionsControl = this.guestCardTypeDescription;
                this.guestCardTypeSelection.Visible = false;
                this.guestCardTypeDescription.GuestCardTypeDefinitionSelectionChanged(this.GuestCardTypes[0]);
            }
            else
            {
                this.deleteCardType.Enabled = false;
                this.GuestCardTypeActionsControl = this.guestCardTypeDescription;
                this.guestCardTypeSelection.Visible = false;
                this.guestCardTypeDescription.GuestCardTypeDefinitionSelectionChanged(new GuestCardTypeDefinition());
            }
        }
        #endregion

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BindingList<GuestCardTypeDefinition> GuestCardTypes
        {
            get
            {
                return guestCardTypeDescription.GuestCardTypes;
            }
            set
            {
                guestCardTypeSelection.GuestCardTypes = value;
                guestCardTypeDescription.GuestCardTypes = value;
                UpdateControlSurface();
            }
        }

        private GuestCardTypeActions GuestCardTypeActionsControl { get; set; }
        
        #endregion
    }

    public partial class GuestCardTypeDescription : System.Windows.Forms.UserControl, GuestCardTypeActions
    {
        /// <summary>
        /// The guest card type that is selected from the combo box
        /// </summary>
        protected GuestCardTypeDefinition GuestCardTypeDefinition
        {
            get
            {
                return guestCardTypeDefinition;
            }
            set
            {
                guestCardTypeDefinition = value;
                if (guestCardTypeDefinition != null)
                {
                    guestCardTypeDefinition.PropertyChanged += new PropertyChangedEventHandler(guestCardTypeDefinition_PropertyChanged);
                    guestCardDescriptionLabel.Text = guestCardTypeDefinition.ToString();
                }
            }
        }

        private GuestCardTypeDefinitionSelectedHandler guestCardTypeSelected;
        private GuestCardTypeDefinition guestCardTypeDefinition;

        public event GuestCardTypeDefinitionSelectedHandler GuestCardTypeDefinitionSelected 
        {
            add { guestCardTypeSelected += value; }
            remove { guestCardTypeSelected -= value; }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public GuestCardTypeDescription()
        {
            InitializeComponent();
        }

        #region Event Handlers
        public void addAdditionalCards(object sender, EventArgs e)
        {
        }

        public void deleteCardType(object sender, EventArgs e)
        {
        }

        #endregion

        public void GuestCardTypeDefinitionSelectionChanged(GuestCardTypeDefinition guestCardTypeDefinition)
        {
            GuestCardTypeDefinition = guestCardTypeDefinition;
        }

        void guestCardTypeDefinition_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (guestCardTypeDefinition != null)
            {
                guestCardDescriptionLabel.Text = guestCardTypeDefinition.ToString();
            }
        }

        private BindingList<GuestCardTypeDefinition> guestCardTypes;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BindingList<GuestCardTypeDefinition> GuestCardTypes
        {
            get
            {
                return guestCardTypes;
            }
            set
            {
                guestCardTypes = value;
            }
        }
    }

    public partial class GuestCardTypeSelection : System.Windows.Forms.UserControl, GuestCardTypeActions
    {
        private GuestCardTypeDefinitionSelectedHandler guestCardTypeSelected;

        public event GuestCardTypeDefinitionSelectedHandler GuestCardTypeDefinitionSelected 
        {
            add { guestCardTypeSelected += value; }
            remove { guestCardTypeSelected -= value; }
        }

        public GuestCardTypeSelection()
        {
            InitializeComponent();
        }

        private void guestCardTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;

            if (guestCardTypeSelected != null)
            {
                guestCardTypeSelected((GuestCardTypeDefinition)comboBox.SelectedItem);
            }
        }

        #region Event Handlers
        public void addAdditionalCards(object sender, EventArgs e)
        {
            
            guestCardTypeComboBox.SelectedItem = GuestCardTypes[GuestCardTypes.Count-1];
        }

        public void deleteCardType(object sender, EventArgs e)
        {
            if (guestCardTypes.Count == 1)
            {
                guestCardTypeComboBox.SelectedItem = this.GuestCardTypes[0];
            }
            else if (guestCardTypes.Count > 1)
            {
                guestCardTypeComboBox.SelectedItem = guestCardTypes[guestCardTypes.Count - 2];
            }
        }
        #endregion
        
        private BindingList<GuestCardTypeDefinition> guestCardTypes;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BindingList<GuestCardTypeDefinition> GuestCardTypes
        {
            get
            {
                return guestCardTypes;
            }
            set
            {
                guestCardTypes = value;
                guestCardTypeComboBox.Items.Clear();
                if (this.GuestCardTypes != null)
                {
                    foreach (GuestCardTypeDefinition gct in this.GuestCardTypes)
                    {
                        guestCardTypeComboBox.Items.Add(gct);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the control from the parent control when a combo box is changed.
        /// </summary>
        /// <param name="guestCardTypeDefinition"></param>
        public void GuestCardTypeDefinitionSelecionChanged(GuestCardTypeDefinition guestCardTypeDefinition)
        {
            this.guestCardTypeComboBox.SelectedItem = guestCardTypeDefinition;
        }

        /// <summary>
        /// The event handler for drawing the combo box field
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void guestCardTypeComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index > -1)
            {
                GuestCardTypeDefinition gct = (GuestCardTypeDefinition)guestCardTypeComboBox.Items[e.Index];
                int x,y,in2;

                Object o;
                o = gct.SampleCardId;
                if (o == null)
                {
                    o = Language.R8795_WizardText;
                }
                else
                {
                    if ((string)o == "")
                    {
                        o = Language.R8795_WizardText;
                    }
                }

                x = 2;
                in2 = x + 24;
                y = e.Bounds.Top + 2;

                e.Graphics.DrawString("" + (e.Index + 1) + ".  " + (string)o, e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + in2, y);
                e.DrawFocusRectangle();
            }
        }
    }

    public partial class ResultCardId : WizardPage
    {
        #region Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public ResultCardId()
            : base()
        {
            InitializeComponent();
            RootStringResource = Language.R8710_WizardText;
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
            UpdateResultCardId(guestCardTypeDefinition);
            wizardDataObject.PropertyChanged += new PropertyChangedEventHandler(wizardDataObject_PropertyChanged);
        }
        void wizardDataObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateResultCardId((GuestCardTypeDefinition)sender);
        }
        #endregion

        /// <summary>
        /// Shows the card id that results from the guest card type definition.
        /// </summary>
        private void UpdateResultCardId(GuestCardTypeDefinition guestCardTypeDefinition)
        {
            this.resultCardIdTextBox.Text = guestCardTypeDefinition.SampleCardId;
        }
    }
    #endregion
}
