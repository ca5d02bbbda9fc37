/*
 * Import and export file layout: delimited fields at value 0, or fixed-width fields at value 1.
 */
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{    
    public enum FileFormat
    {
        [SRDescription("ImportExport.FileFormat.Delimited")]
        Delimited,
        [SRDescription("ImportExport.FileFormat.FixedWidth")]
        FixedWidth,
    }
}
