/*
 * Lists Computer objects and adds an Archive action. Inserting a record builds a new Computer
 * seeded from the selected branch, computer group or computer type, and the record counts come
 * from that object's ComputerCount when one is selected. Archive drives the export: a dialog
 * yields an ArchiveJobList, GetArchiveList turns its selection into a filter for a temporary
 * computer table, and GetArchiveTransactionList derives the billing rows for those computers. An
 * ArchiveWorker is then logged in and started, and four files (tab and CSV, for computers and for
 * their transactions) are written before a summary dialog lists the outcome.
 */
using System;
using ElteLix.Administrator.ContextViews.BillingQueues;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SR = ElteLix.Administrator.Properties.Resources;
using ElteLix.Administrator.Properties;
using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.Library;
using ElteLix.Administrator.StringResources;
using System.ComponentModel;
using System.ServiceModel;
using ElteLix.Administrator.ContextViews.ComputerGroups;
using ElteLix.Administrator.ContextViews.ComputerTypes;
using System.Linq;
using ElteLix.Uniprint.BaseComClient;
using GCAasp = ElteLix.Administrator.Library.GlobalClientApplicationServicesProvider;

namespace ElteLix.Administrator.ContextViews.Computers
{
    partial class ComputerDataView : DataObjectView
    {
        /// <summary>
        /// Created in AddActions. UpdateActions and UpdateDetailView dereference it, so AddActions
        /// must run before either of them.
        /// </summary>
        private ContextViewMenuItem _ArchiveAction;

        #region Construction

        public ComputerDataView()
           : base(typeof(Computer))
        { }

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {

        }

        #endregion // Designer generated code

        public ContextViewMenuItem ArchiveAction
        {
            get{ return this._ArchiveAction; }

            private set{this._ArchiveAction = value;}
        }

        /// <summary>
        /// The Archive item is created and added to the actions pane before base.AddActions runs,
        /// so ArchiveAction is already set by then.
        /// </summary>
        public override void AddActions()
        {
            this.ArchiveAction = new ContextViewMenuItem(SR.Uniprint_Administrator_List_Action_Archive, this.Archive);
            this.ActionsPaneCollection.Add(this.ArchiveAction);

            base.AddActions();
        }

        /// <summary>
        /// Enables Archive unconditionally after the base update; UpdateDetailView separately sets
        /// it from the selection count.
        /// </summary>
        public override void UpdateActions()
        {
            base.UpdateActions();
            this.ArchiveAction.Enabled = true;
        }

        /// <summary>
        /// Does nothing when the client is not connected or when the AreYouThere check fails. The
        /// new Computer takes its branch from the selected object: a branch directly, or a group or
        /// type through its own Branch plus the group or type itself. Any other selection adds
        /// nothing.
        /// </summary>
        public override void InsertRecord(object item, EventArgs args)
        {
            try
            {

                if (!GlobalClientApplicationServicesProvider.Get().Connected)
                {
                    return;
                }

                if (!GlobalClientApplicationServicesProvider.Get().AreYouThere())
                {
                    return;
                }

                if (this.SelectedDataObject is Branch)
                {
                    base.InsertRecord(new Computer((Branch)this.SelectedDataObject), args);
                }
                else if (this.SelectedDataObject is ComputerGroup)
                {
                    base.InsertRecord(new Computer(((ComputerGroup)this.SelectedDataObject).Branch,
                                                    (ComputerGroup)this.SelectedDataObject), args);
                }
                else if (this.SelectedDataObject is ComputerType)
                {
                    base.InsertRecord(new Computer(((ComputerType)this.SelectedDataObject).Branch,
                                                    (ComputerType)this.SelectedDataObject), args);
                }
            }
            catch (CommunicationObjectFaultedException ex)
            {
                // A faulted channel whose inner exception is a TimeoutException is swallowed and
                // the insert is dropped. Any other fault is rethrown with throw; so its stack
                // trace is kept.
                if (ex.InnerException != null && ex.InnerException is TimeoutException)
                {
                    return;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Does not look at selectedObjects: it searches the whole table source, so Delete is
        /// disabled whenever any row's computer name equals this machine's name, whether or not
        /// that row is selected.
        /// </summary>
        public override bool CanEnableDeleteAction(List<DataObject> selectedObjects)
        {
            // The currently logged on computer cannot be deleted.
            string sqlExpression = "(" + Computer.DB_Table_ComputerName + " = '" + Environment.MachineName + "')";
            DataRow[] rows = this.TableSource.Select(sqlExpression);

            return rows.Length == 0;
        }

        /// <summary>
        /// Archive is disabled when nothing is selected (0 selected objects gives false, 1 or more
        /// gives true). This runs before the base detail update.
        /// </summary>
        protected override void UpdateDetailView(List<DataObject> selectedObjects)
        {
            this._ArchiveAction.Enabled = (selectedObjects.Count > 0);

            base.UpdateDetailView(selectedObjects);
        }

        /// <summary>
        /// For a selected branch, group or type, the total is that object's ComputerCount, which
        /// for a type is a scan of cached computers. Other selections use the base count, and any
        /// exception also falls back to the base count.
        /// </summary>
        public override int TotalRecordCount()
        {
            int totalComputers;
            try
            {
                if (this.SelectedDataObject == null)
                {
                    base.TotalRecordCount();
                }

                // A null selection matches none of the is tests, so it reaches the final else and
                // gets the base count.
                if (this.SelectedDataObject is Branch)
                {
                    totalComputers = ((Branch)this.SelectedDataObject).ComputerCount;
                }
                else if (this.SelectedDataObject is ComputerGroup)
                {
                    totalComputers = ((ComputerGroup)this.SelectedDataObject).ComputerCount;
                }
                else if (this.SelectedDataObject is ComputerType){
                    totalComputers = ((ComputerType)this.SelectedDataObject).ComputerCount;
                }
                else
                {
                    totalComputers = base.TotalRecordCount();
                }
            }
            catch (Exception)
            {
                totalComputers = base.TotalRecordCount();
            }
            return totalComputers;
        }

        /// <summary>
        /// Returns the same ComputerCount as TotalRecordCount for a selected branch, group or type,
        /// so the filtered and total counts agree for those selections. Otherwise, and on any
        /// exception, it uses the base filtered count.
        /// </summary>
        public override int FilteredRecordCount()
        {
            try
            {
                if (this.SelectedDataObject == null)
                {
                    base.FilteredRecordCount();
                }

                if (this.SelectedDataObject is Branch)
                {
                    return ((Branch)this.SelectedDataObject).ComputerCount;
                }
                else if (this.SelectedDataObject is ComputerGroup)
                {
                    return ((ComputerGroup)this.SelectedDataObject).ComputerCount;
                }
                else if (this.SelectedDataObject is ComputerType)
                {
                    return ((ComputerType)this.SelectedDataObject).ComputerCount;
                }

                return base.FilteredRecordCount();

            }
            catch (Exception)
            {
                return base.FilteredRecordCount();
            }
        }

        /// <summary>
        /// Returns silently when the user lacks archive permission, cancels the dialog or the
        /// database connection fails. Throws ApplicationException if the dialog's options are not
        /// an ArchiveJobList.
        /// </summary>
        public void Archive(object item, EventArgs args)
        {

            if (!ElteLix.Administrator.Security.Permissions.HasArchivePermission)
            {
                return;
            }

            ElteLix.Administrator.Library.ArchiveWorker worker;

            // Selected Computer objects are captured before the dialog opens; objects of other
            // types are dropped by OfType.
            selectedForArchive = this.SelectedObjects.OfType<Computer>().ToList();
            using (ArchiveDialog dialog = new ArchiveDialog())
            {

                dialog.StartPosition = FormStartPosition.CenterParent;
                // The dialog starts on all-in-branch only when exactly one branch is in scope;
                // with none or several it starts on a single computer.
                if (this.Branches.Count() == 1)
                {
                    dialog.ArchiveOptions.SelectBy = ArchiveJobList.AllInBranch;
                }
                else
                {
                    dialog.ArchiveOptions.SelectBy = ArchiveJobList.OneComputer;
                }
                dialog.ShowDialog(ElteLix.Administrator.Properties.Resources.Uniprint_Administrator_List_Action_Archive,
                                    ElteLix.Administrator.Properties.Resources.Uniprint_Administrator_Archive_ComputerHelp,
                                    ElteLix.Administrator.Properties.Resources.Uniprint_Administrator_Archive_ComputerText,
                                    SR.Uniprint_Administrator_Archive_ComputerIcon, (h) =>
                                    {
                                        h.PopupURL = GlobalClientApplicationServicesProvider.Get().ModuleInfo.ContextHelpUrl;
                                        h.HelpTopic = 0x00;
                                    });

                if (dialog.Result != System.Windows.Forms.DialogResult.OK || dialog.ArchiveOptions == null)
                {
                    // The user canceled the archive.
                    return;
                }

                ArchiveJobList job = dialog.ArchiveOptions as ArchiveJobList;

                if (job == null)
                {
                    throw new ApplicationException("The archive job is invalid.");
                }

                List<string> results = new List<string>();

                PSComDBClient dbClient = null;
                try
                {
                    dbClient = new PSComDBClient();
                    dbClient.DBConnect();
                }
                catch (Exception)
                {
                    // "SQL communication error, the job could not be created."
                    return;
                }

                // The computer table is fetched first because the transaction filter is built from
                // its rows. Both helpers exist before the worker is logged in, and each is later
                // asked for its archive SQL.
                DataTable computerTable = this.GetArchiveList(dbClient, job);
                ArchiveHelper archiveComputerHelper = new ArchiveHelper(computerTable, job, job.ComputersToArchive.Cast<ArchivableData>());
                DataTable transactionTable = this.GetArchiveTransactionList(dbClient, computerTable);
                ArchiveHelper archiveTransactionHelper = new ArchiveHelper(transactionTable, job);

                #region Archive:  Worker

                // Login gets a success callback that only retitles the main form and an error
                // callback that traces and alerts. A null worker ends the archive before any file
                // is written.
                worker = ArchiveManager.Login<ArchiveWorker>((w) => this.ArchiveWorkerCallback(w, null), (e) =>
                {
                    Tracer.Error(SR.Uniprint_Administrator_Archive_ComputerErrorConnectSql, e);
                    Tracer.AlertError(SR.Uniprint_Administrator_Archive_ComputerErrorConnectSql);

                });
                if (worker == null)
                {
                    return;
                }
                // Errors in starting the job are traced and shown through this callback.
                worker.StartArchiveJob(job, (e) =>
                    {
                        Tracer.Error(SR.Uniprint_Administrator_Archive_ComputerErrorCreateSql, e);
                        Tracer.AlertError(SR.Uniprint_Administrator_Archive_ComputerErrorCreateSql);
                    });

                #endregion

                // Create the resulting archive files.
                try
                {
                    // Write the computer data
                    worker.WriteFile(job.TextFilename, FileType.TAB, archiveComputerHelper.GetArchiveSql(dbClient),
                        (d) =>
                        {
                            // A success on this first file records a single line; later successes
                            // add a blank separator line first. A failure adds a blank line plus a
                            // failure line.
                            results.Add("Tab file (" + job.TextFilename + ") written");
                        }, (e) =>
                        {
                            Tracer.ShowExceptionMessage("Archive Computer", "Could not write the Tab file(" + job.TextFilename + ").", e);
                            results.Add("");
                            results.Add("Failed writing the tab file(" + job.TextFilename + ")");
                        }
                   );
                }
                catch (Exception ex)
                {
                    Tracer.ShowExceptionMessage("Archive Computer", "Could not write the Tab files.", ex);
                }

                // Like the tab write above, each remaining write has its own try block, so an
                // exception is shown and the next file is still attempted. The computer helper's
                // GetArchiveSql is called again for this file.
                try
                {
                    // Write the computer data
                    worker.WriteFile(job.CsvFilename, FileType.CSV, archiveComputerHelper.GetArchiveSql(dbClient),
                         (d) =>
                         {
                             results.Add("");
                             results.Add("Csv file (" + job.CsvFilename + ") written");
                         }, (e) =>
                         {
                             Tracer.ShowExceptionMessage("Archive Computer", "Could not write the Csv files.", e);
                             results.Add("");
                             results.Add("Failed writing the Csv file(" + job.CsvFilename + ")");
                         }
                     );
                }
                catch (Exception ex)
                {
                    Tracer.ShowExceptionMessage("Archive Computer", "Could not write the Csv files.", ex);
                }

                // Transaction files reuse the job's tab and CSV filenames with the prefix added by
                // GetTransactionFilename.
                try
                {
                    // Write the computer transaction data
                    worker.WriteFile(job.GetTransactionFilename(job.TextFilename), FileType.TAB, archiveTransactionHelper.GetArchiveSql(dbClient),
                         (d) =>
                         {
                             results.Add("");
                             results.Add("Tab file (" + job.GetTransactionFilename(job.TextFilename) + ") written");
                         }, (e) =>
                         {
                             Tracer.ShowExceptionMessage("Archive Computer", "Could not write the Tab transaction file.", e);
                             results.Add("");
                             results.Add("Failed writing the Tab transaction file (" + job.GetTransactionFilename(job.TextFilename) + ")");
                         }
                     );
                }
                catch (Exception ex)
                {
                    Tracer.ShowExceptionMessage("Archive Computer", "Could not write the Tab transaction files.", ex);
                }

                try
                {
                    // Write the computer transaction data
                    worker.WriteFile(job.GetTransactionFilename(job.CsvFilename), FileType.CSV, archiveTransactionHelper.GetArchiveSql(dbClient),
                         (d) =>
                         {
                             results.Add("");
                             results.Add("Csv file (" + job.GetTransactionFilename(job.CsvFilename) + ") written");
                         }, (e) =>
                         {
                             Tracer.ShowExceptionMessage("Archive Computer", "Could not write the Csv transaction file.", e);
                             results.Add("");
                             results.Add("Failed writing the CSV transaction file (" + job.GetTransactionFilename(job.CsvFilename) + ")");
                         }
                     );
                }
                catch (Exception ex)
                {
                    Tracer.ShowExceptionMessage("Archive Computer", "Could not write the Csv transaction files.", ex);
                }
                // The summary shows every collected line together with the job's purge flag.
                ArchiveJobResult resultMessage = new ArchiveJobResult(results, job.PurgeRecords);
                resultMessage.ShowDialog();
            }
        }

        /// <summary>
        /// Uses neither worker nor state. It only retitles the main form, if there is one, as the
        /// view title followed by the host in parentheses, e.g. Computers (srv1).
        /// </summary>
        private void ArchiveWorkerCallback(ArchiveWorker worker,
            object state)
        {
            Form host = this.MainForm;
            if (host != null)
            {
                host.Text = this.Title + " (" + GlobalClientApplicationServicesProvider.Get().Host + ")";
            }
        }

        /// <summary>
        /// Turns the job's selection mode into a filter expression and asks the database for a
        /// temporary table with it. Every mode except OneComputer also excludes virtual machines.
        /// </summary>
        private DataTable GetArchiveList(PSComDBClient dbClient, ArchiveJobList job)
        {

            int branches = 0;
            // Determine what the user wants archived.
            string sqlExpression = string.Empty;
            switch (job.SelectBy)
            {
                // With branches 3 and 5 the expression is ((B = 3) or (B = 5)) and V=0, where B
                // and V are the branch and virtual-machine column names; branches counts the
                // branches added.
                case ArchiveJobList.AllInBranch:
                    foreach (Branch branch in this.Branches)
                    {
                        sqlExpression += (sqlExpression.Length == 0) ? "(" : " or ";
                        sqlExpression += "(" + Computer.DB_Table_BranchID + " = " + branch.Id + ")";
                        branches++;
                    }
                    sqlExpression += ") and " + Computer.DB_Table_IsVirtualMachine + "=0";
                    break;
                case ArchiveJobList.AllInGroup:
                    // Group and type ids are joined with commas into an IN list: Ids 2 and 9 give
                    // G in (2,9), where G is the column name.
                    sqlExpression = "(" + Computer.DB_Table_ComputerGroupID + " is not null" +
                        " and " + Computer.DB_Table_ComputerGroupID + " in (" + string.Join(",", job.Ids) + "))";
                    sqlExpression += " and " + Computer.DB_Table_IsVirtualMachine + "=0";
                    break;
                case ArchiveJobList.AllInType:
                    sqlExpression = "(" + Computer.DB_Table_ComputerTypeID + " in (" + string.Join(",", job.Ids) + "))";
                    sqlExpression += " and " + Computer.DB_Table_IsVirtualMachine + "=0";
                    break;
                // Matches computers by id from the job's Ids, without excluding virtual machines.
                case ArchiveJobList.OneComputer:
                    sqlExpression = "(" + Computer.DB_Table_ComputerID + " in (" + string.Join(",", job.Ids) + "))";
                    break;
                // An unknown mode asserts in debug builds and otherwise sends an empty expression.
                default:
                    System.Diagnostics.Debug.Assert(false, "Invalid archive selection option.");
                    break;
            }

            // A branch id is passed only when exactly one branch was counted, which can happen
            // only in the all-in-branch case; every other case passes null.
            return dbClient.GetTemporaryTable(branches == 1 ? this.Branches[0].Id : new Nullable<int>(),
                Computer.DB_StoredProc_GetComputerListForArchive, sqlExpression, null, null);
        }

        /// <summary>
        /// ORs together one ComputerID test per computer row: rows with ids 10 and 12 give ((C =
        /// 10) or (C = 12)). The billing-job temporary table is then read without a branch id.
        /// </summary>
        private DataTable GetArchiveTransactionList(PSComDBClient dbClient,
            DataTable computerTable)
        {
            // Build the list of BillingQueueJobs to archive.
            string sqlExpression = string.Empty;
            foreach (DataRow dataRow in computerTable.Rows)
            {
                sqlExpression += (sqlExpression.Length == 0) ? "(" : " or ";
                sqlExpression += "(" + BillingQueueJob.DB_Table_ComputerID + " = " + dataRow[Computer.DB_Table_ComputerID] + ")";
            }

            sqlExpression += ")";

            return dbClient.GetTemporaryTable(null, BillingQueueJob.DB_StoredProc_GetTransactionListForArchive, sqlExpression, null, null);
        }

        /// <summary>
        /// One ArchiveColumnFormat per computer column, pairing each column constant with a
        /// FormatTypeCode.
        /// </summary>
        private static ArchiveColumnFormat[] GetComputerColumnInfo()
        {
            return new ArchiveColumnFormat[]
            {
                new ArchiveColumnFormat(Computer.DB_Table_ComputerID, FormatTypeCode.Int),
                new ArchiveColumnFormat(Computer.DB_Table_BranchID, FormatTypeCode.Int),
                new ArchiveColumnFormat(Computer.DB_Table_ComputerGroupID, FormatTypeCode.Int),
                new ArchiveColumnFormat(Computer.DB_Table_ComputerTypeID, FormatTypeCode.Int),
                new ArchiveColumnFormat(Computer.DB_Table_ComputerDescription, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(Computer.DB_Table_IPAddress, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(Computer.DB_Table_ComputerAddress1, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(Computer.DB_Table_ComputerAddress2, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(Computer.DB_Table_ComputerCountry, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(Computer.DB_Table_ComputerPhoneNumber, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(Computer.DB_Table_EmergencyPhoneNumber, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(Computer.DB_Table_ComputerName, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(Computer.DB_Table_IsTerminalServer, FormatTypeCode.Bool),
                new ArchiveColumnFormat(Computer.DB_Table_LastLoggedOn, FormatTypeCode.DateTime),
                new ArchiveColumnFormat(Computer.DB_Table_LastLoggedOff, FormatTypeCode.DateTime),
                new ArchiveColumnFormat(Computer.DB_Table_LastUpdated, FormatTypeCode.DateTime),
                new ArchiveColumnFormat(Computer.DB_Table_LastConnectedTime, FormatTypeCode.SmallDateTime),
                new ArchiveColumnFormat(Computer.DB_Table_ReservationStatusMask, FormatTypeCode.Int),
                new ArchiveColumnFormat(Computer.DB_Table_LastKnownPowerStatus, FormatTypeCode.Int),
                new ArchiveColumnFormat(Computer.DB_Table_DoNotForceAdministratorLogon, FormatTypeCode.Bool),
                new ArchiveColumnFormat(Computer.DB_Table_HeartbeatInterval, FormatTypeCode.Int),
                new ArchiveColumnFormat(Computer.DB_Table_HeartbeatIntervalMultiplier, FormatTypeCode.Int),
                new ArchiveColumnFormat(Computer.DB_Table_DeleteDate, FormatTypeCode.SmallDateTime),
                new ArchiveColumnFormat(Computer.DB_Table_ArchiveDate, FormatTypeCode.SmallDateTime),
                new ArchiveColumnFormat(Computer.DB_Table_IsPingEnabled, FormatTypeCode.Bool),
                new ArchiveColumnFormat(Computer.DB_Table_UsePreferredAppserver, FormatTypeCode.Bool),
                new ArchiveColumnFormat(Computer.DB_Table_IsMuleConsole, FormatTypeCode.Bool),
                new ArchiveColumnFormat(Computer.DB_Table_MuleConsoleUploadInterval, FormatTypeCode.Int),
                new ArchiveColumnFormat(Computer.DB_Table_MuleConsoleUploadIntervalUnits, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(Computer.DB_Table_MuleConsoleLastUpload, FormatTypeCode.DateTime)
            };
        }

        /// <summary>
        /// Same pairing for billing-job columns; the charge, tax and rate columns use the Money
        /// format code.
        /// </summary>
        private static ArchiveColumnFormat[] GetComputerTransactionColumnInfo()
        {
            return new ArchiveColumnFormat[]
            {
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_BillingJobID, FormatTypeCode.Int),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_BranchID, FormatTypeCode.Int),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_ComputerID, FormatTypeCode.Int),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_UserName, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_DomainName, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_GroupCode, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_UserUnit, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_JobDateTime, FormatTypeCode.DateTime),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_ConnectTime, FormatTypeCode.DateTime),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_ConnectDurationMinutes, FormatTypeCode.Int),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_ChargedMinutes, FormatTypeCode.Int),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_UnitsUsed, FormatTypeCode.Int),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_UnitsUnit, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_DaytimeCharge, FormatTypeCode.Money),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_DaytimeTaxCharge, FormatTypeCode.Money),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_DaytimeCurrency, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_DaytimeTaxRateUsed, FormatTypeCode.Money),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_AfterhourCharge, FormatTypeCode.Money),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_AfterhourTaxCharge, FormatTypeCode.Money),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_AfterhourCurrency, FormatTypeCode.AsciiString),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_AfterhourTaxRateUsed, FormatTypeCode.Money),
                new ArchiveColumnFormat(ElteLix.Administrator.ContextViews.BillingQueues.BillingQueueJob.DB_Table_IsManualRated, FormatTypeCode.Bool)
            };
        }

        #region ArchiveJobList

        /// <summary>
        /// Adds the computer selection to the base job. SelectBy takes one of the four constants
        /// below, Ids supplies the values for the IN lists in GetArchiveList, and
        /// ComputersToArchive feeds the computer ArchiveHelper.
        /// </summary>
        private class ArchiveJobList : ArchiveJob
        {
            /// <summary>
            /// GetArchiveList switches on these values, and Archive presets either AllInBranch or
            /// OneComputer in the dialog.
            /// </summary>
            public const int AllInBranch = 0;
            public const int AllInGroup = 1;
            public const int OneComputer = 2;
            public const int AllInType = 3;

            private List<Computer> _computersToArchive;
            private Nullable<int>[] _ids;

            public ArchiveJobList()
                : base()
            {
            }

            public List<Computer> ComputersToArchive
            {
                get { return _computersToArchive; }
                set { this._computersToArchive = value; }
            }

            /// <summary>
            /// Nullable ids, turned into text by string.Join when the IN lists are built.
            /// </summary>
            public Nullable<int>[] Ids
            {
                get { return this._ids; }
                set { this._ids = value; }
            }

            /// <summary>
            /// A plain holder pairing a selection mode with an optional id and a description.
            /// </summary>
            public class SelectionOption
            {
                private int _selectBy;
                private Nullable<int> _Id;
                private string _Description;

                public SelectionOption()
                    : base()
                { }

                public int SelectBy
                {
                    get { return this._selectBy; }
                    set { this._selectBy = value; }
                }

                public Nullable<int> Id
                {
                    get { return this._Id; }
                    set { this._Id = value; }
                }

                public string Description
                {
                    get { return this._Description; }
                    set { this._Description = value; }
                }
            }
        }

        #endregion

    }
}
