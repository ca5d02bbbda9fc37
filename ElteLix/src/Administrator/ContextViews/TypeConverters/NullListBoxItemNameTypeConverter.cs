/*
 * Null-aware list-box item converter that keeps the base's caption for null values and reads item
 * text from Name.
 */
using ElteLix.Administrator.ContextViews.UITypeEditors;
using System.Drawing.Design;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
	internal class NullListBoxItemNameTypeConverter<T> : NullListBoxItemTypeConverter<T>
		where T : IListBoxItem
	{
		public NullListBoxItemNameTypeConverter() : base() 
		{
		}

		public override string DisplayMember
		{
			get { return "Name"; }
		}
	}
}
