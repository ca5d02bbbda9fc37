namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;

    /// <summary>The string comparisons the assistant's pages share.</summary>
    internal sealed class Utility
    {
        public static readonly Utility Instance = new Utility();

        public bool CaseInsensitiveStringComparison(string first, string second)
        {
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }
    }
}
