/*
 * A grid view of transactions in the management console that adds an Archive action, which exports
 * the filtered transactions to CSV or to fixed-width text files. archiveAction_Triggered asks for
 * the range through RangeArchiveForm and then calls Archive on a pool thread. Archive hands the
 * export delegate to the action's SetTriggered, shows a wait dialog, and runs a watcher thread
 * that sets the result message on cancellation or timeout. PackHeader and PackRow build each
 * output line from ArchiveColumnFormat entries that index into Transaction.Columns. Record counts
 * and the Type filter list are fetched through ContextView.ExecuteDBQuery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Com;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using System.Threading;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.ContextViews.Servers;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.Controls;

namespace ElteLix.Administrator.ContextViews.Transactions
{
    [RefreshDataObjectPolicy(AutoRefreshDataView = true)]
    partial class TransactionDataView : DataObjectView
    {
        public TransactionDataView() : base(typeof(Transaction))
        {
            this.InitializeComponent();
        }

        #region Private Members

        /// <summary>
        /// Caches the sorted transaction-type names for the Type column filter. It is built on the
        /// first request and reused for the life of the view.
        /// </summary>
        private object[] transactionTypeFilterItems;

        #endregion //Private Members

        #region Actions

        /// <summary>
        /// Set in AddActions and read by UpdateActions and Archive. AddActions must run first, or
        /// those members throw NullReferenceException.
        /// </summary>
        private ArchiveMenuItem ArchiveAction { get; set; }

        /// <summary>The transactions the view's filter selects.</summary>
        private DataAccessor DataAccessor
        {
            // Each get builds a new accessor with the view's current filter.
            get { return Transaction.Accessor(this.ContextView.DbClient, this.BuildWhereFilter()); }
        }

        #endregion //Actions

        #region Action Management

        public override void AddActions()
        {
            // Add Archive Action
            this.ArchiveAction = new ArchiveMenuItem(SR.TransactionContext_ArchiveActionText, this.archiveAction_Triggered);
            this.ArchiveAction.ToolTipText = SR.TransactionContext_ArchiveActionToolTip;
            this.ArchiveAction.InitialStates = TaskState.Hidden;
            // Ties the action's availability to the Loaded state and to the TransactionsDelete
            // privilege.
            this.ArchiveAction.AddResourceCondition(ActionStates.Loaded, EvritroSecurityPrivileges.TransactionsDelete);
            this.ContextView.ActionsPaneItems.Add(this.ArchiveAction);
            // The same item appears both in the actions pane and in the data view menu.
            this.ContextView.DataViewMenuItems.Add(this.ArchiveAction);
        }

        public override void UpdateActions()
        {
            // The action is enabled only when the view's current filter matches at least one
            // transaction.
            this.ArchiveAction.Enabled = this.DataAccessor.RowCount > 0;
        }

        #endregion //Action Management

        #region DataObjectView Overrides

        /// <summary>
        /// Counts by filling the whole filtered table and taking Rows.Count, so every matching row
        /// is loaded just to count it.
        /// </summary>
        public override int TotalRecordCount()
        {
            return Transaction.Populate(this.ContextView.DbClient, this.BuildWhereFilter()).Rows.Count;
        }

        /// <summary>
        /// When both dates are null, the count uses the view's own filter. Otherwise the filter is
        /// replaced by a BETWEEN on time built from the dates' default ToString text. A date
        /// without a value gives "" there, so with only one date the range has an empty bound.
        /// </summary>
        public int TotalRecordCount(DateTime? startDate, DateTime? endDate)
        {
            int recordCount;
            if (startDate == null && endDate == null)
            {
                this.StatusBarText = SR.DataView_AsynchSelectSQLText;
                // The status bar text is set before the query runs. ExecuteDBQuery returns the
                // count produced by the lambda.
                recordCount = this.ContextView.ExecuteDBQuery(dbClient => { return TotalRecordCount(); });
            }
            else
            {
                string whereFilter = "(time BETWEEN '" + startDate.ToString() + "' AND '" + endDate.ToString() + "')";
                this.StatusBarText = SR.DataView_AsynchSelectSQLText;
                recordCount = this.ContextView.ExecuteDBQuery(dbClient => { return Transaction.Populate(dbClient, whereFilter).Rows.Count; });
            }

            return recordCount;
        }

        protected override object[] FilterItems(GridColumn column, int limit)
        {
            if (column.FieldName == "Type")
            {
                
                if (transactionTypeFilterItems == null)
                {
                    // The list holds the nine localized type names, sorted in the current
                    // culture's string order. The cache is filled only when this callback runs.
                    this.ContextView.ExecuteDBQuery(delegate(PSComDBClient dbClient)
                    {
                        var items = new List<string>() { SR.Enum_TransactionTypeCode_Print, 
                                                                 SR.Enum_TransactionTypeCode_PrintRelease, 
                                                                 SR.Enum_TransactionTypeCode_Copy,                 
                                                                 SR.Enum_TransactionTypeCode_Scan,
                                                                 SR.Enum_TransactionTypeCode_Color,
                                                                 SR.Enum_TransactionTypeCode_Annotated,				
                                                                 SR.Enum_TransactionTypeCode_Fax,				
                                                                 SR.Enum_TransactionTypeCode_DataAccessing,
																SR.Enum_TransactionTypeCode_SmartDocuments};

                        transactionTypeFilterItems = items.OrderBy(s => s).ToArray();
                    }
                    );
                }
                return transactionTypeFilterItems;
            }

            // Every column other than Type gets a one-element array whose only entry is null.
            return new object[1];
        }
        #endregion //DataObjectView Overrides

        #region Event Handlers

        /// <summary>
        /// Shows RangeArchiveForm modally. On OK, it queues Archive on the thread pool so the UI
        /// thread returns. A non-empty result is shown in a message box from that pool thread.
        /// </summary>
        private void archiveAction_Triggered(object sender, EventArgs e)
        {
            RangeArchiveForm form = new RangeArchiveForm();
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                WaitDialog waitDialog = new WaitDialog();
                string resultMessage = null;
                ThreadPool.QueueUserWorkItem(delegate(object stateObject)
                {
                    resultMessage = this.Archive(form, waitDialog);
                    if (!String.IsNullOrEmpty(resultMessage))
                    {
                        System.Windows.Forms.MessageBox.Show(resultMessage);
                    }
                });
            }
        }

        #endregion //Event Handlers

        #region Helper Methods

        /// <summary>
        /// Three pieces cooperate here. threadStart does the export. waitThreadStart watches for
        /// cancellation and writes the result message. threadCheckStart checks the archive folder's
        /// free space. The export runs through ArchiveAction.SetTriggered while the wait dialog is
        /// shown. The finally block stops the watcher and runs the free-space check.
        /// </summary>
        private string Archive(RangeArchiveForm form, WaitDialog waitDialog)
        {
            string resultMessage = "";
            int totalRecordCount = 0;
            // Shared between the export delegate and the watcher. It becomes true when the record
            // count exceeds CSVArchiver's maximum, and it stops both the watcher's polling and the
            // free-space check.
            bool cancelled = false;
            ThreadStart threadStart = new ThreadStart(delegate()
            {
                ContextView.ExecuteDBQuery(delegate(PSComDBClient dbClient)
                {
                    // The count uses the view's own filter, which is the same filter the export
                    // query below applies.
                    totalRecordCount = Transaction.Populate(dbClient, BuildWhereFilter()).Rows.Count;
                    // -1 is used when the form has no transaction type selected.
                    int transactionType = form.TransactionType != null ? form.TransactionType.Value : -1;
                    // The count and the CSV flag are handed to CSVArchiver before ExceedsMaximum
                    // is asked.
                    CSVArchiver.SetArchivingInfo(ContextView.AppInstance.Path, totalRecordCount, form.OutputCSV);
                    if (!CSVArchiver.ExceedsMaximum()) // do only if not exceeding the current reserved amount
                    {
                        cancelled = false;
                        string headerLine = "";
                        string lineToWrite = "";
                        int countInFile = 0;
                        // The export runs on its own client and reads raw rows ordered by id. The
                        // fixed order keeps the paged Fill calls below from repeating or skipping
                        // rows between files.
                        DataAccessor dataAccessor = new DataAccessor(this.ContextView.CreateDBClient());
                        dataAccessor.Table = Transaction.DBTableName;
                        dataAccessor.SelectColumns.Add("*");
                        dataAccessor.OrderBy.Add(new DataOrderBy("id"));
                        dataAccessor.WhereFilter = this.BuildWhereFilter();
                        int archiveFileNr = 1;
                        int archiveFairSplit = CSVArchiver.ArchiveFairSplit;
                        // With no column formats for this transaction type, the delegate returns
                        // without writing any file, and cancelled stays false.
                        IList<ArchiveColumnFormat> columnFormats = ArchiveUtils.GetArchiveColumnFormats(dbClient, "Transaction", Transaction.Columns, transactionType);
                        if (columnFormats.Count<=0)
                        {
                            return;
                        }

                        // Splits the export into several files. File n is filled from offset (n-1)
                        // times ArchiveFairSplit. For example, with a split of 1000, the third
                        // file starts at row 2000.
                        if (CSVArchiver.ExceedsAvailable(totalRecordCount, form.OutputCSV)) // do many parts if exceeds max available
                        {
                            while (archiveFileNr <= CSVArchiver.FairSplitCount(totalRecordCount, archiveFairSplit))
                            {
                                dataAccessor.Fill((archiveFileNr - 1) * archiveFairSplit, archiveFairSplit);

                                // FileMode.CreateNew throws IOException if the file already
                                // exists, so each file needs a fresh name from
                                // GetUniqueArchiveFileName.
                                FileStream fileStream = new FileStream(CSVArchiver.GetUniqueArchiveFileName(ContextView.AppInstance.Path, dataAccessor.DataTable, form.OutputCSV), FileMode.CreateNew);
                                // UnicodeEncoding writes UTF-16 little-endian text.
                                StreamWriter streamWriter = new StreamWriter(fileStream, new UnicodeEncoding());

                                foreach (DataRow dataRow in dataAccessor.DataTable.Rows)
                                {
                                    // Cancellation ends the rows of the current file. The file is
                                    // still flushed and closed, and the loop moves on to the next
                                    // file number.
                                    if (waitDialog.CancellationPending)
                                    {
                                        break;
                                    }

                                    // A header and a line are packed only when some column is
                                    // visible. Otherwise the previous strings, which start empty,
                                    // are written.
                                    if (columnFormats.Count(colForm=>colForm.Visible)>0)
                                    {
                                        headerLine = PackHeader(transactionType, form.OutputCSV);
                                        lineToWrite = PackRow(new PSComTable(dataRow), transactionType, form.OutputCSV);
                                    }

                                    // The test is true only for the first row of each file, so the
                                    // header is written once per file. countInFile is reset after
                                    // each file.
                                    if (countInFile++ == 0)
                                    {
                                        streamWriter.Write(headerLine);
                                    }
                                    streamWriter.Write(lineToWrite);
                                }

                                // The writer is flushed before closing so that its buffered text
                                // reaches the file stream.
                                streamWriter.Flush();
                                fileStream.Flush();
                                streamWriter.Close();
                                fileStream.Close();

                                archiveFileNr = archiveFileNr + 1;
                                countInFile = 0;
                            }
                        }
                        else // do single file if not exceeding max available
                        {
                            dataAccessor.Fill();
                            FileStream fileStream = new FileStream(CSVArchiver.GetUniqueArchiveFileName(ContextView.AppInstance.Path, dataAccessor.DataTable, form.OutputCSV), FileMode.CreateNew);
                            StreamWriter streamWriter = new StreamWriter(fileStream, new UnicodeEncoding());

                            foreach (DataRow dataRow in dataAccessor.DataTable.Rows)
                            {
                                if (waitDialog.CancellationPending)
                                {
                                    break;
                                }

                                if (columnFormats.Count(colForm=>colForm.Visible)>0)
                                {
                                    headerLine = PackHeader(transactionType, form.OutputCSV);
                                    lineToWrite = PackRow(new PSComTable(dataRow), transactionType, form.OutputCSV);
                                }

                                if (countInFile++ == 0)
                                {
                                    streamWriter.Write(headerLine);
                                }
                                streamWriter.Write(lineToWrite);
                            }

                            streamWriter.Flush();
                            fileStream.Flush();
                            streamWriter.Close();
                            fileStream.Close();
                        }
                    }
                    else
                    {
                        cancelled = true;
                    }
                });
            });

            // Checks the archive folder's free space unless the export was stopped for having too
            // many records. This runs in the finally block and also after a failure reported by
            // the watcher.
            ThreadStart threadCheckStart = new ThreadStart(delegate {
                if (cancelled == false)
                {
                    CSVArchiver.EnsureArchiveFolderHasRequiredFreeSpace();
                }
            });

            // Polls every 500 ms until the dialog is cancelled or the size check stops the export.
            // After 8000 polls, about 4000 seconds, it sets CancellationPending itself.
            ThreadStart waitThreadStart = new ThreadStart(delegate {
                int count = 0;

                while (waitDialog.CancellationPending == false && cancelled == false) // count until dialog was aborted
                {
                    Thread.Sleep(500);
                    count++;
                    if (count > 8000)
                    {
                        waitDialog.CancellationPending = true;
                        break;
                    }
                }

                // Waits while the action is still in the Waiting state, before judging the
                // outcome.
                while (this.ArchiveAction.State == TaskState.Waiting) // abort when archiving is done - has to be in its own given run thread
                {
                    Thread.Sleep(500);
                }

                // A result message is set only when the dialog's cancellation flag is set. A
                // running or paused action is aborted and reported as either too many records or a
                // completed range. Any other state gives the bad-connection message and starts a
                // free-space check.
                if (waitDialog.CancellationPending == true) // check if result message should be raised
                {
                    if (this.ArchiveAction.State == TaskState.Paused || this.ArchiveAction.State == TaskState.Running)
                    {
                        this.ArchiveAction.Abort();

                        resultMessage = cancelled ? SR.DataView_ArchiveTooManyRecordsWarning(CSVArchiver.AvailableAmount) : SR.DataView_ArchiveCompleteRangeMessage(totalRecordCount, totalRecordCount == 1 ? SR.TransactionContext_Singular : SR.TransactionContext_Plural, CSVArchiver.ArchivePath, System.Environment.NewLine);
                    }
                    else
                    {
                        resultMessage = SR.DataView_ArchiveFailBadConnectionMessage;
                        var t = new Thread(threadCheckStart);
                        t.Start();
                    }
                }
            });
            
            var thread = new Thread(waitThreadStart);
            thread.Start();
            
            try
            {
                
                // Any exception from starting the export or showing the dialog becomes the result
                // message.
                this.ArchiveAction.SetTriggered(threadStart);
                waitDialog.Show(true);
            }
            catch (Exception e)
            {
                resultMessage = e.Message;
                var t = new Thread(threadCheckStart);
                t.Start();
            }
            finally
            {
                // The watcher is stopped whatever happened, and the free-space check runs on this
                // thread.
                thread.Abort();
                threadCheckStart();
            }

            return resultMessage;
        }

        /// <summary>
        /// Applies format only when both str and format are non-empty, with str as {0}. For
        /// example, "[{0}]" and "abc" give "[abc]". Because the argument is a string, a numeric
        /// specifier such as {0:N2} has no effect on it.
        /// </summary>
        private static string FormatString(string str, string format)
        {
            if (!String.IsNullOrEmpty(str) && format.Length > 0)
            {
                return String.Format(format, str);
            }
            else
            {
                return str;
            }
        }

        /// <summary>
        /// Each visible column contributes its name from Transaction.Columns. In CSV the name is
        /// quoted and followed by the separator. In fixed-width output it is right-aligned in Width
        /// characters and cut to that width; for example, width 4 turns "amount" into "amou" and
        /// "id" into "  id".
        /// </summary>
        private string PackHeader(int transactionType, bool outputCSV)
        {
            string headerLine = "";
            IList<ArchiveColumnFormat> columnFormats = ArchiveUtils.GetArchiveColumnFormats(this.ContextView.DbClient, "Transaction", Transaction.Columns, transactionType);

            foreach (ArchiveColumnFormat archiveColumnFormat in columnFormats)
            {
                if (archiveColumnFormat.Visible)
                {
                    if (outputCSV)
                    {
                        headerLine = headerLine + "\"" + Transaction.Columns[archiveColumnFormat.Index] + "\"" + CSVArchiver.FieldSeparator;
                    }
                    else
                    {
                        string column = Transaction.Columns[archiveColumnFormat.Index];
                        int width = archiveColumnFormat.Width;
                        headerLine = headerLine + String.Format("{0," + width + "}", column.Length <= width ? column : column.Substring(0, width));
                    }
                }
            }

            // The trailing separator is dropped by removing one character at its last occurrence.
            int lineCountIndex = headerLine.LastIndexOf(CSVArchiver.FieldSeparator);

            if (lineCountIndex >= 0)
            {
                headerLine = headerLine.Remove(lineCountIndex, 1);
            }

            if (outputCSV)
            {
                headerLine = headerLine + System.Environment.NewLine;
            }
            else
            {
                // Fixed-width output adds a line of dashes as long as the header text, before the
                // newline.
                headerLine = headerLine + System.Environment.NewLine + new string('-', headerLine.Length) + System.Environment.NewLine;
            }

            return headerLine;
        }

        /// <summary>
        /// Follows the same layout as PackHeader, but the values come from the row by each format's
        /// Index and pass through FormatString first. Convert.ToString turns a null value into "".
        /// </summary>
        private string PackRow(PSComTable table, int transactionType, bool outputCSV)
        {
            string lineToWrite = "";
            IList<ArchiveColumnFormat> columnFormats = ArchiveUtils.GetArchiveColumnFormats(this.ContextView.DbClient, "Transaction", Transaction.Columns, transactionType);

            foreach (ArchiveColumnFormat archiveColumnFormat in columnFormats)
            {
                if (archiveColumnFormat.Visible)
                {
                    if (outputCSV)
                    {
                        lineToWrite = lineToWrite + "\"" + FormatString(Convert.ToString(table.GetValue(archiveColumnFormat.Index)), archiveColumnFormat.Format) + "\"" + CSVArchiver.FieldSeparator;
                    }
                    else
                    {
                        string val = FormatString(Convert.ToString(table.GetValue(archiveColumnFormat.Index)), archiveColumnFormat.Format);
                        int width = archiveColumnFormat.Width;
                        lineToWrite = lineToWrite + String.Format("{0," + width + "}", val != null && val.Length <= width ? val : val != null ? val.Substring(0, width) : val);
                    }
                }
            }

            int lineCountIndex = lineToWrite.LastIndexOf(CSVArchiver.FieldSeparator);

            if (lineCountIndex >= 0)
            {
                lineToWrite = lineToWrite.Remove(lineCountIndex, 1);
            }

            lineToWrite = lineToWrite + System.Environment.NewLine;

            return lineToWrite;
        }
        #endregion //Helper Methods

        #region Component Designer generated code

        private void InitializeComponent()
        {
        }

        #endregion
    }
}
