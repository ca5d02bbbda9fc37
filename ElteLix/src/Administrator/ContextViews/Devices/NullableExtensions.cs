namespace ElteLix.Administrator.ContextViews.Devices
{
    internal static class NullableExtensions
    {
        /// <summary>Null for 0 (no object): a stored 0 and a missing value then compare equal.</summary>
        public static int? ifZeroThenNull(this int? value)
        {
            return value == 0 ? null : value;
        }
    }
}
