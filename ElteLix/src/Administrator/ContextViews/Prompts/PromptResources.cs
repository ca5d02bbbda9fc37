using System.Resources;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    /// <summary>How a prompt's text is localized.</summary>
    public enum LocalizationFlags
    {
        None = 0,
        Localize = 1
    }

    /// <summary>
    /// The texts of the prompt editors: typed accessors over a ResourceManager; a key the resources
    /// do not hold stands for itself.
    /// </summary>
    /// <summary>The image indexes of the placeholder list: a placeholder's kind counts on from Placeholder.</summary>
    internal static class SRIcons
    {
        public enum Id
        {
            Placeholder = 0,
        }
    }

    internal static class SRPromptManager
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("ElteLix.Administrator.ContextViews.Prompts.SRPromptManager", typeof(SRPromptManager).Assembly);

        public static string GetString(string key)
        {
            return ResourceLookup.Get(resourceManager, key);
        }
    }
}

namespace ElteLix.Administrator.ContextViews.Prompts.Translators
{
    internal static class PromptUtilities
    {
        private static readonly System.Text.RegularExpressions.Regex Placeholder =
            new System.Text.RegularExpressions.Regex(@"%%[^%\s]+\.[^%\s]+%%");

        /// <summary>Whether the text holds a placeholder of the form %%group.name%% that the editor inserts.</summary>
        public static bool HasLocalizedPlaceholder(string text)
        {
            return text != null && Placeholder.IsMatch(text);
        }
    }
}
