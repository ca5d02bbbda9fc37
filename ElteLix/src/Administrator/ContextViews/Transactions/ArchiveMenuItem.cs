using System;
using System.Threading;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews.Transactions
{
    /// <summary>When a condition of an action is checked: once the view has loaded (its actions are added then).</summary>
    public enum ActionStates
    {
        Loaded
    }

    /// <summary>The privileges the transaction actions ask for.</summary>
    public static class EvritroSecurityPrivileges
    {
        public const string TransactionsDelete = TokenStrings.Delete;
    }

    /// <summary>
    /// The archive action of the transaction view: a menu item whose work runs as a task on its own thread,
    /// with the task's state (Waiting until it starts, Running, back to the initial state when done) and abort.
    /// </summary>
    public class ArchiveMenuItem : ContextViewMenuItem
    {
        private readonly object taskLock = new object();
        private Thread task;
        private TaskState initialState = TaskState.Hidden;
        private TaskState state = TaskState.Hidden;

        public ArchiveMenuItem(string displayName, EventHandler actionEvent)
            : base(displayName, actionEvent)
        {
        }

        public string ToolTipText
        {
            get { return Description; }
            set { Description = value; }
        }

        /// <summary>The state the action starts in and returns to when its task ends; Hidden hides it.</summary>
        public TaskState InitialStates
        {
            get { return initialState; }
            set
            {
                initialState = state = value;
                Visible = value != TaskState.Hidden;
            }
        }

        public TaskState State
        {
            get { lock (taskLock) return state; }
            private set { lock (taskLock) state = value; }
        }

        /// <summary>Shows the action once the view has loaded when the administrator holds the privilege over transactions.</summary>
        public void AddResourceCondition(ActionStates when, string privilege)
        {
            Visible = ElteLix.Administrator.ContextViews.Scope.GetInstance().IsPermittedFor(new ResourceObject(typeof(Transaction)), privilege);
        }

        /// <summary>Runs the work as the action's task; State is Waiting until the task has started.</summary>
        public void SetTriggered(ThreadStart work)
        {
            State = TaskState.Waiting;
            var thread = new Thread(() =>
            {
                State = TaskState.Running;
                try
                {
                    work();
                }
                catch (ThreadAbortException)
                {
                    Thread.ResetAbort();
                }
                finally
                {
                    State = initialState;
                }
            });
            thread.IsBackground = true;
            lock (taskLock) task = thread;
            thread.Start();
        }

        /// <summary>Stops the running task.</summary>
        public void Abort()
        {
            Thread running;
            lock (taskLock) running = task;
            if (running != null && running.IsAlive)
                running.Abort();
            State = initialState;
        }
    }
}
