using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Uniprint.BaseComClient;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>
    /// What the overview's actions need of their control: the editor over the print system's objects, the
    /// object tree, the wait dialog, the database client, and the start of the diagram when the view opens.
    /// </summary>
    public partial class OverviewControl
    {
        OutputManagementMiscellaneousControlBase editor;
        OverviewNavigationTree navigationTree;
        OverviewScopeTree scopeTree;
        WaitDialog waitDialog;

        /// <summary>The editor over the print system's objects that the overview shows.</summary>
        protected OutputManagementMiscellaneousControlBase OutputManagementMiscellaneousControlBase
        {
            get { return editor ?? (editor = new OutputManagementMiscellaneousControlBase()); }
        }

        /// <summary>The objects of the overview as a tree; its selected node carries the selected object.</summary>
        protected OverviewNavigationTree NavigationTree
        {
            get { return navigationTree ?? (navigationTree = new OverviewNavigationTree()); }
        }

        protected OverviewScopeTree ScopeTree
        {
            get { return scopeTree ?? (scopeTree = new OverviewScopeTree()); }
        }

        protected WaitDialog WaitDialog
        {
            get
            {
                if (waitDialog == null || waitDialog.IsDisposed)
                    waitDialog = new WaitDialog();
                return waitDialog;
            }
        }

        protected PSComDBClient DbClient
        {
            get { return AdminGlobal.DBClient; }
        }

        /// <summary>The changes of the objects edited in the property grid.</summary>
        protected DataComponentAggregate DataComponentAggregate
        {
            get { return OutputManagementMiscellaneousControlBase.Aggregate; }
        }

        /// <summary>The name the server writes into the objects it changes itself.</summary>
        protected string PSComServerName
        {
            get { return AdminGlobal.adminSnapIn.ServerName; }
        }

        protected bool PropertiesChanged { get; set; }
        protected bool PropertyChangesApplied { get; set; }
        protected DevExpress.XtraBars.Docking.DockVisibility DockVisibility { get; set; }

        /// <summary>True once the database service answers.</summary>
        protected bool IsOperational
        {
            get { return DatabaseServiceRunning; }
        }

        protected ProductStatus Status
        {
            get { return DatabaseServiceRunning ? ProductStatus.Active : ProductStatus.Inaccessible; }
        }

        /// <summary>Saves the pending changes of the editor's objects.</summary>
        protected void SubmitChanges()
        {
            OutputManagementMiscellaneousControlBase.CommitChanges();
        }

        protected IEnumerable<DataObject> SubmitChangesAndGetObjects(IEnumerable<int> ids)
        {
            SubmitChanges();
            return OutputManagementMiscellaneousControlBase.CachedEditorItems.Where(o => ids.Contains(o.Id)).ToList();
        }

        protected void SaveOutputManagementMiscellaneousControlClasses()
        {
            OutputManagementMiscellaneousControlBase.SaveObjectSets();
        }

        /// <summary>Shows the editor's objects in the object tree and builds the diagram again.</summary>
        protected void BindDataObjectsToTree()
        {
            NavigationTree.DataSource = OutputManagementMiscellaneousControlBase.CachedEditorItems;
            filteredPrintServerOverviewControl1.OnRefresh(false);
        }

        protected void OperationalStateChanged()
        {
            filteredPrintServerOverviewControl1.OnRefresh(true);
        }

        /// <summary>Deletes the objects through the editor; gives a message for each that could not be deleted.</summary>
        protected List<string> DeleteBaseClientObject(OutputManagementMiscellaneousControlBase editorBase, object objects)
        {
            var failures = new List<string>();
            foreach (DataObject dataObject in (IEnumerable<DataObject>)objects)
            {
                if (editorBase.DeleteRecords(new List<DataObject> { dataObject }) == 0)
                    failures.Add(string.Format(Strings.Failure, dataObject));
            }
            return failures;
        }

        protected void DisplayMessageBoxesForFailures(List<string> failures, string actionText, int totalRecords, string recordText)
        {
            if (failures.Count > 0)
                MessageBox.Show(this, string.Join(Environment.NewLine, failures), string.Format(actionText, totalRecords, recordText), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        protected void DisplayMessage(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            UIHelpers.SafeCallOnUIThread(() => MessageBox.Show(this, message, caption, buttons, icon), this);
        }

        /// <summary>Writes the state read by the online check into the devices and shows them again.</summary>
        protected void UpdateDeviceInformation(IEnumerable<ControlledDeviceSnmpRefresh> deviceUpdates)
        {
            foreach (var update in deviceUpdates)
                ((IDatabaseUpdateAction)update.Device).Update(DbClient);
            UIHelpers.SafeCallOnUIThread(() => filteredPrintServerOverviewControl1.OnRefresh(false), this);
        }

        /// <summary>Saves the diagram as a picture file the user picks.</summary>
        protected void SaveDiagramToFile(PrintServerOverviewControl overviewControl)
        {
            using (var dialog = new SaveFileDialog { Filter = "PNG|*.png", DefaultExt = "png" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                var diagram = overviewControl.Diagram;
                using (var image = diagram.CreateCanvasImage(diagram.ClientSize))
                    image.Save(dialog.FileName, ImageFormat.Png);
            }
        }

        void ShowDatabaseOfflineInternal()
        {
            databaseOfflineControl1.Visible = true;
        }

        /// <summary>Hides the offline notice and shows the diagram again.</summary>
        protected void DetachAndResetView()
        {
            databaseOfflineControl1.Visible = false;
            filteredPrintServerOverviewControl1.OnRefresh(true);
        }

        public enum ProductStatus
        {
            Active,
            Installed,
            Inaccessible
        }

        /// <summary>The states of the object tree's node images.</summary>
        public enum ImageList
        {
            Normal,
            ChangesPending
        }

        public static class UIHelpers
        {
            /// <summary>Runs the action on the control's thread.</summary>
            public static void SafeCallOnUIThread(System.Action action, Control control)
            {
                if (control.InvokeRequired)
                    control.Invoke(action);
                else
                    action();
            }
        }

        public static class TestUtility
        {
            /// <summary>True when a test runs the online check against a web service.</summary>
            public static bool TestingWebService { get; set; }
        }

        public static class Types
        {
            /// <summary>The console's data object type of the name.</summary>
            public static Type StringType(string descriptiveType)
            {
                return typeof(DataObject).Assembly.GetTypes()
                    .FirstOrDefault(t => t.Name == descriptiveType && typeof(DataObject).IsAssignableFrom(t));
            }
        }

        public static class General
        {
            /// <summary>True when the object's print server is the access point's server.</summary>
            public static bool MatchQueueSource(PrintServerAccessPoint accessPoint, DataObject dataObject)
            {
                string server = accessPoint.PrintServerID ?? accessPoint.InetIPAddress;
                return dataObject != null && string.Equals(DiagramElement.GetPrintServerName(dataObject), server, StringComparison.OrdinalIgnoreCase);
            }
        }
    }

    /// <summary>The overview's objects as a tree of nodes, each carrying its object in Tag.</summary>
    public class OverviewNavigationTree : DevExpress.XtraTreeList.TreeList
    {
        object dataSource;

        public TreeListNode SelectedNode
        {
            get { return FocusedNode; }
            set { FocusedNode = value; }
        }

        /// <summary>The objects shown: one node per object.</summary>
        public new object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Nodes.Clear();
                var items = value as System.Collections.IEnumerable;
                if (items != null)
                    foreach (object item in items)
                        AppendNode(new object[] { Convert.ToString(item) }, null).Tag = item;
            }
        }
    }

    /// <summary>A node of the console's scope tree.</summary>
    public class FormsTreeNode : TreeNode
    {
        public new FormsTreeNode NextVisibleNode
        {
            get { return base.NextVisibleNode as FormsTreeNode; }
        }
    }

    /// <summary>The console's scope tree as the overview moves through it.</summary>
    public class OverviewScopeTree : TreeView
    {
        public new FormsTreeNode SelectedNode
        {
            get { return base.SelectedNode as FormsTreeNode; }
            set { base.SelectedNode = value; }
        }

        /// <summary>Shows or hides the tree with the overview's properties panel.</summary>
        public void UpdateDockVisibility(DevExpress.XtraBars.Docking.DockVisibility dockVisibility)
        {
            Visible = dockVisibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden;
        }
    }
}
