using System;
using System.Globalization;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// Format provider that formats values using the current culture.
    /// </summary>
    internal class Formatter : IFormatProvider, ICustomFormatter
    {
        public Formatter()
        {
        }

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            IFormattable formattable = arg as IFormattable;
            if (formattable != null)
            {
                return formattable.ToString(format, CultureInfo.CurrentCulture);
            }
            return arg != null ? arg.ToString() : string.Empty;
        }
    }
}
