// Stand-in for MMC 3.0's library (Microsoft.ManagementConsole.Advanced): a progress dialog over background work.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole.Advanced
{
    /// <summary>
    /// A dialog that shows a task, its status and progress while work runs on another thread. It can be
    /// set from any thread; Close/OKToCloseDialog/WaitDialogComplete before it is shown make it close as soon as it shows.
    /// </summary>
    public class WaitDialog : Form
    {
        private readonly Label headingLabel = new Label();
        private readonly Label statusLabel = new Label();
        private readonly ProgressBar progressBar = new ProgressBar();
        private readonly TextBox logBox = new TextBox();
        private readonly Button cancelButton = new Button();
        private readonly ToolTip toolTip = new ToolTip();
        private readonly System.Windows.Forms.Timer autoTimer = new System.Windows.Forms.Timer();
        private readonly Func<object, object> work;
        private readonly TimeSpan showDelay;
        private IWin32Window ownerWindow;
        private volatile bool completed;
        private DialogResult completedResult = DialogResult.OK;
        private string toolTipText;
        private string cancelToolTip;
        private string resultText;
        private DateTime autoStart;
        private TimeSpan autoLength;
        private int running;
        private bool closeOnly;
        private Thread waitorThread;

        public WaitDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 150);
            Text = "Please wait";

            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.Dock = DockStyle.Fill;
            panel.FlowDirection = FlowDirection.TopDown;
            panel.WrapContents = false;
            panel.Padding = new Padding(8);
            headingLabel.AutoSize = true;
            headingLabel.Font = new Font(Font, FontStyle.Bold);
            statusLabel.AutoSize = true;
            statusLabel.MaximumSize = new Size(400, 0);
            progressBar.Width = 400;
            logBox.Multiline = true;
            logBox.ReadOnly = true;
            logBox.ScrollBars = ScrollBars.Vertical;
            logBox.Size = new Size(400, 80);
            logBox.Visible = false;
            cancelButton.Text = "Cancel";
            cancelButton.Enabled = false;
            cancelButton.Click += (sender, e) => Cancel();
            panel.Controls.AddRange(new Control[] { headingLabel, statusLabel, progressBar, logBox, cancelButton });
            Controls.Add(panel);

            autoTimer.Interval = 100;
            autoTimer.Tick += (sender, e) => AutomaticTick();
            Shown += (sender, e) => { if (completed) { FinishOnUi(); } };
        }

        public WaitDialog(string title, string statusText) : this()
        {
            Title = title;
            StatusText = statusText;
        }

        public WaitDialog(Form owner, string title, string statusText) : this(title, statusText)
        {
            ownerWindow = owner;
        }

        /// <summary>A dialog with this status, placed over the given console or window (used when it is a window).</summary>
        public WaitDialog(object console, string statusText) : this(console)
        {
            StatusText = statusText;
        }

        /// <summary>A dialog placed over the given console or window (used when it is a window).</summary>
        public WaitDialog(object console) : this()
        {
            ownerWindow = console as IWin32Window;
        }

        /// <summary>
        /// A dialog over the console's view that runs the worker once it shows (ShowDialogDelegate), logs the worker's
        /// progress messages and closes when it ends; LastBackgroundException then holds the worker's error.
        /// </summary>
        public WaitDialog(object console, BackgroundWorker worker) : this(console)
        {
            FormView view = console as FormView;
            ownerWindow = ownerWindow ?? (view == null ? null : view.Control);
            worker.ProgressChanged += (sender, e) => { if (e.UserState != null) { LogStatusMessage(e.UserState.ToString()); } Progress = e.ProgressPercentage; };
            worker.RunWorkerCompleted += (sender, e) => { LastBackgroundException = e.Error; Complete(e.Error == null ? DialogResult.OK : DialogResult.Abort); };
            Shown += (sender, e) => { if (!worker.IsBusy) { worker.RunWorkerAsync(); } };
        }

        /// <summary>A dialog that runs the work when ShowWaitDialog is called, showing itself only if the work outlasts the delay.</summary>
        public WaitDialog(Func<object, object> work, string title, string statusText, bool canCancel, TimeSpan showDelay)
            : this(title, statusText)
        {
            this.work = work;
            this.showDelay = showDelay;
            CanCancel = canCancel;
        }

        public event EventHandler CancelClicked;

        public event RunWorkerCompletedEventHandler RunWorkerCompleted;

        public string Title
        {
            get { return Text; }
            set { OnUi(() => Text = value); }
        }

        public string Caption
        {
            get { return headingLabel.Text; }
            set { OnUi(() => headingLabel.Text = value); }
        }

        public string TaskText
        {
            get { return Caption; }
            set { Caption = value; }
        }

        public string ActionDescription
        {
            get { return Caption; }
            set { Caption = value; }
        }

        public string StatusText
        {
            get { return statusLabel.Text; }
            set { OnUi(() => statusLabel.Text = value); }
        }

        public string Message
        {
            get { return StatusText; }
            set { StatusText = value; }
        }

        /// <summary>The status shown once an automatic progress has run its course.</summary>
        public string ResultText
        {
            get { return resultText; }
            set { resultText = value; }
        }

        public string ToolTipText
        {
            get { return toolTipText; }
            set { toolTipText = value; OnUi(() => { toolTip.SetToolTip(statusLabel, value); toolTip.SetToolTip(headingLabel, value); }); }
        }

        public string CancelToolTip
        {
            get { return cancelToolTip; }
            set { cancelToolTip = value; OnUi(() => toolTip.SetToolTip(cancelButton, value)); }
        }

        public ProgressBar ProgressBar { get { return progressBar; } }

        /// <summary>The progress in percent (0-100).</summary>
        public int Progress
        {
            get { return progressBar.Value; }
            set { OnUi(() => progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value))); }
        }

        public int Value
        {
            get { return Progress; }
            set { Progress = value; }
        }

        public bool CanCancel
        {
            get { return cancelButton.Enabled; }
            set { OnUi(() => cancelButton.Enabled = value); }
        }

        public bool CancelButtonEnabled
        {
            get { return CanCancel; }
            set { CanCancel = value; }
        }

        public bool CancellationPending { get; set; }

        /// <summary>Whether the dialog closes by itself when its work ends.</summary>
        public bool CloseOnCompletion { get; set; } = true;

        public Cursor WaitCursor
        {
            get { return Cursor; }
            set { OnUi(() => Cursor = value); }
        }

        /// <summary>Set when the watched process has already exited: the dialog then closes as soon as it shows.</summary>
        public bool ProcessHasExited
        {
            get { return completed; }
            set { if (value) { Complete(DialogResult.OK); } }
        }

        /// <summary>Run on cancel to end the watched process.</summary>
        public EventHandler KillApplication { get; set; }

        /// <summary>Run on cancel.</summary>
        public WaitCallback CancelWaitCallback { get; set; }

        /// <summary>The exception that ended the last background work, or null.</summary>
        public Exception LastBackgroundException { get; private set; }

        public DialogResult RunWorkerDialogResult { get; private set; }

        /// <summary>Shows the dialog modally over its owner; for use with Invoke.</summary>
        public Func<DialogResult> ShowDialogDelegate
        {
            get { return () => ownerWindow == null ? ShowDialog() : ShowDialog(ownerWindow); }
        }

        /// <summary>Closes the dialog from any thread, or makes it close as soon as it shows.</summary>
        public new void Close()
        {
            Complete(completedResult);
        }

        /// <summary>The work has ended well: the dialog closes with OK.</summary>
        public void OKToCloseDialog()
        {
            Complete(DialogResult.OK);
        }

        /// <summary>Ends a dialog started with StartWaitor.</summary>
        public void WaitDialogComplete()
        {
            Complete(DialogResult.OK);
        }

        /// <summary>Stops the automatic progress and, if asked, closes the dialog.</summary>
        public void Stop(bool close)
        {
            OnUi(() => autoTimer.Stop());
            if (close)
            {
                Complete(DialogResult.OK);
            }
        }

        /// <summary>Shows the dialog over its owner; with no work running, its Cancel becomes Close for the user.</summary>
        public new void Show()
        {
            if (ownerWindow == null)
            {
                base.Show();
            }
            else
            {
                base.Show(ownerWindow);
            }
            if (running == 0)
            {
                OfferClose();
            }
        }

        public void Show(bool modal)
        {
            if (modal)
            {
                ShowDialog();
            }
            else
            {
                Show();
            }
        }

        /// <summary>Moves the progress bar from 0 to 100 over the given time while nothing else sets it.</summary>
        public void AutomaticProgress(TimeSpan length)
        {
            autoLength = length;
            autoStart = DateTime.Now;
            OnUi(() => autoTimer.Start());
        }

        public void SetDialogText(string text)
        {
            StatusText = text;
        }

        public void SetStatusAndProgress(string status, int progress, bool log)
        {
            StatusText = status;
            Progress = progress;
            if (log)
            {
                LogStatusMessage(status);
            }
        }

        /// <summary>Adds a line to the dialog's log box, showing the box.</summary>
        public void LogStatusMessage(string message)
        {
            OnUi(() =>
            {
                logBox.Visible = true;
                logBox.AppendText(message + Environment.NewLine);
            });
        }

        public bool CheckPendingCancel()
        {
            return CancellationPending;
        }

        /// <summary>Shows the dialog on a thread of its own, so the caller can work; WaitDialogComplete ends it.</summary>
        public void StartWaitor()
        {
            waitorThread = new Thread(() => { try { ShowDialog(); } catch (ObjectDisposedException) { } });
            waitorThread.SetApartmentState(ApartmentState.STA);
            waitorThread.IsBackground = true;
            waitorThread.Start();
        }

        /// <summary>Runs the work on another thread and shows the dialog until it ends. Nested calls run and wait inline.</summary>
        public void Begin(WaitCallback callback)
        {
            Execute(callback, null);
        }

        public void Execute(WaitCallback callback)
        {
            Execute(callback, null);
        }

        public void Execute(WaitCallback callback, string statusText)
        {
            if (statusText != null)
            {
                StatusText = statusText;
            }
            RunModal(state => { callback(state); return null; }, null, null);
        }

        /// <summary>Runs the work with the argument and shows the dialog until it ends; RunWorkerCompleted gets its result.</summary>
        public void RunWorkerAsync(object argument, Func<object, object> workWithArgument)
        {
            RunModal(workWithArgument, argument, (result, error) =>
            {
                RunWorkerCompletedEventHandler handler = RunWorkerCompleted;
                if (handler != null)
                {
                    handler(this, new RunWorkerCompletedEventArgs(result, error, CancellationPending));
                }
            });
        }

        public void RunWorkerAsync(object argument, Action<object> workWithArgument)
        {
            RunWorkerAsync(argument, state => { workWithArgument(state); return null; });
        }

        /// <summary>Runs the work given to the constructor; the dialog shows if the work outlasts the delay.</summary>
        public void ShowWaitDialog(IWin32Window owner)
        {
            ownerWindow = owner;
            RunModal(work, null, null);
        }

        /// <summary>
        /// Runs the job on a thread of its own and returns when it has ended. If the dialog is not up yet it is shown
        /// modally meanwhile (unless the job ends within the show delay); if it is already up (shown, or this is
        /// work nested in its work) the caller waits, pumping messages when it is the dialog's own thread.
        /// </summary>
        private void RunModal(Func<object, object> job, object argument, Action<object, Exception> done)
        {
            object result = null;
            Exception error = null;
            bool nested = Interlocked.Increment(ref running) > 1 || (IsHandleCreated && InvokeRequired);
            bool modal = !nested && !Visible;
            if (modal)
            {
                completed = false;
            }
            Thread worker = new Thread(() =>
            {
                try
                {
                    result = job(argument);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                if (modal)
                {
                    WorkEnded(error == null ? DialogResult.OK : DialogResult.Abort);
                }
            });
            worker.IsBackground = true;
            worker.Start();
            if (modal)
            {
                if (!worker.Join(showDelay))
                {
                    RunWorkerDialogResult = ownerWindow == null ? ShowDialog() : ShowDialog(ownerWindow);
                }
                if (!CancellationPending)
                {
                    RunWorkerDialogResult = error == null ? DialogResult.OK : DialogResult.Abort;
                }
            }
            else if (!nested)
            {
                while (!worker.Join(50))
                {
                    Application.DoEvents();
                }
            }
            worker.Join();
            Interlocked.Decrement(ref running);
            LastBackgroundException = error;
            if (done != null)
            {
                done(result, error);
            }
        }

        /// <summary>The work has ended: close, or with CloseOnCompletion off, turn Cancel into Close.</summary>
        private void WorkEnded(DialogResult result)
        {
            if (CloseOnCompletion)
            {
                Complete(result);
                return;
            }
            completedResult = result;
            OfferClose();
        }

        private void OfferClose()
        {
            OnUi(() =>
            {
                closeOnly = true;
                cancelButton.Text = "Close";
                cancelButton.Enabled = true;
            });
        }

        private void Cancel()
        {
            if (closeOnly)
            {
                Complete(completedResult);
                return;
            }
            CancellationPending = true;
            EventHandler cancelClicked = CancelClicked;
            if (cancelClicked != null)
            {
                cancelClicked(this, EventArgs.Empty);
            }
            if (CancelWaitCallback != null)
            {
                CancelWaitCallback(this);
            }
            if (KillApplication != null)
            {
                KillApplication(this, EventArgs.Empty);
            }
            RunWorkerDialogResult = DialogResult.Abort;
            Complete(DialogResult.Abort);
        }

        private void Complete(DialogResult result)
        {
            completedResult = result;
            completed = true;
            OnUi(() => { if (Visible) { FinishOnUi(); } });
        }

        private void FinishOnUi()
        {
            autoTimer.Stop();
            DialogResult = completedResult;
            if (!Modal)
            {
                base.Close();
            }
        }

        private void AutomaticTick()
        {
            double done = autoLength.TotalMilliseconds <= 0 ? 1 : (DateTime.Now - autoStart).TotalMilliseconds / autoLength.TotalMilliseconds;
            progressBar.Value = (int)(Math.Min(1, done) * 100);
            if (done >= 1 && resultText != null)
            {
                statusLabel.Text = resultText;
            }
        }

        /// <summary>Runs a change on the dialog's thread once it has a window, else at once.</summary>
        private void OnUi(MethodInvoker change)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                try
                {
                    BeginInvoke(change);
                }
                catch (InvalidOperationException)
                {
                    // The window went away meanwhile.
                }
            }
            else
            {
                change();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A dialog shown on a thread of its own (StartWaitor) ends there before it is let go: the two threads
                // must not draw and free it at once.
                if (waitorThread != null && waitorThread != Thread.CurrentThread)
                {
                    Complete(DialogResult.OK);
                    waitorThread.Join();
                }
                autoTimer.Dispose();
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
