using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;
using System.Globalization;
using System.ServiceProcess;
using ElteLix.Library.Utility;
using System.IO.Ports;
using System.Windows.Forms;


namespace ElteLix.Administrator.ContextViews.Packages
{
	public class LastBuildValueConverter : TypeConverter, IFormatProvider, ICustomFormatter
	{
		/// <summary>
		/// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"> ITypeDescriptorContext </see> that provides a format context.</param>
		/// <param name="destinationType">A <see cref="System.Type"> Type </see> that represents the type you want to convert to.</param>
		/// <returns>
		/// <see langword="true" /> if this converter can perform the conversion; otherwise, <see langword="false" />.
		/// </returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) =>
			destinationType == typeof(string);

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"> ITypeDescriptorContext </see> that provides a format context.</param>
		/// <param name="culture">The <see cref="System.Globalization.CultureInfo"> CultureInfo </see> to use as the current culture.</param>
		/// <param name="value">The <see cref="System.Object"> Object </see> to convert.</param>
		/// <param name="destinationType">The <see cref="System.Type"> Type </see> to convert the <paramref name="value"></paramref> parameter to.</param>
		/// <returns>An <see cref="System.Object"> Object </see> that represents the converted value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, 
			object value, Type destinationType)
		{
			return string.Format(this, "{0:G}", value);
  		}

		/// <summary>
		/// Returns an object that provides formatting services for the specified type.
		/// </summary>
		/// <param name="formatType">An object that specifies the type of format object to return.</param>
		/// <returns>
		/// An instance of the object specified by <paramref name="formatType" />, if the <see cref="T:System.IFormatProvider" /> implementation can supply that type of object; otherwise, null.
		/// </returns>
		public object GetFormat(Type formatType) =>
			this;

		/// <summary>
		/// Converts the value of a specified object to an equivalent string representation using specified format and culture-specific formatting information.
		/// </summary>
		/// <param name="format">A format string containing formatting specifications.</param>
		/// <param name="value">An object to format.</param>
		/// <param name="formatProvider">An object that supplies format information about the current instance.</param>
		/// <returns>
		/// The string representation of the value of <paramref name="value" />, formatted as specified by <paramref name="format" /> and <paramref name="formatProvider" />.
		/// </returns>
		public string Format(string format, object value, IFormatProvider formatProvider) =>
			value is DateTime ? ((DateTime)value).ToLocalTime().ToString("d/MM/yyyy HH:mm:ss.ff") : Strings.Unavailable;
	}
}
