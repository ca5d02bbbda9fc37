/*
 * Shows and edits a set of custom modules for a property grid. The converter turns one list item
 * into its display text, and a collection into a comma-separated list of only its on-demand
 * modules, whether called as a TypeConverter or as a custom formatter. The editor fills a checked
 * list box with the cached on-demand modules sorted by display text, and checks those in the
 * current value. On read-back it merges the checked items with every module that is not on-demand.
 * The navigation methods step through the same sorted list, which Values rebuilds from the cache
 * on each call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using ElteLix.Administrator.ContextViews.CustomModules;
using ElteLix.Administrator.ContextViews.UITypeEditors;

using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.Packages
{
    internal class CustomModuleTypeConverter<T> : TypeConverter, IFormatProvider, ICustomFormatter where T : IListBoxItem
    {
        /// <summary>
        /// Returns null for any value that is neither an item nor an enumerable, so callers fall
        /// back to base conversion or ToString.
        /// </summary>
        private object ValueToString(object value)
        {
            // The item test comes first, so an item that is also enumerable shows its own
            // DisplayText rather than a joined list.
            if (value is IListBoxItem)
            {

                return ((IListBoxItem)value).DisplayText;
            }
            System.Collections.IEnumerable list = value as System.Collections.IEnumerable;
            if (list != null)
            {
                // Each element is cast to CustomModule, so a collection holding other IListBoxItem
                // types throws InvalidCastException. Only modules whose Loading flags include
                // OnDemand are joined. For example, A (OnDemand) and B (not) give "A", even though
                // B stays in the value.
                string[] customModuleNames = (from IListBoxItem source in list
                                            where ((((CustomModule)source).Loading & (CustomModuleLoading.OnDemand)) == (CustomModuleLoading.OnDemand))
                                            select source.DisplayText).ToArray();
                return System.String.Join(", ", customModuleNames);
            }
            return null;

        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // A null value, or one ValueToString cannot render, falls through to the base
                // TypeConverter.
                if (value != null)
                {
                    object customModules = ValueToString(value);
                    if (customModules != null)
                    {
                        return customModules;
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Handing back itself for ICustomFormatter makes String.Format calls that use this
        /// provider go through Format below.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }
            return null;
        }

        public string Format(string format, object value, IFormatProvider formatProvider)
        {
            object customModules = ValueToString(value);
            if (customModules != null)
            {
                return customModules as string;
            }
            // Values that are neither items nor collections keep their own ToString text.
            return value.ToString();
        }
    }

    public class CustomModuleCheckListBoxEditor<T> : ListEditor, IListEditorNavigation where T : CustomModule
    {
        public CustomModuleCheckListBoxEditor()
            : base(typeof(CheckListItemEditorControl))
        {
        }

        public override List<IListBoxItem> Values(ITypeDescriptorContext context)
        {
            // Any failure while reading the cache is traced and gives an empty list, so the editor
            // and navigation see no entries.
            try
            {
                BindingList<T> customModuleList = DataObject.Cache.Populate<T>();
                // Null entries are skipped and the result is sorted by DisplayText. The list box
                // and all navigation methods depend on this order.
                return (from source in customModuleList where source != null && ((source.Loading & CustomModuleLoading.OnDemand) == CustomModuleLoading.OnDemand) orderby source.DisplayText select source).Cast<IListBoxItem>().ToList();
            }
            catch (Exception x)
            {
                Tracer.Exception(x);
                return new List<IListBoxItem>();
            }
        }

        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var checkListItemEditorControl = (control as CheckListItemEditorControl);

            this.SetupCellValue(context, checkListItemEditorControl.CheckedListBox1);
            // ClearSelected only removes the highlight. Check marks are set just below from the
            // current value.
            checkListItemEditorControl.CheckedListBox1.ClearSelected();

            if (value != null)
            {
                if (value is System.Collections.IEnumerable)
                {
                    foreach (var selectedItem in (value as System.Collections.IEnumerable).Cast<IListBoxItem>().ToArray())
                    {
                        // Items in the value that are not in the on-demand list, such as modules
                        // that load otherwise, give -1 and stay unchecked.
                        int index = checkListItemEditorControl.CheckedListBox1.Items.IndexOf(selectedItem);
                        if (index != -1) //-1 not fount
                            checkListItemEditorControl.CheckedListBox1.SetItemChecked(index, true);
                    }
                }
            }

            // At setup, OK is enabled only when at least one item is already checked.
            checkListItemEditorControl.EanbleOkButton = checkListItemEditorControl.CheckedListBox1.CheckedItems.Count > 0;

            CheckedListBox checkedListBox = checkListItemEditorControl.CheckedListBox1;
            if (checkedListBox != null)
            {
                // ItemCheck fires before the state changes, so CurrentValue and NewValue are
                // compared. Any real toggle, even unchecking the last item, marks the value
                // changed and enables OK.
                checkedListBox.ItemCheck += (sender, e) =>
                {
                    if (e.CurrentValue != e.NewValue) //new value selected
                    {
                        this.IsValueChanged = true;
                        checkListItemEditorControl.EanbleOkButton = true;
                    }
                };
            }
        }

        public override void ResetEntryControl(Control control)
        {
            var checkListItemEditorControl = (control as CheckListItemEditorControl);
            this.ResetCellValue(checkListItemEditorControl.CheckedListBox1, true);

        }

        public override object Value(Control control, object originalValue)
        {
            CheckListItemEditorControl checkListItemEditorControl = (control as CheckListItemEditorControl);
            object result;
            List<IListBoxItem> value = checkListItemEditorControl.CheckedListBox1.CheckedItems.Cast<IListBoxItem>().ToList();
            try
            {
                BindingList<T> bindingList = DataObject.Cache.Populate<T>();
                // Non-on-demand modules never appear in the list box, so they are added back here
                // to keep them in the result. For example, checked A plus cached non-on-demand B
                // gives [A, B], then sorted.
                value.AddRange(bindingList.Cast<object>().Where<object>(delegate (object source)
                {
                    return source != null &&
                     (((CustomModule)source).Loading & CustomModuleLoading.OnDemand) == 0;
                })
                .Cast<IListBoxItem>());
                result = this.ConvertCheckedListItems(from selectedItem in value orderby selectedItem.DisplayText select selectedItem, originalValue as List<IListBoxItem>);
            }
            catch (Exception x)
            {
                Tracer.Exception(x);
                // On failure the error is traced and null is returned instead of a list.
                result = null;
            }
            return result;
        }
        public object First(ITypeDescriptorContext typeDescriptorContext)
        {
            // Returns the first entry of the sorted on-demand list.
            List<IListBoxItem> baseList = this.Values(typeDescriptorContext);
            return baseList.First();
        }

        public object Previous(ITypeDescriptorContext typeDescriptorContext, object value)
        {
            List<IListBoxItem> baseList = this.Values(typeDescriptorContext);
            // Matching uses == on interface references, which is reference identity. A value not
            // in the list gives -1, so Previous returns the value unchanged.
            int index = baseList.FindIndex((IListBoxItem i) => i == (value as IListBoxItem));
            if (index - 1 >= 0)
            {
                return baseList[index - 1];
            }
            return value;
        }

        public object Next(ITypeDescriptorContext typeDescriptorContext, object value)
        {
            List<IListBoxItem> baseList = this.Values(typeDescriptorContext);
            // With index -1 for an unknown value, index + 1 is 0, so Next returns the first entry.
            int index = baseList.FindIndex((IListBoxItem i) => i == (value as IListBoxItem));
            if (index + 1 < baseList.Count)
            {
                return baseList[index + 1];
            }
            return value;
        }

        public object Last(ITypeDescriptorContext typeDescriptorContext)
        {
            List<IListBoxItem> baseList = this.Values(typeDescriptorContext);
            return baseList.Last();
        }

        /// <summary>
        /// Searches forward from just after the current item for a Value whose text starts with
        /// text, then wraps to the part before it. The current item itself is never matched. For
        /// example, in [Alpha, Beta, Bravo] with current Bravo and text "B", the forward range is
        /// empty and the wrap finds Beta.
        /// </summary>
        public object NextValueStartingWith(ITypeDescriptorContext typeDescriptorContext, object value, string text)
        {
            List<IListBoxItem> baseList = this.Values(typeDescriptorContext);
            int index = baseList.FindIndex((IListBoxItem i) => i == (value as IListBoxItem));
            object result = value;
            try
            {
                int found = -1;
                if (index + 1 < baseList.Count)
                {
                    // StartsWith here is case-sensitive and uses the current culture.
                    found = baseList.FindIndex(index + 1, baseList.Count - (index + 1), (IListBoxItem i) => i.Value.ToString().StartsWith(text));
                }
                if (found == -1)
                {
                    // When index is 0 or -1 there is nothing before the current item, and an
                    // unknown value was already searched in full from index 0.
                    if (index - 1 >= 0)
                    {
                        found = baseList.FindIndex(0, index, (IListBoxItem i) => i.Value.ToString().StartsWith(text));
                    }
                }
                if (found != -1)
                {
                    result = baseList[found];
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool Nullable
        {
            get
            {
                return true;
            }
        }


    }

}
