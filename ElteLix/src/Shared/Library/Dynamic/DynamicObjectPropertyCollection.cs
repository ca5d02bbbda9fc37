/*
 * A list of name/type pairs describing the fields of a generated dynamic type; order matters,
 * because signatures compare properties by position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ElteLix.Shared.Library.Dynamic
{
	public class DynamicObjectPropertyCollection : List<DynamicObjectProperty>
	{
		public DynamicObjectPropertyCollection()
		{
		}

		public DynamicObjectPropertyCollection(IEnumerable<DynamicObjectProperty> collection) : base(collection)
		{
		}

		public new void Add(DynamicObjectProperty dynamicObjectProperty)
		{
			base.Add(dynamicObjectProperty);
		}

		/// <summary>
		/// Shorthand that wraps the name and type in a DynamicObjectProperty before adding it.
		/// </summary>
		public void Add(string name, Type type)
		{
			this.Add(new DynamicObjectProperty(name, type));
		}

		public ReadOnlyCollection<DynamicObjectProperty> DynamicProperties
		{
			get
			{
				return new ReadOnlyCollection<DynamicObjectProperty>(this);
			}
		}

	}
}
