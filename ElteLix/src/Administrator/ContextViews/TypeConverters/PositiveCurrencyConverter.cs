/*
 * A currency converter whose validation requires, after the pattern match, that the parsed value
 * is not negative. ParseAsDouble keeps the base behaviour of parsing with the current thread
 * culture.
 */
using System;
using System.Text.RegularExpressions;

namespace ElteLix.Administrator.ContextViews.TypeConverters
{
	class PositiveCurrencyConverter : CurrencyConverter
	{
		public static readonly PositiveCurrencyConverter Instance = new PositiveCurrencyConverter();

		public override bool ValidateInput(string text)
		{
			// The pattern's unescaped '.' matches any character, so text like "1x5" passes the
			// regex and Double.Parse then throws FormatException.
			return (!String.IsNullOrEmpty(text) && Regex.IsMatch(text, CurrencyConverter.PositivePattern)) && Double.Parse(text) >= 0;
		}

		protected override double ParseAsDouble(System.Globalization.CultureInfo culture, string value)
		{
			return Double.Parse(value);
		}
	}
}
