/*
 * Line-ending styles for import and export text files, CR LF, CR or LF, numbered from 0.
 */
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{    
    public enum EndOfLine
    {
        [SRDescription("ImportExport.EndOfLine.CRLF_Dos")]
        CRLF_Dos,
        [SRDescription("ImportExport.EndOfLine.CR_Mac")]
        CR_Mac,
        [SRDescription("ImportExport.EndOfLine.LF_Unix")]
        LF_Unix,
    }
}
