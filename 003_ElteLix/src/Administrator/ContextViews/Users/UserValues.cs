using System;
using System.Collections.Generic;

namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>The purses a user's amounts belong to.</summary>
    internal enum CurrencyType
    {
        TechnologyPurse,
        UserPurse,
        TuitionPurse
    }

    /// <summary>Amounts as the user view shows them, in the current culture's currency.</summary>
    internal static class Money
    {
        public static string ToString(double amount)
        {
            return amount.ToString("C");
        }

        public static string ToString(double amount, CurrencyType purse)
        {
            return ToString(amount);
        }

        /// <summary>The amount as entered (no currency sign); empty for none.</summary>
        public static string FormatAmount(double? amount, CurrencyType purse)
        {
            return amount.HasValue ? amount.Value.ToString("N2") : string.Empty;
        }
    }

    /// <summary>Value helpers of the user object.</summary>
    internal static class PSLib
    {
        /// <summary>Whether the other object is one of the same type that the comparison finds equal.</summary>
        public static bool StructuralEqualityHashCode<T>(T self, object other, Func<T, T, bool> equal) where T : class
        {
            T that = other as T;
            return that != null && (ReferenceEquals(self, that) || equal(self, that));
        }

        public static int StructuralHashCode<T>(T self, Func<T, object> key)
        {
            object value = key(self);
            return value == null ? 0 : value.GetHashCode();
        }

        public static bool IsValid(object value)
        {
            return value != null;
        }

        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    internal static class DataTypeConverter
    {
        /// <summary>The column's value as T; the default for a null or missing value.</summary>
        public static T ConvertTo<T>(object value, T defaultValue)
        {
            return value == null || value == DBNull.Value ? defaultValue : (T)Convert.ChangeType(value, typeof(T));
        }
    }

    internal static class PSConvert
    {
        public static string ToString(DateTime value)
        {
            return value.ToString("g");
        }
    }

    /// <summary>Runs a piece of the user's database work.</summary>
    internal static class Work
    {
        public static void Do(Action work)
        {
            work();
        }
    }
}
