using System;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
	/// <summary>
	/// Replace '.' with ',' as decimal separator
	/// </summary>
	class CurrencyNumberFormatter : IFormatProvider, ICustomFormatter {

		#region IFormatProvider Members

		public object GetFormat(Type formatType) {
			// Returns itself for any requested format type.
			return this;
		}

		#endregion

		#region ICustomFormatter Members

		public string Format(string format, object arg, IFormatProvider formatProvider) {
			string befCommaString;
			string aftCommaString;
			int positionSplit;
			// A null value, or one whose text is empty, gives "".
			if (arg == null || arg.ToString() == "") {
				return "";
			}
			else {
				String argString = arg.ToString();
				positionSplit = argString.IndexOf(",");
				// A comma at index 0 is treated the same as no comma.
				if (positionSplit > 0) {
					befCommaString = argString.Substring(0, positionSplit);
					aftCommaString = argString.Substring(positionSplit + 1, argString.Length - positionSplit - 1);
				}
				else {
					befCommaString = argString;
					// For example, format "N2" gives "00", so the value 12 becomes "12,00". In a
					// culture that uses '.' as decimal separator, "12.7" rounds to "13" and
					// becomes "13,00".
					aftCommaString = new string('0', Convert.ToInt32(format.Substring(1)));
				}
				return Convert.ToDouble(befCommaString).ToString("0") + "," + aftCommaString;
			}
		}

		#endregion
	}
}
