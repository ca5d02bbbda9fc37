/*
 * Helpers the print-job views call: their message box, server exception, progress dialog and its
 * worker, the wait cursor, argument checks, data-row values, privilege names, job states and the
 * texts of the job input panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    /// <summary>A message box that is built first and shown later.</summary>
    class MessageBoxEx
    {
        readonly string text;
        readonly string caption;
        readonly MessageBoxButtons buttons;
        readonly MessageBoxIcon icon;
        readonly MessageBoxDefaultButton defaultButton;

        public MessageBoxEx(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            this.text = text;
            this.caption = caption;
            this.buttons = buttons;
            this.icon = icon;
            this.defaultButton = defaultButton;
        }

        public IButtonControl CancelButton { get; set; }

        public DialogResult ShowDialog()
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }

    /// <summary>A failure the print server reports; the message is formatted with the arguments.</summary>
    class PSServerException : Exception
    {
        public PSServerException(string message, int errorCode, params object[] args)
            : base(args == null || args.Length == 0 ? message : string.Format(CultureInfo.CurrentCulture, message, args))
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }

    /// <summary>A background worker that runs the given work.</summary>
    class BackgroundWorkerEx : BackgroundWorker
    {
        public BackgroundWorkerEx(DoWorkEventHandler work)
        {
            DoWork += work;
            WorkerReportsProgress = true;
        }
    }

    /// <summary>Runs its worker while it is shown, with the worker's steps and progress; closes when the work ends.</summary>
    class ProgressDialog : Form
    {
        readonly Label stepLabel = new Label { Dock = DockStyle.Top, Height = 30 };
        readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top };
        BackgroundWorkerEx worker;

        public ProgressDialog(string title, bool modal)
        {
            Text = title;
            ClientSize = new System.Drawing.Size(360, 60);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(progressBar);
            Controls.Add(stepLabel);
        }

        public bool AllowCancel
        {
            get { return ControlBox; }
            set { ControlBox = value; }
        }

        public List<string> Steps { get; set; }

        public void SetWorker(BackgroundWorkerEx worker)
        {
            this.worker = worker;
            worker.ProgressChanged += (sender, e) =>
            {
                progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
                if (e.UserState != null)
                    stepLabel.Text = e.UserState.ToString();
            };
            worker.RunWorkerCompleted += (sender, e) =>
            {
                if (e.Error != null)
                    MessageBox.Show(this, e.Error.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Close();
            };
        }

        /// <summary>Reports the progress, with the step it falls in.</summary>
        public void ReportProgress(int percent)
        {
            string step = (Steps == null || Steps.Count == 0) ? null : Steps[Math.Min(Steps.Count - 1, Math.Max(0, percent) * Steps.Count / 100)];
            worker.ReportProgress(percent, step);
        }

        public void ReportFinish(string message)
        {
            worker.ReportProgress(100, message);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (worker != null && !worker.IsBusy)
                worker.RunWorkerAsync();
        }
    }

    /// <summary>Shows the wait cursor until disposed.</summary>
    sealed class CursorSelectWait : IDisposable
    {
        readonly Cursor previous = Cursor.Current;

        CursorSelectWait()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public static IDisposable Create()
        {
            return new CursorSelectWait();
        }

        public void Dispose()
        {
            Cursor.Current = previous;
        }
    }

    static class ExceptionHelper
    {
        public static void ThrowIfNull(string name, object value)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }

        public static void ThrowIfEmpty(string name, string value)
        {
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException(name);
        }
    }

    static class DataRowUtility
    {
        /// <summary>The column's value, or the default when the row lacks the column or holds no value.</summary>
        public static T GetValue<T>(DataRow row, string column, T defaultValue)
        {
            if (row == null || !row.Table.Columns.Contains(column) || row.IsNull(column))
                return defaultValue;
            return (T)Convert.ChangeType(row[column], typeof(T), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The privileges a print job checks.</summary>
    static class PrivilegeLevel
    {
        public const string Delete = "Delete";
        public const string Change = "Update";
        public const string Administer = "Administer";
    }

    /// <summary>The states of a queued job (its Status column).</summary>
    static class PrintJobStatus
    {
        public const string Queued = "Queued";
        public const string Cancelling = "Cancelling";
        public const string TimedOut = "TimedOut";
    }

    static class ObjectExtensions
    {
        /// <summary>The object as the type of the example (an anonymous type); the example itself when the object is not of that type.</summary>
        public static T As<T>(this object value, Func<object, T> example)
        {
            return value is T ? (T)value : example(value);
        }
    }
}

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    /// <summary>The identity the console runs as.</summary>
    static class WindowsSecurity
    {
        public static System.Security.Principal.WindowsIdentity GetCurrentWindowsIdentityForRuntimeSecurity()
        {
            return System.Security.Principal.WindowsIdentity.GetCurrent();
        }
    }

    /// <summary>The servers and services the console has loaded, and its objects by id.</summary>
    class ModelController
    {
        public static readonly ModelController Instance = new ModelController();

        public IEnumerable<ElteLix.Administrator.ContextViews.Servers.Server> AvailableServers
        {
            get { return BindingListCache.Cache.Populate<ElteLix.Administrator.ContextViews.Servers.Server>(); }
        }
    }

    class Context
    {
        public static readonly Context Instance = new Context();

        public IEnumerable<ElteLix.Administrator.ContextViews.Servers.Service> Services
        {
            get { return BindingListCache.Cache.Populate<ElteLix.Administrator.ContextViews.Servers.Service>(); }
        }

        public T FindObjectWithId<T>(int id) where T : class
        {
            return BindingListCache.Cache.FindObject<T>(new UniquenessConstraint("Id", id));
        }
    }

    partial class PrintedPrintJob
    {
        /// <summary>The printed jobs have a table of their own: nothing selects among them before the caller's condition.</summary>
        public const string PrintJobsWhere = "";
    }

    /// <summary>The print client of this machine's server (the core server is this machine's).</summary>
    static class PSLocator
    {
        public static ElteLix.Uniprint.BaseComClient.PSComPClient LocalHost
        {
            get { return new ElteLix.Uniprint.BaseComClient.PSComPClient(typeof(PSLocator).Name); }
        }

        public static ElteLix.Uniprint.BaseComClient.PSComPClient CorePsComPClient
        {
            get { return LocalHost; }
        }
    }

    /// <summary>The fault detail of a job whose spool file is gone.</summary>
    class FileNotFoundSfcException
    {
    }

    /// <summary>A move to a print group the server does not know.</summary>
    class PrintGroupInvalidSfcException : Exception
    {
        public PrintGroupInvalidSfcException(string message) : base(message)
        {
        }
    }

    partial class QueuedPrintJob
    {
        /// <summary>The job's submit details (user and job name) as XML, for the audit entry.</summary>
        public string GetSubmitDetailsXml()
        {
            return new System.Xml.Linq.XElement("SubmitDetails", new System.Xml.Linq.XAttribute("user", Username ?? string.Empty),
                new System.Xml.Linq.XAttribute("job", JobName ?? string.Empty)).ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
        }

        /// <summary>What selects the queued jobs among the print jobs; the caller's condition follows it.</summary>
        public const string PrintJobsWhere = "IsQueued = 1 AND ";

        [Browsable(false)]
        public string PrintJobReference
        {
            get { return Convert.ToString(Id, CultureInfo.InvariantCulture); }
        }
    }
}

namespace ElteLix.Administrator.StringResources.Properties
{
    /// <summary>The texts of the print-job input panel; a name the resources do not hold stands for itself.</summary>
    public static class Strings
    {
        static readonly ResourceManager resourceManager =
            new ResourceManager("ElteLix.Administrator.StringResources.Properties.Strings", typeof(Strings).Assembly);

        static string Get(string name)
        {
            return ElteLix.Administrator.ResourceLookup.Get(resourceManager, name);
        }

        public static string FindButton { get { return Get("FindButton"); } }
        public static string FindStatement { get { return Get("FindStatement"); } }
        public static string FindUsernameToolTip { get { return Get("FindUsernameToolTip"); } }
        public static string JobArrived { get { return Get("JobArrived"); } }
        public static string Last2Weeks { get { return Get("Last2Weeks"); } }
        public static string LastDay24Hrs { get { return Get("LastDay24Hrs"); } }
        public static string LastWeek168Hrs { get { return Get("LastWeek168Hrs"); } }
        public static string PrintGroup { get { return Get("PrintGroup"); } }
        public static string UserName { get { return Get("UserName"); } }
    }
}
