/*
 * Time formats for import and export; only the first two have plain descriptions, and the values
 * run by position from 0.
 */
using System.ComponentModel;
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{    
    public enum TimeFormat
    {
        [Description("12 hour clock, Hours:Minutes (e.g. 3:25 PM)")]
        hmtt,
        [Description("24 hour clock, Hours:Minutes:Seconds (e.g. 15:25:08)")]
        HHmmss,
        HH_And_MM,
        HH_And_MM_and_SS,
        Epoch,
        Excel,
        Other
    }
}
