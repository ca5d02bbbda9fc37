using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.Transactions;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>
    /// The user archive as the view's archive action runs it: the range dialog picks the users, the files and the
    /// dates; the worker reads the users and their transactions into the job's text and CSV output on a background
    /// thread, moves the transactions into the archive when asked to purge, and the helper writes the files.
    /// </summary>
    public partial class UserDataView
    {
        /// <summary>The options the range dialog was opened with, which the archive reads on the worker's thread.</summary>
        private ArchiveJobList archiveOptions;

        /// <summary>The range dialog, with the choice of the selected, the listed or all users.</summary>
        private RangeArchiveForm GetRangeArchiveDialog(out ArchiveDialog options)
        {
            RangeArchiveForm form = new RangeArchiveForm();
            form.Title = Resources.ArchiveViewName;
            // the choices go below the time-range control, which the form puts at the top of their box
            foreach (RadioButton option in new[] { form.SetSelectionOption(ArchiveJobList.CurrentSelected, Resources.UsersArchiveSelected),
                form.SetSelectionOption(ArchiveJobList.FilteredUser, Resources.UsersArchive),
                form.SetSelectionOption(ArchiveJobList.AllUser, Resources.UsersArchiveAll) })
                option.Top += option.Parent.Controls.OfType<TimeRangeControl>().Single().Bottom;
            options = new ArchiveDialog();
            return form;
        }

        /// <summary>What the archive takes besides the users: their transactions, with a header line.</summary>
        private class ArchiveDialog
        {
            public ArchiveSearchFilter GetUserArchiveInformation()
            {
                return new ArchiveSearchFilter { Archive = true };
            }

            public int GetArchiveOption()
            {
                return 1;
            }
        }

        /// <summary>Which transactions of a user the archive takes: those of the job's dates, of any type.</summary>
        private class ArchiveSearchFilter
        {
            private readonly List<int> transactionTypes = new List<int>();

            public bool Archive { get; set; }

            public ArchiveDateRange DateRange { get; set; }

            public string GetDateSqlWhere()
            {
                return this.DateRange == null || !this.DateRange.IsValidDateRange() ? "1=1"
                    : string.Format("TRN_DATE BETWEEN '{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}'", this.DateRange.MinimumRange, this.DateRange.MaximumRange);
            }

            public bool IsExcludedType(int transactionType)
            {
                return this.transactionTypes.Count > 0 && !this.transactionTypes.Contains(transactionType);
            }

            public int GetTransactionTypeCount()
            {
                return this.transactionTypes.Count;
            }

            public string GetTransactionTypeSqlList()
            {
                return string.Join(",", this.transactionTypes);
            }

            public string AppendDateRange(string filter)
            {
                return "(" + filter + ") AND (" + this.GetDateSqlWhere() + ")";
            }
        }

        /// <summary>The dates an archive covers; invalid (all dates) unless the dialog limited them.</summary>
        private class ArchiveDateRange
        {
            private bool valid;

            public DateTime MinimumRange { get; private set; }

            public DateTime MaximumRange { get; private set; }

            public bool IsValidDateRange()
            {
                return this.valid;
            }

            public void SetDateRange(DateTime minimum, DateTime maximum)
            {
                this.MinimumRange = minimum;
                this.MaximumRange = maximum;
                this.valid = minimum != default(DateTime) && maximum != default(DateTime);
            }
        }

        /// <summary>Whether the archive purges what it archived, and the password of a protected dump (none).</summary>
        private class ArchiveDatabaseOptions
        {
            public ArchiveDatabaseOptions()
            {
                this.Password = string.Empty;
            }

            public bool PurgeDatabase { get; set; }

            public string Password { get; set; }
        }

        private partial class ArchiveJobList
        {
            private ArchiveSearchFilter searchFilter = new ArchiveSearchFilter();
            private readonly ArchiveDatabaseOptions databaseOptions = new ArchiveDatabaseOptions();
            private readonly ArchiveDateRange dateRange = new ArchiveDateRange();
            private readonly StringBuilder csvOutput = new StringBuilder();

            public ArchiveSearchFilter SearchFilter
            {
                get { return this.searchFilter; }
            }

            public ArchiveDatabaseOptions DatabaseOptions
            {
                get { return this.databaseOptions; }
            }

            public ArchiveDateRange DateRange
            {
                get { return this.dateRange; }
            }

            public string TextOutput { get; set; } = string.Empty;

            public string CsvOutput
            {
                get { return this.csvOutput.ToString(); }
            }

            public string UserMessage { get; set; } = string.Empty;

            public TransactionArchiveCode ArchiveStatus { get; set; }

            public int ArchiveHeaders { get; set; }

            public TransactionSelectionCode TransactionSearch { get; private set; }

            public string TranCodeDescription
            {
                get { return this.ArchiveStatus.ToString(); }
            }

            /// <summary>Where the files went, for the closing message.</summary>
            public string DumpResults
            {
                get { return Environment.NewLine + string.Join(Environment.NewLine, new[] { this.TextFilename, this.CsvFilename }.Where(f => !string.IsNullOrEmpty(f))); }
            }

            /// <summary>The status the worker shows while it runs.</summary>
            public Action<string> StatusChanged { get; set; }

            public void SetFileArchive(string textFilename, string csvFilename)
            {
                this.TextFilename = textFilename;
                this.CsvFilename = csvFilename;
            }

            public void SetArchiveOptions(bool purgeRecords, bool protect)
            {
                this.PurgeRecords = purgeRecords;
                this.databaseOptions.PurgeDatabase = purgeRecords;
            }

            public void SetTransactionSearch(TransactionSelectionCode code)
            {
                this.TransactionSearch = code;
            }

            public void SetDateRange(bool rangeOnly, DateTime start, DateTime end)
            {
                if (rangeOnly)
                    this.dateRange.SetDateRange(start, end);
            }

            public void SetSearchDefinition(ArchiveSearchFilter filter)
            {
                this.searchFilter = filter ?? new ArchiveSearchFilter();
                this.searchFilter.DateRange = this.dateRange;
            }

            /// <summary>Takes the options of the job the dialog filled in.</summary>
            public void SetSearchDefinition(ArchiveJobList options)
            {
                if (options == null)
                    return;
                this.SetFileArchive(options.TextFilename, options.CsvFilename);
                this.SetArchiveOptions(options.PurgeRecords, false);
                this.SetTransactionSearch(options.TransactionSearch);
                this.dateRange.SetDateRange(options.dateRange.MinimumRange, options.dateRange.MaximumRange);
                this.SetSearchDefinition(options.searchFilter);
                this.ArchiveHeaders = options.ArchiveHeaders;
                this.UsersToArchive = options.UsersToArchive;
                this.FilterString = options.FilterString;
            }

            public void SetArchiveOutput(int headers)
            {
                this.ArchiveHeaders = headers;
            }

            public void UpdateStatus(string status)
            {
                if (this.StatusChanged != null)
                    this.StatusChanged(status);
            }

            /// <summary>Adds a line to the outputs that are written (text and CSV).</summary>
            public void AddLine(IEnumerable<object> values)
            {
                // a value whose text is null (such as a role read without its name) is written empty
                var fields = values.Select(v => Convert.ToString(v) ?? string.Empty).ToList();
                if (!string.IsNullOrEmpty(this.TextFilename))
                    this.TextOutput += string.Join("\t", fields) + Environment.NewLine;
                if (!string.IsNullOrEmpty(this.CsvFilename))
                    this.csvOutput.AppendLine(string.Join(",", fields.Select(f => "\"" + f.Replace("\"", "\"\"") + "\"")));
            }

            /// <summary>Adds the transactions the filter finds to the outputs, one line each.</summary>
            public void ArchiveTransactions(ArchiveWorker worker, string filter)
            {
                using (PSComDBClient dbClient = Administrator.DB.GetClient())
                {
                    DataTable table = Transaction.Populate(dbClient, filter);
                    foreach (DataRow row in table.Rows)
                    {
                        if (worker.CanceledByUser)
                        {
                            this.ArchiveStatus = TransactionArchiveCode.OperationCanceled;
                            return;
                        }
                        this.AddLine(row.ItemArray);
                    }
                }
            }
        }

        /// <summary>Runs the view's archive of a job on a background thread and hands the result to the callback.</summary>
        private class ArchiveWorker : Library.ArchiveWorker
        {
            private readonly UserDataView view;

            public ArchiveWorker(string title)
                : this(title, null)
            {
            }

            public ArchiveWorker(string title, IWin32Window owner)
                : base(title, owner)
            {
                this.view = owner as UserDataView;
            }

            public bool CanceledByUser
            {
                get { return this.Canceled; }
            }

            public int ProgressCount { get; private set; }

            public void SetProgressCount(int count)
            {
                this.ProgressCount = count;
            }

            /// <summary>The callback gets the messages of a purging archive, or the exception that stopped it.</summary>
            public void Start(ArchiveJobList job, Action<object> callback)
            {
                ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        this.view.archiveOptions = job;
                        this.view.Archive(job.UsersToArchive ?? new List<User>(), job.FilterString ?? (job.UsersToArchive == null ? "1=1" : null));
                        // the archive tells its end itself unless it purged: the callback tells it then
                        if (job.DatabaseOptions.PurgeDatabase)
                            callback(new List<string> { job.UserMessage });
                    }
                    catch (Exception e)
                    {
                        callback(e);
                    }
                });
            }
        }

        /// <summary>
        /// The helper that writes an archive's outputs to its files. The outputs are shown in an archive manager
        /// tool where one runs; else they are written here.
        /// </summary>
        private class ArchiveHelper : Library.ArchiveHelper
        {
            public const int maximumSupportedSubWindows = 2;

            public const string armFooter = "";

            private string displayText;

            public ArchiveHelper()
                : base(userColumnFormats)
            {
            }

            public ArchiveHelper(IEnumerable<ArchiveColumnFormat> columns)
                : base(columns)
            {
            }

            public string Name { get; set; }

            public string ContextApplicationPath { get; set; }

            public string StdInputFile { get; set; }

            public bool ChangeLocale { get; set; }

            public string NewLine { get; set; }

            public string ReportTitle { get; set; }

            public int EndUserLines { get; set; }

            public ArchiveManagerFlags ExecutionFlags { get; set; }

            public ArchiveManagerFormats LineFeedFormat { get; set; }

            public ArchiveManagerFormats StdInputFormat { get; set; }

            public void SetReportTitle(string title)
            {
                this.ReportTitle = title;
            }

            public void SetDisplayText(string text)
            {
                this.displayText = text;
            }

            /// <summary>The lines of a transaction archive go into the user's job as they are read.</summary>
            public void StartProcess()
            {
            }

            /// <summary>Writes the job's text and CSV output to its files and shows the archive's messages.</summary>
            public void Process(ArchiveJobList job)
            {
                if (!string.IsNullOrEmpty(job.TextFilename))
                    File.WriteAllText(job.TextFilename, this.ReportTitle + Environment.NewLine + job.TextOutput);
                if (!string.IsNullOrEmpty(job.CsvFilename))
                    File.WriteAllText(job.CsvFilename, job.CsvOutput);
                if (!string.IsNullOrEmpty(this.displayText))
                    Trace.WriteLine(this.displayText);
            }
        }

        private enum ArchiveManagerFlags
        {
            ReadFromFile
        }

        private enum ArchiveManagerFormats
        {
            UseCrLf,
            SingleByte
        }

        /// <summary>The archive manager tool, which this console does not ship: it is looked for among the running processes.</summary>
        private static class ProcessPath
        {
            public const string ArchiveManagerToolPath = "ArchiveManager.exe";
        }

        /// <summary>The running archive tools, found by their process name.</summary>
        private static class ValidatedProcess
        {
            public static Process[] FindRunningProcessesByName(string path)
            {
                return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(path));
            }

            public static int GetOpenWindowCount(Process[] processes)
            {
                return processes.Count(p => p.MainWindowHandle != IntPtr.Zero);
            }

            public static bool IsArchiveToolRunning(string path)
            {
                return FindRunningProcessesByName(path).Length > 0;
            }

            public static bool IsArchiveManagerRunning()
            {
                return IsArchiveToolRunning(ProcessPath.ArchiveManagerToolPath);
            }

            /// <summary>What a tool's exit code means: success for 0, else the code.</summary>
            public static string GetExitCodeMessage(int exitCode)
            {
                return exitCode == 0 ? Resources.UserLoadSuccess : string.Format("{0} ({1})", Resources.MessageBoxTitleErrorAction, exitCode);
            }

            /// <summary>No archive manager takes messages here: the caller shows them itself.</summary>
            public static void PostMessageToArchiveManager(string message)
            {
                throw new InvalidOperationException(message);
            }

            /// <summary>A second archive tool purges too: the purge stays on.</summary>
            public static bool ConfirmArchiveToolPurge()
            {
                return true;
            }

            /// <summary>Null: one archive runs at a time on the worker's thread, so there is nothing to wait for.</summary>
            public static WaitDialogForm ObtainArchiveMutex()
            {
                return null;
            }
        }

        private class WaitDialogForm : Form
        {
        }

        /// <summary>Reads the user lines into the job's outputs; returns what the archive tells the administrator.</summary>
        private string UpdateUsers(ArchiveJobList job, List<User> users)
        {
            job.AddLine(userColumnFormats.Select(f => (object)f.Name));
            foreach (User user in users)
            {
                job.UpdateStatus(user.LogonId);
                // the user's fields in the header's order; those the user does not hold stay empty
                job.AddLine(new object[] { user.LogonId, user.FullName, user.Password, user.CardId, user.Group, null, null, user.Balance, user.OfflineLimit,
                    null, null, null, null, user.AccessLevel, user.Email, null, user.Phone, null });
            }
            return string.Format("{0}: {1}", Resources.UsersArchivedSuccessfully, users.Count) + Environment.NewLine;
        }

        /// <summary>Writes the job's outputs to its files.</summary>
        private void Dump(ArchiveJobList job)
        {
            GetUserArchiveHelper().Process(job);
        }
    }
}
