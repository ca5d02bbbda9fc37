/*
 * Runs a long task on a thread-pool thread while a modal WaitDialog blocks the calling window. The
 * callback receives the worker and reports back through Succeeded, ResultMessage and StatusText.
 * It can also poll Canceled, which the dialog's cancel button sets.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using Microsoft.ManagementConsole.Advanced;

namespace ElteLix.Administrator.Library
{
    public class ArchiveWorker
    {
        private String taskTitle;
        private IWin32Window windowOwner;
        private WaitDialog waitDialog;
        private string resultMessage;
        private bool succeeded;
        private bool canceled;
        private bool canCancel;

        public delegate void ArchiveWorkerCallBack(ArchiveWorker worker, object state);

        public ArchiveWorker(string title, IWin32Window owner)
        {
            taskTitle = title;
            windowOwner = owner;
        }

        public string StatusText
        {
            // This writes to the dialog created in DoTask, so it only works while a task is
            // running.
            set { waitDialog.StatusText = value; }
        }

        public string ResultMessage
        {
            get { return resultMessage; }
            set { resultMessage = value; }
        }

        public bool Succeeded
        {
            get { return succeeded; }
            set { succeeded = value; }
        }

        public bool Canceled
        {
            get { return canceled; }
            private set { canceled = value; }
        }

        public bool CanCancel
        {
            get { return canCancel; }
            set { canCancel = value; }
        }

        public bool DoTask(ArchiveWorkerCallBack callback, object state)
        {
            waitDialog = new WaitDialog();
            waitDialog.Text = taskTitle;
            // CanCancel is copied into the dialog only here, so it must be set before DoTask is
            // called.
            waitDialog.CancelButtonEnabled = canCancel;
            waitDialog.CancelClicked += OnCancelClicked;

            ThreadPool.QueueUserWorkItem
            (
                delegate(object stateObject)
                {
                    try
                    {
                        // The callback must set Succeeded to true itself, because nothing else
                        // here does. A callback that returns without setting it makes DoTask
                        // return false.
                        callback(this, stateObject);
                    }
                    catch (Exception ex)
                    {
                        // Report the exception to the caller through the result
                        succeeded = false;
                        resultMessage = ex.Message;
                    }
                    finally
                    {
                        // Closing the dialog ends the ShowDialog call below, which is what returns
                        // control to the caller of DoTask.
                        waitDialog.Close();
                    }
                },
                state
            );

            waitDialog.ShowDialog(windowOwner);
            waitDialog.Dispose();

            // Return true if it finished
            return (succeeded && !canceled);
        }

        private void OnCancelClicked(object sender, System.EventArgs e)
        {
            canceled = true;
        }
    }
}
