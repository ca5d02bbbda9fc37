/*
 * Stand-in for the import/export tool: the separate program that runs a profile is not in this repository.
 * A profile run (by its id) runs nothing: it answers the exit code -1 (no result) with an empty result text, so the
 * console's run action ends the way it does when the tool gives no answer. A unit's profile run reads the source
 * file its settings name, as the tool does, and hands back its lines as the dumped data; it imports nothing.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    internal sealed class ImportExportTool
    {
        public const int NoResult = -1;

        private static readonly ImportExportTool instance = new ImportExportTool();

        public static ImportExportTool Instance
        {
            get { return instance; }
        }

        public int RunProfile(object owner, int profileId, bool testOnly, out string profileResult, out string profileName)
        {
            profileResult = string.Empty;
            profileName = string.Empty;
            return NoResult;
        }

        /// <summary>Reads the settings' source file (FileName); a test run (TestOnly) ends well (0), any other answers NoResult.</summary>
        public int RunUnitProfile(System.Collections.Generic.IDictionary<string, string> settings, out string dumpedData, out string resultMessage)
        {
            string fileName;
            settings.TryGetValue("FileName", out fileName);
            string[] lines = System.IO.File.ReadAllLines(fileName ?? string.Empty);
            dumpedData = string.Join(System.Environment.NewLine, lines) + System.Environment.NewLine;
            resultMessage = string.Format("{0}: {1} lines read, none imported{2}", fileName, lines.Length, System.Environment.NewLine);
            string testOnly;
            return settings.TryGetValue("TestOnly", out testOnly) && testOnly == bool.TrueString ? 0 : NoResult;
        }

        public int RunProfileWithoutAcq(object owner, int profileId, bool testOnly, out string profileResult, out string profileName)
        {
            return this.RunProfile(owner, profileId, testOnly, out profileResult, out profileName);
        }
    }
}
