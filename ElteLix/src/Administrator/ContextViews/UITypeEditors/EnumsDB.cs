/*
 * Provides list-box editors for nullable item lists and for enum or bool properties. The two null
 * editors wrap the single-select and filtered list editors by inserting a null entry at the top.
 * That entry is labelled from a NullListBoxtItemTextAttribute on the property, or from a default
 * resource, and navigation translates it back to null. EnumListBoxEditor builds items from an
 * enum's members, or true and false for bool, selects one, and steps first, previous, next, last
 * or by typed prefix through the same list Values returns. EnumCheckListBoxEditor shows a
 * flags-style enum as checkboxes, checking each item whose bits are all set in the value and ORing
 * the checked ids back into an enum.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.UserInterface;
using SCDB = ElteLix.Library.Utility.SqlClientDebugging;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
	/// <summary>
	/// Names the resource key whose text labels the null entry of a nullable list editor; the key
	/// is resolved again each time ResourceString is read.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	internal class NullListBoxtItemTextAttribute : ListBoxAttribute
	{
		private string _ResourceName;

		public string ResourceName
		{
			get
			{
				return this._ResourceName;
			}
			set
			{
				this._ResourceName = value;
			}
		}

		public string ResourceString
		{
			get
			{
				return Utility.ResourceString(this.ResourceName);
			}
		}

		public NullListBoxtItemTextAttribute(string resourceName)
		{
			this.ResourceName = resourceName;
		}

		/// <summary>
		/// Without an argument, the default key is used; it is the same key the editors fall back
		/// to when the attribute is absent.
		/// </summary>
		public NullListBoxtItemTextAttribute()
			: this("ContextViews.UITypeEditors.EnumsDB.NullListBoxtItemTextAttributeDefault")
		{
		}
	}

	/// <summary>
	/// Single-select list editor whose first item stands for null.
	/// </summary>
	public class NullListBoxEditor<T> : ListBoxEditor<T> where T : IListBoxItem
	{
		public NullListBoxEditor()
		{
		}

		public override List<IListBoxItem> Values(ITypeDescriptorContext context)
		{
			List<IListBoxItem> list = base.Values(context);
			// The null entry always goes to index 0, whichever text source applies; FindIndex
			// relies on that position to locate a null value.
			if (context != null && context.PropertyDescriptor != null)
			{
				NullListBoxtItemTextAttribute nullListBoxtItemTextAttribute = context.PropertyDescriptor.Attributes[typeof(NullListBoxtItemTextAttribute)] as NullListBoxtItemTextAttribute;
				if (nullListBoxtItemTextAttribute != null)
				{
					list.Insert(0, new NullListBoxItem(nullListBoxtItemTextAttribute.ResourceString));
				}
				else
				{
					list.Insert(0, new NullListBoxItem(Utility.ResourceString("ContextViews.UITypeEditors.EnumsDB.NullListBoxtItemTextAttributeDefault")));
				}
			}
			else
			{
				list.Insert(0, new NullListBoxItem(Utility.ResourceString("ContextViews.UITypeEditors.EnumsDB.NullListBoxtItemTextAttributeDefault")));
			}
			return list;
		}

		/// <summary>
		/// Converts the placeholder back to a real null, so navigation never hands the
		/// NullListBoxItem itself to the property.
		/// </summary>
		private object CheckForNullItem(object item)
		{
			if (item is NullListBoxItem)
			{
				return null;
			}
			return item;
		}

		public override int FindIndex(List<IListBoxItem> items, object value)
		{
			// A null value is matched to the placeholder at index 0, so a cleared property selects
			// the top entry.
			if (value == null)
			{
				value = items[0];
			}
			return base.FindIndex(items, value);
		}

		public override object First(ITypeDescriptorContext typeDescriptorContext)
		{
			return this.CheckForNullItem(base.First(typeDescriptorContext));
		}

		public override object Next(ITypeDescriptorContext typeDescriptorContext, object value)
		{
			return this.CheckForNullItem(base.Next(typeDescriptorContext, value));
		}

		public override object Previous(ITypeDescriptorContext typeDescriptorContext, object value)
		{
			return this.CheckForNullItem(base.Previous(typeDescriptorContext, value));
		}

		public override object Last(ITypeDescriptorContext typeDescriptorContext)
		{
			return this.CheckForNullItem(base.Last(typeDescriptorContext));
		}

		public override bool Nullable
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Filtered counterpart of NullListBoxEditor, with the same null-entry handling.
	/// </summary>
	public class NullFilterListBoxEditor<T> : FilterListBoxEditor<T> where T : IListBoxItem
	{
		public NullFilterListBoxEditor()
		{
		}

		public override List<IListBoxItem> Values(ITypeDescriptorContext context)
		{
			List<IListBoxItem> values;
			// If the base returns null, an empty list is used so the placeholder can still be
			// inserted, which leaves a one-item list.
			if ((values = base.Values(context)) == null)
			{
				values = Enumerable.Empty<IListBoxItem>().ToList<IListBoxItem>();
			}
			List<IListBoxItem> list = values;
			if (context != null && context.PropertyDescriptor != null)
			{
				NullListBoxtItemTextAttribute nullListBoxtItemTextAttribute = context.PropertyDescriptor.Attributes[typeof(NullListBoxtItemTextAttribute)] as NullListBoxtItemTextAttribute;
				if (nullListBoxtItemTextAttribute != null)
				{
					list.Insert(0, new NullListBoxItem(nullListBoxtItemTextAttribute.ResourceString));
				}
				else
				{
					list.Insert(0, new NullListBoxItem(Utility.ResourceString("ContextViews.UITypeEditors.EnumsDB.NullListBoxtItemTextAttributeDefault")));
				}
			}
			else
			{
				list.Insert(0, new NullListBoxItem(Utility.ResourceString("ContextViews.UITypeEditors.EnumsDB.NullListBoxtItemTextAttributeDefault")));
			}
			return list;
		}

		private object CheckForNullItem(object item)
		{
			if (item is NullListBoxItem)
			{
				return null;
			}
			return item;
		}

		public override int FindIndex(List<IListBoxItem> items, object value)
		{
			if (value == null)
			{
				value = items[0];
			}
			return base.FindIndex(items, value);
		}

		public override object First(ITypeDescriptorContext typeDescriptorContext)
		{
			return this.CheckForNullItem(base.First(typeDescriptorContext));
		}

		public override object Next(ITypeDescriptorContext typeDescriptorContext, object value)
		{
			return this.CheckForNullItem(base.Next(typeDescriptorContext, value));
		}

		public override object Previous(ITypeDescriptorContext typeDescriptorContext, object value)
		{
			return this.CheckForNullItem(base.Previous(typeDescriptorContext, value));
		}

		public override object Last(ITypeDescriptorContext typeDescriptorContext)
		{
			return this.CheckForNullItem(base.Last(typeDescriptorContext));
		}

		public override bool Nullable
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Single-select editor for an enum or bool T that also provides navigation, stepping through
	/// the values in list order.
	/// </summary>
	public class EnumListBoxEditor<T> : ListEditor, IListEditorNavigation where T : struct
	{
		public EnumListBoxEditor()
			: base(typeof(ListBoxEditorControl))
		{
		}

		public override List<IListBoxItem> Values(ITypeDescriptorContext context)
		{
			List<IListBoxItem> _results = new List<IListBoxItem>();
			if (context != null)
			{
				ElteLix.Administrator.ContextViews.TypeConverters.IEnumItemPredication enumItemPredication = null;
				if (context.Instance != null)
				{
					enumItemPredication = (context.Instance as ElteLix.Administrator.ContextViews.TypeConverters.IEnumItemPredication);
				}
				Type typeFromHandle = typeof(T);
				if (typeFromHandle.IsEnum)
				{
					// Public fields include the enum's special-named instance backing field, which
					// is skipped; each remaining field is an enum member.
					FieldInfo[] fields = typeFromHandle.GetFields();
					for (int i = 0; i < fields.Length; i++)
					{
						FieldInfo fieldInfo = fields[i];
						if (!fieldInfo.IsSpecialName)
						{
							// The argument is ignored when reading a static member field, so this
							// simply yields the member's value.
							Enum obj = fieldInfo.GetValue(typeof(T)) as Enum;
							string name = Utility.EnumResourceString(obj);
							object[] customAttributes;
							// Members marked Browsable(false) are hidden, as is any member the
							// edited instance's predicate rejects.
							if ((customAttributes = fieldInfo.GetCustomAttributes(typeof(BrowsableAttribute), true)).Length != 0 && !((BrowsableAttribute)customAttributes[0]).Browsable)
							{
								continue;
							}
							if (enumItemPredication != null && !enumItemPredication.EnumItemPredication(context, typeof(T), obj))
							{
								continue;
							}
							// An item's id is the member's integer value, which IndexOf and
							// ConvertFromListBoxItem turn back into T.
							_results.Add(new ListBoxItem(Convert.ToInt32(obj), name));
						}
					}
				}
				else if (typeFromHandle == typeof(bool))
				{
					// For bool, true gets id 1 and false id 0, with true listed first.
					_results.Add(new ListBoxItem(Convert.ToInt32(true), Utility.ResourceString("ContextViews.UITypeEditors.EnumsDB.True")));
					_results.Add(new ListBoxItem(Convert.ToInt32(false), Utility.ResourceString("ContextViews.UITypeEditors.EnumsDB.False")));
				}
				_results = this.ExcludeFiltered(_results.AsEnumerable<IListBoxItem>()).ToList<IListBoxItem>();
			}
			return _results;
		}

		/// <summary>
		/// Returns the position of value among items, or -1 if no item matches; for items with ids
		/// 0, 1 and 2 and a value whose integer is 2, the loop breaks at num 2.
		/// </summary>
		private int IndexOf(IEnumerable<IListBoxItem> items, object value)
		{
			int num = 0;
			Type typeFromHandle = typeof(T);
			using (IEnumerator<IListBoxItem> enumerator = items.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IListBoxItem current = enumerator.Current;
					if (typeFromHandle.IsEnum)
					{
						Enum enum2 = (Enum)Enum.ToObject(typeof(T), current.Id);
						if (value is Enum && Enum.Equals(value, enum2))
						{
							break;
						}
					}
					else if (typeFromHandle == typeof(bool) && Convert.ToInt32(value) == current.Id)
					{
						break;
					}
					num++;
				}
			}
			// Running off the end leaves num equal to the count, which is reported as not found.
			if (num >= Enumerable.Count<IListBoxItem>(items))
			{
				return -1;
			}
			return num;
		}

		public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			ListBoxEditorControl listBoxEditorControl = control as ListBoxEditorControl;
			base.SetupCellValue(context, listBoxEditorControl.ListBox);
			listBoxEditorControl.SetFilterDescription(base.SetTextForGroupedControl());
			// The change handler is attached only after the initial selection, so setting
			// SelectedIndex here does not mark the control as modified.
			this.UserModifiable = false;
			listBoxEditorControl.ListBox.SelectedIndex = this.IndexOf(Enumerable.Cast<IListBoxItem>(listBoxEditorControl.ListBox.Items), value);
			// The height fits every item: ItemHeight 13 with 4 items and vertical padding 6 gives
			// 58, and it is never less than 5.
			int num = listBoxEditorControl.ListBox.ItemHeight * listBoxEditorControl.ListBox.Items.Count;
			num += listBoxEditorControl.Padding.Vertical;
			listBoxEditorControl.Height = Math.Max(num, 5);
			listBoxEditorControl.ListBox.SelectedIndexChanged += delegate(object sender, EventArgs e)
			{
				this.UserModifiable = true;
				listBoxEditorControl.Modified = true;
			};
		}

		public override void ResetEntryControl(Control control)
		{
		}

		public override object Value(Control control, object originalValue)
		{
			if (!base.EntryControlValueSet)
			{
				return originalValue;
			}
			ListBoxEditorControl listBoxEditorControl = control as ListBoxEditorControl;
			// When nothing is selected, the original value is kept.
			if (listBoxEditorControl.SelectedItem is IListBoxItem)
			{
				return this.ConvertFromListBoxItem(listBoxEditorControl.SelectedItem as IListBoxItem, originalValue);
			}
			return originalValue;
		}

		/// <summary>
		/// Returns the item's value as T, or originalValue when the two are already equal; for any
		/// other kind of T, originalValue comes back.
		/// </summary>
		private object ConvertFromListBoxItem(IListBoxItem listBoxItem, object originalValue)
		{
			Type typeFromHandle = typeof(T);
			if (typeFromHandle.IsEnum)
			{
				object obj = Enum.ToObject(typeof(T), listBoxItem.Id);
				if (originalValue == null || !Enum.Equals(originalValue, obj as Enum))
				{
					return obj;
				}
			}
			else if (typeFromHandle == typeof(bool))
			{
				// Id 0 becomes false and any other id becomes true.
				object obj2 = Convert.ToBoolean(listBoxItem.Id);
				if (originalValue == null || !Enum.Equals(originalValue, obj2))
				{
					return obj2;
				}
			}
			return originalValue;
		}

		public object First(ITypeDescriptorContext typeDescriptorContext)
		{
			List<IListBoxItem> list = this.Values(typeDescriptorContext);
			// Passing null as the original forces the converted first item to be returned.
			return this.ConvertFromListBoxItem(list.First<IListBoxItem>(), null);
		}

		public object Previous(ITypeDescriptorContext typeDescriptorContext, object value)
		{
			List<IListBoxItem> list = this.Values(typeDescriptorContext);
			// An unmatched value gives -1, so Previous returns the value unchanged while Next
			// moves to the first item.
			int num = this.IndexOf(list, value);
			if (num - 1 >= 0)
			{
				return this.ConvertFromListBoxItem(list[num - 1], value);
			}
			return value;
		}

		public object Next(ITypeDescriptorContext typeDescriptorContext, object value)
		{
			List<IListBoxItem> list = this.Values(typeDescriptorContext);
			int num = this.IndexOf(list, value);
			if (num + 1 < list.Count)
			{
				return this.ConvertFromListBoxItem(list[num + 1], value);
			}
			return value;
		}

		public object Last(ITypeDescriptorContext typeDescriptorContext)
		{
			List<IListBoxItem> list = this.Values(typeDescriptorContext);
			return this.ConvertFromListBoxItem(list.Last<IListBoxItem>(), null);
		}

		public object NextValueStartingWith(ITypeDescriptorContext typeDescriptorContext, object value, string text)
		{
			List<IListBoxItem> list = this.Values(typeDescriptorContext);
			// The search runs forward from the item after the current one, then wraps to the items
			// before it, so the current item itself is never tested; with five items and the
			// current one at 2, indexes 3 to 4 are tried, then 0 to 1. Matching is a
			// case-insensitive prefix test in the current culture.
			int num = this.IndexOf(list, value);
			object obj = value;
			try
			{
				int i = -1;
				if (num < list.Count - 1)
				{
					i = list.FindIndex(num + 1, item => item.ListBoxDisplayName.StartsWith(text, StringComparison.CurrentCultureIgnoreCase));
				}
				if (i == -1 && num > 0)
				{
					i = list.FindIndex(0, num, item => item.ListBoxDisplayName.StartsWith(text, StringComparison.CurrentCultureIgnoreCase));
				}
				if (i > -1)
				{
					obj = this.ConvertFromListBoxItem(list[i], value);
				}
			}
			catch (Exception)
			{
			}
			// Any exception during the search leaves the original value.
			return obj;
		}

		/// <summary>
		/// Enum and bool values in this editor have no null entry.
		/// </summary>
		public bool Nullable
		{
			get
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Checked-list editor that treats T as a set of bit flags.
	/// </summary>
	public class EnumCheckListBoxEditor<T> : ListEditor where T : struct
	{
		public EnumCheckListBoxEditor()
			: base(typeof(CheckListItemEditorControl))
		{
		}

		public override List<IListBoxItem> Values(ITypeDescriptorContext context)
		{
			List<IListBoxItem> _results = new List<IListBoxItem>();
			if (context != null)
			{
				ElteLix.Administrator.ContextViews.TypeConverters.IEnumItemPredication enumItemPredication = null;
				if (context.Instance != null)
				{
					enumItemPredication = (context.Instance as ElteLix.Administrator.ContextViews.TypeConverters.IEnumItemPredication);
				}
				Type typeFromHandle = typeof(T);
				if (typeFromHandle.IsEnum)
				{
					FieldInfo[] fields = typeFromHandle.GetFields();
					for (int i = 0; i < fields.Length; i++)
					{
						FieldInfo fieldInfo = fields[i];
						if (!fieldInfo.IsSpecialName)
						{
							Enum obj = fieldInfo.GetValue(typeof(T)) as Enum;
							string name = Utility.EnumResourceString(obj);
							object[] customAttributes;
							if ((customAttributes = fieldInfo.GetCustomAttributes(typeof(BrowsableAttribute), true)).Length != 0 && !((BrowsableAttribute)customAttributes[0]).Browsable)
							{
								continue;
							}
							if (enumItemPredication != null && !enumItemPredication.EnumItemPredication(context, typeof(T), obj))
							{
								continue;
							}
							_results.Add(new ListBoxItem(Convert.ToInt32(obj), name));
						}
					}
					// Unlike the single-select editor, a bool T produces no items here.
					_results = this.ExcludeFiltered(_results.AsEnumerable<IListBoxItem>()).ToList<IListBoxItem>();
				}
			}
			return _results;
		}

		public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			CheckListItemEditorControl checkListItemEditorControl = control as CheckListItemEditorControl;
			base.SetupCellValue(context, checkListItemEditorControl.ListBox);
			if (context != null && context.Instance is Array)
			{
				value = null;
				for (int i = 0; i < ((object[])context.Instance).Length; i++)
				{
					PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(((object[])context.Instance)[i]);
					PropertyDescriptor propertyDescriptor = properties.Find(context.PropertyDescriptor.Name, true);
					object arrayValue = propertyDescriptor.GetValue(((object[])context.Instance)[i]);
					// Several selected objects share a value only if all values are equal under
					// object.Equals; otherwise value is null and nothing is checked.
					if (i > 0 && !object.Equals(arrayValue, value))
					{
						value = null;
						break;
					}
					value = arrayValue;
				}
			}
			if (value != null)
			{
				for (int j = 0; j < checkListItemEditorControl.ListBox.Items.Count; j++)
				{
					IListBoxItem listBoxItem;
					// Id 0 is skipped because its bits are contained in every value; an item is
					// checked only when all its bits are set, so value 5 checks ids 1 and 4 but
					// not 2.
					if ((listBoxItem = (checkListItemEditorControl.ListBox.Items[j] as IListBoxItem)) != null && listBoxItem.Id != 0 && ((int)value & listBoxItem.Id) == listBoxItem.Id)
					{
						((CheckedListBox)checkListItemEditorControl.ListBox).SetItemChecked(j, true);
					}
				}
			}
			checkListItemEditorControl.SetFilterDescription(string.Empty);
			int num = checkListItemEditorControl.ListBox.ItemHeight * checkListItemEditorControl.ListBox.Items.Count;
			num += checkListItemEditorControl.Padding.Vertical;
			// Uses the same sizing as the single-select editor, plus 20 extra pixels.
			checkListItemEditorControl.Height = Math.Max(num, 5) + 20;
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
		}

		public override object Value(Control control, object originalValue)
		{
			if (!base.EntryControlValueSet)
			{
				return originalValue;
			}
			// Checked ids are ORed together, so ids 1 and 4 give 5, and no checked items give the
			// zero value of T.
			int num = 0;
			CheckListItemEditorControl checkListItemEditorControl = control as CheckListItemEditorControl;
			foreach (object current in checkListItemEditorControl.SelectedItems)
			{
				if (current is IListBoxItem)
				{
					num |= ((IListBoxItem)current).Id;
				}
			}
			return Enum.ToObject(typeof(T), num);
		}
	}
}
