using System;

namespace ElteLix.Administrator.ContextViews
{
	[AttributeUsage(AttributeTargets.Property)]
	internal class PropertySortOrderAttribute : Attribute
	{
		/// <summary>
		/// Used for sorting of the properties in the PropertyGrid.
		/// </summary>
		public PropertySortOrderAttribute(int order)
		{
			Order = order;
		}
		/// <summary>
		/// The priority of the property in the PhropertyGrid. Lower numbers are more
		/// important and will be placed higher.
		/// </summary>
		public int Order { get; private set; }
	}
}
