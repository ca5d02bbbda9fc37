using System;
using System.ComponentModel;

namespace ElteLix.Shared.Library.Extensions
{
	/// <summary>
	/// Simple PropertyDescriptor Extension to
	/// have some base functionality for 
	/// determining whether a property go an attribute on it.
	/// </summary>
	public static class PropertyDescriptorExtensions
	{
		/// <summary>
		/// Determines whether a property has a specific attribute.
		/// </summary>
		/// <typeparam name="T">The specific attribute.</typeparam>
		/// <param name="propertyDescriptor">The property descriptor.</param>
		/// <returns>Whether the property descriptor has the specified attribute.</returns>
		public static bool HasAttribute<T>(this PropertyDescriptor propertyDescriptor) where T : Attribute
		{
			Attribute attr = propertyDescriptor.Attributes[typeof(T)];
			return (attr == null ? false : true);
		}

		/// <summary>
		/// Gets a specific attribute for a property, where defined.
		/// </summary>
		/// <typeparam name="T">The specific attribute.</typeparam>
		/// <param name="propertyDescriptor">The property descriptor.</param>
		/// <returns>The attribute (or null, where not defined).</returns>
		public static T GetAttribute<T>(this PropertyDescriptor propertyDescriptor) where T : Attribute
		{
			return propertyDescriptor.Attributes[typeof(T)] as T;
		}
	}
}
