/*
 * Whether an import or export profile works on a text file (0) or through ODBC (1).
 */
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{    
    public enum ImportExportMode
    {
        [SRDescription("ImportExport.ImportExportMode.TextFile")]
        TextFile,
        [SRDescription("ImportExport.ImportExportMode.Odbc")]
        Odbc,
    }
}
