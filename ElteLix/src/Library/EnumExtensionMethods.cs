namespace ElteLix.Library
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///     Useful extension methods for enum types.
    /// </summary>
    public static class EnumExtensionMethods
    {
        /// <summary>
        ///     The DescriptionAttribute text of an enum value, else its name.
        /// </summary>
        public static string GetEnumMemberDescription(this Enum value)
        {
            return Util.GetDescription(value);
        }

        /// <summary>
        ///     Checks if a specific flag has been set.
        /// </summary>
        /// <param name="value">Value being tested.</param>
        /// <param name="flags">Flags to test.</param>
        /// <typeparam name="T">Enum type.</typeparam>
        /// <returns>True if the flag has been set.</returns>
        public static bool IsSet<T>(this T value, T flags)
            where T : struct
        {
            Type type = typeof(T);
            if (type.IsEnum == false)
            {
                throw new ArgumentException(Properties.Resources.EnumTypeDoesNotRepresentEnumType);
            }

            Type underlyingType = Enum.GetUnderlyingType(type);
            if (underlyingType == typeof(int))
            {
                return CheckFlagsSet(value, flags, (int a, int b) => (a & b) == b);
            }

            if (underlyingType == typeof(sbyte))
            {
                return CheckFlagsSet(value, flags, (sbyte a, sbyte b) => (a & b) == b);
            }

            if (underlyingType == typeof(byte))
            {
                return CheckFlagsSet(value, flags, (byte a, byte b) => (a & b) == b);
            }

            if (underlyingType == typeof(short))
            {
                return CheckFlagsSet(value, flags, (short a, short b) => (a & b) == b);
            }

            if (underlyingType == typeof(ushort))
            {
                return CheckFlagsSet(value, flags, (ushort a, ushort b) => (a & b) == b);
            }

            if (underlyingType == typeof(uint))
            {
                return CheckFlagsSet(value, flags, (uint a, uint b) => (a & b) == b);
            }

            if (underlyingType == typeof(long))
            {
                return CheckFlagsSet(value, flags, (long a, long b) => (a & b) == b);
            }

            if (underlyingType == typeof(ulong))
            {
                return CheckFlagsSet(value, flags, (ulong a, ulong b) => (a & b) == b);
            }

            if (underlyingType == typeof(char))
            {
                return CheckFlagsSet(value, flags, (char a, char b) => (a & b) == b);
            }

            throw new NotSupportedException(
                Properties.Resources.NotSupportedUnderlyingEnumType.Replace(
                    @"$1", underlyingType.FullName));
        }

        private static bool CheckFlagsSet<T>(object value, object flags, Func<T, T, bool> operation)
        {
            return operation((T)value, (T)flags);
        }
        
        /// <summary>
        ///     Counts the number of bits set in the flags.
        /// </summary>
        /// <param name="value">Value being tested.</param>
        /// <typeparam name="T">Enum type.</typeparam>
        /// <returns>Number of flag values set.</returns>
        public static int CountSet<T>(this T value)
            where T : struct
        {
            int returnValue = 0;
            foreach (T item in GetEnumerator<T>())
            {
                if (value.IsSet(item))
                {
                    returnValue++;
                }
            }

            return returnValue;
        }

        /// <summary>
        ///     Gets the description of the enum value specified, or the ToString of the value if not
        ///     present on the value.
        /// </summary>
        /// <param name="value">Value being tested.</param>
        /// <returns>Description of the value.</returns>
        public static string GetDescription(Enum value)
        {
            return value.ToDescriptionString();
        }

        /// <summary>
        ///     Gets the description of the enum value specified, or the ToString of the value if not
        ///     present on the value.
        /// </summary>
        /// <param name="value">Value being tested.</param>
        /// <returns>Description of the value.</returns>
        public static string ToDescriptionString(this Enum value)
        {
            return Util.GetDescription(value);
        }

        /// <summary>
        ///     Converts an enumeration type to a set of values. This doesn't work with enum types that are
        ///     long's due to target platform limitations.
        /// </summary>
        /// <typeparam name="T">Enum type.</typeparam>
        /// <returns>Enumeration of the values.</returns>
        public static IEnumerable<T> GetEnumerator<T>()
            where T : struct
        {
            foreach (T item in Enum.GetValues(typeof(T)))
            {
                yield return item;
            }
        }
    }
}
