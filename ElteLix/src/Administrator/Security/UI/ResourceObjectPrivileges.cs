/*
 * Shows a panel of privilege controls and colours them from the privileges of the selected
 * resource objects. Entries without a role count as granted directly, and entries with a role
 * count as inherited. UpdatePrivileges must run first: it stores the selection that the click
 * handler and the query properties read later. Colour carries state: grey (168,168,168) marks an
 * inherited privilege, which SelectedPrivileges leaves out and a click treats as a forced
 * override. Changes are reported through PropertyChanged events that carry specialised argument
 * types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Generic.Extensions;
using ElteLix.Administrator.ContextViews.Roles;

namespace ElteLix.Administrator.Security.UI
{
    public partial class ResourceObjectPrivileges : UserControl, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChanged stores handlers in this private delegate through explicit add and remove
        /// accessors; OnPropertyChanged invokes it only when at least one handler is attached.
        /// </summary>
        PropertyChangedEventHandler PropertyChanged_Save = null;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChanged_Save += value; }
            remove { PropertyChanged_Save -= value; }
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (null != PropertyChanged_Save)
            {
                PropertyChanged_Save(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Set by UpdatePrivileges; CanSelectPrivileges and the click handler read it without a
        /// null check.
        /// </summary>
        IEnumerable<ResourcePrivilege> selectedResourcePrivileges;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.FlowLayoutPanel objectPrivilegesPanel;

        public ResourceObjectPrivileges()
        {
            InitializeComponent();
        }


        internal void UpdatePrivileges(IEnumerable<ResourcePrivilege> selectedResourcePrivileges)
        {
            this.selectedResourcePrivileges = selectedResourcePrivileges;

            // Names granted directly, i.e. entries whose Role is null.
            string[] globalPrivilegeSet = selectedResourcePrivileges
                    .Where(srp => srp.Role == null)
                    .Select(rp => rp.PrivilegeName)
                    .ToArray();
            // Every entry's name, duplicates kept; only used for membership tests.
            var allPrivileges = selectedResourcePrivileges
                    .Select(rp => rp.PrivilegeName)
                    .ToArray();
            // Names that come from a role and are not also granted directly.
            var inheritedPrivileges = selectedResourcePrivileges
                    .Where(rp => rp.Role != null && !globalPrivilegeSet.Contains(rp.PrivilegeName))
                    .Select(rp => rp.PrivilegeName)
                    .ToArray();
            // Names held by more than one entry, e.g. "Print" from role A and from role B, or once
            // direct and once via a role.
            var commonPrivileges = selectedResourcePrivileges
                    .GroupBy(rp => rp.PrivilegeName)
                    .Where(rp => rp.Count() > 1) // All roles wtih the same privilege
                    .Select(rp => rp.Key)
                    .Distinct()
                    .ToArray();
            var grantPrivileges = selectedResourcePrivileges.Select(rp => rp.PrivilegeName)
                    .Distinct()
                    .ToArray();
            // Inherited names reached through more than one distinct role Id; a name from roles 3
            // and 5 qualifies, one from role 3 twice does not.
            var indeterminatePrivileges = selectedResourcePrivileges
                    .Where(srp => inheritedPrivileges.Contains(srp.PrivilegeName))
                    .GroupBy(rp => rp.PrivilegeName)
                    .Where(rp => rp.Select(iv => iv.Role.Id).Distinct().Count() > 1)
                    .Select(rp => rp.First())
                    .Select(rp => rp.PrivilegeName)
                    .Where(rp => !globalPrivilegeSet.Contains(rp))
                    .Where(p => inheritedPrivileges.Contains(p))
                    .ToArray();
            var checkedPrivileges = selectedResourcePrivileges
                    .Select(rp => rp.PrivilegeName)
                    .Distinct()
                    .ToArray();

            // Null when entries carry different roles; otherwise the shared role, which is null if
            // all are direct. First throws on an empty selection, so at least one entry is
            // required.
            Role role = selectedResourcePrivileges.Select(rp => rp.Role).Distinct().Count() > 1 ? null : selectedResourcePrivileges.First().Role;

            Func<Control, bool> isPrivilege = (control) => allPrivileges.Contains(control.Text);
            Func<string, bool> isGlobalPrivilege = (p) => grantPrivileges.Contains(p);
            var controlPrivileges = objectPrivilegesPanel.Controls.OfType<Control>().Where(isPrivilege);

            // First pass: direct names get WindowText, names held more than once get red, and the
            // rest get WindowText under a single role or blue under mixed roles. The passes below
            // overwrite these colours in order.
            foreach (Control control in controlPrivileges)
            {
                if (globalPrivilegeSet.Contains(control.Text))
                {
                    control.ForeColor = SystemColors.WindowText;
                }
                else
                {
                    control.ForeColor = commonPrivileges.Contains(control.Text)
                            ? Color.Red
                            : role != null ? SystemColors.WindowText : Color.Blue;
                } 
            }

            if (indeterminatePrivileges != null && indeterminatePrivileges.Any())
            {
                // Inherited privileges with the same privilege, but different roles
                foreach (Control control in controlPrivileges)
                {
                    if (indeterminatePrivileges.Any(p => p == control.Text))
                    {
                        control.ForeColor = SystemColors.WindowText;
                    }
                }
            }

            // Inheritec privileges (overridden with a global)
            var notSelectedInheritedPrivileges = inheritedPrivileges == null ?
                commonPrivileges == null ? new string[] { } : commonPrivileges :
                commonPrivileges == null ? inheritedPrivileges : commonPrivileges.Union(inheritedPrivileges).ToArray();
            // Every name that is common or inherited turns grey here, which puts it outside
            // SelectedPrivileges and makes a click on it a forced override until a later pass
            // recolours it.
            foreach (Control control in controlPrivileges.Where(c => notSelectedInheritedPrivileges.Any(p => p == c.Text))) 
            {
                control.ForeColor = Color.FromArgb(168, 168, 168);
            }

            // grantPrivileges holds every name, so for any name found here isGlobalPrivilege is
            // true, and the else branch turns inherited names grey again.
            foreach (string p in checkedPrivileges)
            {
                var privilege = allPrivileges.Where(r => r == p).FirstOrDefault();
                if (privilege != null)
                {
                    if (!isGlobalPrivilege(privilege))
                    {
                        if (!inheritedPrivileges.Any(i => i == privilege) && grantPrivileges.Any(pc => pc == privilege))
                        {
                            var control = objectPrivilegesPanel.Controls.OfType<Control>().Where(c => c.Text == privilege).FirstOrDefault();
                            if (control != null)
                            {
                                control.ForeColor = Color.Blue;
                            }
                        }
                    }
                    else if (inheritedPrivileges.Any(i => i == privilege))
                    {
                        var control = objectPrivilegesPanel.Controls.OfType<Control>().Where(c => c.Text == privilege).FirstOrDefault();
                        if (control != null)
                        {
                            control.ForeColor = Color.FromArgb(168, 168, 168);
                        }
                          
                    }
                }
            }
            // When any common name is also inherited, every inherited control is turned red,
            // replacing the grey set above.
            if (commonPrivileges.Any(p => inheritedPrivileges.Any(i => i == p)))
            {
                controlPrivileges.Where(c => inheritedPrivileges.Any(i => i == c.Text)).ForEach(control => control.ForeColor = Color.Red);
            }

            if (commonPrivileges.Any(p => allPrivileges.Any(rp => rp == p)))
            {
                // Both branches of the conditional give red, so every common control ends red
                // here.
                foreach (var commonControl in controlPrivileges.Where(rp => commonPrivileges.Any(p => p == rp.Text)))
                {
                    commonControl.ForeColor = inheritedPrivileges.Any(p => p == commonControl.Text)
                            ? commonControl.ForeColor = Color.Red
                            : Color.Red;
                }
            }

            // Last pass: directly granted names always end in WindowText, whatever the earlier
            // passes set.
            foreach (var globalPrivilege in selectedResourcePrivileges.Where(rp => globalPrivilegeSet.Contains(rp.PrivilegeName)))
            {
                var control = objectPrivilegesPanel.Controls.OfType<Control>().Where(c => c.Text == globalPrivilege.PrivilegeName).FirstOrDefault();
                if (control != null) control.ForeColor = SystemColors.WindowText;
            }
        }

        internal void SelectAllPrivileges()
        {
            // Clears every control's Tag, which drops any pending [privilege, role] pair the click
            // handler would act on.
            objectPrivilegesPanel.Controls.OfType<Control>().ForEach(control => control.Tag = null);
        }

        private void ResourceObjectPrivileges_CheckedChanged(Object sender, EventArgs e)
        {
            if ((sender as CheckBox) != null)
            {
                var checkBox = sender as CheckBox;
                // Matches case-insensitively; First throws when the clicked text has no entry in
                // the selection.
                var resourcePrivilege = selectedResourcePrivileges.First(rp => rp.PrivilegeName.Equals(checkBox.Text, StringComparison.CurrentCultureIgnoreCase));
                //[privilege, role of checkbox in context of privilege]
                string[] info = (string[])checkBox.Tag; 

                if (checkBox.Checked)
                {
                    // With no role, the parent's display name stands in as the suggested role in
                    // the new Tag.
                    if (resourcePrivilege.Role == null)
                    {
                        //[1] role is currently null so allow user to inherit - suggest role
                        checkBox.Tag = new string[] { checkBox.Text, resourcePrivilege.Parent.DisplayName };
                    }
                    else
                        checkBox.Tag = new string[] { checkBox.Text, resourcePrivilege.Role.DisplayName };
                        
                }

                if (null != info && info.Length > 1)
                {
                    //[2] privilege has been selected... prompt user to select a role to allow inheritance
                    checkBox.Checked = info[0] != null;
                    if ((OnPropertyChanged_MustSelectRole(checkBox, info[1])))
                    {
                        // An empty array has length 0, so the next click skips this block.
                        checkBox.Tag = new string[0];
                    }
                }
            }
            else
            {
                var control = sender as Control;
                ResourcePrivilege resourcePrivilege = selectedResourcePrivileges.First(rp => rp.PrivilegeName.Equals(control.Text, StringComparison.CurrentCultureIgnoreCase));

                // Grey controls and ToggleButtons return their text here and are not toggled.
                var forcedInheritedPrivilege = OnPropertyChanged_MustOverrideInherited(control);
                if (null != forcedInheritedPrivilege)
                {
                    //[3.5-yellow] when about to force for "moved" within inherited, throw exception + cancel
                    OnPropertyChanged(new ForcedOverridePropertyChangedEventArgs(forcedInheritedPrivilege,
                            resourcePrivilege.Parent));
                    // Throwing skips the toggle and the closing ObjectPrivileges notification;
                    // listeners only get the ForcedOverride event.
                    throw new ContextViewWarningException("",null);
                }
                else if (resourcePrivilege != null)
                {
                    // Any other control just flips Selected on the matching entry.
                    resourcePrivilege.Selected = !resourcePrivilege.Selected;
                }
            }

            this.OnPropertyChanged(new PropertyChangedEventArgs("ObjectPrivileges"));
        }

        #region OnPropertyChange

        private string OnPropertyChanged_MustOverrideInherited(Control control)
        {
            // Returns null only for a non-ToggleButton control that is not grey; otherwise it
            // returns the control's text.
            if (!(control is ToggleButton) && control.ForeColor != Color.FromArgb(168, 168, 168))
            {
                return null;
            }
            return control.Text;
        }

        private bool OnPropertyChanged_MustSelectRole(CheckBox checkbox, string role)
        {
            // Fires only when the box is checked and the stored role text equals the box's own
            // text.
            if (checkbox.Checked && role == checkbox.Text) //[4] MustSelectRole only when Checked
            {
                OnPropertyChanged(new MustSelectRolePropertyChangedEventArgs(String.Format(Strings.MustSelectARole, ResourcePrivilege.SplitPrivilege(checkbox.Text)), role));
                return true;
            }
            return false;
        }

        #endregion

        #region PrivilegesSelection

        public bool CanSelectPrivileges
        {
            get
            {
                var list = objectPrivilegesPanel.Controls.OfType<CheckBox>().Select(cb=>cb.Text).ToArray();
                // Only CheckBox controls count here, and a null selection throws.
                return (selectedResourcePrivileges.Any(srp => list.Contains(srp.PrivilegeName)));
            }
        }

        public bool PrivilegesSelected
        {
            get
            {
                var controls = objectPrivilegesPanel.Controls.OfType<Control>().Select(c => c.Text).ToArray();
                // Unlike CanSelectPrivileges, this counts every control type and returns false
                // when nothing has been stored yet.
                return selectedResourcePrivileges != null
                        ? selectedResourcePrivileges.Any(rp => controls.Any(c => c == rp.PrivilegeName))
                        : false;
            }
        }
        public String[] SelectedPrivileges
        {
            get
            {
                // Every control that is not grey counts as selected, including any that hold no
                // privilege from the selection.
                Func<Control, bool> selectedPrivilege = (control) => control.ForeColor != Color.FromArgb(168, 168, 168);
                return objectPrivilegesPanel.Controls.OfType<Control>()
                    .Where(selectedPrivilege)
                    .Select(control => control.Text)
                    .ToArray();
            }
        } 
        #endregion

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
