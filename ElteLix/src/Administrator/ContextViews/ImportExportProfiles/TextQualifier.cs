/*
 * Character that quotes text fields in import and export files; None has an empty description, and
 * Other has no description at all.
 */
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public enum TextQualifier
    {
        [Description("")]
        None,
        [SRDescription("ImportExport.TextQualifier.Quote")]
        Quote,
        [SRDescription("ImportExport.TextQualifier.DoubleQuote")]
        DoubleQuote,
        Other
    }
}
