using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using ElteLix.Administrator;
using ElteLix.Administrator.ContextViews.Roles;
using System.Collections;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
	internal class BaseFilterCheckListItemEditor<T> : BaseUITypeEditor
		where T : IListBoxItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseFilterCheckListItemEditor{T}"/> class.
		/// </summary>
		/// <param name="controlType">Type of the control.</param>
		protected BaseFilterCheckListItemEditor(Type controlType)
			: base(controlType)
		{
		}

		public string FilterDescription { get; set; }

		protected string[] Privileges(ITypeDescriptorContext context)
		{
			var desc = context.PropertyDescriptor.Attributes[typeof(FilterListBoxAttribute)] as FilterListBoxAttribute;
			if (desc != null)
				if (!string.IsNullOrEmpty(desc.Privileges))
					return desc.Privileges.Split(';');

			return new[] { "ManageSecurity" };
		}
		
		/// <summary>
		/// Sets up the entry control.
		/// </summary>
		/// <param name="control">Control.</param>
		/// <param name="context">Context.</param>
		/// <param name="provider">Provider.</param>
		/// <param name="value">Value.</param>
		public override void SetupEntryControl(System.Windows.Forms.Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			var filterCheckList = control as FilterCheckListItemEditorControl;

			var desc = context.PropertyDescriptor.Attributes[typeof(FilterListBoxAttribute)] as FilterListBoxAttribute;
			var privs = Privileges(context);
			if (desc != null)
			{
				if (!string.IsNullOrEmpty(desc.FilterLabel))
				{
					filterCheckList.FilterLabel = I18N.GetText(desc.FilterLabel);
				}
				if (!string.IsNullOrEmpty(desc.EmptyText))
				{
					filterCheckList.EmptyText = I18N.GetText(desc.EmptyText);
				}
				if (!string.IsNullOrEmpty(desc.ToolTipFormat))
				{
					filterCheckList.ToolTipFormat = I18N.GetText(desc.ToolTipFormat);
				}
				filterCheckList.ShowDataObjectIcon = desc.ShowDataObjectIcon;
			}

			filterCheckList.SetList(typeof(T), context, provider, Values(context));

			string tooltip = string.Empty;
			var instances = context.Instance is Array ? (object[])context.Instance : new[] { context.Instance };
			foreach (var instance in instances)
			{
				var properties = TypeDescriptor.GetProperties(instance);
				var propertyDesc = properties.Find(context.PropertyDescriptor.Name, true);
				var items = (List<IListBoxItem>)propertyDesc.GetValue(instance);
				if (items != null)
				{
					var hiddenItem = items.FirstOrDefault(item => item is DataObject && privs.Count(p => ((DataObject) item).IsPrivileged(p)) != privs.Length);
					if (hiddenItem != null)
					{
						tooltip = I18N.GetText("Item has been hidden as it is a system item") + string.Join(" ", privs);
						filterCheckList.Enabled = false;
						break;
					}
				}
			}

			filterCheckList.OverrideToolTip(tooltip);
		}

		/// <summary>
		/// Sorts the specified items.
		/// </summary>
		/// <param name="items">Items.</param>
		/// <returns></returns>
		public virtual List<IListBoxItem> Sort(List<IListBoxItem> items)
		{
			return items;
		}

		/// <summary>
		/// Sets the specified order by.
		/// </summary>
		/// <param name="items">Items.</param>
		/// <returns></returns>
		public virtual IEnumerable<IListBoxItem> OrderBy(IEnumerable<IListBoxItem> items)
		{
			return items.OrderBy(source => source.ToString());
		}

		/// <summary>
		/// Values this instance.
		/// </summary>
		/// <returns></returns>
		/// <param name="context"></param>
		public virtual List<IListBoxItem> Values(ITypeDescriptorContext context)
		{
			try
			{
				var items = I18N.GetInstance(typeof(T)).Cast<IListBoxItem>();
				if (items == null || items.Count() < 1) return Enumerable.Empty<T>().Cast<IListBoxItem>().ToList();

				object[] propertyInstances = null;
				if (context != null)
					if (context.Instance != null)
						propertyInstances = context.Instance.GetType().IsArray ? (object[])context.Instance : new [] { context.Instance };

				if (propertyInstances != null)
					foreach (var propertyInstance in propertyInstances)
					{
						Func<object, bool> predicate = null;
						if (propertyInstance is IListBoxItemPredication)
						{
							var t = string.Empty;
							predicate = (propertyInstance as IListBoxItemPredication).ListBoxItemPredication(context, typeof(T), ref t);
							FilterDescription = t;
						}
						if (predicate == null)
							predicate = source => source != null;

						items = items.Cast<object>().Where(predicate).Cast<IListBoxItem>();
					}

				var privs = Privileges(context);
				items = items.Where(item => !(item is DataObject) || privs.Count(p => ((DataObject) item).IsPrivileged(p)) == privs.Length);
				return Sort(OrderBy(items.Distinct()).ToList());
			}
			catch (Exception ex)
			{
				ExceptionManager.HandleException(ex);
				return null;
			}
		}

		/// <summary>
		/// Values the specified object.
		/// </summary>
		/// <param name="selectedItems">The selected items.</param>
		/// <returns></returns>
		protected object Value(IEnumerable selectedItems, List<IListBoxItem> originalList)
		{
			var value = new List<IListBoxItem>();
			foreach (var item in selectedItems)
			{
				if (item is IListBoxItem)
					value.Add(item as IListBoxItem);
			}
			if (value.Equivalent(originalList))
				return originalList;

			return value;
		}

		/// <summary>
		/// Values the specified control.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="originalValue">The value.</param>
		/// <returns></returns>
		public override object Value(System.Windows.Forms.Control control, object originalValue)
		{
			var filterCheckList = control as FilterCheckListItemEditorControl;
			if (filterCheckList.IsValid())
			{
				return Value(filterCheckList.GetValues(), originalValue as List<IListBoxItem>);
			}
			return originalValue;
		}

		/// <summary>
		/// Gets the edit style.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <returns>A <see cref="T:System.Drawing.Design.UITypeEditorEditStyle"/> value that indicates the style of editor used by <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.ComponentModel.ITypeDescriptorContext,System.IServiceProvider,System.Object)"/>. The <see cref="T:System.Drawing.Design.UITypeEditor"/> returns <see cref="F:System.Drawing.Design.UITypeEditorEditStyle.None"/> by default.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is drop down resizable.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is drop down resizable; otherwise, <c>false</c>.
		/// </value>
		public override bool IsDropDownResizable
		{
			get { return true; }
		}
	}

	internal static class ListBoxItemListExtensions
	{
		/// <summary>Whether both lists hold the same items, in any order.</summary>
		public static bool Equivalent(this List<IListBoxItem> list, List<IListBoxItem> other)
		{
			if (list == null || other == null)
				return list == other;
			return list.Count == other.Count && !list.Except(other).Any() && !other.Except(list).Any();
		}
	}

	internal class FilterCheckListItemEditor<T> : BaseFilterCheckListItemEditor<T>
		where T : IListBoxItem
	{
		public FilterCheckListItemEditor() : base(typeof(FilterCheckListItemEditorControl))
		{
		}
	}
}
