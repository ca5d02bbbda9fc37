/*
 * Maps a value to Collapsed when it is null, a blank string or an empty sequence, and to Visible
 * otherwise; Inverted swaps the two results.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ElteLix.Updater.UI.Visibillity
{
    public class NullOrEmptyToVisibility : IValueConverter
    {
        public bool Inverted { get; set; }

        #region Implementation of IValueConverter
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(Visibility))
            {
                throw new InvalidOperationException(
                    "Converter can only convert to value of type Visibility.");
            }

            var isNullOrEmpty = value == null;
            // Any non-null value that is neither a string nor an IEnumerable, such as the number
            // 0, counts as non-empty.
            if (!isNullOrEmpty)
            {
                // Strings are tested before IEnumerable because a string is also a sequence of
                // chars, and this test treats whitespace-only text as empty: "  " gives Collapsed,
                // or Visible when Inverted.
                if (value is string)
                {
                    isNullOrEmpty = IsNullOrEmpty(value as string);
                }
                else if (value is IEnumerable)
                {
                    isNullOrEmpty = IsNullOrEmpty(value as IEnumerable);
                }
            }

            if (Inverted)
            {
                isNullOrEmpty = !isNullOrEmpty;
            }

            return isNullOrEmpty ? Visibility.Collapsed :  Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion

        private static bool IsNullOrEmpty(string value)
        {
            return String.IsNullOrWhiteSpace(value);
        }

        private static bool IsNullOrEmpty(IEnumerable collection)
        {
            if (collection == null)
            {
                return true;
            }

            // Reading a single element is enough to decide emptiness, so long sequences are never
            // walked in full.
            return !collection.GetEnumerator().MoveNext();
        }
    }
}
