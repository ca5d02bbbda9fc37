/*
 * Edits user-account privileges for a role through an embedded ResourceObjectPrivilegeEditor, set
 * up for "User Account", whose PropertyChanged events are re-raised from this control, plus two
 * combos for card-ID and billing-option levels. UpdatePrivileges rebuilds each combo's choices
 * from the role's resource privileges and the signed-in user's role and remembers the two
 * ResourcePrivilege objects it found. ApplyPrivileges later writes the chosen levels into those
 * objects, so it depends on UpdatePrivileges having run with data. The combos hold enum values
 * whose SRDescription text drives display and tooltips.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ElteLix.Administrator.Context;
using ElteLix.Administrator.Security.UI;
using ResourcePrivilege = ElteLix.Administrator.Security.UI.ResourcePrivilege;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using BusinessConstants = ElteLix.Administrator.Common.Constants;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews.Roles
{
    public partial class UserAccountsResourcePrivilegesEditor : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Both are assigned inside UpdatePrivileges from the privileges named
        /// ResourcePrivilege_CardId and ResourcePrivilege_BillingOption; they stay null when no
        /// such privilege exists or when UpdatePrivileges received null.
        /// </summary>
        internal ResourcePrivilege cardIdPropertyResourcePrivilege = null;
        internal ResourcePrivilege billingOptionPropertyResourcePrivilege = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label cardIDPropertyLabel;
        private ComboBoxEdit cardIDProperty;
        private ResourceObjectPrivilegeEditor resourceObjectPrivilegeEditor;
        private ComboBoxEdit billingOptionProperty;
        private System.Windows.Forms.Label billingOptionPropertyLabel;

        public UserAccountsResourcePrivilegesEditor()
        {
            InitializeComponent();
            // Sets up the inner editor for user-account resources and forwards its change events
            // so owners listen to a single PropertyChanged source.
            this.resourceObjectPrivilegeEditor.Initialize("User Account");
            
            resourceObjectPrivilegeEditor.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Forward_PropertyChanged);

            int cardidEdit = this.cardIDProperty.Properties.Items.IndexOf(ManagerCardIDPrivilegeLevel.Modify);
            int cardidNone = this.cardIDProperty.Properties.Items.IndexOf(ManagerCardIDPrivilegeLevel.None);
            int cardIdView = this.cardIDProperty.Properties.Items.IndexOf(ManagerCardIDPrivilegeLevel.View);

            int billingOptionEdit = this.billingOptionProperty.Properties.Items.IndexOf(ManagerBillingOptionPrivilegeLevel.Modify);
            int billingOptionNone = this.billingOptionProperty.Properties.Items.IndexOf(ManagerBillingOptionPrivilegeLevel.None);
            int billingOptionView = this.billingOptionProperty.Properties.Items.IndexOf(ManagerBillingOptionPrivilegeLevel.View);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Re-raises the event with this control as sender and the same property name.
        /// </summary>
        private void Forward_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(e.PropertyName));
        }


        #endregion

        internal void SetupRoles(IEnumerable<Role> roles)
        {
            this.resourceObjectPrivilegeEditor.SetupRoles(roles);
        }

        /// <summary>
        /// With null privileges it adds Modify to both combos and selects it, without clearing
        /// their items or touching the remembered fields. Otherwise each combo is cleared and
        /// refilled with only the levels the checks allow. SingleOrDefault throws if more than one
        /// privilege has the same name.
        /// </summary>
        internal void UpdatePrivileges(Role role, IEnumerable<ResourcePrivilege> resourcePrivileges)
        {
            if (resourcePrivileges == null) // No permisssion rule data setup? Use default.
            {
                this.cardIDProperty.Properties.Items.Add(ManagerCardIDPrivilegeLevel.Modify);
                cardIDProperty.SelectedItem = ManagerCardIDPrivilegeLevel.Modify;
                this.billingOptionProperty.Properties.Items.Add(ManagerBillingOptionPrivilegeLevel.Modify);
                this.billingOptionProperty.SelectedItem = ManagerBillingOptionPrivilegeLevel.Modify;
                return;
            }

            this.cardIDProperty.Properties.Items.Clear();
            this.billingOptionProperty.Properties.Items.Clear();

            // Card-ID precedence is manage, then the billing-option view privilege, then the
            // balance view privilege, then nothing. A role holding only MANAGER_VIEW_AC_BALANCE
            // gets None and View with View selected, while CanEdit's role and null shortcuts make
            // all three checks true and so offer only Modify.
            bool managePermission = this.CanEdit(role, cardIdPropertyResourcePrivilege = resourcePrivileges.SingleOrDefault(rp => rp.Name == ResourcePrivilege.ResourcePrivilege_CardId), 
                ManagerCardIDPrivilege.MANAGER_MANAGE_AC_BALANCE);
            bool viewAccount = this.CanEdit(role, resourcePrivileges.SingleOrDefault(rp => rp.Name == ResourcePrivilege.ResourcePrivilege_CardId), 
                ManagerCardIDPrivilege.MANAGER_VIEW_AC_BALANCE);
            bool viewCardId = this.CanEdit(role, resourcePrivileges.SingleOrDefault(rp => rp.Name == ResourcePrivilege.ResourcePrivilege_CardId), 
                ManagerCardIDPrivilege.MANAGER_VIEW_BILLING_OPTION);
            
            if (managePermission)
            {
                this.cardIDProperty.Properties.Items.Add(ManagerCardIDPrivilegeLevel.Modify);
                this.cardIDProperty.SelectedItem = ManagerCardIDPrivilegeLevel.Modify;
            }
            else
            if (viewCardId)
            {
                this.cardIDProperty.Properties.Items.Add(ManagerCardIDPrivilegeLevel.View);
                this.cardIDProperty.Properties.Items.Add(ManagerCardIDPrivilegeLevel.None);
                this.cardIDProperty.SelectedItem = ManagerCardIDPrivilegeLevel.View;
            }
            else
            if (viewAccount)
            {
                this.cardIDProperty.Properties.Items.Add(ManagerCardIDPrivilegeLevel.None);
                this.cardIDProperty.Properties.Items.Add(ManagerCardIDPrivilegeLevel.View);
                this.cardIDProperty.SelectedItem = ManagerCardIDPrivilegeLevel.View;
            }
            else
            {
                this.cardIDProperty.Properties.Items.Add(ManagerCardIDPrivilegeLevel.None);
                this.cardIDProperty.SelectedItem = ManagerCardIDPrivilegeLevel.None;
            }

            // For billing options, the manage privilege offers only Modify, the view privilege
            // offers None and View with View selected, and otherwise only None is offered.
            bool editBilling = this.CanEdit(role, billingOptionPropertyResourcePrivilege = resourcePrivileges.SingleOrDefault(rp => rp.Name == ResourcePrivilege.ResourcePrivilege_BillingOption),
                ManagerBillingOptionPrivilege.BILLING_OPTION_MANAGE);
            bool viewBilling = this.CanEdit(role, resourcePrivileges.SingleOrDefault(rp => rp.Name == ResourcePrivilege.ResourcePrivilege_BillingOption),
                ManagerBillingOptionPrivilege.BILLING_OPTION_VIEW);

            if (editBilling)
            {
                this.billingOptionProperty.Properties.Items.Add(ManagerBillingOptionPrivilegeLevel.Modify);
                this.billingOptionProperty.SelectedItem = ManagerBillingOptionPrivilegeLevel.Modify;
            }
            else
            if (viewBilling)
            {
                this.billingOptionProperty.Properties.Items.Add(ManagerBillingOptionPrivilegeLevel.None);
                this.billingOptionProperty.Properties.Items.Add(ManagerBillingOptionPrivilegeLevel.View);
                this.billingOptionProperty.SelectedItem = ManagerBillingOptionPrivilegeLevel.View;
            }
            else
            {
                this.billingOptionProperty.Properties.Items.Add(ManagerBillingOptionPrivilegeLevel.None);
                this.billingOptionProperty.SelectedItem = ManagerBillingOptionPrivilegeLevel.None;
            }
        }

        /// <summary>
        /// Writes the selected levels back as privilege strings built by concatenating constants; a
        /// None selection leaves that ResourcePrivilege's Value as it was. For example, View for
        /// card ID stores MANAGER_VIEW_AC_BALANCE followed by MANAGER_VIEW_BILLING_OPTION.
        /// </summary>
        internal void ApplyPrivileges()
        {
            string updatedPermission = string.Empty;
            if (this.CardIdPrivilegeLevel == ManagerCardIDPrivilegeLevel.Modify)
            {
                updatedPermission += ManagerCardIDPrivilege.MANAGER_MANAGE_AC_BALANCE;
                this.cardIdPropertyResourcePrivilege.Value = updatedPermission;
            }
            else if (this.CardIdPrivilegeLevel == ManagerCardIDPrivilegeLevel.View)
            { 
                 updatedPermission += ManagerCardIDPrivilege.MANAGER_VIEW_AC_BALANCE + ManagerCardIDPrivilege.MANAGER_VIEW_BILLING_OPTION;
                 this.cardIdPropertyResourcePrivilege.Value = updatedPermission;
            }

            if (this.BillingOptionPrivilegeLevel == ManagerBillingOptionPrivilegeLevel.Modify)
            {
                updatedPermission += ManagerBillingOptionPrivilege.BILLING_OPTION_MANAGE;
                this.billingOptionPropertyResourcePrivilege.Value = updatedPermission;
            }
            else if (this.BillingOptionPrivilegeLevel == ManagerBillingOptionPrivilegeLevel.View)
            { 
                 updatedPermission += ManagerBillingOptionPrivilege.BILLING_OPTION_VIEW;
                 this.billingOptionPropertyResourcePrivilege.Value = updatedPermission;
            }
        }

        /// <summary>
        /// True when the signed-in user's role is EvritroAdmin, EvritroTech or DBAdmin, when no
        /// ResourcePrivilege was found, when it contains Permission.FullControl, or when it
        /// contains any of the given names. The null test comes first, so the query only runs on a
        /// non-null privilege.
        /// </summary>
        private bool CanEdit(Role role, ResourcePrivilege resourcePrivilege, params string[] privileges)
        {
            return SystemContext.Current.UserRoleID == (int)EvritroRole.EvritroAdmin
                || SystemContext.Current.UserRoleID == (int)EvritroRole.EvritroTech
                || SystemContext.Current.UserRoleID == (int)EvritroRole.DBAdmin
                || resourcePrivilege == null || resourcePrivilege.Privileges.Contains(Permission.FullControl)
                || (from x in privileges
                    where resourcePrivilege.Privileges.Contains(x)
                    select x).FirstOrDefault() != null;
        }

        /// <summary>
        /// Declaration order gives None 0, View 1 and Modify 2; each member's SRDescription key
        /// supplies its displayed text.
        /// </summary>
        public enum ManagerCardIDPrivilegeLevel
        {
            [SRDescription("Manage.CardID.PrivilegeLevel.None.Description")]
            None,
            [SRDescription("Manage.CardID.PrivilegeLevel.View.Description")]
            View,
            [SRDescription("Manage.CardID.PrivilegeLevel.Modify.Description")]
            Modify,
        }
        /// <summary>
        /// Same layout as the card-ID levels: None 0, View 1, Modify 2, each with its own
        /// description key.
        /// </summary>
        public enum ManagerBillingOptionPrivilegeLevel
        {
            [SRDescription("Manage.BillingOption.PrivilegeLevel.None.Description")]
            None,
            [SRDescription("Manage.BillingOption.PrivilegeLevel.View.Description")]
            View,
            [SRDescription("Manage.BillingOption.PrivilegeLevel.Modify.Description")]
            Modify,
        }
        /// <summary>
        /// Reads and sets the combo selection directly; the getter's unboxing cast expects an item
        /// of this enum type, which is what UpdatePrivileges adds.
        /// </summary>
        public ManagerBillingOptionPrivilegeLevel BillingOptionPrivilegeLevel
        {
            get
            {
                return (ManagerBillingOptionPrivilegeLevel)this.billingOptionProperty.SelectedItem;
            }
            set
            {
                this.billingOptionProperty.SelectedItem = value;
            }
        }
        public ManagerCardIDPrivilegeLevel CardIdPrivilegeLevel
        {
            get
            {
                return (ManagerCardIDPrivilegeLevel)this.cardIDProperty.SelectedItem;
            }
            set
            {
                this.cardIDProperty.SelectedItem = value;
            }
        }

        /// <summary>
        /// Hands display text to the SRDescription helper so enum items show their described text.
        /// </summary>
        private void cardIDProperty_Properties_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            SRDescriptionAttribute.RetrieveCustomDisplayText(e);
        }

        /// <summary>
        /// Draws the item text centred in its bounds: with bounds 100 wide and text 40 wide, x is
        /// Left + 30, and the vertical offset is worked out the same way.
        /// </summary>
        private void cardIDProperty_Properties_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            // Description text
            Size sz = e.Graphics.MeasureString(e.Item.ToString(), e.Appearance.Font).ToSize();
            using (Brush textBrush = new SolidBrush(e.Appearance.GetForeColor()))
            {
                e.Graphics.DrawString(e.Item.ToString(), e.Appearance.Font, textBrush, e.Bounds.Left + (e.Bounds.Width - sz.Width) / 2, e.Bounds.Top + (e.Bounds.Height - sz.Height) / 2);
            }
        }

        /// <summary>
        /// Sets the tooltip from the selected text and the edit-value type through the
        /// SRDescription formatter; the as cast expects the sender to be a ComboBoxEdit.
        /// </summary>
        private void cardIDProperty_Properties_EditValueChanged(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBoxEdit;
            comboBox.ToolTip = SRDescriptionAttribute.FormatCustomDisplayText(comboBox.Text, comboBox.TypeOfEditValue) as string;
        }

        /// <summary>
        /// Same display-text handling as the card-ID combo, for the billing combo.
        /// </summary>
        private void billingOptionProperty_Properties_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            SRDescriptionAttribute.RetrieveCustomDisplayText(e);
        }

        /// <summary>
        /// Same centred drawing as the card-ID combo.
        /// </summary>
        private void billingOptionProperty_Properties_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            // Description text
            Size sz = e.Graphics.MeasureString(e.Item.ToString(), e.Appearance.Font).ToSize();
            using (Brush textBrush = new SolidBrush(e.Appearance.GetForeColor()))
            {
                e.Graphics.DrawString(e.Item.ToString(), e.Appearance.Font, textBrush, e.Bounds.Left + (e.Bounds.Width - sz.Width) / 2, e.Bounds.Top + (e.Bounds.Height - sz.Height) / 2);
            }
        }

        /// <summary>
        /// Same tooltip update as the card-ID combo.
        /// </summary>
        private void billingOptionProperty_Properties_EditValueChanged(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBoxEdit;
            comboBox.ToolTip = SRDescriptionAttribute.FormatCustomDisplayText(comboBox.Text, comboBox.TypeOfEditValue) as string;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
