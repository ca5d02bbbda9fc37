/*
 * A currency converter that treats the localized Unlimited text as no value: that text converts to
 * null in both directions. Every other value goes to CurrencyConverter, and ConvertFrom also
 * returns null for a null input.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
	class NullableCurrencyConverter : CurrencyConverter
	{
		#region UNLIMITED Sentinel Constant
		/// <summary>
		/// Read from SR once, when the type is first initialised, in the culture current at that
		/// moment.
		/// </summary>
		private static string UNLIMITED = SR.Unlimited;
		#endregion //UNLIMITED Sentinel Constant

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value != null)
			{
				// Uses culture-sensitive CompareTo. A match returns null rather than the base
				// converter's "".
				return (value.ToString().CompareTo(UNLIMITED) == 0) ? null : base.ConvertTo(context, culture, value, destinationType);
			}
			else
				return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return value == null || value.ToString().CompareTo(UNLIMITED) == 0 ? null : base.ConvertFrom(context, culture, value);
		}
	}
}
