using System;
using System.Data;
using System.Globalization;
using System.IO;

namespace ElteLix.Administrator.ContextViews.Transactions
{
    /// <summary>
    /// Where and how much the transaction archive writes: the archive folder under the console's folder, the
    /// records one run may take (bounded by the free space of that folder's drive) and the records per file.
    /// </summary>
    public static class CSVArchiver
    {
        /// <summary>The most records one archive run takes.</summary>
        public const int ArchiverMaximum = 1000000;

        /// <summary>The records one archive file takes when a run is split.</summary>
        public const int ArchiveFairSplit = 100000;

        public const string FieldSeparator = ",";

        /// <summary>Bytes one archived record is reckoned to take (UTF-16 text).</summary>
        private const long BytesPerRecord = 1024;

        private static int recordCount;

        public static string ArchivePath { get; private set; }

        /// <summary>The records the archive folder has room for, at most ArchiverMaximum.</summary>
        public static int AvailableAmount
        {
            get { return (int)Math.Min(ArchiverMaximum, FreeSpace() / BytesPerRecord); }
        }

        public static void SetArchivingInfo(string applicationPath, int totalRecordCount, bool outputCSV)
        {
            ArchivePath = Path.Combine(applicationPath ?? Path.GetTempPath(), "Archive");
            recordCount = totalRecordCount;
        }

        public static bool ExceedsMaximum()
        {
            return recordCount > AvailableAmount;
        }

        /// <summary>Whether the records take more than one file.</summary>
        public static bool ExceedsAvailable(int totalRecordCount, bool outputCSV)
        {
            return totalRecordCount > ArchiveFairSplit;
        }

        public static int FairSplitCount(int totalRecordCount, int fairSplit)
        {
            return (totalRecordCount + fairSplit - 1) / fairSplit;
        }

        /// <summary>A file name in the archive folder that no file has yet: the table's name and the time.</summary>
        public static string GetUniqueArchiveFileName(string applicationPath, DataTable table, bool outputCSV)
        {
            if (ArchivePath == null)
                SetArchivingInfo(applicationPath, recordCount, outputCSV);
            Directory.CreateDirectory(ArchivePath);
            string stem = Path.Combine(ArchivePath, (string.IsNullOrEmpty(table.TableName) ? "Archive" : table.TableName) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture));
            string extension = outputCSV ? ".csv" : ".txt";
            string fileName = stem + extension;
            for (int i = 1; File.Exists(fileName); i++)
                fileName = stem + "_" + i + extension;
            return fileName;
        }

        /// <summary>Creates the archive folder; throws when its drive has no room for the run's records.</summary>
        public static void EnsureArchiveFolderHasRequiredFreeSpace()
        {
            Directory.CreateDirectory(ArchivePath);
            if (FreeSpace() < recordCount * BytesPerRecord)
                throw new IOException(ArchivePath);
        }

        private static long FreeSpace()
        {
            string path = Path.GetFullPath(ArchivePath ?? Path.GetTempPath());
            return new DriveInfo(Path.GetPathRoot(path)).AvailableFreeSpace;
        }
    }
}
