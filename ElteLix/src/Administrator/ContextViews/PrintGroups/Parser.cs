using System.IO;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    /// <summary>Reads and writes banner template files (*.bnr): the template's text as the file holds it.</summary>
    internal static class Parser
    {
        /// <summary>The file's template, or null when it cannot be read.</summary>
        public static string Load(string fileName)
        {
            try
            {
                return File.ReadAllText(fileName);
            }
            catch (IOException)
            {
                return null;
            }
            catch (System.UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>Writes the template to the file; false when it cannot be written.</summary>
        public static bool Save(string template, string fileName)
        {
            try
            {
                File.WriteAllText(fileName, template ?? string.Empty);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
