using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Scripts
{
    /// <summary>The texts of the scripts' exceptions: the resource's text for the key, else the fallback.</summary>
    internal static class StringResourceCatalogue
    {
        public static string GetException(string key, string fallback)
        {
            string text = SR.LoadString(key);
            return text == key ? fallback : text;
        }
    }
}
