/*
 * Shared helpers for print job actions: resolving a print server's client connection, printing or
 * moving a selection of jobs under a wait dialog, and showing messages. Print and MoveJob group
 * the jobs by host server and get one client per group, which is the local host client for local
 * servers and the cached connection otherwise. They run the action for each job, collect failures
 * and write an audit entry chosen by action type and outcome. After the wait dialog finishes they
 * show the distinct failure messages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Com;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    internal class Utilities
    {
        /// <summary>
        /// Shows a modal OK box, used for plain notices such as the unprocessed job count.
        /// </summary>
        public static void DisplayMessage(string caption, string text, MessageBoxIcon icon)
        {
            MessageBoxEx msgBox = new MessageBoxEx(
                text,
                caption,
                MessageBoxButtons.OK,
                icon) { CancelButton = null };
            msgBox.ShowDialog();
        }

        /// <summary>
        /// Finds the Server whose id matches the host id of the connection returned for the job;
        /// Single throws if none or several match.
        /// </summary>
        public static Server GetPrintServer(int? jobId)
        {
            int serverId = Utilities.GetPrintServerConnectionFromJobId(jobId).ApplicationFactory.HostId;
            return ModelController.Instance.AvailableServers.Single(s => s.Id == serverId);
        }

        /// <summary>
        /// Resolves the server whose id equals the core client's host id and returns its cached
        /// connection, so every job id maps to that same server.
        /// </summary>
        public static PSComPClient GetPrintServerConnectionFromJobId(int? jobId)
        {
            return PrintServerConnections.GetConnection(ModelController.Instance.AvailableServers.Single(s => s.Id == PSLocator.CorePsComPClient.ApplicationFactory.HostId));
        }

        public static PSComPClient GetPrintServerConnection(Server printServer)
        {
            // Local servers use the shared local host client and never enter the connection cache.
            if (printServer.ServerType == PrintServerType.LocalServer)
            {
                return PSLocator.LocalHost;
            }
            else
            {
                return PrintServerConnections.GetConnection(printServer);
            }
        }

        /// <summary>
        /// Runs printAction for every selected job inside a wait dialog, using one client per host
        /// server group, and then reports the collected failures.
        /// </summary>
        public static void Print(string printType, IEnumerable<PrintJob> selectedPrintJobs, string tagPassword, Action<PSComPClient, PrintJob, string> printAction)
        {
            List<Exception> failures = new List<Exception>();

            WaitDialog waitDialog = new WaitDialog();

            string actionText = printType;
            waitDialog.TaskText = string.Format(I18nStrings.printingPrintJobs, actionText);

            // Inputs are bundled into an anonymous object that the callback recovers with the same
            // anonymous type.
            var dialogParameters = new
            {
                failures,
                actionText,
                printType,
                selectedPrintJobs,
                tagPassword,
                printAction
            };

            waitDialog.Execute(delegate(object stateObject)
            {
                var input = stateObject.As(template => dialogParameters);

                using (CursorSelectWait.Create())
                {
                    // Jobs are grouped by host id and domain, so two domains on one host id form
                    // two groups, and each group shares one client.
                    foreach (var jobs in input.selectedPrintJobs.GroupBy(pj => new { pj.PrintRequest.HostServer.HostId, pj.PrintRequest.HostServer.DomainName }))
                    {
                        var printServer = ModelController.Instance.AvailableServers.SingleOrDefault(s => s.Id == jobs.Key.HostId);

                        // For a non-local server, the first job's WPCOM submit property names a
                        // domain; if a local server has that domain, the whole group is sent to it
                        // instead.
                        if (printServer.ServerType != PrintServerType.LocalServer)
                        {
                            var job = jobs.FirstOrDefault();
                            if (job != null && job.PrintRequest != null && job.PrintRequest.SubmitDetails != null)
                            {
                                string tmpDomain = job.PrintRequest.SubmitDetails.SubmitProperties["WPCOM"].ToString();
                                var tmpPrintServer = ModelController.Instance.AvailableServers.SingleOrDefault(s => s.DomainName == tmpDomain);
                                if (tmpPrintServer != null && tmpPrintServer.ServerType == PrintServerType.LocalServer)
                                {
                                    printServer = tmpPrintServer;
                                }
                            }
                        }

                        var printClient = GetPrintServerConnection(printServer);

                        foreach (var job in jobs)
                        {
                            try
                            {
                                input.printAction(printClient, job, input.tagPassword);
                            }
                            catch (PSComException ex)
                            {
                                ///// if exception comes when bulk print is executed then only
                                ///// checking for unavailable device.
                                ///// for individual print the "PrintGroupInvalidSfcException" 
                                ///// will be used to check for available devices
                                if (ex.MessageKey == "printerUnavailable" ||
                                    ex.MessageKey == "deviceUnavailable")
                                {
                                    failures.Add(ex);

                                    // An unavailable printer or device stops the remaining jobs
                                    // of this server group, while later groups still run.
                                    break;
                                }

                                failures.Add(ex);
                                continue;
                            }

                            // Logged only after a call that did not throw a PSComException.
                            ErrorLogger.LogInformation("Print job for job id " + job.Id + " succeded.");
                        }
                    }

                    // The audit text depends on whether any failure was recorded and whether
                    // printType equals the queued print caption; any other caption is logged as
                    // held jobs.
                    if (!input.failures.Any())
                    {
                        if (input.printType == I18nStrings.printJob)
                        {
                            EventLogService.Write(EventLogFileCategory.ADMINISTRATOR, EventLogLevel.NORMAL, "0013 Queued Job(s) Print with Details.");
                        }
                        else
                        {
                            EventLogService.Write(EventLogFileCategory.ADMINISTRATOR, EventLogLevel.NORMAL, "0015 Hold Job(s) Print with Details."); 
                        }
                    }
                    else
                    {
                        if (input.printType == I18nStrings.printJob)
                        {
                            EventLogService.Write(EventLogFileCategory.ADMINISTRATOR, EventLogLevel.NORMAL, "0012 Query Queued Jobs and Print.");
                        }
                        else
                        {
                            EventLogService.Write(EventLogFileCategory.ADMINISTRATOR, EventLogLevel.NORMAL, "0009 Query Held or Printed Jobs and Print.");
                        }
                    }
                }
            });

            // Failures, and the inner exceptions of any AggregateException, are cast to
            // PSComException, and each message, possibly replaced, is shown.
            var exceptions = from exceptionItem in failures
                             from innerException in (exceptionItem is AggregateException ? ((AggregateException)exceptionItem).InnerExceptions : (IEnumerable<Exception>)new[] { exceptionItem })
                             select ReplaceExceptionMessage((PSComException)innerException).Message;
            // Distinct drops repeated messages, so two unavailable printers reporting the same
            // text show one line.
            exceptions = exceptions.Distinct().ToList();
            if (exceptions.Count() > 0)
            {
                MessageBoxEx msgBox = new MessageBoxEx(String.Join("\n", exceptions),
                                                       I18nStrings.couldNotPrintSelectedJobs,
                                                       MessageBoxButtons.OK,
                                                       MessageBoxIcon.Warning);
                msgBox.ShowDialog();
                ErrorLogger.LogError(exceptions);
            }
        }

        /// <summary>
        /// Moves each job by id to the named print group through its host server's client,
        /// collecting server and COM failures without stopping.
        /// </summary>
        public static void MoveJob(string printType, IEnumerable<PrintJob> selectedPrintJobs, string destinationPrintGroup, string tagPassword)
        {
            List<Exception> failures = new List<Exception>();

            WaitDialog waitDialog = new WaitDialog();

            string actionText = printType;
            waitDialog.TaskText = string.Format(I18nStrings.printingPrintJobs, actionText);

            var dialogParameters = new
            {
                failures,
                actionText,
                printType,
                selectedPrintJobs,
                destinationPrintGroup,
                tagPassword
            };

            waitDialog.Execute(delegate(object stateObject)
            {
                var input = stateObject.As(template => dialogParameters);

                using (CursorSelectWait.Create())
                {
                    foreach (var jobs in input.selectedPrintJobs.GroupBy(pj => new { pj.PrintRequest.HostServer.HostId, pj.PrintRequest.HostServer.DomainName }))
                    {
                        // Here Single is used and no WPCOM redirect is applied, unlike in Print.
                        var printServer = ModelController.Instance.AvailableServers.Single(s => s.Id == jobs.Key.HostId);
                        var printClient = GetPrintServerConnection(printServer);

                        foreach (var job in jobs)
                        {
                            try
                            {
                                // The nullable Id is cast, so a job without an id throws
                                // InvalidOperationException, which neither catch handles.
                                printClient.MoveQueuedPrintJobTo((int)job.Id, input.destinationPrintGroup, input.tagPassword);
                            }
                            catch (PSServerException ex)
                            {
                                failures.Add(ex);
                            }
                            catch (PSComException ex)
                            {
                                failures.Add(ex);
                            }

                            ErrorLogger.LogInformation("Print job for job id " + job.Id + " succeded.");
                        }
                    }

                    // The audit entry is chosen by outcome and by whether printType equals the
                    // move-to-printer caption.
                    if (!input.failures.Any())
                    {
                        if (input.printType == I18nStrings.jobMoveToPrinter)
                        {
                            EventLogService.Write(EventLogFileCategory.ADMINISTRATOR, EventLogLevel.NORMAL,
                            string.Format(CultureInfo.InvariantCulture,
                            "0021 Queued Print Job(s) Move to Device."));
                        }
                        else
                        {
                            EventLogService.Write(EventLogFileCategory.ADMINISTRATOR, EventLogLevel.NORMAL,
                            string.Format(CultureInfo.InvariantCulture,
                            "0020 Queued Print Job(s) Move to Print Group/Device Queue."));
                        }
                    }
                    else
                    {
                        if (input.printType == I18nStrings.jobMoveToPrinter)
                        {
                            EventLogService.Write(EventLogFileCategory.ADMINISTRATOR, EventLogLevel.NORMAL,
                            string.Format(CultureInfo.InvariantCulture,
                            "0021 Queued Print Job(s) Move to Device. "));
                        }
                        else
                        {
                            EventLogService.Write(EventLogFileCategory.ADMINISTRATOR, EventLogLevel.NORMAL,
                            string.Format(CultureInfo.InvariantCulture,
                            "0026 Query Queued Jobs and Move to Print Group/Device Queue."));
                        }
                    }
                }
            });

            // Uses the same AggregateException expansion as Print, dropping file-not-found faults
            // and keeping server, invalid print group and COM exceptions; the messages are made
            // distinct again when joined.
            var exceptions = from exceptionItem in failures
                             from innerException in (exceptionItem is AggregateException ? ((AggregateException)exceptionItem).InnerExceptions : (IEnumerable<Exception>)new[] { exceptionItem })
                             where !(innerException is FaultException<FileNotFoundSfcException>)
                             where (innerException is PSServerException) || 
                                   (innerException is PrintGroupInvalidSfcException) ||
                                   (innerException is PSComException)
                             select innerException;
            exceptions = exceptions.Distinct().ToList();
            if (exceptions.Count() > 0)
            {
                MessageBoxEx msgBox = new MessageBoxEx(String.Join("\n", exceptions.Select(ex => ex.Message).Distinct()),
                                                       I18nStrings.couldNotAllMoveJobs,
                                                       MessageBoxButtons.OK,
                                                       MessageBoxIcon.Warning);
                msgBox.ShowDialog();
                ErrorLogger.LogError(exceptions);
            }
        }

        /// <summary>
        /// The keys printerUnavailable, notLogin and notComServer all get one generic localized
        /// message, so several such failures collapse to one line after Distinct.
        /// </summary>
        private static PSComException ReplaceExceptionMessage(PSComException ex)
        {
            var replaceExceptions = new[] { "printerUnavailable", "notLogin", "notComServer" };

            if (replaceExceptions.Contains(ex.MessageKey))
            {
                ex = new PSComException(I18nStrings.someActionsCouldNotBePerformedNoBillingOrPrint);
            }

            return ex;
        }
    }
}
