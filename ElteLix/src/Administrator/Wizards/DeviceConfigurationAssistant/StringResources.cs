namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    /// <summary>
    /// The assistant's readable texts: a text the console's strings do not hold stands for itself.
    /// </summary>
    internal static class StringResources
    {
        public static string Is(string text)
        {
            return ResourceLookup.Get(Strings.ResourceManager, text);
        }
    }
}
