/*
 * Stand-in for the import/export tool: the separate program that runs a profile is not in this repository.
 * It runs nothing: every run answers the exit code -1 (no result) with an empty result text, so the
 * console's run action ends the way it does when the tool gives no answer.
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

        public int RunProfileWithoutAcq(object owner, int profileId, bool testOnly, out string profileResult, out string profileName)
        {
            return this.RunProfile(owner, profileId, testOnly, out profileResult, out profileName);
        }
    }
}
