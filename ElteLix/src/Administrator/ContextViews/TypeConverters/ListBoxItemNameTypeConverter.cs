/*
 * List-box item converter that takes each item's text from its Name property; all other behaviour
 * comes from ListBoxItemTypeConverter.
 */
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using System.Drawing.Design;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
	internal class ListBoxItemNameTypeConverter<T> : ListBoxItemTypeConverter<T>
		where T : IListBoxItem
	{
		public ListBoxItemNameTypeConverter() : base() { }

		public override string DisplayMember
		{
			get { return "Name"; }
		}
	}
}
