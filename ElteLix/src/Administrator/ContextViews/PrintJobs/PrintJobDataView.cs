/*
 * MMC data views listing the print jobs of a print group chosen in a PrintJobInputPanel.
 * PrintJobDataView connects the panel's events. A search stores the filter in the registry and
 * repopulates, and a change to the print group list refreshes each job's group name. Its filter
 * step turns the selected group into a list of job ids, and population clears the collection
 * instead of querying when that list is empty. PrintedPrintJobDataView adds reprint,
 * save-spool-file and delete actions, enables them from the group's and jobs' rights, and runs
 * reprints through PrintJobActionForm and a progress dialog on a background worker.
 */
namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    using ElteLix.Administrator;
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Administrator.ContextViews.PrinterDevices;
    using ElteLix.Administrator.Security;
    using ElteLix.Uniprint.BaseComClient;
    using DevExpress.XtraEditors;
    using Microsoft.ManagementConsole;
    using Microsoft.ManagementConsole.Advanced;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using DialogResult = System.Windows.Forms.DialogResult;
    using MessageBox = System.Windows.Forms.MessageBox;
    using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
    using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
    using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
    
    [RefreshDataObjectPolicy(AutoRefreshDataView = true)]
    partial class PrintJobDataView : DataObjectView
    {
        public PrintJobDataView() : base()
        {
            this.InitializeComponent();
        }
        
        public PrintJobDataView(System.Type typeDataObject) : base(typeDataObject)
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Turns off the base view's refresh and paging toolbar; PrintedPrintJobDataView's delete
        /// also depends on a page refresh the base view performs.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // PrintJobDataView
            // 
            this.RefreshEnabled = false;
            this.ShowPagingToolbar = false;
        }
        
        /// <summary>
        /// Assigned in Initialize from ContextControlPanel and null before that, which is why
        /// Dispose tests it.
        /// </summary>
        private PrintJobInputPanel inputPanel;

        /// <summary>
        /// The same list instance the input panel holds, so its ListChanged events reach this view.
        /// </summary>
        private BindingList<PrintGroup> printGroups;
        
        protected ContextViewMenuItem SaveSpoolFileAction { get; private set; }

        /// <summary>
        /// The menu item starts disabled and is enabled by UpdateActions. The icon name is built
        /// from the namespace, e.g. context.printedJobs gives
        /// context.printedJobs.save_spool_file.gif.
        /// </summary>
        protected void AddSaveSpoolFileAction(string actionNameSpace)
        {
            this.SaveSpoolFileAction = new ContextViewMenuItem("button.save_spool_file", "button.save_spool_file", actionNameSpace + ".save_spool_file.gif", new System.EventHandler(this.SaveSpoolFile), ContextViewMenuItem.Categories.Task);
            this.SaveSpoolFileAction.Enabled = false;
            this.ModifyActions.Add(this.SaveSpoolFileAction);           
        }

        /// <summary>
        /// Invalid panel input is only echoed; the filter and the list stay as they were.
        /// </summary>
        private void inputPanel_FindJobHandler(object sender, EventArgs e)
        {
            if(this.inputPanel.IsValidInput())
            {
                // The filter is stored before repopulating, so the next Initialize restores this
                // search.
                this.FilterExpression = this.inputPanel.GetFilterString();
                this.SaveFilterToRegistry();
                this.RefreshRecord_Populate(null);
                this.UpdateRecordCount();
                // for some reason, the list only updates at this point without removing the filter. Probably a bug in the underlying framework
                this.DataList.PrimaryKey = new string[]{"IdentityColumn"};
                this.RefreshDataList();
                this.UpdateStatus();
            }
            else
            {
                EchoHandler.Echo("Invalid input - not searching");
            }
        }
        
        private void inputPanel_PrintGroupPopUpHandler(object sender, CancelEventArgs e)
        {
            // Reloads print groups when the dropdown opens so it lists current groups.
            this.RefreshPrintGroups();
        }

        /// <summary>
        /// Order matters: the panel and handlers must be in place and the saved filter restored
        /// before the first populate, so the first query uses the stored search.
        /// </summary>
        public override void Initialize(FormView parentSelectionFormView)
        {
            base.Initialize(parentSelectionFormView);
            // The context panel must be a PrintJobInputPanel; any other type makes this cast
            // throw.
            this.inputPanel = (PrintJobInputPanel)this.ContextControlPanel;
            // Detaches the base page-refresh click, leaving the panel's find action to drive
            // reloads.
            this.pageRefreshButton1.Click -= this.pageRefreshButton1_Click;

            this.inputPanel.FindJobHandler += new System.EventHandler(this.inputPanel_FindJobHandler);
            this.inputPanel.PrintGroupPopUpHandler += new CancelEventHandler(this.inputPanel_PrintGroupPopUpHandler);

            this.printGroups = this.inputPanel.PrintGroups; // List of all print groups is kept in the input panel, and updated when the dropdown is expanded
            this.printGroups.ListChanged += new ListChangedEventHandler(this.printGroups_ListChanged);

            // set default refresh manually first time
            this.RefreshRelatedObjects();

            this.RestoreFilterFromRegistry();

            // This goes back to the server and actually reads the next collection of records
            this.RefreshRecord_Populate(null);

            this.UpdateRecordCount();

            this.RecordsPerPage = RecordsPerPage;
            // Only one page is shown after a search, so paging restarts at page 1.
            this.currentPage = 1;
            this.UpdateCurrentPage();

            this.RefreshDataList();

            this.UpdateStatus();

            this.UpdateActions();
        }
                    
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only on disposing, since the panel and list can outlive this
            // view.
            if (disposing)
            {
                // detach handlers
                if (this.inputPanel != null)
                {
                    this.inputPanel.FindJobHandler -= this.inputPanel_FindJobHandler;
                    this.inputPanel.PrintGroupPopUpHandler -= this.inputPanel_PrintGroupPopUpHandler;
                }

                if (this.printGroups != null)
                {
                    this.printGroups.ListChanged -= this.printGroups_ListChanged;
                }
            }

            base.Dispose(disposing);
        }
        
        protected void SaveFilterToRegistry()
        {
            // Both methods use the same key path and the "Search filter" value name; changing
            // either breaks restore.
            var registryManager = AdminUtils.CreateRegistryManager(@"Remote\Print groups\Printer queue");
            registryManager.Open();
            registryManager.WriteSetting("Search filter", this.FilterExpression);
            registryManager.Close();
        }

        protected void RestoreFilterFromRegistry()
        {
            var registryManager = AdminUtils.CreateRegistryManager(@"Remote\Print groups\Printer queue");
            registryManager.Open();
            this.FilterExpression = registryManager.ReadSetting("Search filter");

            // An empty stored filter is not pushed to the panel, leaving its controls at their
            // defaults.
            if(this.FilterExpression.Length > 0)
            {
                this.inputPanel.SetFilterControlString(this.FilterExpression);
            }

            registryManager.Close();
        }
        
        /// <summary>
        /// Turns the dropdown's group into the job-id filter used by population.
        /// </summary>
        public override void RefreshRecords_ApplyFilter()
        {
            var selectedPrintGroupName = this.inputPanel.PrintGroupDropDown.Text;

            var bLookup = true;
            // With more than one entry and "All print groups" selected, the name test below is
            // true for every group, so the first group DataObject.First yields is used.
            if (this.inputPanel.PrintGroupDropDown.Items.Count > 1 && selectedPrintGroupName == "All print groups")
            {
                bLookup = false;
            }

            var selectedPrintGroup = DataObject.First(
                (PrintGroup pg) => selectedPrintGroupName == (bLookup ? pg.Name : "All print groups")
            );
                        
            if (selectedPrintGroup != null && selectedPrintGroup is PrintGroup)
            {
                // Restricts the query to the group's job ids. Example: group Lab holding jobs 5
                // and 9 gives the id set {5, 9}. Sorting is reset and the filter saved on each
                // pass.
                this.dataFilter.IntegerValues["#IdentityColumn#"] = selectedPrintGroup.Jobs().Select(pj => pj.Id.Value);

                this.dataSortDescriptionColle.Clear();

                this.SaveFilterToRegistry();
            }
            else
            {
                // No matching group leaves the previous id filter in place.
                EchoHandler.Echo("Invalid input - not searching");
            }
        }

        public override void RefreshRecord_Populate(Microsoft.ManagementConsole.Advanced.WaitDialog waitDialog)
        {
            // We've done a search so disable the prev/next buttons
            // as we only have one page to show

            this.RefreshRecords_ApplyFilter();

            // A group with no jobs yields an empty id set; the collection is cleared instead of
            // querying the server for nothing.
            if(this.dataFilter.IntegerValues["#IdentityColumn#"] != null && 
               this.dataFilter.IntegerValues["#IdentityColumn#"].Count() == 0)
            {
                this.DataObjectCollection.Clear();
            }
            else
            {
                base.RefreshRecord_Populate(waitDialog);
            }
        }
        
        /// <summary>
        /// Hook for related data; it is also called after a reprint finishes so group details stay
        /// current.
        /// </summary>
        protected virtual void RefreshRelatedObjects()
        {
            // just updates the print groups
            this.RefreshPrintGroups();
        }
        
        public override void UpdateRecordCount()
        {
            base.UpdateRecordCount();
        }
        
        protected void RefreshPrintGroups()
        {
            // populating the list will cause it to refresh in UI
            BindingListCache.Cache.Populate<PrintGroup>(true);
        }
        
        /// <summary>
        /// Runs on any change to the shared print group list, so names shown for jobs follow
        /// renames.
        /// </summary>
        private void printGroups_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            //  refresh the print group name 
            EchoHandler.Echo("ListChanged");
            foreach (var jo in this.DataObjectCollection)
            {
                if(jo is PrintJob)
                {
                    var v = jo as PrintJob;
                    v.RefreshPrintGroup();
                    
                    // An existing PrintJob owner with the same Id is refreshed as well, so both
                    // copies show the same group.
                    if(v.Owner != null && !v.Owner.IsNew && ((PrintJob)v.Owner).Id.Value == v.Id.Value)
                    {
                        ((PrintJob)v.Owner).RefreshPrintGroup();
                    }
                }
            }
            // Redraws once after the loop rather than per job.
            this.RefreshDataList();          
        }

        /// <summary>
        /// Deleting needs the selection check and the Delete right on the group named in the
        /// dropdown. If nothing is left afterwards, a page refresh runs. Returns false when nothing
        /// was deleted.
        /// </summary>
        protected override bool DeleteSelectedObjects()
        {
            bool retVal =false;
            if (this.CheckSamePrintGroupOnSelection())
            {
                if (DataObject.First((PrintGroup pg) => ((PrintJobInputPanel)this.ContextControlPanel).PrintGroupDropDown.Text == pg.Name).Rights().HasFlag(Permissions.Delete))
                {
                    retVal = base.DeleteSelectedObjects();
                    if (this.DataObjectCollection.Count == 0)
                    {
                        this.pageRefreshButton1_Click(this, new EventArgs());
                    }
                }
                else
                {
                    MessageBox.Show(this, "You do not have the necessary access the rights to perform this task. Please contact your system administrator for further information.", "Delete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }                
            }

            return retVal;
        }
        
        /// <summary>
        /// These wrappers cast every selected item to PrintJob. The virtual overloads allow
        /// everything unless a subclass narrows them.
        /// </summary>
        protected bool CheckPermissionOnSelection()
        {
            return this.CheckPermissionOnSelection(this.DataList.SelectedItems.Cast<DataObject>().Cast<PrintJob>());
        }

        protected virtual bool CheckPermissionOnSelection(IEnumerable<PrintJob> selectedJobs)
        {
            return true;
        }

        protected bool CheckSamePrintGroupOnSelection()
        {
            return this.CheckSamePrintGroupOnSelection(this.DataList.SelectedItems.Cast<DataObject>().Cast<PrintJob>());
        }

        protected virtual bool CheckSamePrintGroupOnSelection(IEnumerable<PrintJob> selectedJobs)
        {
            return true;
        }

        /// <summary>
        /// The work runs inside a BackgroundWorkerEx shown by a cancellable ProgressDialog.
        /// </summary>
        public void SaveSpoolFile(object item, System.EventArgs args)
        {
            ProgressDialog progress = new ProgressDialog("Save spool file", true);

            progress.AllowCancel = true;

            progress.SetWorker(new BackgroundWorkerEx(
            (sender, e) =>
            {
                //this has to go in the bgWorker, and be called by the UI thread or the 
                //UI freezes until this confirmation message is read.
                
                if (this.DataObjectCollection.SelectedItems.Count() > 1)
                {
                    MessageBox.Show(this, "Please only select one job in order to save the spool file.", "Save Spool File", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                PrintJob j = (PrintJob)this.DataObjectCollection.SelectedItems.First();

                SaveFileDialog s = new SaveFileDialog();
                // The suggested name is workstation, username and spool date as
                // day-month-two-digit-year joined by hyphens, then an underscore and the job name;
                // .prn is the default filter.
                s.FileName = j.WorkStation + '-' + j.Username + '-' + j.SpoolTime.ToString("dd'-'MM'-'yy") + "_" + j.JobName;
                s.Filter = "PRN Document|*.prn|PS Document|*.ps|All Documents|*.*";
                s.FilterIndex = 1;

                if (s.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        PSComDBClient dbClient = AdminGlobal.DBClient;
                        // Slashes are stripped from the printer name before the database client
                        // writes the spool data to the chosen file.
                        dbClient.SpoolDataToFile(s.FileName, j.Printer.Replace("//", ""), j.Id.Value, AdminUtils.GetNetworkUserName());

                        MessageBox.Show(this, "Spool file succesfully saved: " + s.FileName, "Save Spool File", MessageBoxButtons.OK, MessageBoxIcon.Information); 
                    }
                    catch (Exception e1)
                    {
                        // A failure is echoed and shown to the user; the dialog then closes
                        // normally.
                        EchoHandler.Echo("Unable to get the print jobs from the database : " + e1.Message);
                        MessageBox.Show("Sorry, something went wrong trying to save the print job:"+ e1.Message, "Save Spool File", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }   
            }
            ));

            progress.ShowDialog(this);
        }
    }

    /// <summary>
    /// Print jobs already printed, backed by the PrintedPrintJob data type.
    /// </summary>
    [RefreshDataObjectPolicy(AutoRefreshDataView = true)]
    class PrintedPrintJobDataView : PrintJobDataView
    {
        public PrintedPrintJobDataView() : base(typeof(PrintedPrintJob)) {}

        public ContextViewMenuItem ReprintAction { get; private set; }
        
        /// <summary>
        /// Builds the task menu: reprint and save spool start disabled until UpdateActions sees a
        /// suitable selection. Moving is disabled and delete is added last.
        /// </summary>
        public override void AddActions()
        {
            this.ReprintAction = new ContextViewMenuItem("button.reprint", "button.reprint", "reprint.gif", new EventHandler(this.Reprint));

            this.ReprintAction.Enabled = false;

            this.ModifyActions.Add(ContextViewMenuItem.Separator);
            this.ModifyActions.Add(ContextViewMenuItem.Separator);
            this.ModifyActions.Add(this.ReprintAction);
            this.ModifyActions.Add(ContextViewMenuItem.Separator);
            this.AddSaveSpoolFileAction("context.printedJobs");
            this.ModifyActions.Add(ContextViewMenuItem.Separator);
            this.MoveUpAction.Enabled = false;
            this.MoveDownAction.Enabled = false;
            this.AddDeleteAction();
        }

        public override void UpdateActions()
        {
            // The group is found by the dropdown text; a null result disables every action gated
            // on it.
            var printGroup = DataObject.First((PrintGroup pg) => ((PrintJobInputPanel)this.ContextControlPanel).PrintGroupDropDown.Text == pg.Name);
            var selectedPrintJob = this.DataObjectCollection.SelectedItems.FirstOrDefault();
            var selectedPrintJobs = this.DataObjectCollection.SelectedItems.Cast<PrintJob>();

            // Reprint needs exactly one selected job and Edit on the group.
            if (printGroup != null &&
                selectedPrintJob != null &&
                this.DataObjectCollection.SelectedItems.Count() == 1 &&
                (printGroup.Rights() & Permissions.Edit) > 0)
            {
                this.ReprintAction.Enabled = true;
                // Save spool additionally needs a per-machine setting keyed by this class's full
                // name plus .ShowSaveSpool, read as a bool.
                this.SaveSpoolFileAction.Enabled = (bool)Registry.CurrentMachine.ReadSetting(this.GetType().FullName + "." + "ShowSaveSpool");  
            }
            else
            {
                this.ReprintAction.Enabled = false;
                this.SaveSpoolFileAction.Enabled = false;
            }
            
            // Delete needs at least one selected job, and every selected job must carry the Delete
            // right.
            if (printGroup != null &&
                selectedPrintJobs.Count() > 0 &&
                selectedPrintJobs.All((pj) => ((Permissions)pj.Rights & Permissions.Delete) > 0))
            {
                this.DeleteAction.Enabled = true;
            }
            else
            {
                this.DeleteAction.Enabled = false;
            }

            this.ClearSelectionAction.Enabled = this.DataObjectCollection.SelectedItems.Count() > 0;
            this.RefreshAction.Enabled = this.DataSource != null;
        }
            
        /// <summary>
        /// Reads a static RecordCount field from the data source type by reflection and returns 0
        /// when it is null.
        /// </summary>
        public override int TotalRecordCount()
        {
            var count = DataSourceType.GetField("RecordCount").GetValue(null);
            
            if (count == null)
            {
                return 0;
            }
            else
            {
                // reset record count if there were filters applied to query
                // since it will give an overall number when it should not have.
                var printGroup = DataObject.First((PrintGroup pg) => ((PrintJobInputPanel)this.ContextControlPanel).PrintGroupDropDown.Text == pg.Name);
                
                if (printGroup != null &&
                    this.FilterExpression != null &&
                    this.FilterExpression.Length != 0)
                {
                    return 0;
                }

                return Convert.ToInt32(count);
            }
        }

        public void Reprint(object item, System.EventArgs args)
        {
            // Both checks must pass before the destination dialog opens; allowPrintFree is true,
            // so the charge option is shown.
            if (this.CheckSamePrintGroupOnSelection() && this.CheckPermissionOnSelection())
            {
                PrintJobActionForm actionForm = new PrintJobActionForm("Print Jobs", PrintJobActionFormType.ReprintJob, this.DataList.SelectedItems.Cast<DataObject>().Cast<PrintJob>(), true);

                if (actionForm.ShowDialog(this) == DialogResult.OK)
                {
                    // The selection is copied into a list once, so the dialog title count and the
                    // loop use the same jobs.
                    var selectedPrintJobs = this.DataList.SelectedItems.Cast<DataObject>().Cast<PrintJob>().ToList();
                    ControlledDevice printer = actionForm.Destination as ControlledDevice;

                    // The job id is passed twice, and the chosen device is captured from the
                    // dialog result.
                    Action<PSComPClient, PrintJob, string> reprintViaPassword = (printClient, printJob, password) =>
                        printClient.ReprintJobViaPassword.AddJob(printJob.Id.Value, printJob.Id.Value, AdminUtils.GetNetworkUserName(), Registry.LocalMachineName, "GB", (ushort)Registry.CurrentMachine.TerminalServicesSession, printJob.Routing, password, printer);

                    // The title counts the jobs, e.g. 1 gives "Reprint 1 print job" and 3 gives
                    // "Reprint 3 print jobs".
                    ProgressDialog progress = new ProgressDialog("Reprint " + selectedPrintJobs.Count + " print job" + (selectedPrintJobs.Count > 1 ? "s" : ""), true);

                    progress.AllowCancel = true;

                    progress.SetWorker(new BackgroundWorkerEx(
                        (sender, e) =>
                        {
                            // ProgressDialog doesn't handle adding steps dynamically very well.
                            // If we prepopulate the steps we can just update the text and progress
                            progress.Steps = new List<string> { "Connecting to server", "Reprinting print jobs" };

                            progress.ReportProgress(0);

                            // One client connection serves all jobs in the loop.
                            var printClient = new PSComPClient(typeof(PrintJobDataView).Name);

                            foreach (PrintJob printJob in selectedPrintJobs)
                            {
                                // Progress sits at 50 for every job and only reaches 100 after the
                                // loop, whatever the job count.
                                progress.ReportProgress(50);

                                // A typed password selects the password route; otherwise
                                // ReprintJob is used with the dialog's charge choice.
                                if (!String.IsNullOrEmpty(actionForm.Password))
                                {
                                    reprintViaPassword(printClient, printJob, actionForm.Password);
                                }
                                else
                                {
                                    printClient.ReprintJob(null, (uint)printJob.Id.Value, AdminUtils.GetNetworkUserName(), actionForm.ChargeUser, printJob.Routing);
                                }
                            }
                            
                            progress.ReportProgress(100);

                            progress.ReportFinish("Print job(s) have been reprinted and are ready at the printer");

                            // Reloads print groups once the reprints are sent.
                            this.RefreshRelatedObjects();
                        }
                    ));

                    progress.ShowDialog(this);
                }
            }
        }
    }
}
