using System;
using System.Windows.Forms;
using System.ComponentModel;

using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Controls.Wizard;

namespace ElteLix.Administrator.ContextViews.Banks
{
    #region ContextView
    public partial class AcceptCardsMatching : WizardPage
    {
        #region swig generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private ElteLix.Administrator.Controls.TextBox matchingExpressionTextBox;
        private System.Windows.Forms.Label label1;


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
            this.label1 = new System.Windows.Forms.Label();
            this.matchingExpressionTextBox = new ElteLix.Administrator.Controls.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(323, 16);
            this.label1.TabIndex = 9;
            this.label1.Text = Language.R8002_WizardText;
            this.label1.UseMnemonic = false;
            // 
            // matchingExpressionTextBox
            // 
            this.matchingExpressionTextBox.Location = new System.Drawing.Point(15, 53);
            this.matchingExpressionTextBox.Multiline = true;
            this.matchingExpressionTextBox.Name = "matchingExpressionTextBox";
            this.matchingExpressionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.matchingExpressionTextBox.Size = new System.Drawing.Size(324, 33);
            this.matchingExpressionTextBox.TabIndex = 8;
            this.matchingExpressionTextBox.WordWrap = false;
            // 
            // AcceptCardsMatching
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.matchingExpressionTextBox);
            this.Name = "AcceptCardsMatching";
            this.Size = new System.Drawing.Size(375, 170);
           
            this.ResumeLayout(false);
		}

		#endregion
		#endregion

    }
    #endregion
    #region ContextView
    public partial class GuestCardTypeBaseEditor : System.Windows.Forms.UserControl
    {
        #region swig generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button deleteCardType;
        private System.Windows.Forms.Button addAdditionalCards;
        private System.Windows.Forms.Panel guestCardTypeEditorPanel;
        private GuestCardTypeSelection guestCardTypeSelection;
        private GuestCardTypeDescription guestCardTypeDescription;


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
            this.deleteCardType = new System.Windows.Forms.Button();
            this.addAdditionalCards = new System.Windows.Forms.Button();
            this.guestCardTypeEditorPanel = new System.Windows.Forms.Panel();
            this.guestCardTypeDescription = new ElteLix.Administrator.ContextViews.Banks.GuestCardTypeDescription();
            this.guestCardTypeSelection = new ElteLix.Administrator.ContextViews.Banks.GuestCardTypeSelection();
            this.guestCardTypeEditorPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // deleteCardType
            // 
            this.deleteCardType.Enabled = false;
            this.deleteCardType.Location = new System.Drawing.Point(139, 1);
            this.deleteCardType.Name = "deleteCardType";
            this.deleteCardType.Size = new System.Drawing.Size(87, 23);
            this.deleteCardType.TabIndex = 1;
            this.deleteCardType.Text = Language.R8394_WizardText;
            this.deleteCardType.Click += new System.EventHandler(this.deleteCardType_Click);
            // 
            // addAdditionalCards
            // 
            this.addAdditionalCards.Location = new System.Drawing.Point(0, 1);
            this.addAdditionalCards.Name = "addAdditionalCards";
            this.addAdditionalCards.Size = new System.Drawing.Size(133, 23);
            this.addAdditionalCards.TabIndex = 0;
            this.addAdditionalCards.Text = Language.R8378_WizardText;
            this.addAdditionalCards.Click += new System.EventHandler(this.addAdditionalCards_Click);
            // 
            // guestCardTypeEditorPanel
            // 
            this.guestCardTypeEditorPanel.Controls.Add(this.guestCardTypeDescription);
            this.guestCardTypeEditorPanel.Controls.Add(this.guestCardTypeSelection);
            this.guestCardTypeEditorPanel.Location = new System.Drawing.Point(0, 36);
            this.guestCardTypeEditorPanel.Name = "guestCardTypeEditorPanel";
            this.guestCardTypeEditorPanel.Size = new System.Drawing.Size(322, 201);
            this.guestCardTypeEditorPanel.TabIndex = 2;
            // 
            // guestCardTypeDescription
            // 
            this.guestCardTypeDescription.Location = new System.Drawing.Point(18, 66);
            this.guestCardTypeDescription.Name = "guestCardTypeDescription";
            this.guestCardTypeDescription.Size = new System.Drawing.Size(252, 57);
            this.guestCardTypeDescription.TabIndex = 0;
            // 
            // guestCardTypeSelection
            // 
            this.guestCardTypeSelection.Location = new System.Drawing.Point(18, 6);
            this.guestCardTypeSelection.Name = "guestCardTypeSelection";
            this.guestCardTypeSelection.Size = new System.Drawing.Size(252, 43);
            this.guestCardTypeSelection.TabIndex = 1;
            this.guestCardTypeSelection.Visible = false;
            // 
            // GuestCardTypeBaseEditor
            // 
            this.Controls.Add(this.guestCardTypeEditorPanel);
            this.Controls.Add(this.addAdditionalCards);
            this.Controls.Add(this.deleteCardType);
            this.Name = "GuestCardTypeBaseEditor";
            this.Size = new System.Drawing.Size(325, 237);
            this.guestCardTypeEditorPanel.ResumeLayout(false);
           
            this.ResumeLayout(false);
		}

		#endregion
		#endregion

    }
    #endregion
    #region ContextView
    public partial class GuestCardTypeDescription : System.Windows.Forms.UserControl
    {
        #region swig generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label guestCardDescriptionLabel;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
            this.guestCardDescriptionLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // guestCardDescriptionLabel
            // 
            this.guestCardDescriptionLabel.Location = new System.Drawing.Point(21, 17);
            this.guestCardDescriptionLabel.Name = "guestCardDescriptionLabel";
            this.guestCardDescriptionLabel.Size = new System.Drawing.Size(225, 34);
            this.guestCardDescriptionLabel.TabIndex = 7;
            this.guestCardDescriptionLabel.Text = Language.R8382_WizardText;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(15, 16);
            this.label1.TabIndex = 7;
            this.label1.Text = Language.R8523_WizardText;
            // 
            // GuestCardTypeDescription
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.guestCardDescriptionLabel);
            this.Name = "GuestCardTypeDescription";
            this.Size = new System.Drawing.Size(252, 57);
            this.ResumeLayout(false);
		}

		#endregion
		#endregion

    }
    #endregion
    #region ContextView
    public partial class GuestCardTypeSelection : System.Windows.Forms.UserControl
    {
        #region swig generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox guestCardTypeComboBox;
        private System.Windows.Forms.Label label1;


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
            this.label1 = new System.Windows.Forms.Label();
            this.guestCardTypeComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(230, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = Language.R8668_WizardText;
            this.label1.UseMnemonic = false;
            // 
            // guestCardTypeComboBox
            // 
            this.guestCardTypeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.guestCardTypeComboBox.FormattingEnabled = true;
            this.guestCardTypeComboBox.Location = new System.Drawing.Point(0, 20);
            this.guestCardTypeComboBox.Name = "guestCardTypeComboBox";
            this.guestCardTypeComboBox.Size = new System.Drawing.Size(238, 21);
            this.guestCardTypeComboBox.TabIndex = 2;
            this.guestCardTypeComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.guestCardTypeComboBox_DrawItem);
            this.guestCardTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.guestCardTypeComboBox_SelectedIndexChanged);
            // 
            // GuestCardTypeSelection
            // 
            this.Controls.Add(this.guestCardTypeComboBox);
            this.Controls.Add(this.label1);
            this.Name = "GuestCardTypeSelection";
            this.Size = new System.Drawing.Size(252, 43);
            this.ResumeLayout(false);
		}

		#endregion
		#endregion
    }
    #endregion
    #region ContextView
    public partial class ResultCardId : WizardPage
    {
        #region swig generated code
	
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private ElteLix.Administrator.Controls.TextBox resultCardIdTextBox;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
            this.label1 = new System.Windows.Forms.Label();
            this.resultCardIdTextBox = new ElteLix.Administrator.Controls.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(326, 16);
            this.label1.TabIndex = 11;
            this.label1.Text = Language.R8710_WizardText;
            this.label1.UseMnemonic = false;
            // 
            // resultCardIdTextBox
            // 
            this.resultCardIdTextBox.Location = new System.Drawing.Point(15, 38);
            this.resultCardIdTextBox.Name = "resultCardIdTextBox";
            this.resultCardIdTextBox.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.resultCardIdTextBox.Size = new System.Drawing.Size(324, 21);
            this.resultCardIdTextBox.TabIndex = 10;
            this.resultCardIdTextBox.Text = "XXXXXXXXXXXXXXXXXXXXXXXXX";
            this.resultCardIdTextBox.WordWrap = false;
            // 
            // ResultCardId
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.resultCardIdTextBox);
            this.Name = "ResultCardId";
            this.Size = new System.Drawing.Size(375, 170);
            this.ResumeLayout(false);
		}

		#endregion
		#endregion

    }
    #endregion
    #region ContextView
    public partial class Layout : WizardPage
    {
        #region swig generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private ElteLix.Administrator.Controls.TextBox layoutTextBox;
        private System.Windows.Forms.Label label1;


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
            this.label1 = new System.Windows.Forms.Label();
            this.layoutTextBox = new ElteLix.Administrator.Controls.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(323, 16);
            this.label1.TabIndex = 9;
            this.label1.Text = Language.R8989_WizardText;
            this.label1.UseMnemonic = false;
            // 
            // layoutTextBox
            // 
            this.layoutTextBox.Location = new System.Drawing.Point(15, 53);
            this.layoutTextBox.Name = "layoutTextBox";
            this.layoutTextBox.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.layoutTextBox.Size = new System.Drawing.Size(324, 21);
            this.layoutTextBox.TabIndex = 8;
            this.layoutTextBox.WordWrap = false;
            // 
            // Layout
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.layoutTextBox);
            this.Name = "Layout";
            this.Size = new System.Drawing.Size(375, 170);
            this.ResumeLayout(false);
		}

		#endregion
		#endregion

    }
    #endregion
}
