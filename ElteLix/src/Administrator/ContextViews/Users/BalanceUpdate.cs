/*
 * Shows a dialog that collects three purse amounts for a credit, debit or set operation on one
 * user or on a batch of users. The three text boxes are bound to a private ThreePurses object, so
 * typed amounts land there at once. After the dialog closes, callers read them through Purse and
 * ChangePurse. Callers pass the operation, batch flag and user to the constructor, and set
 * FilterString, the user counts and ApplyToAll before showing the form. OnShown then reveals the
 * batch controls or shows the single user's logon id.
 */
namespace ElteLix.Administrator.ContextViews.Users {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ElteLix.Administrator.Controls.BasicControls;

    using ElteLix.Administrator.ContextViews.TypeConverters;

    public partial class BalanceUpdate:Form {
        bool batchOperation;
        User user;
        ThreePurses threePurses;
        /// <summary>
        /// Container that owns the tooltip; Dispose releases it through this field.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private CurrencyTextBox purseTextBox1;
        private CurrencyTextBox purseTextBox2;
        private CurrencyTextBox purseTextBox3;
        private CheckBox checkBoxSetPurse1;
        private CheckBox checkBoxSetPurse2;
        private CheckBox checkBoxSetPurse3;
        private ToolTip toolTip;
        private RadioButton applyToFilteredUsersRadioButton;
        private Label applyToText;
        private RadioButton applyToAllUsersRadioButton;
        private Label applyToLabel;
        /// <summary>
        /// Backing fields for the public properties; the three counts only feed the pluralised
        /// apply-to text.
        /// </summary>
        BalanceOperation balanceOperation;
        string filterString;
        int selectedUserCount;
        int allUserCount;
        int filteredUserCount;
        bool applyToAll;
        
        public BalanceUpdate() {
            // The binding source must exist before the bindings below are added to it.
            this.threePurses = new ThreePurses();
            InitializeComponent();
            // With formatting enabled, text passes through the property's currency converter, and
            // OnPropertyChanged writes each edit into threePurses without waiting for validation.
            purseTextBox1.DataBindings.Add("Text", threePurses, "Purse1", true, DataSourceUpdateMode.OnPropertyChanged);
            purseTextBox2.DataBindings.Add("Text", threePurses, "Purse2", true, DataSourceUpdateMode.OnPropertyChanged);
            purseTextBox3.DataBindings.Add("Text", threePurses, "Purse3", true, DataSourceUpdateMode.OnPropertyChanged);
            applyToLabel.Text = Resources.GetString("BalanceUpdate.applyToText");
            // Left empty until OnShown or a radio button change fills it in.
            applyToText.Text = "";
        }
        /// <summary>
        /// Chaining to the default constructor builds the controls and bindings before the
        /// operation sets the title.
        /// </summary>
        public BalanceUpdate(BalanceOperation operation, bool batch, User user):this() {
            this.BalanceOperation = operation;
            batchOperation = batch;
            this.user = user;
        }
        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            // In batch mode the user may be null; otherwise the user must be non-null, because its
            // logon id is shown.
            if (batchOperation) {
                cancelButton.DialogResult = DialogResult.Cancel;
                cancelButton.Visible = true;
               applyToLabel.Visible = true;
               applyToText.Visible = true;
               applyToAllUsersRadioButton.Visible = true;
               applyToFilteredUsersRadioButton.Visible = true;
            }
            else {
                applyToText.Text = user.LogonId;
            }
        }
        /// <summary>
        /// Runs validation on the child controls before the OK result set on the button closes the
        /// dialog.
        /// </summary>
        protected void OkButton_Click(object sender, EventArgs e) {
            ValidateChildren();
        }

        public BalanceOperation BalanceOperation {
            get {
                return balanceOperation;
            }
            set {
                balanceOperation = value;
                // Any other operation, Set included, gets the reset-balances title.
                if (value == BalanceOperation.Credit)
                    Text = Resources.GetString("BalanceUpdate.Add");
                else if (value == BalanceOperation.Debit)
                    Text = Resources.GetString("BalanceUpdate.Redeem");
                else
                    Text = Resources.GetString("BalanceUpdate.ResetBalances");
            }
        }
        public string Title {
            get {
                return Text;
            }
        }
        public string FilterString {
            get {
                return filterString;
            }
            set {
                filterString = value;
                // The filtered-users option is labelled with the filter text itself.
                applyToFilteredUsersRadioButton.Text = value;
            }
        }
        public int SelectedUserCount {
            get {
                return selectedUserCount;
            }
            set {
                selectedUserCount = value;
            }
        }
        public int AllUserCount {
            get {
                return allUserCount;
            }
            set {
                allUserCount = value;
            }
        }
        public int FilteredUserCount {
            get {
                return filteredUserCount;
            }
            set {
                filteredUserCount = value;
            }
        }
        public bool ApplyToAll {
            get {
                return applyToAll;
            }
            set {
                applyToAll = value;
                applyToAllUsersRadioButton.Checked = value;
            }
        }

        /// <summary>
        /// Outside Set, every id returns true. Under Set, only a checked purse does: with just box
        /// 2 checked, ChangePurse(2) is true and ChangePurse(1) is false, and an id outside 1 to 3
        /// is false.
        /// </summary>
        public bool ChangePurse(int purseLabelId) {
            return (purseLabelId == 1 && checkBoxSetPurse1.Checked ||
                purseLabelId == 2 && checkBoxSetPurse2.Checked ||
                purseLabelId == 3 && checkBoxSetPurse3.Checked ||
                BalanceOperation != BalanceOperation.Set);
        }
        /// <summary>
        /// Any id other than 1 or 2 falls through to purse 3, so Purse(0) returns Purse3.
        /// </summary>
        public double Purse(int purseLabelId) {
            return (purseLabelId == 1) ? threePurses.Purse1 :
                   (purseLabelId == 2) ? threePurses.Purse2 :
                                         threePurses.Purse3;
        }
        private void checkBoxSetPurse1_CheckedChanged(object sender, EventArgs e) {
            EnableOrDisableOKButton();
        }
        private void checkBoxSetPurse2_CheckedChanged(object sender, EventArgs e) {
            EnableOrDisableOKButton();
        }
        private void checkBoxSetPurse3_CheckedChanged(object sender, EventArgs e) {
            EnableOrDisableOKButton();
        }
        /// <summary>
        /// Called only from the check-box handlers, so the OK button and text boxes keep their
        /// designer state until a box is first toggled.
        /// </summary>
        private void EnableOrDisableOKButton() {
            // Under Set, OK needs at least one purse chosen; other operations always allow it.
            if (BalanceOperation == BalanceOperation.Set)
                okButton.Enabled = (checkBoxSetPurse1.Checked ||
                    checkBoxSetPurse2.Checked ||
                    checkBoxSetPurse3.Checked);
            else
                okButton.Enabled = true;
            // Under Set, a purse's amount is editable only while its box is checked.
            purseTextBox1.Enabled = BalanceOperation != BalanceOperation.Set || checkBoxSetPurse1.Checked;
            purseTextBox2.Enabled = BalanceOperation != BalanceOperation.Set || checkBoxSetPurse2.Checked;
            purseTextBox3.Enabled = BalanceOperation != BalanceOperation.Set || checkBoxSetPurse3.Checked;
        }

        private void BalanceUpdate_MouseClick(object sender, MouseEventArgs e) {
            // Turning the tooltip off and on hides any tip on show after a click while keeping
            // tips working.
            if (toolTip.Active) {
                toolTip.Active = false;
                toolTip.Active = true;
            }
        }

        /// <summary>
        /// Both radio buttons share this handler, so it runs for the one being unchecked as well as
        /// the one being checked. The counts must be set beforehand, or the text shows zero.
        /// </summary>
        private void applyToRadioButtonChanged(object sender, EventArgs e) {
            applyToAll = applyToAllUsersRadioButton.Checked;
            if (applyToAllUsersRadioButton.Checked)
                applyToText.Text = SnapIn.Resources.GetPluralisedFormattedString("BalanceUpdate.applyToText", AllUserCount);
            else
                applyToText.Text = SnapIn.Resources.GetPluralisedFormattedString("BalanceUpdate.applyToText", FilteredUserCount);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BalanceUpdate));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.purseTextBox1 = new ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox();
            this.purseTextBox2 = new ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox();
            this.purseTextBox3 = new ElteLix.Administrator.Controls.BasicControls.CurrencyTextBox();
            this.checkBoxSetPurse1 = new System.Windows.Forms.CheckBox();
            this.checkBoxSetPurse2 = new System.Windows.Forms.CheckBox();
            this.checkBoxSetPurse3 = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.applyToFilteredUsersRadioButton = new System.Windows.Forms.RadioButton();
            this.applyToText = new System.Windows.Forms.Label();
            this.applyToAllUsersRadioButton = new System.Windows.Forms.RadioButton();
            this.applyToLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.CausesValidation = false;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            // 
            // purseTextBox1
            // 
            resources.ApplyResources(this.purseTextBox1, "purseTextBox1");
            this.purseTextBox1.Name = "purseTextBox1";
            // 
            // purseTextBox2
            // 
            resources.ApplyResources(this.purseTextBox2, "purseTextBox2");
            this.purseTextBox2.Name = "purseTextBox2";
            // 
            // purseTextBox3
            // 
            resources.ApplyResources(this.purseTextBox3, "purseTextBox3");
            this.purseTextBox3.Name = "purseTextBox3";
            // 
            // checkBoxSetPurse1
            // 
            resources.ApplyResources(this.checkBoxSetPurse1, "checkBoxSetPurse1");
            this.checkBoxSetPurse1.Name = "checkBoxSetPurse1";
            this.checkBoxSetPurse1.CheckedChanged += new System.EventHandler(this.checkBoxSetPurse1_CheckedChanged);
            // 
            // checkBoxSetPurse2
            // 
            resources.ApplyResources(this.checkBoxSetPurse2, "checkBoxSetPurse2");
            this.checkBoxSetPurse2.Name = "checkBoxSetPurse2";
            this.checkBoxSetPurse2.CheckedChanged += new System.EventHandler(this.checkBoxSetPurse2_CheckedChanged);
            // 
            // checkBoxSetPurse3
            // 
            resources.ApplyResources(this.checkBoxSetPurse3, "checkBoxSetPurse3");
            this.checkBoxSetPurse3.Name = "checkBoxSetPurse3";
            this.checkBoxSetPurse3.CheckedChanged += new System.EventHandler(this.checkBoxSetPurse3_CheckedChanged);
            // 
            // applyToFilteredUsersRadioButton
            // 
            resources.ApplyResources(this.applyToFilteredUsersRadioButton, "applyToFilteredUsersRadioButton");
            this.applyToFilteredUsersRadioButton.Name = "applyToFilteredUsersRadioButton";
            this.applyToFilteredUsersRadioButton.TabStop = true;
            this.applyToFilteredUsersRadioButton.UseVisualStyleBackColor = true;
            this.applyToFilteredUsersRadioButton.CheckedChanged += new System.EventHandler(this.applyToRadioButtonChanged);
            // 
            // applyToText
            // 
            resources.ApplyResources(this.applyToText, "applyToText");
            this.applyToText.Name = "applyToText";
            // 
            // applyToAllUsersRadioButton
            // 
            resources.ApplyResources(this.applyToAllUsersRadioButton, "applyToAllUsersRadioButton");
            this.applyToAllUsersRadioButton.Name = "applyToAllUsersRadioButton";
            this.applyToAllUsersRadioButton.TabStop = true;
            this.applyToAllUsersRadioButton.UseVisualStyleBackColor = true;
            this.applyToAllUsersRadioButton.CheckedChanged += new System.EventHandler(this.applyToRadioButtonChanged);
            // 
            // applyToLabel
            // 
            resources.ApplyResources(this.applyToLabel, "applyToLabel");
            this.applyToLabel.Name = "applyToLabel";
            // 
            // BalanceUpdate
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.applyToLabel);
            this.Controls.Add(this.applyToAllUsersRadioButton);
            this.Controls.Add(this.applyToText);
            this.Controls.Add(this.applyToFilteredUsersRadioButton);
            this.Controls.Add(this.checkBoxSetPurse3);
            this.Controls.Add(this.checkBoxSetPurse2);
            this.Controls.Add(this.checkBoxSetPurse1);
            this.Controls.Add(this.purseTextBox3);
            this.Controls.Add(this.purseTextBox2);
            this.Controls.Add(this.purseTextBox1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.BalanceUpdate_MouseClick);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Binding source for the dialog's three boxes; all amounts start at 0, and the currency
    /// converter attribute governs text conversion.
    /// </summary>
    class ThreePurses {
        double purse1;
        double purse2;
        double purse3;
        public ThreePurses() {
        }
        [TypeConverter(typeof(CurrencyConverter))]
        public double Purse1 {
            get {
                return purse1;
            }
            set {
                purse1 = value;
            }
        }
        [TypeConverter(typeof(CurrencyConverter))]
        public double Purse2 {
            get {
                return purse2;
            }
            set {
                purse2 = value;
            }
        }
        [TypeConverter(typeof(CurrencyConverter))]
        public double Purse3 {
            get {
                return purse3;
            }
            set {
                purse3 = value;
            }
        }
    }
}
