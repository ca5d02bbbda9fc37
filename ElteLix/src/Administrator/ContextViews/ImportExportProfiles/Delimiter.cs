/*
 * Field delimiters for delimited import and export files, numbered by position from TAB at 0;
 * Other has no localized description, unlike the five named characters.
 */
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{        
    public enum Delimiter
    {
        [SRDescription("ImportExport.Delimiter.TAB")]
        TAB,
        [SRDescription("ImportExport.Delimiter.Pipe")]
        Pipe,
        [SRDescription("ImportExport.Delimiter.Comma")]
        Comma,
        [SRDescription("ImportExport.Delimiter.SemiColon")]
        SemiColon,
        [SRDescription("ImportExport.Delimiter.Colon")]
        Colon,
        Other
    }
}
