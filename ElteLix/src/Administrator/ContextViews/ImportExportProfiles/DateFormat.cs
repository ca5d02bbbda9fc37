/*
 * Date formats for import and export profiles; the first three carry .NET format strings through
 * DateTimeFormatDescription, and the rest carry none.
 */
using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public enum DateFormat
    {
        [DateTimeFormatDescription("d/M/yy")]
        dMyy,
        [DateTimeFormatDescription("dddd MMMM yyyy")]
        ddddMMMMyyyy,
        [DateTimeFormatDescription("yyMMdd")]
        yyMMdd,
        DDMMYY,
        DDMMMYY,
        DDMMYYYY,
        DDMMMYYYY,
        MMDDYY,
        MMDDYYYY,
        MMMDDYY,
        MMMDDYYYY,
        YYYYMMDD,
        YYYYMMMDD,
        Other,
    }
}
