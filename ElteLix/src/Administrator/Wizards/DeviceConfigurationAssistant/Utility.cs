namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;

    /// <summary>The string comparisons the assistant's pages share.</summary>
    internal sealed class Utility
    {
        public static readonly Utility Instance = new Utility();

        /// <summary>Whether the name is the server's, in any case.</summary>
        public bool CaseInsensitiveStringComparison(string first, ContextViews.Servers.Server second)
        {
            return second != null && string.Equals(first, second.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
