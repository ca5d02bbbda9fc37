namespace ElteLix.Shared.Library
{
    /// <summary>
    /// A command-line argument as parsed: its switch and its value.
    /// </summary>
    public sealed class Argument
    {
        public Argument(string argumentSwitch, string value)
        {
            this.ArgumentSwitch = argumentSwitch;
            this.Value = value;
        }

        public string ArgumentSwitch { get; private set; }

        public string Value { get; private set; }
    }

    internal static class Common
    {
        /// <summary>
        /// Returns the value, or throws when it is null or empty.
        /// </summary>
        public static string EnsureNotEmpty(string value)
        {
            if (string.IsNullOrEmpty(value))
                throw new System.ArgumentException("A value is required.", "value");
            return value;
        }
    }
}
