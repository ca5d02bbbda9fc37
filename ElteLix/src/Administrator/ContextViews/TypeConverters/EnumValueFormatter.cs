/*
 * A custom formatter that applies the format to integer primitive values and returns null for any
 * other type. For example, format "X" turns 255 into "FF". A null value throws, and GetFormat
 * returns this formatter for any request.
 */
using System;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
	public class EnumValueFormatter : IFormatProvider, ICustomFormatter {

		#region IFormatProvider Members

		public object GetFormat(Type formatType) {
			return this;
		}

		#endregion

		#region ICustomFormatter Members

		public string Format(string format, object value, IFormatProvider formatProvider) {
			if (value == null)
				throw new ArgumentNullException("value");

			if ((value is byte) || (value is sbyte) || (value is short) || (value is ushort) || (value is int) || (value is uint) || (value is long) || (value is ulong))
				return ((IFormattable)value).ToString(format, null);

			return null;
		}

		#endregion
	}
}
