/*
 * Converts between the stored text names and the enums for end of line, delimiter, text qualifier,
 * date format and time format. Each To method matches exact, case-sensitive strings and falls back
 * to a fixed default for anything else, including null. Each From method maps back and returns
 * null for unlisted values; FromTextQualifier returns "None" instead. Some strings are aliases, so
 * a round trip can change the text: "DDMMM" reads as DDMMMYY and is written back as "DDMMMYY".
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public static class EnumConvertHelper
    {

        /// <summary>
        /// Only "Windows" and "Unix" are matched. Any other string, including "Mac", "windows" or
        /// null, yields CR_Mac.
        /// </summary>
        public static EndOfLine ToEndOfLine(string s)
        {
            if (s == "Windows")
            {
                return EndOfLine.CRLF_Dos;
            }
            else if (s == "Unix")
            {
                return EndOfLine.LF_Unix;
            }
            else
            {
                return EndOfLine.CR_Mac;
            }
        }

        public static string FromEndoOfLine(EndOfLine eol)
        {
            switch (eol)
            {
                case EndOfLine.CRLF_Dos:
                    return "Windows";
                case EndOfLine.LF_Unix:
                    return "Unix";
                case EndOfLine.CR_Mac:
                    return "Mac";
            }
            // Reached only for a value outside the three named members, such as an undefined
            // number cast to EndOfLine.
            return null;
        }

        public static Delimiter ToDelimiter(string s)
        {
            // The stored name "Tab" maps to the member TAB.
            if (s == "Tab")
            {
                return Delimiter.TAB;
            }
            else if (s == "Colon")
            {
                return Delimiter.Colon;
            }
            else if (s == "Comma")
            {
                return Delimiter.Comma;
            }

            // Unmatched strings, including null and the explicit "Other", all give
            // Delimiter.Other.
            return Delimiter.Other;
        }

        public static string FromDelimiter(Delimiter del)
        {
            switch (del)
            {
                case Delimiter.Colon:
                    return "Colon";
                case Delimiter.Comma:
                    return "Comma";
                case Delimiter.Other:
                    return "Other";
                case Delimiter.TAB:
                    return "Tab";
            }
            // Null only for values outside the four named members.
            return null;
        }

        public static TextQualifier ToTextQualifier(string s)
        {
            // The stored name "Apostrophe" stands for the member Quote.
            if (s == "Apostrophe") {
                return TextQualifier.Quote;
            }
            else if (s == "DoubleQuote") {
                return TextQualifier.DoubleQuote;
            }
            else if (s == "None") {
                return TextQualifier.None;
            }
            else if (s == "Other") {
                return TextQualifier.Other;
            }

            // Anything unmatched, such as null or "Quote", gives None, the same as the explicit
            // "None" branch.
            return TextQualifier.None;
 
        }

        public static string FromTextQualifier(TextQualifier qualifier)
        {
            switch (qualifier)
            {
            case TextQualifier.Quote:
                return "Apostrophe";
            case TextQualifier.DoubleQuote:
                return "DoubleQuote";
            case TextQualifier.None:
                return "None";
            case TextQualifier.Other:
                return "Other";
            }

            // An unlisted value gives "None" here, so ToTextQualifier reads it back as None.
            return "None";
        }

        public static DateFormat ToDateFormat(string str)
        {
            DateFormat format;
            // DDMMYY is the starting value, so null or an unknown string reads as DDMMYY, which is
            // written back as "DD/MM/YY".
            format = DateFormat.DDMMYY;
            if (str == "DD/MM/YY") {
                format = DateFormat.DDMMYY;
            }
            else if (str == "DDMMM") {
                format = DateFormat.DDMMMYY;
            }
            else if (str == "DDMMMYY") {
                format = DateFormat.DDMMMYY;
            }
            else if (str == "DD/MM/YYYY") {
                format = DateFormat.DDMMYYYY;
            }
            else if (str == "DDMMMYYYY") {
                format = DateFormat.DDMMMYYYY;
            }
            else if (str == "MM/DD/YY") {
                format = DateFormat.MMDDYY;
            }
            else if (str == "MM/DD/YYYY") {
                format = DateFormat.MMDDYYYY;
            }
            else if (str == "MMDDYYYY") {
                format = DateFormat.MMDDYYYY;
            }
            else if (str == "MMMDD") {
                format = DateFormat.MMMDDYY;
            }
            else if (str == "MMMDDYYYY") {
                format = DateFormat.MMMDDYYYY;
            }
            else if (str == "Other") {
                format = DateFormat.Other;
            }
            else if (str == "YYYY/MM/DD") {
                format = DateFormat.YYYYMMDD;
            }
            else if (str == "YYYYMMMDD") {
                format = DateFormat.YYYYMMMDD;
            }

            return format;
        }

        public static string FromDateFormat(DateFormat format)
        {
            switch (format) {
            case DateFormat.DDMMYY:
                return "DD/MM/YY";
            case DateFormat.DDMMMYY:
                return "DDMMMYY";
            case DateFormat.DDMMYYYY:
                return "DD/MM/YYYY";
            case DateFormat.DDMMMYYYY:
                return "DDMMMYYYY";
            case DateFormat.MMDDYY:
                return "MM/DD/YY";
            case DateFormat.MMDDYYYY:
                return "MM/DD/YYYY";
            case DateFormat.MMMDDYY:
                // MMMDDYY is written as "MMMDD", the string ToDateFormat reads back as MMMDDYY.
                return "MMMDD";
            case DateFormat.MMMDDYYYY:
                return "MMMDDYYYY";
            case DateFormat.Other:
                return "Other";
            case DateFormat.YYYYMMDD:
                return "YYYY/MM/DD";
            case DateFormat.YYYYMMMDD:
                    return "YYYYMMMDD";
            }
            // Null only for values outside the listed members.
            return null;
        }

        public static TimeFormat ToTimeFormat(string str)
        {
            TimeFormat time;
            // Every branch below assigns time, and the final else yields Other. Unmatched input,
            // including null, therefore becomes Other, never this HH_And_MM starting value.
            time = TimeFormat.HH_And_MM;
            if (str == "Epoch")
            {
                time = TimeFormat.Epoch;
            }
            else if (str == "Excel")
            {
                time = TimeFormat.Excel;
            }
            else if (str == "HH/MM") 
			{
				time = TimeFormat.HH_And_MM;
			}	
			else if (str == "HH/MM/SS") 
			{
				time = TimeFormat.HH_And_MM_and_SS;
			}
            else if (str == "Other")
			{
                time = TimeFormat.Other;
			}	
			else 
			{
				time = TimeFormat.Other;
			}

            return time;
        }

        public static string FromTimeFormat(TimeFormat format)
        {
            if (format == TimeFormat.Epoch)
            {
                return "Epoch";
            } else if (format == TimeFormat.Excel)
            {
                return "Excel";
            } else if (format == TimeFormat.HH_And_MM)
            {
                return "HH/MM";
            } else if (format == TimeFormat.HH_And_MM_and_SS)
            {
                return "HH/MM/SS";
            } else if (format == TimeFormat.Other)
            {
                return "Other";
            }
            else
            {
                // Null for any value outside the five named members.
                return null;
            }
        }
    }
}
