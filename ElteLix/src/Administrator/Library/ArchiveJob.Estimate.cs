using System;

namespace ElteLix.Administrator.Library
{
    public partial class ArchiveJob
    {
        /// <summary>Records an archive job reads and writes a minute (each with its transactions).</summary>
        public const int RecordsPerMinute = 100;

        /// <summary>The minutes an archive of the records is expected to take: a started minute for each RecordsPerMinute.</summary>
        public static double ArchiveJobMinutesEstimate(int records)
        {
            return Math.Ceiling(Math.Max(records, 0) / (double)RecordsPerMinute);
        }
    }
}
