/*
 * The choice that field names read from an import/export file lose their non-alphanumeric characters, and the
 * stripping itself (Fields takes the names through it when the choice is on).
 */
using System.Text.RegularExpressions;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public static class ImportExportFileEditor
    {
        public static bool StripNonAlphanumericChars { get; set; }

        public static string StripNonAlphanumeric(string text)
        {
            return text == null ? null : Regex.Replace(text, "[^A-Za-z0-9]", string.Empty);
        }
    }
}
