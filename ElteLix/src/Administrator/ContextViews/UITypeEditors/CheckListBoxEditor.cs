/*
 * Builds, fills and reads back a checked-list editor for a property that holds a list of T items.
 * Values loads every T from ObjectPopulation and narrows the set by each edited instance's own
 * predicate and by the base filters, then drops duplicates and excluded entries. SetupEntryControl
 * fills the list box, checks the items in the current value and hooks change tracking. Value turns
 * the checked items back into a list, but only once the entry control has been set. Failures in
 * Values are logged and give an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.UserInterface;
using SCDB = ElteLix.Library.Utility.SqlClientDebugging;
using ElteLix.Administrator.Core.CollectorTypes;
using ElteLix.Administrator.Core.Classes;
using ElteLix.Administrator.ContextViews.Attributes;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
	public class CheckListBoxEditor<T> : ListEditor where T : IListBoxItem
	{
		public CheckListBoxEditor()
			: base(typeof(CheckListItemEditorControl))
		{
		}

		public override List<IListBoxItem> Values(ITypeDescriptorContext context)
		{
			List<IListBoxItem> combinedFilterItems;
			try
			{
				// When the population holds no T items, an empty list is returned before any
				// instance is examined.
				IEnumerable<IListBoxItem> source = ObjectPopulation.Instance.GetList(typeof(T)).Cast<IListBoxItem>();
				if (source == null || source.Count<IListBoxItem>() < 1)
				{
					combinedFilterItems = Enumerable.Empty<IListBoxItem>().ToList();
				}
				else
				{
					object[] array = null;
					// Several selected objects arrive as an array; a single object is wrapped so
					// that both cases share the loop below.
					if (context != null && context.Instance != null)
					{
						if (context.Instance is Array)
						{
							array = (object[])context.Instance;
						}
						else
						{
							array = new object[]
							{
								context.Instance
							};
						}
					}
					bool disabledByReference = false;
					object[] array2 = array;
					// Filtering is cumulative: each instance narrows the source already narrowed
					// by the previous ones, so with two instances only items passing both
					// predicates and filters remain.
					for (int i = 0; i < array2.Length; i++)
					{
						object obj = array2[i];
						Func<object, bool> itemPredication = null;
						if (obj is IListBoxItemPredication)
						{
							string text = string.Empty;
							itemPredication = ((IListBoxItemPredication)obj).ListBoxItemPredication(context, typeof(T), ref text);
							// Only the first instance that supplies a predicate sets the
							// disabled-by reference text; later instances still filter but leave
							// that text alone.
							if (!disabledByReference)
							{
								base.DisabledByControlReference = text;
								disabledByReference = true;
							}
						}
						if (itemPredication == null)
						{
							// An instance without a predicate keeps every non-null item.
							itemPredication = delegate(object item)
							{
								return item != null;
							};
						}
						source = source.Cast<object>().Where(itemPredication).Cast<IListBoxItem>();
						string[] array3 = base.Filters(context);
						source = this.InheritedFilteredObjects(source, array3);
					}
					// Duplicates are removed first, then excluded items are dropped and the
					// combined filter entries are built from what is left.
					combinedFilterItems = this.CombinedFilterItems(this.ExcludeFiltered(source.Distinct<IListBoxItem>()).ToList<IListBoxItem>());
				}
			}
			catch (System.Exception value)
			{
				SCDB.LogExceptionDetails(value);
				combinedFilterItems = Enumerable.Empty<IListBoxItem>().ToList<IListBoxItem>();
			}
			return combinedFilterItems;
		}

		public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			CheckListItemEditorControl checkListItemEditorControl = control as CheckListItemEditorControl;
			base.SetupCellValue(context, checkListItemEditorControl.ListBox);
			string text = base.SetTextForGroupedControl();
			// With several objects selected, value becomes the shared property value only if each
			// object's value matches the first under the != operator; one mismatch leaves null,
			// and nothing gets checked.
			if (context != null && context.Instance is Array)
			{
				value = null;
				for (int i = 0; i < ((object[])context.Instance).Length; i++)
				{
					PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(((object[])context.Instance)[i]);
					PropertyDescriptor propertyDescriptor = properties.Find(context.PropertyDescriptor.Name, true);
					object arrayValue = propertyDescriptor.GetValue(((object[])context.Instance)[i]);
					if (i > 0 && arrayValue != value)
					{
						value = null;
						break;
					}
					value = arrayValue;
				}
			}
			List<IListBoxItem> list = value as List<IListBoxItem>;
			if (list != null)
			{
				foreach (IListBoxItem item in list)
				{
					int num = checkListItemEditorControl.ListBox.Items.IndexOf(item);
					if (num != -1)
					{
						((CheckedListBox)checkListItemEditorControl.ListBox).SetItemChecked(num, true);
					}
					// A checked data object that fails any context filter disables the whole
					// control and replaces the description with the disabled-by-filter text plus
					// the filters joined by "; ".
					if (item is DataObject)
					{
						string[] array = base.Filters(context);
						if (array.Length != array.Count(filter => this.FilterApplies(item as DataObject, filter)))
						{
							checkListItemEditorControl.Enabled = false;
							text = string.Concat(Utility.ResourceString("ContextViews.UITypeEditors.CheckListBoxEditor.DisabledByFilter"), string.Join("; ", array));
						}
					}
				}
				checkListItemEditorControl.SetFilterDescription(text);
			}
			checkListItemEditorControl.Height = checkListItemEditorControl.PreferredHeight();
			CheckedListBox checkedListBox;
			if ((checkedListBox = (checkListItemEditorControl.ListBox as CheckedListBox)) != null)
			{
				checkedListBox.ItemCheck += delegate(object sender, ItemCheckEventArgs e)
				{
					// Only a real change of check state marks the editor as user-modified.
					if (e.NewValue != e.CurrentValue)
					{
						this.UserModifiable = true;
						checkListItemEditorControl.Modified = true;
					}
				};
			}
		}

		public override void ResetEntryControl(Control control)
		{
			CheckListItemEditorControl checkListItemEditorControl = control as CheckListItemEditorControl;
			base.ResetCellValue(checkListItemEditorControl.ListBox, true);
		}

		public override object Value(Control control, object originalValue)
		{
			if (base.EntryControlValueSet)
			{
				CheckListItemEditorControl checkListItemEditorControl = control as CheckListItemEditorControl;
				// When the entry control was never set, the original list comes back untouched.
				return base.ConvertCheckedListItems(checkListItemEditorControl.SelectedItems, originalValue as List<IListBoxItem>);
			}
			return originalValue;
		}
	}
}
