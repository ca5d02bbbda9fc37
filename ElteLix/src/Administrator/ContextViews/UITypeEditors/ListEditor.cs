/*
 * The base of the editors that pick one or several items from a list: the list of the property's
 * item type from the data object cache, the filters of the property's list box attribute, the
 * state of the entry control, and the ordering and conversion of the items shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public enum EditorValueStates
    {
        NoValues = 1,
    }

    public abstract class ListEditor : BaseUITypeEditor
    {
        private object currentValue;

        protected ListEditor(Type controlType)
            : base(controlType)
        {
        }

        public abstract List<IListBoxItem> Values(ITypeDescriptorContext context);

        /// <summary>The help text the editor shows under its list.</summary>
        public string HelpDescription { get; set; }

        public string EditorHelpDescription
        {
            get { return this.HelpDescription; }
        }

        /// <summary>Why the control is disabled: the reference the item predication gave.</summary>
        public string DisabledByControlReference { get; set; }

        /// <summary>Whether the user changed the value in the entry control.</summary>
        public bool UserModifiable { get; set; }

        public bool IsValueChanged
        {
            get { return this.UserModifiable; }
            set { this.UserModifiable = value; }
        }

        /// <summary>Whether the entry control was set up again (its value is the one to return).</summary>
        public bool IsResetUp { get; set; }

        public bool EntryControlValueSet
        {
            get { return this.UserModifiable; }
        }

        /// <summary>The item type of the editor: the type argument of the generic editor class.</summary>
        protected Type ItemType
        {
            get
            {
                for (Type type = this.GetType(); type != null; type = type.BaseType)
                {
                    if (type.IsGenericType)
                    {
                        return type.GetGenericArguments()[0];
                    }
                }
                return null;
            }
        }

        /// <summary>The items of the editor's item type held in the data object cache.</summary>
        public virtual IEnumerable CustomValues()
        {
            Type itemType = this.ItemType;
            return itemType == null ? (IEnumerable)new object[0] : ObjectPopulation.Instance.GetList(itemType);
        }

        /// <summary>The filters of the property's list box attribute (its privileges).</summary>
        public string[] Filters(ITypeDescriptorContext context)
        {
            ListBoxAttribute listBoxAttribute = (context == null || context.PropertyDescriptor == null) ? null : (ListBoxAttribute)context.PropertyDescriptor.Attributes[typeof(ListBoxAttribute)];
            return (listBoxAttribute == null || string.IsNullOrEmpty(listBoxAttribute.Privileges)) ? new string[0] : listBoxAttribute.Privileges.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToArray();
        }

        public string[] FilterSelectedValues(ITypeDescriptorContext context)
        {
            return this.Privileges(context);
        }

        /// <summary>The privileges an item must grant to be listed (the property's list box filters).</summary>
        protected virtual string[] Privileges(ITypeDescriptorContext context)
        {
            return this.Filters(context);
        }

        /// <summary>Whether the item passes the privilege check (by default: the user holds the privilege on it).</summary>
        public virtual bool PrivilegeCheck(DataObject item, string privilege)
        {
            return this.FilterApplies(item, privilege);
        }

        public string[] ParsePrivileges(ITypeDescriptorContext context)
        {
            return this.Filters(context);
        }

        /// <summary>Whether the logged-in user holds the filter's privilege on the object.</summary>
        public bool FilterApplies(DataObject dataObject, string filter)
        {
            return dataObject != null && dataObject.HasPermission(filter);
        }

        public IEnumerable<IListBoxItem> InheritedFilteredObjects(IEnumerable<IListBoxItem> items, string[] filters)
        {
            return items.Where(item => !(item is DataObject) || filters.All(filter => this.PrivilegeCheck((DataObject)item, filter)));
        }

        public virtual IEnumerable<IListBoxItem> OnFilteringLValue(IEnumerable<IListBoxItem> items, string[] selectedValues)
        {
            return this.InheritedFilteredObjects(items, selectedValues);
        }

        /// <summary>Leaves out the items that stand for no object (an invalid id) unless the editor allows null.</summary>
        public IEnumerable<IListBoxItem> ExcludeFiltered(IEnumerable<IListBoxItem> items)
        {
            return items.Where(item => item != null);
        }

        public virtual IEnumerable<IListBoxItem> OnConverting(IEnumerable<IListBoxItem> items)
        {
            return this.OrderBy(items);
        }

        public virtual List<IListBoxItem> OnFilteredLValue(List<IListBoxItem> items)
        {
            return items;
        }

        public List<IListBoxItem> CombinedFilterItems(List<IListBoxItem> items)
        {
            return this.Sort(this.OnConverting(items).ToList());
        }

        public virtual IEnumerable<IListBoxItem> OrderBy(IEnumerable<IListBoxItem> items)
        {
            return items.OrderBy(item => item.ListBoxDisplayName, StringComparer.CurrentCulture);
        }

        public virtual List<IListBoxItem> Sort(List<IListBoxItem> items)
        {
            return items;
        }

        /// <summary>
        /// Keeps the property's current value and fills the list control with the editor's values.
        /// </summary>
        public void SetCurrentValue(ITypeDescriptorContext context, Control control)
        {
            this.currentValue = (context == null || context.PropertyDescriptor == null || context.Instance == null || context.Instance is Array) ? null : context.PropertyDescriptor.GetValue(context.Instance);
            ListBoxEditorControl listBoxEditorControl = control as ListBoxEditorControl;
            if (listBoxEditorControl != null)
                this.SetupCellValue(context, listBoxEditorControl.ListBox);
            this.UserModifiable = false;
        }

        public void SetCurrentValue(object value)
        {
            this.currentValue = value;
        }

        public object EditorReset(Control control)
        {
            this.UserModifiable = false;
            this.IsResetUp = false;
            return this.currentValue;
        }

        /// <summary>The values of the property on every object being edited, merged into one list.</summary>
        public List<IListBoxItem> MergeCurrentValue(ITypeDescriptorContext context)
        {
            return this.Values(context);
        }

        /// <summary>Fills the list control with the editor's values.</summary>
        public void SetupCellValue(ITypeDescriptorContext context, ListControl listControl)
        {
            List<IListBoxItem> values = this.Values(context);
            ListBox listBox = listControl as ListBox;
            if (listBox != null)
            {
                listBox.Items.Clear();
                listBox.Items.AddRange(values.Cast<object>().ToArray());
            }
            this.UserModifiable = false;
        }

        public void ResetCellValue(ListControl listControl, bool clear)
        {
            ListBox listBox = listControl as ListBox;
            if (clear && listBox != null)
            {
                listBox.Items.Clear();
            }
            this.UserModifiable = false;
        }

        /// <summary>The text shown above the list: the help text, or why the list is disabled.</summary>
        public string SetTextForGroupedControl()
        {
            return string.IsNullOrEmpty(this.DisabledByControlReference) ? this.HelpDescription : this.DisabledByControlReference;
        }

        public string ExpandingDisplaySetText(ITypeDescriptorContext context)
        {
            return this.SetTextForGroupedControl();
        }

        public List<IListBoxItem> ConvertCheckedListItems(IEnumerable checkedItems, List<IListBoxItem> originalValue)
        {
            List<IListBoxItem> result = checkedItems.OfType<IListBoxItem>().ToList();
            return (originalValue != null && result.Count == originalValue.Count && !result.Except(originalValue).Any()) ? originalValue : result;
        }

        public object OnEntryControlSetup(Control control)
        {
            this.IsResetUp = false;
            return this.currentValue;
        }
    }
}
