using System;
using System.Globalization;
using ElteLix.Library.Properties;

namespace ElteLix.Library
{
    public sealed class SafeConvert
    {
        private SafeConvert()
        {
        }

        public static bool ToBoolean(string value)
        {
            if (value.Length != 1)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, SR.ValueMustBeBoolean, "'0'", "'1'"));

            switch (value)
            {
                case "0":
                    return false;
                case "1":
                    return true;
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, SR.ValueMustBeBoolean, "'0'", "'1'"));
            }
        }
    }
}
