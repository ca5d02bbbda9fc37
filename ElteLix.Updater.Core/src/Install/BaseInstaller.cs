/*
 * Runs a whole install as one fixed sequence: the base Installer's before and after hooks wrap the
 * three abstract steps that subclasses supply, and each step goes through ExecuteInstallerAction,
 * which reports its start, completion or failure through Context. A failure in OnInstall or
 * OnAfterInstall runs the three rollback steps and rethrows. Success goes straight on to the three
 * commit steps within the same Install call.
 */
using System.Collections;
using System.Configuration.Install;
using ElteLix.Updater.Core.Extensions;

namespace ElteLix.Updater.Core.Install
{
    using System;

    public abstract class BaseInstaller : Installer
    {
        public abstract void OnInstall(IDictionary savedState);

        public abstract void OnRollback(IDictionary savedState);

        public abstract void OnCommit(IDictionary savedState);

        public override void Install(IDictionary stateSaver)
        {
            ExecuteInstallerAction("OnBeforeInstall", stateSaver, OnBeforeInstall);

            // OnBeforeInstall sits outside this try, so a failure there propagates without any
            // rollback step.
            try
            {
                ExecuteInstallerAction("OnInstall", stateSaver, OnInstall);

                ExecuteInstallerAction("OnAfterInstall", stateSaver, OnAfterInstall);
            }
            catch (Exception)
            {
                ExecuteInstallerAction("OnBeforeRollback", stateSaver, OnBeforeRollback);

                ExecuteInstallerAction("OnRollback", stateSaver, OnRollback);

                ExecuteInstallerAction("OnAfterRollback", stateSaver, OnAfterRollback);

                // Rethrows the InvalidOperationException built by ExecuteInstallerAction, whose
                // message names the step that failed.
                throw;
            }

            ExecuteInstallerAction("OnCommitting", stateSaver, OnCommitting);

            ExecuteInstallerAction("OnCommit", stateSaver, OnCommit);

            ExecuteInstallerAction("OnCommitted", stateSaver, OnCommitted);
        }

        internal void ExecuteInstallerAction(string operation, IDictionary stateSaver, Action<IDictionary> installAction)
        {
            try
            {
                Context.LogFormattedMessage("ExecuteInstallerAction: '{0}' started", operation);

                installAction(stateSaver);

                Context.LogFormattedMessage("ExecuteInstallerAction: '{0}' completed", operation);
            }
            catch (Exception exception)
            {
                var message = string.Format("ExecuteInstallerAction: '{0}' failed, with error '{1}'", operation, exception.Message);
                Context.LogFormattedMessage("{0}", message);
                // The original exception is kept as InnerException, while the message names the
                // step, e.g. "'OnInstall' failed, with error 'x'".
                throw new InvalidOperationException(message, exception);
            }
        }
    }
}
