/*
 * A description attribute whose text is the current local time rendered with the stored format
 * string. It is recomputed on every read, so it shows a live sample of the format.
 */
using System.ComponentModel;
using System;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public class DateTimeFormatDescriptionAttribute : DescriptionAttribute
    {
        public DateTimeFormatDescriptionAttribute(string formatString)
        {
            FormatString = formatString;
        }

        public string FormatString { get; set; }

        public override string Description 
        {
            get
            {
                return DateTime.Now.ToString(FormatString);
            }
        }

    }
}
