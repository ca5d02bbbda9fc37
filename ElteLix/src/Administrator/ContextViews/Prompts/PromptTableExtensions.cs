using System;
using System.Data;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    internal static class PromptTableExtensions
    {
        /// <summary>
        /// The prompts of a fetched table (a copy of it), each row's localized prompt (when the table holds the
        /// localizations' columns) handed to setUp first, which chooses the editor and converter of its text.
        /// </summary>
        public static void Populate(this DataTable dataTable, out DataTable result, Action<LocalizedPrompt> setUp)
        {
            result = dataTable.Copy();
            if (!result.Columns.Contains("PromptLocalizations.LocalizationId"))
                return;
            foreach (DataRow dataRow in result.Rows)
            {
                setUp(new LocalizedPrompt(dataRow, "Prompt.Category.General"));
            }
        }
    }
}
