/*
 * Supports list-box property editors with a case-insensitive item comparer, a simple id/name list
 * item, attributes that configure a property's list display, and a filter editor. The editor fills
 * a FilterListItemControl from the merged current value and takes the display member from the
 * property's ListBoxAttribute. It disables the grid when the edited DataObject lacks any parsed
 * privilege. A selection-change handler sets IsValueChanged, so Value returns the new selection
 * only after SetupEntryControl has run and the user has changed the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel.Design;
using System.Linq;


using ElteLix.Administrator.Security.Authorization;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Roles;
using Common = ElteLix.Administrator.ContextViews.Common;
using ElteLix.Administrator.ContextViews.UIServiceProviders;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// Treats two items as equal when their ToString texts match ignoring case, so sets and
    /// Distinct keep one entry per text.
    /// </summary>
    public class ListBoxItemComparer : IEqualityComparer<IListBoxItem>
    {
        public System.Collections.CaseInsensitiveComparer myComparer = new System.Collections.CaseInsensitiveComparer();
        /// <summary>
        /// Both fields use the same culture so that items Equals treats as equal also get equal
        /// hash codes; the culture constructor replaces both together.
        /// </summary>
        private System.Globalization.CompareInfo myCompareInfo = System.Globalization.CultureInfo.CurrentCulture.CompareInfo;

        public ListBoxItemComparer() { }
        public ListBoxItemComparer(System.Globalization.CultureInfo myCulture)
        {
            myComparer = new System.Collections.CaseInsensitiveComparer(myCulture);
            myCompareInfo = myCulture.CompareInfo;
        }

        #region IEqualityComparer<IListBoxItem> Members
        public bool Equals(IListBoxItem x, IListBoxItem y)
        {
            return myComparer.Compare(x.ToString(), y.ToString()) == 0;
        }

        public int GetHashCode(IListBoxItem obj)
        {
            // Hashes the case-insensitive sort key rather than the raw text, so "Apple" and
            // "APPLE" compare equal and also produce the same hash.
            return myCompareInfo.GetSortKey(obj.ToString(), System.Globalization.CompareOptions.IgnoreCase).GetHashCode();
        }
        #endregion


    }

    /// <summary>
    /// Name serves as ToString, the list display name and the display text, ListBoxId mirrors Id,
    /// and Value returns the item itself.
    /// </summary>
    class ListBoxItem : IListBoxItem
    {
        #region Constructors
        public ListBoxItem(int id, string text)
        {
            Id = id;
            Name = text;
        }

        /// <summary>
        /// Items built from text alone get Common.InvalidIdentity as their id.
        /// </summary>
        public ListBoxItem(string text) : this(Common.InvalidIdentity, text) { }
        #endregion

        #region Properties
        public int Id { get; set; }

        public string Name { get; set; }

        public string ListBoxDisplayName => ToString();

        public int ListBoxId => Id;

        public string DisplayText => ListBoxDisplayName;

        public object Value => this;

        #endregion

        #region Overrides
        public override string ToString()
        {
            return Name;
        }
        #endregion

    }

    /// <summary>
    /// Marks a property with the member its list shows and a privileges string; privileges always
    /// start at Common.DefaultPrivileges unless set by a named argument.
    /// </summary>
    [System.AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ListBoxAttribute : Attribute
    {
        #region Private Data Members
        private string displayMember;
        private string privileges;
        #endregion

        #region Constructors
        public ListBoxAttribute(string displayMember)
        {
            this.displayMember = displayMember;
            this.privileges = Administrator.ContextViews.Common.DefaultPrivileges;
        }

        /// <summary>
        /// Without arguments, the list shows Common.DefaultDisplayMember.
        /// </summary>
        public ListBoxAttribute() : this(Administrator.ContextViews.Common.DefaultDisplayMember) { }
        #endregion

        #region Properties
        public string DisplayMember
        {
            get { return displayMember; }
            set { displayMember = value; }
        }

        public string Privileges
        {
            get { return privileges; }
            set { privileges = value; }
        }
        #endregion
    }

    [System.AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class FilterListBoxAttribute : ListBoxAttribute
    {
        #region Private Data Members
        private string showAll;
        private string checked_;
        private string unchecked_;
        #endregion

        #region Constructors

        public FilterListBoxAttribute()
        {
        }
        #endregion

        #region Properties
        public string ShowAll
        {
            get { return showAll; }
            set { showAll = value; }
        }

        public string Checked
        {
            get { return checked_; }
            set { checked_ = value; }
        }

        public string UnChecked
        {
            get { return unchecked_; }
            set { unchecked_ = value; }
        }

        /// <summary>
        /// Has no setter and always returns false.
        /// </summary>
        public bool DisplayFQN
        {
            get { return false; }
        }

        // The texts (resource keys) and options the filter check list shows.
        public string FilterLabel { get; set; }

        public string EmptyText { get; set; }

        public string ToolTipFormat { get; set; }

        public bool ShowDataObjectIcon { get; set; }
        #endregion

    }

    /// <summary>
    /// Edits a property through a FilterListItemControl, passed to the base editor as the control
    /// type.
    /// </summary>
    public class FilterListBoxEditor<T> : ListBoxEditor<T>
        where T : IListBoxItem
    {

        public FilterListBoxEditor() : base(typeof(FilterListItemControl))
        {
        }


        #region Overrides
        #region Orderings
        /// <summary>
        /// Returns the items unchanged, so this editor applies no ordering of its own.
        /// </summary>
        public override IEnumerable<IListBoxItem> OrderBy(IEnumerable<IListBoxItem> items)
        {
            return items;
        }

        public override System.Collections.Generic.List<IListBoxItem> Sort(System.Collections.Generic.List<IListBoxItem> items)
        {
            // Rejects a null list here before the base sort is reached.
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            return base.Sort(items);
        }

        #region EntryControl methods

        public override void SetupEntryControl(System.Windows.Forms.Control control
            , System.ComponentModel.ITypeDescriptorContext context
            , IServiceProvider provider
            , object value)
        {
            FilterListItemControl c = control as FilterListItemControl;
            c.DataSource = this.MergeCurrentValue(context);

            // If the property carries no ListBoxAttribute, the lookup yields null and the default
            // display member is used.
            ListBoxAttribute lba = ((ListBoxAttribute)context
                .PropertyDescriptor.Attributes[typeof(ListBoxAttribute)]);
            if (lba != null)
                c.DisplayMember = lba.DisplayMember;
            else
                c.DisplayMember = Administrator.ContextViews.Common.DefaultDisplayMember;
            c.SelectedItem = value;
            // Read-only properties get a disabled control.
            c.Enabled = !context.PropertyDescriptor.IsReadOnly;

            string text = ExpandingDisplaySetText(context);
            if (value is DataObject)
            {
                string[] privileges = ParsePrivileges(context);
                // Counts how many parsed privileges are set on the object. For example, if two
                // privileges are parsed and only one is set, the count of 1 differs from the
                // length of 2, so the grid is disabled and the text lists both privileges.
                if (privileges.Length != privileges.Where(p => Role.IsRoleSet(value as DataObject, p)).Count())
                {
                    c.GridControl.Enabled = false;
                    text = Common.AdministratorRestricted + " (" + string.Join(", ", privileges) + ")";
                }
            }
            c.SetFilterDescription(text);
            // Any selection change raises the flag that Value checks.
            c.SelectedValueChanged += new SelectedValueChangedHandler<object>(FilterListBoxEditor_SelectedObjectChanged);
        }

        void FilterListBoxEditor_SelectedObjectChanged(object sender, SelectedObjectChanged<object> e)
        {
            IsValueChanged = true;
        }

        /// <summary>
        /// Does nothing, so state set in SetupEntryControl, including the event subscription, is
        /// left as is.
        /// </summary>
        public override void ResetEntryControl(System.Windows.Forms.Control control)
        { }

        /// <summary>
        /// Returns the value of the object being edited. Typically it would be value, but
        /// there can be occasions where this changes, e.g. PropertyTab
        /// </summary>
        /// <param name="control">the entry control</param>
        /// <param name="originalValue">The current value, in case you want to compare it</param>
        /// <returns>the edited value</returns>
        public override object Value(System.Windows.Forms.Control control, object originalValue)
        {
            FilterListItemControl c = control as FilterListItemControl;
            if (IsValueChanged)
            {
                object value = c.SelectedItem;
                // This is a reference comparison on objects, so the selection is returned only
                // when a change was flagged and it is a different instance; otherwise the original
                // value is kept.
                if (value != originalValue)
                    return value;
            }
            return originalValue;
        }


        #endregion

        #endregion

        #endregion Overrides
    }

}
