using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews
{
	/// <summary>
	/// Stores the state of if the PropertyGrid on a Form is expanded or shrunk
	/// per context/dataobject and gets restored with the new PropertyGrid
	/// Instance on the form is recreated.
	/// </summary>
	public sealed class PropertyGridItemExpansionState
	{
		Dictionary<Type, List<string>> categoryExpandedState;
		/// <summary>
		/// Stores per type what items are expanded in categories of the PropertyGrid
		/// </summary>
		public PropertyGridItemExpansionState()
		{
			categoryExpandedState = new Dictionary<Type, List<string>>();
		}
		
		void StoreGridItemsExpandedState(Type type, List<string> expandedCategories)
		{
		}
		
		List<string> FetchGridItemsExpandedState(Type type)
		{
			return default(List<string>);
		}
		/// <summary>
		/// Store or update the expanded state for all items in the propertygrid
		/// Call when Diablo form is closed
		/// </summary>
		public List<string> GridItemsExpandedState(List<string> expandedItems, object[] propertyGridObjects, List<DataObject> dataGridObjects)
		{
			return default(List<string>);
		}
	}
}
