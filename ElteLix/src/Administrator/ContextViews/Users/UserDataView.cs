/*
 * A management-console data view over User objects that adds balance, archive and per-user view
 * actions to the selection menu and keeps them in step with the current selection. AddActions
 * builds the menu items once, and UpdateActions then runs on each context change, querying the
 * database for purse groups to decide which balance items show. Every balance handler funnels into
 * CreditDebitSetBalance, which runs one user on the UI thread and several on a pool thread behind
 * a WaitDialog. Archiving builds an ArchiveJobList from a RangeArchiveForm and hands it to an
 * ArchiveWorker whose callback posts results back through BeginInvoke. Record counts, column
 * filters and the role list are limited to roles drawn from the current administrator's allowed
 * resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraTab;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.Transactions;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Library;
using ElteLix.Administrator.Properties;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Users
{
    [ToolboxItem(false)]
    [RefreshDataObjectPolicy(AutoRefreshDataView = true)]
    public partial class UserDataView : DataObjectView
    {
        /// <summary>
        /// These menu items are created in AddActions, and UpdateActions and AllowBalanceOperations
        /// set their Visible and Checked flags, so AddActions must run before either of those.
        /// </summary>
        private ContextViewMenuItem CreditAction { get; set; }
        private ContextViewMenuItem DebitAction { get; set; }
        private ContextViewMenuItem SetBalanceAction { get; set; }
        private ContextViewMenuItem ArchiveAction { get; set; }
        private ContextViewMenuItem ViewUserTransactionsAction { get; set; }
        private ContextViewMenuItem ViewUserQueuedJobsAction { get; set; }
        private ContextViewMenuItem ViewUserPrintedJobsAction { get; set; }

        /// <summary>
        /// Binds the base view to the User type, and the casts to User throughout this class rely
        /// on that.
        /// </summary>
        public UserDataView()
            : base(typeof(User))
        {
        }

        public override void AddActions()
        {
            base.AddActions();

            // Create our custom actions
            this.CreditAction = new ContextViewMenuItem("Credit Balance", this.CreditBalance);

            this.DebitAction = new ContextViewMenuItem("Debit Balance", this.DebitBalance);

            this.SetBalanceAction = new ContextViewMenuItem("Set Balance", this.SetBalance);

            this.ArchiveAction = new ContextViewMenuItem("Archive...", this.UserArchive);

            this.ViewUserTransactionsAction = new ContextViewMenuItem("View Transactions", this.ViewUserTransactions);

            this.ViewUserQueuedJobsAction = new ContextViewMenuItem("View Queued Jobs", this.ViewUserQueuedJobs);

            this.ViewUserPrintedJobsAction = new ContextViewMenuItem("View Printed Jobs", this.ViewUserPrintedJobs);

            // Add the new actions
            this.selectionData.AddAction(this.CreditAction);
            this.selectionData.AddAction(this.DebitAction);
            this.selectionData.AddAction(this.SetBalanceAction);
            this.selectionData.AddAction(this.ArchiveAction);
            this.selectionData.AddAction(this.ViewUserTransactionsAction);
            this.selectionData.AddAction(this.ViewUserQueuedJobsAction);
            this.selectionData.AddAction(this.ViewUserPrintedJobsAction);

            // The batch-load wizard item goes on the task pad rather than the selection menu, and
            // is handed RefreshRecordsNoThrow as its refresh callback.
            this.TaskPadMenuItems.Add(ElteLix.Administrator.Wizards.UserBatchLoad.UserBatchLoadWizard.BuildUserBatchLoadMenuItem(this, RefreshRecordsNoThrow));

        }

        /// <summary>
        /// Delete is off for an empty selection and for a single user whose LogonId equals
        /// AdministratorUser. A selection of two or more users is allowed even if it includes that
        /// user, because only the single-item case is checked.
        /// </summary>
        public override bool CanEnableDeleteAction(List<DataObject> selectedObjects)
        {
            // If there's a one object selected and it's the current administrator then disable the delete button
            if (selectedObjects.Count == 0)
            {
                return false;
            }
            else if (selectedObjects.Count == 1)
            {
                User selectedUser = (User)selectedObjects[0];

                if (selectedUser.LogonId == AdminGlobal.AdministratorUser)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Decides which of credit, debit and set balance apply, sets each menu item to match, and
        /// returns whether any applies. All three start from Update permission. Then each user's
        /// primary purse is looked up by PRI_PurID and its group type checked: a Printing group
        /// turns off credit, and an External group turns off debit and set. One such user hides the
        /// action for the whole selection. For example, one Printing user plus one External user
        /// leaves none visible and returns false.
        /// </summary>
        private bool AllowBalanceOperations(List<DataObject> selectedObjects)
        {
            bool allowCredit = this.AllowAction(Action.Update, selectedObjects);
            bool allowDebit = allowCredit;
            bool allowSet = allowCredit;

            if (allowCredit || allowDebit || allowSet)
            {
                // Purse groups and purses are each fetched once and indexed by id, so the loop
                // does dictionary lookups rather than a query per user. An id missing from either
                // dictionary makes the indexer throw KeyNotFoundException.
                using (PSComDBClient dbClient = this.CreateNewDbConnection())
                {
                    IDictionary<int, PurseGroup> purgroups = dbClient.PurseGroup_Fetch();
                    IDictionary<int, Purse> purses = dbClient.Purse_Fetch();

                    foreach (User u in selectedObjects)
                    {
                        Purse purse = purses[u.PRI_PurID];

                        if (purgroups[purse.PGID].Type == PurseGroupType.Printing)
                        {
                            allowCredit = false;
                        }
                        if (purgroups[purse.PGID].Type == PurseGroupType.External)
                        {
                            allowDebit = false;
                            allowSet = false;
                        }
                    }
                }
            }

            // Each balance item's Checked flag always equals its Visible flag.
            this.CreditAction.Visible = allowCredit;
            this.CreditAction.Checked = allowCredit;
            this.DebitAction.Visible = allowDebit;
            this.DebitAction.Checked = allowDebit;
            this.SetBalanceAction.Visible = allowSet;
            this.SetBalanceAction.Checked = allowSet;

            return (allowCredit || allowDebit || allowSet);
        }

        // This method is overridden to implement any special logic that needs to happen when the context object is updated
        public override void UpdateActions()
        {

            // The method first resets everything to a neutral state: view actions unchecked,
            // caption hidden, sub-actions hidden through HideSubActions. The switch on selection
            // size then configures none, one or many users.
            List<DataObject> selectedObjects = this.selectionData.GetSelectedObjects();

            // Archive is shown only where the administrator may delete the selected users.
            this.ArchiveAction.Visible = this.AllowAction(Action.Delete, selectedObjects);
            this.ArchiveAction.Checked = this.ArchiveAction.Visible;
            this.ViewUserTransactionsAction.Checked = false;
            this.ViewUserQueuedJobsAction.Checked = false;
            this.ViewUserPrintedJobsAction.Checked = false;
            this.SampleData.ViewCaption.Visible = false;
            this.HideSubActions();

            switch (selectedObjects.Count)
            {
                // With nothing selected, the archive caption switches to the archive-all text,
                // matching handlers that treat an empty selection as the whole current list.
                case 0:
                {
                    this.ArchiveAction.Caption = Resources.UsersArchiveAll;

                    this.AllowBalanceOperations(null);

                    break;
                }
                case 1:
                {
                    // For a single user, the record is re-read by PRI_ID instead of being taken
                    // from the grid row, and its primary purse is fetched for the caption. An
                    // empty fetch result makes the [0] index throw.
                    using (PSComDBClient dbClient = this.CreateNewDbConnection())
                    {
                        string filter = string.Format("PRI_ID={0}", ((User)selectedObjects[0]).Id);
                        User user = dbClient.User_Fetch(filter)[0];
                        Purse purse = dbClient.Purse_Fetch(user.PRI_PurID);

                        this.SampleData.ViewCaption.Caption = String.Format(Resources.UserDataView_ViewCaptionUserPurse, user.LogonId, purse.ID);
                        this.SampleData.ViewCaption.LargeImage = this.SampleData.EnabledImage;
                        this.SampleData.ViewCaption.Visible = true;

                        // The scheduler control's agenda is reset and redrawn each time a single
                        // user becomes selected.
                        this.currentSchedulerControl.ResetAgenda();
                        this.currentSchedulerControl.Refresh();

                        this.AllowBalanceOperations(selectedObjects);
                    }
                    this.ArchiveAction.Caption = Resources.UsersArchive;
                    // The three view actions end up checked only for a single selection, and only
                    // if they are already visible.
                    this.ViewUserTransactionsAction.Checked = this.ViewUserTransactionsAction.Visible;
                    this.ViewUserQueuedJobsAction.Checked = this.ViewUserQueuedJobsAction.Visible;
                    this.ViewUserPrintedJobsAction.Checked = this.ViewUserPrintedJobsAction.Visible;
                    break;
                }
                default:
                {
                    // AllowBalanceOperations still sets each balance item's Checked flag from
                    // permission and purse types. Visible is then forced off on each parent item
                    // while CreateSubActions attaches the batch handlers beneath it.
                    this.AllowBalanceOperations(selectedObjects);

                    this.CreditAction.Visible = false;
                    this.CreateSubActions(this.CreditAction, this.BatchCredit);

                    this.DebitAction.Visible = false;
                    this.CreateSubActions(this.DebitAction, this.BatchDebit);

                    this.SetBalanceAction.Visible = false;
                    this.CreateSubActions(this.SetBalanceAction, this.BatchSetBalance);
                    // Set Balance carries two sub-actions: the batch set and the batch
                    // offline-limit change.
                    this.CreateSubActions(this.SetBalanceAction, this.BatchSetOfflineLimit);

                    // Visibility is recomputed with the same Delete check used at the top of the
                    // method.
                    this.ArchiveAction.Visible = this.AllowAction(Action.Delete, selectedObjects);
                    this.ArchiveAction.Caption = Resources.UsersArchiveSelected;
                    this.CreateSubActions(this.ArchiveAction, this.BatchUserArchive);

                    break;
                }
            }

        }

        // This method is overridden to define any special initializations for the data view
        public override void Initialize(FormView formView)
        {
            base.Initialize(formView);
        }


        // This method is overridden to define any special logic that needs to happen when looking for the total number of data objects that would be displayed
        public override int TotalRecordCount()
        {
            // Check to see if the user is trying to restrict search query to roles they have permissions to modify
            string roleIDFilter = null;
            // Builds a role restriction before counting. Roles from the administrator's
            // Create|Delete|Read resources are narrowed by GetChildResourceObjects with Delete and
            // fetched by id. Their distinct ids become an integer condition on DBAccessLevel,
            // which is passed to TotalRecordCount(string).
            using (PSComDBClient client = this.CreateNewDbConnection())
            {
                List<ResourceObject> allowedRole = ResourceLibrary.GetChildResourceObjects(DataLibrary.CurrentAdministrator.GetAllowedResources<Role>(Action.Create | Action.Delete | Action.Read), Action.Delete);
                IList<Role> allowedRoles = client.Role_Fetch(allowedRole.ConvertAll(r => ((Role)r.Item).Id).ToArray());

                roleIDFilter = SqlUtils.BuildIntegerConditionString("Role_Fetch", "DBAccessLevel", Resources.SearchDialog_AllowedRestrictions, allowedRoles.Select(r => r.Id).Distinct());
            }

            return this.TotalRecordCount(roleIDFilter);
        }

        // This method is overridden to define any special logic that needs to happen when retrieving data objects for a column
        protected override object[] FilterItems(GridColumn column, int limit)
        {

            // Check to see if the user is trying to restrict search query to roles they have permissions to modify
            string roleIDFilter = null;
            // Uses the same role restriction as TotalRecordCount, so column filter values and the
            // record count are limited in the same way.
            using (PSComDBClient client = this.CreateNewDbConnection())
            {
                List<ResourceObject> allowedRole = ResourceLibrary.GetChildResourceObjects(DataLibrary.CurrentAdministrator.GetAllowedResources<Role>(Action.Create | Action.Delete | Action.Read), Action.Delete);
                IList<Role> allowedRoles = client.Role_Fetch(allowedRole.ConvertAll(r => ((Role)r.Item).Id).ToArray());

                roleIDFilter = SqlUtils.BuildIntegerConditionString("Role_Fetch", "DBAccessLevel", Resources.SearchDialog_AllowedRestrictions, allowedRoles.Select(r => r.Id).Distinct());
            }

            return this.FilterItems(column, limit, roleIDFilter);
        }

        // This method is overridden reap any special behavior when retrieving the list of selected data objects
        protected override List<DataObject> RationalizeSelectedObjects(List<DataObject> selectedObjects)
        {
            // Keeps only users whose IsService is 0, dropping service accounts from the selection
            // the base view works with.
            return selectedObjects.FindAll(delegate(DataObject u)
            {
                return ((User)u).IsService == 0;
            });
        }

        protected override List<ResourceObject> GetContextViewResourceObjects()
        {
            using (PSComDBClient dbClient = this.CreateNewDbConnection())
            {

                // Build a list of guest roles the user has permission to view... we'll include delete because we want to be able to restrict by role and the double list box prefers them
                List<ResourceObject> allowedRole = ResourceLibrary.GetChildResourceObjects(DataLibrary.CurrentAdministrator.GetAllowedResources<Role>(Action.Create | Action.Delete | Action.Read), Action.Delete);
                IList<Role> allowedRoles = dbClient.Role_Fetch(allowedRole.ConvertAll(r => ((Role)r.Item).Id).ToArray());

                // The administrator role is always removed, so it never appears among the view's
                // role choices, even when the current administrator holds delete rights on it.
                return allowedRoles.Where(r => r.Id != RoleLibrary.AdministratorRole.Id).Select(r => r.GetResourceObject()).ToList();
            }
        }

        /// <summary>The form that hosts this view: message boxes and the wait cursor belong to it.</summary>
        private System.Windows.Forms.Form integratedForm
        {
            // FindForm returns null while the view is not inside a form, so every member that sets
            // the wait cursor or shows a box through this property needs the view to be hosted.
            get { return this.FindForm(); }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            //
            // UsersDataView
            //
            this.Name = "User Management";

        }
        #endregion

        /// <summary>
        /// With no grid selection, the whole current list and the view's SQL filter are used, and
        /// PRI_IsService=0 is added on Professional or higher editions. Otherwise the filter is a
        /// PRI_ID list built from the selected ids. For example, ids 4 and 9 give "PRI_ID IN
        /// (4,9)".
        /// </summary>
        private void BatchUserLoad(object item, EventArgs args)
        {
            string szFilter;
            List<DataObject> selectedObjects = this.SampleData.CurrentSelection;

            // load users
            if (selectedObjects.Count == 0)
            {
                szFilter = this.SampleData.FilterSql();
                if (!SoftwareVerify.SpecialEditionLessThan(ProductSpecialEdition.Professional))
                {
                    szFilter = NullFilter.And(szFilter, "PRI_IsService=0");
                }

                selectedObjects = this.SampleData.CurrentList.Select<DataObject, DataObject>(delegate(DataObject tr) { return tr; }).ToList();
            }
            else
            {
                szFilter = "PRI_ID IN (" + string.Join(",", selectedObjects.ConvertAll(t => t.ID.ToString()).ToArray()) + ")";
            }

            // When the new reports are supported, the filter and server name go to the
            // UserLoadPrices report as its Query and SVRNAME parameters, and the method returns
            // once the preview is shown. Any exception in that block is reported as a
            // report-server connection failure.
            if (DataLibrary.SupportsNewReports())
            {
                using (PSComDBClient dbClient = this.CreateNewDbConnection())
                {
                    try
                    {
                        List<XtraTabPage> customViews = new List<XtraTabPage>();

                        BasicReportProperties reportProps = new BasicReportProperties() { IncludeRawData = true };
                        reportProps.Parameters["DialogTitle"] = ReportUtilities.CreateLocalizedReportParameterValue("$UserDialogTitle");
                        reportProps.Parameters["HideDialog"] = "False";
                        DevExpressReport report = ReportUtilities.GetDevExpressReport(DevExpressReportNames.UserLoadPrices, customViews, reportProps);

                        // Change the parameter associated with the dashboard
                        report.ParameterValues["Query"] = szFilter;
                        string svrName = ElteLix.Shared.Controls.SqlUtils.BuildSqlServerName(dbClient.InputDataArg.Server, dbClient.InputDataArg.UseNamedPipes, dbClient.InputDataArg.NamedPipe);
                        report.ParameterValues["SVRNAME"] = svrName;
                        report.ShowPreview();


                        return;
                    }
                    catch(Exception)
                    {
                        MessageBox.Show(Resources.ReportServerConnectionFailed, Resources.BatchRecharge, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            else
            {
                try
                {
                    // On this path the -F argument is always built from selectedObjects, so with
                    // no selection it lists every id in the current list rather than using
                    // szFilter.
                    integratedForm.UseWaitCursor = true;

                    // String args for the import tool
                    string commandLineArgs = "";
                    string exePath = Path.Combine(Application.StartupPath, "Evritro.UserLoadTool.exe".Trim('\"'));

                    // Add Data Provider specific actions
                    commandLineArgs = DataLibrary.CurrentInputData.GetCommandLineParameters();

                    // Add the Filter or values to be imported
                    commandLineArgs += string.Format(" -F \"{0}\"", "PRI_ID IN (" + string.Join(",", selectedObjects.ConvertAll(t => t.ID.ToString()).ToArray()) + ")");

                    // run loader
                    string userLoadResult = Resources.UserLoadSuccess;
                    int toolExitCode = 0;

                    // run wait dialog in a background thread
                    WaitDialog waitDialog = null;

                    toolExitCode = 0;

                    // The wait dialog runs only while ProcessUserLoad is set. A pool thread blocks
                    // on WaitForExit, stores the exit-code message and code, and then releases the
                    // dialog, while ShowDialog holds the UI thread until that happens.
                    if (this.ProcessUserLoad != null)
                    {
                        waitDialog = new WaitDialog();
                        waitDialog.ProcessHasExited = ProcessUserLoad.HasExited;
                        waitDialog.ToolTipText = Environment.NewLine + Resources.EndUserLoad + Environment.NewLine;
                        // Choosing to stop in the dialog kills the process, which lets WaitForExit
                        // on the worker return.
                        waitDialog.KillApplication = new EventHandler(delegate { this.ProcessUserLoad.Kill(); });


                        ThreadPool.QueueUserWorkItem(delegate(object stateObject)
                                                {
                                                    this.ProcessUserLoad.WaitForExit();

                                                    // convert the exit code to a string
                                                    try
                                                    {
                                                        userLoadResult = ValidatedProcess.GetExitCodeMessage(this.ProcessUserLoad.ExitCode);
                                                        toolExitCode = this.ProcessUserLoad.ExitCode;
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        // If reading the exit code throws, the base
                                                        // exception's message is shown instead and
                                                        // toolExitCode stays 0, so the result box uses the
                                                        // information icon.
                                                        userLoadResult = e.GetBaseException().Message;
                                                    }
                                                    // finished: close dialog
                                                    waitDialog.OKToCloseDialog();

                                                });

                        // An Abort result replaces the message text. The icon still follows the
                        // exit code the worker stored: 0 gives information, anything else gives a
                        // warning.
                        if (waitDialog.ShowDialog() == DialogResult.Abort)
                            userLoadResult = Resources.UserLoadAbort;

                        waitDialog.Dispose();

                        // return result
                        if (toolExitCode == 0)
                            MessageBox.Show(integratedForm, userLoadResult, Resources.CaptionResults, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        else
                            MessageBox.Show(integratedForm, userLoadResult, Resources.CaptionResults, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    }
                }
                finally
                {
                    // The finally block always clears the wait cursor, and clears and disposes the
                    // process when one is set, even if the load throws.
                    integratedForm.UseWaitCursor = false;
                    if (ProcessUserLoad != null)
                    {
                        ProcessUserLoad.StartInfo.Arguments = null;
                        ProcessUserLoad.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Applies one user's change in cents: each amount is multiplied by 100 and rounded. For
        /// example, 12.34 gives 1233.9999... and rounds to 1234. Math.Round rounds halves to even,
        /// so 0.125 gives 12.5 and becomes 12. When creditValue is set, the method credits and
        /// creditTo defaults to 0. Otherwise it sets the balance to creditTo, which must then be
        /// non-null.
        /// </summary>
        private void CreditDebitSetBalance(PSComDBClient dbClient, User user, double? creditValue, double? creditTo, int purseId)
        {
            // Loops until a call succeeds. SQL error 8645 is retried at once with no limit or
            // delay, and any other exception leaves the method.
            while (true)
            {
                try
                {
                    if (creditValue != null)
                    {
                        dbClient.User_CreditBalance(user.Id, (int)Math.Round(creditValue.Value * 100.0), (int)Math.Round((creditTo != null ? creditTo.Value : 0.0) * 100.0), purseId);
                        break;
                    }
                    else
                    {
                        dbClient.User_SetBalance(user.Id, (int)Math.Round(creditTo.Value * 100.0), purseId);
                        break;
                    }
                }
                catch (SqlException se) when (se.Number == 8645)
                {
                    //Retry if we got lock contention
                    continue;
                }
            }
        }

        /// <summary>
        /// Shared entry point for every balance menu item. It checks the amount, then counts the
        /// users in scope: the selection, or the whole current list when nothing is selected. One
        /// user or none runs on the UI thread, and more run on a pool thread behind a WaitDialog.
        /// The update helpers read their users from SampleData.GetSelectionList, not from this
        /// count. Either path ends with a refresh click. SQL error 8645 in the try reruns the whole
        /// method recursively, and other exceptions go to a message box.
        /// </summary>
        private void CreditDebitSetBalance(BalanceOperation balanceOperation, bool batchOperation)
        {
            try
            {
                // check if valid
                double? creditValue;
                // An amount that does not pass GetCreditValue stops here, before the wait cursor
                // is set.
                if (!balanceOperation.GetCreditValue(out creditValue))
                {
                    integratedForm.Activate();
                    MessageBox.Show(integratedForm, Resources.ErrorCreditDebitAmountInvalid, Resources.MessageBoxTitleErrorValue, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // show wait cursor
                integratedForm.UseWaitCursor = true;

                BalanceUpdate balanceUpdate = balanceOperation.BalanceUpdate;

                List<DataObject> resultItems = this.SampleData.CurrentSelection;

                if (resultItems.Count == 0)
                {
                    resultItems = this.SampleData.CurrentList.Select<DataObject, DataObject>(delegate (DataObject u) { return u; }).ToList();
                }

                if (resultItems.Count <= 1)
                {

                    // single updates are executed in the foreground
                    using (PSComDBClient dbClient = this.CreateNewDbConnection())
                    {
                        List<Exception> failures = null;

                        // In the foreground path only CreditBalance and SetBalance make a call.
                        // Every other update type falls through the default, leaving failures
                        // null, so no error box appears.
                        switch (balanceUpdate.UpdateType)
                        {
                            case BalanceUpdateType.CreditBalance:
                            case BalanceUpdateType.SetBalance:
                                {
                                    failures = this.UpdateBalance(dbClient, balanceUpdate, null);
                                    break;
                                }
                            default: { break; }
                        }

                        if (failures != null && failures.Count > 0)
                        {
                            string errTitle = Resources.BatchCreditDebitSetBalanceFail;
                            // A batch caller gets the partial-failure title, and a single-item
                            // caller gets the full-failure title.
                            if (batchOperation)
                            {
                                errTitle = Resources.BatchCreditDebitSetBalancePartial;
                            }
                            StringBuilder sb = new StringBuilder(errTitle + Environment.NewLine + Environment.NewLine);

                            foreach (Exception e in failures)
                            {
                                // Each TransactionFailedException code maps to its own resource
                                // message. A destination-purse error reads differently for a
                                // credit than for other types. Unknown codes and other exception
                                // types fall back to the exception's own message.
                                if (e is TransactionFailedException)
                                {
                                    switch (((TransactionFailedException)e).Code)
                                    {
                                        case TransactionReasonCode.LimitExceeded:
                                            {
                                                sb.AppendLine(Resources.ErrorTransactionFailPurseLimitExceeded);
                                                break;
                                            }
                                        case TransactionReasonCode.LimitExceededFromDefault:
                                            {
                                                sb.AppendLine(Resources.ErrorTransactionFailPurseLimitExceededFromDefault);
                                                break;
                                            }
                                        case TransactionReasonCode.OverDraftExceeded:
                                            {
                                                sb.AppendLine(Resources.ErrorTransactionFailPurseOverdraftExceeded);
                                                break;
                                            }
                                        case TransactionReasonCode.DestinationPurseIdIsInvalid:
                                            {
                                                if (balanceUpdate.UpdateType == BalanceUpdateType.CreditBalance)
                                                    sb.AppendLine(Resources.ErrorTransactionFailPurseLimitExceededTo);
                                                else
                                                    sb.AppendLine(Resources.ErrorTransactionFailPurseTransfer);
                                                break;
                                            }
                                        case TransactionReasonCode.InvalidUnitSetting:
                                            {
                                                sb.AppendLine(Resources.ErrorTransactionInvalidUnitSetting);
                                                break;
                                            }
                                        default:
                                            {
                                                sb.AppendLine(e.Message);
                                                break;
                                            }
                                    }
                                }
                                else
                                {
                                    sb.AppendLine(e.Message);
                                }
                            }

                            MessageBox.Show(integratedForm, sb.ToString(), Resources.MessageBoxTitleErrorAction, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // Tell Grabber to update users' cached purse information
                        SoftwareCache.UpdateUserCache(dbClient);
                    }

                }
                else
                {
                    // batch updates are executed in the background with a wait dialog
                    using (WaitDialog waitDialog = new WaitDialog())
                    {

                        // combining negative and positive
                        ThreadPool.QueueUserWorkItem(delegate (object stateObject)
                        {
                            // This runs on a pool thread while ShowDialog below blocks the UI
                            // thread. Every path through it calls OKToCloseDialog at least once.
                            // Exceptions here are only traced, because they cannot reach the outer
                            // catch blocks, which run on the UI thread.
                            try
                            {
                            using (PSComDBClient dbClient = this.CreateNewDbConnection())
                            {
                                List<Exception> failures = null;

                                // The background switch also handles SetOfflineLimit, through
                                // BatchUpdateOfflineLimit.
                                switch (balanceUpdate.UpdateType)
                                {
                                    case BalanceUpdateType.SetOfflineLimit:
                                        {
                                            failures = this.BatchUpdateOfflineLimit(dbClient, balanceUpdate, waitDialog);
                                            break;
                                        }
                                    case BalanceUpdateType.CreditBalance:
                                    case BalanceUpdateType.SetBalance:
                                        {
                                            failures = this.BatchUpdateBalance(dbClient, balanceUpdate, waitDialog);
                                            break;
                                        }
                                    default: { break; }
                                }

                                // The cache refresh runs after the updates, and the dialog is
                                // released only once it finishes. Failures are then written to the
                                // dialog's log instead of a message box.
                                waitDialog.SetStatusAndProgress(Resources.BatchCreditDebitSetBalanceUpdatingCache, 0, false);

                                // Tell Grabber to update users' cached purse information
                                SoftwareCache.UpdateUserCache(dbClient);

                                // finished updating
                                waitDialog.OKToCloseDialog();

                                if (failures != null && failures.Count > 0)
                                {
                                    foreach (Exception failure in failures)
                                    {
                                        if (failure != null)
                                        {
                                            waitDialog.LogStatusMessage( failure.ToString() );
                                        }
                                    }
                                }

                            }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.ToString());
                                waitDialog.OKToCloseDialog();
                            }

                        });

                        waitDialog.Text = Resources.BatchCreditDebitSetBalanceTitle;
                        waitDialog.ToolTipText = Resources.BatchCreditDebitSetBalanceWaitDialogText;
                        // ShowDialog returns when the worker calls OKToCloseDialog.
                        waitDialog.ShowDialog();

                        // Remove the wait dialog
                        waitDialog.Dispose();
                    }

                }
                // Reloads the grid after either path so the new balances show.
                this.CurrentVisibleRefreshButton.PerformClick();
            }
            catch (SqlException se) when (se.Number == 8645)
            {
                // Retry if we got lock contention
                this.CreditDebitSetBalance(balanceOperation, batchOperation);
            }
            catch (Exception ex)
            {
                integratedForm.Activate();
                MessageBox.Show(integratedForm, ex.Message, Resources.MessageBoxTitleErrorAction, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Clears the wait cursor on every exit, including the early return for an invalid
                // amount.
                integratedForm.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Sets one offline limit for every user in the selection list in a single call, with
        /// balanceUpdate.Value cast to int. The returned failure list is always empty, so errors
        /// surface only as exceptions thrown to the caller.
        /// </summary>
        private List<Exception> BatchUpdateOfflineLimit(PSComDBClient dbClient, BalanceUpdate balanceUpdate, WaitDialog waitDialog)
        {

            // fetch the users we need to update
            IDictionary<int, DataObject> users = new Dictionary<int, DataObject>();
            // GetSelectionList fills the dictionary and returns the count. A count of zero skips
            // the database call and the progress updates.
            int countUsers = this.SampleData.GetSelectionList<User>(users);

            List<Exception> failures = new List<Exception>();

            if (countUsers > 0)
            {
                // Update the balance... this one is easy
                List<int> userIDs = new List<int>();
                foreach (DataObject user in users.Values)
                {
                    userIDs.Add(((User)user).Id);
                }

                waitDialog.SetStatusAndProgress(Resources.BatchCreditDebitSetBalanceUpdating, 0, false);
                
                dbClient.User_SetOfflineLimit(userIDs.ToArray(), (int)balanceUpdate.Value);                

                waitDialog.SetStatusAndProgress(Resources.BatchCreditDebitSetBalanceComplete, 100, false);
            }

            return failures;
        }

        /// <summary>
        /// Same steps as BatchUpdateBalance, except that waitDialog may be null:
        /// CreditDebitSetBalance passes null for foreground updates, so each progress call is
        /// guarded.
        /// </summary>
        private List<Exception> UpdateBalance(PSComDBClient dbClient, BalanceUpdate balanceUpdate, WaitDialog waitDialog)
        {

            // fetch the users we need to update
            IDictionary<int, DataObject> users = new Dictionary<int, DataObject>();
            int countUsers = this.SampleData.GetSelectionList<User>(users);

            List<Exception> failures = new List<Exception>();

            if (countUsers > 0)
            {
                // Update the balance... this one is easy
                List<int> userIDs = new List<int>();
                foreach (DataObject user in users.Values)
                {
                    userIDs.Add(((User)user).Id);
                }

                if (waitDialog != null)
                    waitDialog.SetStatusAndProgress(Resources.BatchCreditDebitSetBalanceUpdating, 0, false);

                // All ids go to User_UpdateBalance in one call together with the whole
                // BalanceUpdate, so credit and set differ only inside that object.
                dbClient.User_UpdateBalance(userIDs.ToArray(), balanceUpdate);

                if (waitDialog != null)
                    waitDialog.SetStatusAndProgress(Resources.BatchCreditDebitSetBalanceComplete, 100, false);
            }

            return failures;
        }

        /// <summary>
        /// Requires a non-null waitDialog, which is set to 0% and then 100% around the single
        /// update call.
        /// </summary>
        private List<Exception> BatchUpdateBalance(PSComDBClient dbClient, BalanceUpdate balanceUpdate, WaitDialog waitDialog)
        {
            // fetch the users we need to update
            IDictionary<int, DataObject> users = new Dictionary<int, DataObject>();
            int countUsers = this.SampleData.GetSelectionList<User>(users);

            List<Exception> failures = new List<Exception>();

            if (countUsers > 0)
            {
                // Update the balance... this one is easy
                List<int> userIDs = new List<int>();
                foreach (DataObject user in users.Values)
                {
                    userIDs.Add(((User)user).Id);
                }

                waitDialog.SetStatusAndProgress(Resources.BatchCreditDebitSetBalanceUpdating, 0, false);

                dbClient.User_UpdateBalance(userIDs.ToArray(), balanceUpdate);

                waitDialog.SetStatusAndProgress(Resources.BatchCreditDebitSetBalanceComplete, 100, false);
            }

            return failures;
        }

        /// <summary>
        /// Each menu handler builds a BalanceOperation from the data type, the current selection
        /// and an update type. The three single handlers pass batchOperation false and the four
        /// batch handlers pass true, which changes only the error title.
        /// </summary>
        protected void CreditBalance(object item, EventArgs args)
        {
            this.CreditDebitSetBalance(new BalanceOperation(this.DataObjectType, this.SampleData.CurrentSelection, BalanceUpdateType.CreditBalance), false);
        }


        protected void DebitBalance(object item, EventArgs args)
        {
            this.CreditDebitSetBalance(new BalanceOperation(this.DataObjectType, this.SampleData.CurrentSelection, BalanceUpdateType.DebitBalance), false);
        }

        protected void SetBalance(object item, EventArgs args)
        {
            this.CreditDebitSetBalance(new BalanceOperation(this.DataObjectType, this.SampleData.CurrentSelection, BalanceUpdateType.SetBalance), false);
        }

        protected void BatchCredit(object item, EventArgs args)
        {
            this.CreditDebitSetBalance(new BalanceOperation(this.DataObjectType, this.SampleData.CurrentSelection, BalanceUpdateType.CreditBalance), true);
        }

        protected void BatchDebit(object item, EventArgs args)
        {
            this.CreditDebitSetBalance(new BalanceOperation(this.DataObjectType, this.SampleData.CurrentSelection, BalanceUpdateType.DebitBalance), true);
        }

        protected void BatchSetBalance(object item, EventArgs args)
        {
            this.CreditDebitSetBalance(new BalanceOperation(this.DataObjectType, this.SampleData.CurrentSelection, BalanceUpdateType.SetBalance), true);

        }

        /// <summary>
        /// With one user or none in scope, the foreground switch in CreditDebitSetBalance has no
        /// SetOfflineLimit case, so this handler only has an effect when more users are in scope.
        /// </summary>
        protected void BatchSetOfflineLimit(object item, EventArgs args)
        {
            this.CreditDebitSetBalance(new BalanceOperation(this.DataObjectType, this.SampleData.CurrentSelection, BalanceUpdateType.SetOfflineLimit), true);

        }

        /// <summary>
        /// The transaction view is toggled before the selection is counted, so with several users
        /// the warning follows the toggle. One selected user filters by TRN_USRID; for example,
        /// user 17 gives "TRN_USRID=17". No selection gives "TRN_USRID is not null".
        /// </summary>
        protected void ViewUserTransactions(object item, EventArgs args)
        {
            ContextViewMenuItem viewUserTransactionsAction = item as ContextViewMenuItem ?? this.ViewUserTransactionsAction; // the actions pane hands on its own action

            ToggleViewAction("Evritro.Administrator.TransactionDataView", viewUserTransactionsAction, delegate (int x) { });

            switch (this.SampleData.GetSelectionCount())
            {
                case 0:
                case 1:
                    {
                        // Set the filter to be the selected transaction
                        List<DataObject> selectedObjects = this.SampleData.CurrentSelection;
                        string filter = "TRN_USRID";

                        if (selectedObjects.Count == 1)
                        {
                            filter += "=" + selectedObjects[0].ID;
                        }
                        else
                        {
                            filter += " is not null";
                        }

                        this.SetViewsFilterForSelection(filter, selectedObjects);

                        break;
                    }

                default:
                    {
                        MessageBox.Show(integratedForm, Resources.NoTransactionsForMultipleUsersSelected, Resources.MessageBoxTitleMultipleSelection, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    }
            }
        }

        /// <summary>
        /// Follows the same pattern as ViewUserTransactions, filtering the queue view on QUE_USRID.
        /// </summary>
        protected void ViewUserQueuedJobs(object item, EventArgs args)
        {

            ContextViewMenuItem viewUserQueuedJobsAction = item as ContextViewMenuItem ?? this.ViewUserQueuedJobsAction; // the actions pane hands on its own action
            ToggleViewAction("Evritro.Administrator.QueueDataView", viewUserQueuedJobsAction, delegate (int x) { });

            switch (this.SampleData.GetSelectionCount())
            {
                case 0:
                case 1:
                    {
                        // Set the filter to be the selected transaction
                        List<DataObject> selectedObjects = this.SampleData.CurrentSelection;
                        string filter = string.Empty;
                        if (selectedObjects.Count == 1)
                        {
                            filter = "QUE_USRID=" + selectedObjects[0].ID;
                        }
                        else
                        {
                            filter += "QUE_USRID is not null";
                        }

                        this.SetViewsFilterForSelection(filter, selectedObjects);

                        break;
                    }

                default:
                    {
                        MessageBox.Show(integratedForm, Resources.NoQueuedJobsForMultipleUsersSelected, Resources.MessageBoxTitleMultipleSelection, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    }
            }
        }

        /// <summary>
        /// Follows the same pattern for printed jobs, filtering on the user column of the job log.
        /// </summary>
        protected void ViewUserPrintedJobs(object item, EventArgs args)
        {

            ContextViewMenuItem viewUserPrintedJobsAction = item as ContextViewMenuItem ?? this.ViewUserPrintedJobsAction; // the actions pane hands on its own action
            ToggleViewAction("Evritro.Administrator.JobDataView", viewUserPrintedJobsAction, delegate (int x) { });

            switch (this.SampleData.GetSelectionCount())
            {
                case 0:
                case 1:
                    {
                        // Set the filter to be the selected transaction
                        List<DataObject> selectedObjects = this.SampleData.CurrentSelection;
                        string filter = string.Empty;

                        if (selectedObjects.Count == 1)
                        {
                            // The single-user filter qualifies the column with its table,
                            // Logs_Usage_Job, while the no-selection filter uses the bare
                            // USJ_USRID name.
                            filter = "Logs_Usage_Job.USJ_USRID=" + selectedObjects[0].ID;
                        }
                        else
                        {
                            filter += "USJ_USRID is not null";
                        }

                        this.SetViewsFilterForSelection(filter, selectedObjects);

                        break;
                    }

                default:
                    {
                        MessageBox.Show(integratedForm, Resources.NoJobsForMultipleUsersSelected, Resources.MessageBoxTitleMultipleSelection, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;

                    }
            }
        }

        /// <summary>
        /// The process that BatchUserLoad waits on, kills when stopped from the wait dialog, and
        /// disposes when done.
        /// </summary>
        private Process ProcessUserLoad
        {
            get;
            set;
        }

        // Define the custom archive job class
        private partial class ArchiveJobList : ArchiveJob
        {
            /// <summary>
            /// Values returned by the range form's GetSelection, which UserArchive compares to
            /// choose between the selected users and the view filter. AllUser sets neither.
            /// </summary>
            public const int CurrentSelected = 0;
            public const int FilteredUser = 1;
            public const int AllUser = 2;

            public const int SP_All     = 0;
            public const int SP_Group   = 1;
            public const int SP_Pattern = 2;

            /// <summary>
            /// The users are described either as an explicit list or as a SQL filter string, and
            /// UserArchive sets at most one of the two.
            /// </summary>
            List<User> usersToArchive;
            string filterString;

            public ArchiveJobList()
                : base()
            {
            }

            public List<User> UsersToArchive
            {
                get { return usersToArchive; }
                set { this.usersToArchive = value; }
            }
            public string FilterString
            {
                get { return filterString; }
                set { this.filterString = value; }
            }
        }

        protected void BatchUserArchive(object item, EventArgs args)
        {
            this.UserArchive(item, args);
        }

        /// <summary>
        /// GetRangeArchiveDialog returns the range form and, through its out parameter, the options
        /// dialog. On OK the job takes the selected users when CurrentSelected is chosen and at
        /// least one row is selected. It takes the view's SQL filter for FilteredUser, or for
        /// CurrentSelected with no rows selected. Outputs, the purge flag, the date range and the
        /// search definition come from the two forms, and the job then runs on an ArchiveWorker.
        /// </summary>
        protected void UserArchive(object item, EventArgs args)
        {
            ArchiveDialog     optionsForm;
            RangeArchiveForm  rangesForm = this.GetRangeArchiveDialog(out optionsForm);


            if (rangesForm.ShowDialog( FormUtilities.TopMostControl( this.integratedForm ) ) == DialogResult.OK)
            {

                using (PSComDBClient dbClient = this.CreateNewDbConnection())
                {
                    ArchiveJobList job = new ArchiveJobList();
                    List<DataObject> selectedObjects = this.SampleData.CurrentSelection;
                    int archiveUserMethod = rangesForm.GetSelection();

                    if (archiveUserMethod == ArchiveJobList.CurrentSelected && selectedObjects.Count >= 1)
                    {
                        job.UsersToArchive = selectedObjects.ConvertAll<User>(delegate(DataObject o)
                        {
                            return (User)o;
                        });
                    }
                    else if (archiveUserMethod == ArchiveJobList.CurrentSelected || archiveUserMethod == ArchiveJobList.FilteredUser)
                    {
                        // Use all filtered users when none are selected in the list view
                        job.FilterString = this.SampleData.FilterSql();
                    }

                    job.SetFileArchive(rangesForm.TextFilename, rangesForm.CSVFilename);
                    job.SetArchiveOptions(rangesForm.PurgeDatabaseRecords, false);
                    job.SetTransactionSearch(TransactionSelectionCode.AllTransactions);
                    // When the form is set to all records, its dates are null and
                    // GetValueOrDefault passes DateTime.MinValue for both, together with
                    // SelectRangeOnly false.
                    job.SetDateRange(rangesForm.SelectRangeOnly, rangesForm.StartDate.GetValueOrDefault(), rangesForm.EndDate.GetValueOrDefault());
                    job.SetSearchDefinition(optionsForm.GetUserArchiveInformation());
                    job.SetArchiveOutput(optionsForm.GetArchiveOption());


                    ArchiveHelper archiveHelper = GetUserArchiveHelper();
                    List<string> results = new List<string>();
                    ArchiveWorker worker = new ArchiveWorker(archiveHelper.Name, this);

                    // The callback receives the worker as well, so it can read CanceledByUser when
                    // the result arrives.
                    worker.Start( job, arg => ArchiveWorkerCallback(worker, arg));
                }
            }
        }

        /// <summary>
        /// Handles the worker's result by type. An Exception is traced and shown. A
        /// List&lt;string&gt; is traced line by line and followed by a cancel or success box and a
        /// grid refresh. Any other state is ignored. Both boxes are posted through BeginInvoke so
        /// they run on the form's thread.
        /// </summary>
        void ArchiveWorkerCallback(ArchiveWorker worker, object state)
        {
            if (state is Exception)
            {
                Exception e = (Exception)state;

                Trace.WriteLine(e.ToString());

                integratedForm.BeginInvoke((MethodInvoker)delegate
                {
                    MessageBox.Show(integratedForm, e.ToString(), Resources.MessageBoxTitleErrorAction, MessageBoxButtons.OK, MessageBoxIcon.Error);
                });
            }
            else if (state is List<string>)
            {
                List<string> results = (List<string>)state;

                Trace.WriteLine(String.Format("Number of jobs: {0}", results.Count));
                foreach (string text in results)
                    Trace.WriteLine(String.Format("   {0}", text));

                integratedForm.BeginInvoke((MethodInvoker)delegate
                {
                    if (worker.CanceledByUser)
                        MessageBox.Show(integratedForm, Resources.ArchiveCanceled, Resources.MessageBoxTitleActionInterrupted, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show(integratedForm, Resources.UserArchivedSuccessfully, Resources.MessageBoxTitleActionSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    this.CurrentVisibleRefreshButton.PerformClick();
                });
            }
        }


        private void DumpUserTransactionsHeader(ArchiveJobList job)
        {
            // Appends to the job's text output the localized title with the date WHERE clause,
            // then a line of quoted column names, comma-separated, for each transaction format the
            // filter does not exclude. For example, formats A, B and C with B excluded give
            // "A","C" with their quotes.
            string  textLine = String.Format(Resources.UserTransactionsHeader, job.SearchFilter.GetDateSqlWhere()) + Environment.NewLine;
            var     count    = 0;


            foreach(ArchiveColumnFormat format in ArchiveColumnFormat.TransactionFormats)
            {
                if (job.SearchFilter.IsExcludedType( format.TransactionType ))
                    continue;

               textLine += ((count++ == 0) ? "" : ",") + "\"" + format.Name + "\"";
            }
            textLine += Environment.NewLine;
            job.TextOutput += textLine;
        }


        /// <summary>
        /// Builds the per-user filter from the job's date clause and TRN_USRID, adding a TRN_TYPID
        /// IN list only when transaction types are chosen. For example, user 5 gives "(&lt;date
        /// clause&gt;) AND (TRN_USRID=5) " before any type list is added.
        /// </summary>
        private void DumpUserTransactions(PSComDBClient dbClient, int userId, ArchiveJobList job )
        {
            string filter    = String.Format("({0}) AND (TRN_USRID={1}) ", job.SearchFilter.GetDateSqlWhere(), userId);
            int    tranCount = 0;

            if (job.SearchFilter.GetTransactionTypeCount() > 0)
            {
                filter += " AND (TRN_TYPID IN (" + job.SearchFilter.GetTransactionTypeSqlList() + ")) ";
            }


            // The count comes back through the out parameter and sets the worker's progress total
            // before the job archives with the same filter.
            dbClient.GetTransactionCount_Fetched(filter, out tranCount);

            ArchiveHelper  archiveHelper = GetTransactionArchiveHelper(1);
            ArchiveWorker  worker        = new ArchiveWorker("Transactions");
            ArchiveJobList transactionJob= new ArchiveJobList();
            worker.SetProgressCount(tranCount);

            job.ArchiveTransactions( worker, filter);
            archiveHelper.StartProcess();
        }



        /// <summary>
        /// Runs an archive of users. It counts the open archive outputs and windows, and takes the
        /// archive mutex when that count reaches the helper's maximum or a purge is asked for. It
        /// refills the user list from the job filter when the list is empty, then archives each
        /// user's transactions and purges them when asked. It writes headers and user data and
        /// hands the summary to a running Archive Manager or to a local ArchiveHelper. Its message
        /// boxes are posted through BeginInvoke onto the form's thread.
        /// </summary>
        private void Archive(List<User> selectedUsers, string whereFilter)
        {
            /*This is the top level method that does all the dirty work for archiving users. This is basically a stripped down data view.*/
            ArchiveJobList job = new ArchiveJobList();
            job.SetSearchDefinition(this.archiveOptions);
          
            // Counts one for each file output and one for a purge, plus whatever
            // GetOpenWindowCount returns for running archive manager processes. For example, text
            // and CSV with no purge and one open window give 3.
            int openWindowCount = String.IsNullOrEmpty(job.TextFilename) ? 0 : 1; // Check if archive should write out a text file //
            openWindowCount += String.IsNullOrEmpty(job.CsvFilename) ? 0 : 1; // Check if archive should write out spreadsheet //
            openWindowCount += job.DatabaseOptions.PurgeDatabase ? 1 : 0; // Check if archive should write to Evritro log windows //
            openWindowCount += ValidatedProcess.GetOpenWindowCount(ValidatedProcess.FindRunningProcessesByName(ProcessPath.ArchiveManagerToolPath));

            bool purge = job.DatabaseOptions.PurgeDatabase;

            WaitDialogForm waitFormIfMulitpleDialogsOpen = null;

            // check whether any other archive windows or commands are in progress
            if (openWindowCount >= ArchiveHelper.maximumSupportedSubWindows || purge)
            {
                waitFormIfMulitpleDialogsOpen = ValidatedProcess.ObtainArchiveMutex();
            }

            // A using statement on a null reference is allowed in C# and disposes nothing, so the
            // block runs the same way when no mutex dialog was obtained.
            using (waitFormIfMulitpleDialogsOpen)
            {
                if (waitFormIfMulitpleDialogsOpen != null)
                    waitFormIfMulitpleDialogsOpen.ShowDialog(FormUtilities.TopMostControl(this.integratedForm));

                // if mutex isn't restricted, the dialog will be disposed, but the mutex will be good to go

                // batch?
                if (selectedUsers.Count == 0)
                {
                    using (PSComDBClient dbClient = this.CreateNewDbConnection())
                    {

                        // Users are refetched only when a filter string is set. Service accounts
                        // are excluded on Professional or higher editions, as in BatchUserLoad.
                        if (job.FilterString != null && job.FilterString.Length > 0)
                        {
                            if (!SoftwareVerify.SpecialEditionLessThan(ProductSpecialEdition.Professional))
                            {
                                job.FilterString = NullFilter.And(job.FilterString, "PRI_IsService=0");
                            }
                            dbClient.User_Fetch(job.FilterString, out selectedUsers); // Recreate users that need to be archived //
                        }
                    }
                }

                // An empty user list ends the method with an information box. The using block
                // still disposes any mutex dialog on that return.
                if (selectedUsers.Count == 0)
                {
                    integratedForm.BeginInvoke((MethodInvoker)delegate
                    {
                        MessageBox.Show(integratedForm, Resources.UsersArchiveNoUser, Resources.MessageBoxTitleActionSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    });
                    return;
                }
                job.ArchiveStatus = TransactionArchiveCode.OperationSuccess;


                    // Archive transactions if specified. Update the dates to be the total times.
                    if (job.SearchFilter.Archive)
                    {
                        using (PSComDBClient dbClient = this.CreateNewDbConnection())
                        {
                            // minDate and maxDate are shared across users, and the fetch assigns
                            // both through its out parameters before either is read.
                            DateTime minDate = new DateTime();
                            DateTime maxDate = new DateTime();

                            foreach (User u in selectedUsers)
                            {
                                try
                                {
                                    job.UpdateStatus(String.Format(Resources.ArchivingUserDialog_ArchivingUser, u.FullName, u.LogonId));
                                    string filter = string.Format("TRN_USRID={0}", u.Id);

                                    // Now use the condition to get the transactions archive date range for this user
                                    dbClient.TransactionArchive_DateRange_Fetch(filter, job.DatabaseOptions.PurgeDatabase, out minDate, out maxDate);
                                    // A default date returned by the fetch is replaced by the
                                    // job's own bound only when the job's range is valid;
                                    // otherwise the default date stands.
                                    if (job.DateRange.IsValidDateRange() && minDate == default(DateTime))
                                    {
                                        minDate = job.DateRange.MinimumRange;
                                    }
                                    if (job.DateRange.IsValidDateRange() && maxDate == default(DateTime))
                                    {
                                        maxDate = job.DateRange.MaximumRange;
                                    }
                                    job.DateRange.SetDateRange(minDate, maxDate);
                                    DumpUserTransactions(dbClient, u.Id, job);

                                    // When purging, the delete uses the TRN_USRID filter narrowed
                                    // by the job's date range.
                                    if (purge)
                                    {
                                        filter = job.SearchFilter.AppendDateRange(filter);
                                        dbClient.Transaction_User_Archive(filter);
                                    }

                                    // Check for a cancel from the transaction database
                                    if (job.ArchiveStatus != TransactionArchiveCode.OperationSuccess) { break; }
                                }
                                catch (SqlException e) when (e.Message.Contains("transaction"))
                                {
                                    // A SqlException whose message contains "transaction" is
                                    // recorded for this user and the loop continues. Any other
                                    // exception leaves the method.
                                    job.UserMessage += String.Format(Resources.ArchiveUserTransactionFailed + Environment.NewLine, u.FullName, u.LogonId);
                                }

                            }
                        }
                    }
                    if (job.TextOutput.Length > 0)
                    { // last call to close file with footer
                        // Closes the text output with the footer only when something has already
                        // been written to it.
                        job.TextOutput += ArchiveHelper.armFooter;
                    }

                    job.UpdateStatus(Resources.ArchivingDialog_ArchivingUsers);
                    // User data is written only after a fully successful transaction pass and only
                    // when some text or CSV output exists. Dump runs only when a password is set.
                    if (job.ArchiveStatus == TransactionArchiveCode.OperationSuccess && (job.TextOutput.Length > 0 || job.CsvOutput.Length > 0))
                    {
                        if (job.ArchiveHeaders == 1)
                        {
                            DumpUserTransactionsHeader(job);
                        }
                        job.UserMessage = this.UpdateUsers(job, selectedUsers);
                        if (job.DatabaseOptions.Password.Length > 0)
                        {
                            this.Dump(job);
                        }
                    }

                    StringBuilder sb = new StringBuilder();

                    // A cancel returns with its own box and skips the summary. Any other failure
                    // prefixes the summary with the failure title and TranCodeDescription.
                    if (job.ArchiveStatus != TransactionArchiveCode.OperationSuccess)
                    {
                        if (job.ArchiveStatus == TransactionArchiveCode.OperationCanceled)
                        {
                            integratedForm.BeginInvoke((MethodInvoker)delegate
                            {
                                MessageBox.Show(integratedForm, Resources.ArchiveCanceled, Resources.MessageBoxTitleActionInterrupted, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            });
                            return;
                        }

                        sb.AppendLine(Resources.ArchiveFailed);
                        sb.AppendLine();
                        sb.AppendLine(job.TranCodeDescription);
                        sb.AppendLine();
                    }

                    sb.Append(job.UserMessage);
                    if (job.TextOutput.Length > 0 || job.CsvOutput.Length > 0)
                    {
                        sb.Append(job.DumpResults);
                    }
                    StringBuilder inspectMessage = sb;

                    // If Archive Manager is running, send the message to it first
                    if (ValidatedProcess.IsArchiveManagerRunning())
                    {
                        try
                        {
                            // A failure to post is shown in a box but does not stop the success
                            // box below.
                            ValidatedProcess.PostMessageToArchiveManager(inspectMessage.ToString());
                        }
                        catch (Exception exception)
                        {
                            integratedForm.BeginInvoke((MethodInvoker)delegate
                            {
                                MessageBox.Show(integratedForm, exception.ToString(), Resources.MessageBoxTitleErrorAction, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            });
                        }
                    }
                    else
                    {
                        // Otherwise, dump text to the screen
                        ArchiveHelper archiveHelper = GetUserArchiveHelper();

                        // When the archive tool is already running, the answer from
                        // ConfirmArchiveToolPurge replaces purge, and purge then decides below
                        // whether the success box is shown.
                        if (ValidatedProcess.IsArchiveToolRunning(ProcessPath.ArchiveManagerToolPath))
                        {
                            // two dialogs open
                            purge = ValidatedProcess.ConfirmArchiveToolPurge();
                        }

                        archiveHelper.SetDisplayText(inspectMessage.ToString());
                        archiveHelper.Process(job);
                    }

                    // The success box is skipped when purge is true. The grid is refreshed either
                    // way.
                    integratedForm.BeginInvoke((MethodInvoker)delegate
                    {
                        if (!purge)
                            MessageBox.Show(integratedForm, Resources.UsersArchivedSuccessfully, Resources.MessageBoxTitleActionSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);

                        this.CurrentVisibleRefreshButton.PerformClick();
                    });
            }
        }

        private DataTable GetArchiveUserList(PSComDBClient dbClient, ArchiveJobList job, ArchiveWorker worker)
        {
            return null;
        }

        /// <summary>
        /// Column layouts for user archive output. Each entry's FormatCode selects text, integer or
        /// money formatting, and HasDescription marks the purse and role columns.
        /// </summary>
        private static ArchiveColumnFormat[] userColumnFormats = new ArchiveColumnFormat[]
        {
            new ArchiveColumnFormat
            {
                Name          = Resources.UniPrintUserName,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text,
                TerminatingText      = Resources.ActiveDirectoryUser
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.FullNameTitle,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text,
                TerminatingText      = Resources.ActiveDirectoryUser
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.PIN,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.CardID,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text
            },

            new ArchiveColumnFormat
            {
                Name          = "Default Department",
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.UpdateKey,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Integer
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.Purse,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Integer,
                HasDescription = true
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.ActualBalanceTitle,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Money
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.OfflineLimit,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Integer
            },

            new ArchiveColumnFormat
            {
                Name          = "Cash Account",
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.PasswordUsed,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.PasswordDuration,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Integer
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.UserIsAdministrator,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.RoleIDTitle,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text,
                HasDescription = true
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.MailPrompt,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.FaxPrompt,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.SMSPrompt,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text
            },

            new ArchiveColumnFormat
            {
                Name          = Resources.DefaultLanguage,
                FormatCode    = ArchiveColumnFormat.ColumnFormat.Text
            }

        };
        /// <summary>
        /// Transaction archive helpers cached by transaction type id. Because the field is static,
        /// the cache is shared by every instance of this view for the life of the process.
        /// </summary>
        private static Dictionary<int, ArchiveHelper> archiveHelpers = new Dictionary<int, ArchiveHelper>();

        /// <summary>
        /// Builds a new helper on every call, pointed at the archive manager tool path and set to
        /// read archive.tmp as single-byte input with CRLF line ends.
        /// </summary>
        private static ArchiveHelper GetUserArchiveHelper()
        {
            ArchiveHelper archiveHelper = new ArchiveHelper();

            archiveHelper.Name = Resources.ArchiveViewName;
            archiveHelper.ContextApplicationPath = ProcessPath.ArchiveManagerToolPath;
            archiveHelper.StdInputFile = "archive.tmp";
            archiveHelper.ChangeLocale = true;
            archiveHelper.NewLine = Environment.NewLine;

            archiveHelper.SetReportTitle(Resources.ArchiveUserTitle);

            archiveHelper.ExecutionFlags = ArchiveManagerFlags.ReadFromFile;
            archiveHelper.LineFeedFormat = ArchiveManagerFormats.UseCrLf;
            archiveHelper.StdInputFormat = ArchiveManagerFormats.SingleByte;

            return archiveHelper;
        }

        /// <summary>
        /// Creates the helper for a type id on its first request and returns the cached one
        /// afterwards. The predicate passed in is true for formats whose TransactionType differs
        /// from the id.
        /// </summary>
        private ArchiveHelper GetTransactionArchiveHelper(int ttype_id)
        {
            if (!archiveHelpers.ContainsKey(ttype_id))
            {
                // Remove all transactions for the type specified
                archiveHelpers[ttype_id] = this.SampleData.ArchiveDataConfig.CreateArchiveHelper(typeof(Transaction), delegate(ArchiveColumnFormat f)
                {
                    return f.TransactionType != ttype_id;
                });

                ArchiveHelper archiveHelper = archiveHelpers[ttype_id];
                // This suffix and EndUserLines are applied only once per type id, because later
                // calls return the cached helper without entering this block.
                archiveHelper.ReportTitle += " - " + Resources.ArchiveTransactionsOnly;

                archiveHelper.EndUserLines = 2; // remove the blank line and last log header.

            }

            return archiveHelpers[ttype_id];
        }
    }
}
