/*
 * Holds the settings of an archive run: the selection mode, whether to purge the records, and the
 * CSV and text output filenames. GetTransactionFilename derives the name of the matching
 * transaction file.
 */
using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.Properties;

namespace ElteLix.Administrator.Library
{
    public partial class ArchiveJob
    {
        private int _selectBy;
        private bool _purgeRecords;
        private string _csvFilename;
        private string _textFilename;

        public ArchiveJob()
            : base()
        { }

        public int SelectBy
        {
            get { return this._selectBy; }
            set { this._selectBy = value; }
        }

        public bool PurgeRecords
        {
            get { return this._purgeRecords; }
            set { this._purgeRecords = value; }
        }

        public string CsvFilename
        {
            get { return this._csvFilename; }
            set { this._csvFilename = value; }
        }

        public string TextFilename
        {
            get { return this._textFilename; }
            set { this._textFilename = value; }
        }

        /// <summary>
        /// Prepends the prefix resource to the whole string as given, so a path like dir\a.csv gets
        /// the prefix before dir, not before a.csv.
        /// </summary>
        public string GetTransactionFilename(string filename)
        {
            string id = Resources.Uniprint_Administrator_Archive_TransactionFilePrefix;
            return id + filename;
        }
    }
}
