namespace ElteLix.Administrator.Security
{
    internal static class HashCodeProvider
    {
        public static int GetHashCode(string value)
        {
            return value.GetHashCode();
        }
    }
}
