using System;
using System.Diagnostics;

namespace ElteLix.Administrator
{
    /// <summary>
    /// Access to the knowledge base: its address is the "Knowledge Base Url" value under the console's registry root.
    /// </summary>
    public static class PsMdi
    {
        public const string KnowledgeBaseUrlValue = "Knowledge Base Url";

        private static string KnowledgeBaseUrl
        {
            get { return Framework.RegistryToolkits.GetRegistryValue(AdminGlobal.RegistryRoot, KnowledgeBaseUrlValue) as string; }
        }

        /// <summary>True when a knowledge base is configured.</summary>
        public static bool bAllowKBaseAccess()
        {
            return !string.IsNullOrEmpty(KnowledgeBaseUrl);
        }

        /// <summary>Opens the knowledge base's search for the text.</summary>
        public static void ShowJsonKbSolutionSearch(string search)
        {
            Open(KnowledgeBaseUrl + "?q=" + Uri.EscapeDataString(search));
        }

        /// <summary>Opens the knowledge base's list of all solutions.</summary>
        public static void ShowAllSolutions()
        {
            Open(KnowledgeBaseUrl);
        }

        private static void Open(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
