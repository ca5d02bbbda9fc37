namespace ElteLix.Administrator.StringResources.StringResources
{
    /// <summary>The console's string resources (SR) with a text of the caller's for a key they do not hold.</summary>
    public static class Instance
    {
        public static string GetString(string key, string defaultText)
        {
            return SR.GetText(key, defaultText);
        }
    }
}

namespace ElteLix.Administrator.StringResources
{
    /// <summary>The root of the export profiles' resource keys.</summary>
    public static class ExportProfiles
    {
        public const string RootName = "ExportProfile";
    }
}
