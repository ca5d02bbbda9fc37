/*
 * Presents export profiles in a management console view and supplies its action-pane entries: the
 * base insert and delete actions plus a run-profile item. AddActions and UpdateActions follow the
 * same steps in the same order and differ only in the description text they set. Edits made in the
 * property grid are passed to the selected profile, and a changed general drop-path flag is copied
 * to every per-category detail. Running profiles sends the selected ids to the shared
 * import/export tool.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    [System.ComponentModel.ToolboxItem(false)]
    internal class ExportProfileDataView : DataObjectView
    {
        public ExportProfileDataView()
            : base(typeof(ExportProfile))
        {
        }

        /// <summary>
        /// Creates the run-profile item only while the property is null, so repeated AddActions or
        /// UpdateActions calls reuse one instance.
        /// </summary>
        private void InitializeComponent()
        {
            RunProfileAction = RunProfileAction ?? new ContextViewMenuItem(
                SR.GetString("ExportProfiles.RunProfile.DisplayName"),
                SR.GetString("ExportProfiles.RunProfile.TaskTips"),
                new System.EventHandler(this.OnRunProfile));
        }

        /// <summary>Puts the action in the action pane (once).</summary>
        private void AddListViewActionMenu(ContextViewMenuItem action)
        {
            // Guards against listing the same item twice when actions are refreshed.
            if (!TaskPadMenuItems.Contains(action))
                TaskPadMenuItems.Add(action);
        }

        /// <summary>Sets the actions-pane text of the node the view shows.</summary>
        private string ActionsPaneDescriptionText
        {
            set
            {
                // Without a source view or an AdminScopeNode, the description is silently dropped.
                AdminScopeNode node = FromView == null ? null : FromView.ScopeNode as AdminScopeNode;
                if (node != null)
                    node.ActionsPaneDescriptionText = value;
            }
        }

        /// <summary>Puts the form's insert and delete actions in the action pane (once).</summary>
        private void AddFormRelationships()
        {
            // base.AddActions runs only while no insert action exists.
            if (InsertAction == null)
                base.AddActions();
        }

        private ContextViewMenuItem RunProfileAction
        {
            get { return runProfileAction; }
            set { runProfileAction = value; }
        }

        public override void AddActions()
        {
            ActionsPaneDescriptionText = SR.GetString("ExportProfile.AddActions.Description");
            AddFormRelationships();
            // The item must exist before AddListViewActionMenu adds it, so InitializeComponent
            // comes first.
            InitializeComponent();
            AddListViewActionMenu(RunProfileAction);
        }

        public override void UpdateActions()
        {
            ActionsPaneDescriptionText = SR.GetString("ExportProfile.UpdateActions.Description");
            AddFormRelationships();
            InitializeComponent();
            AddListViewActionMenu(RunProfileAction);
        }

        public override void InsertRecord(object item, System.EventArgs args)
        {
            base.InsertRecord(item, args);
        }

        public override void Initialize(FormView parentSelectionFormView)
        {
            base.Initialize(parentSelectionFormView);
            // Routes grid edits to the handler below, which keeps per-category details in step
            // with the general detail.
            propertyGrid1.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
        }

        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (SelectedDataObject != null && SelectedDataObject is ExportProfile)
            {
                var exportProfile = (ExportProfile)SelectedDataObject;
                ((IPropertyGridOnPropertyChanged)SelectedDataObject).PropertyGridOnPropertyChanged(s, e);
                // The flag is compared with the old value of whichever property was edited. For
                // example, if the old value was false and the flag is now true, they differ, so
                // each per-category detail is set to true.
                if (e.OldValue is bool && exportProfile.GeneralDetail.NewDropProfileUsesWinPrintServerPath != (bool)e.OldValue)
                {
                    foreach (var detail in exportProfile.PerCategoryDetails)
                    {
                        detail.GetObject<ProfileDetail>().NewDropProfileUsesWinPrintServerPath = exportProfile.GeneralDetail.NewDropProfileUsesWinPrintServerPath;
                    }
                }
            }

        }

        private void OnRunProfile(object sender, System.EventArgs e)
        {
            string profileResult = string.Empty;
            string profileName = string.Empty;

            Microsoft.ManagementConsole.Advanced.WaitDialog waitDialog = new Microsoft.ManagementConsole.Advanced.WaitDialog(this.FindForm());

            waitDialog.Title = String.Format(CultureInfo.InvariantCulture, SR.GetString("ExportProfilesView.RunProfile.Title", SelectedObjects.Count));
            waitDialog.Caption = SR.GetString("ExportProfilesView.RunProfile.Caption");

            int toolExitCode = 0;

            if (SelectedObjects.Count > 0)
            {
                if (SelectedObjects.Count > 1)
                {
                    // Each selected profile is run in turn, and toolExitCode keeps only the last
                    // exit code.
                    foreach (ExportProfile item in SelectedObjects)
                    {
                        this.Cursor = Cursors.WaitCursor;
                        toolExitCode = ImportExportProfiles.ImportExportTool.Instance.RunProfile(null, item.Id, false, out profileResult, out profileName);
                        this.Cursor = Cursors.Default;
                    }
                }
                else
                {
                    if (SelectedObjects.Count == 1)
                    {
                        this.Cursor = Cursors.WaitCursor;
                        toolExitCode = ImportExportProfiles.ImportExportTool.Instance.RunProfile(null, ((ExportProfile)SelectedObjects[0]).Id, false, out profileResult, out profileName);
                        // For a single profile, exit code 1 leads to a second run through
                        // RunProfileWithoutAcq with the same id.
                        if (toolExitCode == 1)
                        {
                            this.Cursor = Cursors.WaitCursor;
                            toolExitCode = ImportExportProfiles.ImportExportTool.Instance.RunProfileWithoutAcq(null, ((ExportProfile)SelectedObjects[0]).Id, false, out profileResult, out profileName);
                        }
                        this.Cursor = Cursors.Default;
                    }
                }
                waitDialog.Show();
            }
            else
            {
                // With nothing selected, an error message is shown and nothing runs.
                MessageBox.Show(SR.GetString("ExportProfilesView.RunProfile.Error1"));
                return;
            }
        }
        /// <summary>
        /// Backing field for RunProfileAction; it stays null until InitializeComponent first runs.
        /// </summary>
        private ContextViewMenuItem runProfileAction;
    }
}
