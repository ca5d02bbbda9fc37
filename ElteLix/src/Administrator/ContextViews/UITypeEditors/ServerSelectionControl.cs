/*
 * A grid of servers for a drop-down property editor, showing each server's service status and
 * name, from which the user picks one the ServerSelectionList allows. OnLoad binds the list's
 * servers, focuses the row of the current value passed in Tag when it can be selected, and makes
 * it SelectedItem. Server property changes move focus back to that row, or to the top visible row
 * when nothing is focused. Enter, or a click on the row indicator, closes the drop-down through
 * the editor service when the focused server can be selected. Focus changes raise
 * SelectedValueChanged with the old and new server, and servers that cannot be selected are drawn
 * in gray text.
 */
using System;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Collections;
using System.Collections.Generic;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Servers;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.ServerOperations;
using DevExpress.XtraGrid.Views.Base;
using ElteLix.Administrator.Security;
using System.ComponentModel;
using System.Windows.Forms.Design;
using PSServer = ElteLix.Administrator.ContextViews.Servers.Server;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public class ServerSelectionControl : BaseEditorControl, ISelectionChanged
    {
        #region Fields

        private SelectedValueChangedHandler<object> selectedValueChanged;

        private bool interalRowFocusing;

        private static PSServer nullServer;

        /// <summary>
        /// Row of the editor's current value, or -1 when there is none; OnLoad sets it and
        /// server_PropertyChanged moves focus back to it.
        /// </summary>
        private int windowsFormsEditorRowIndex = -1;

        /// <summary>
        /// True when the stored index lies from 0 to RowCount - 1 of the view as it is now.
        /// </summary>
        private bool windowsFormsEditorRowIndexIsValid
        {
            get { return windowsFormsEditorRowIndex >= 0 && windowsFormsEditorRowIndex < gridView1.RowCount; }
        }

        #endregion Fields

        #region Constructors

        public ServerSelectionControl()
            : this(null)
        {
        }

        public ServerSelectionControl(IWindowsFormsEditorService editorService)
        {
            InitializeComponent();

            // With a null service, ProcessGridValueChangedEvent never closes a drop-down and
            // Grid_OnFocusedRowChanged never raises the event.
            this.editorService = editorService;

            // Each instance starts with a PrintServerSelectionList; a caller can assign another
            // before OnLoad binds the grid.
            if (ServerSelectionList == null)
                this.ServerSelectionList = new PrintServerSelectionList();

            gridView1.CustomDrawCell += Grid_OnCustomDrawCell;
            gridView1.CustomRowFilter += Grid_OnCustomRowFilter;

            gridView1.MouseDown += Grid_OnMouseDown;
            gridView1.MouseUp += Grid_OnMouseUp;
            gridView1.RowCellStyle += Grid_OnRowCellStyle;
            gridView1.FocusedRowChanged += Grid_OnFocusedRowChanged;
            gridView1.KeyDown += Grid_OnKeyDown;
        }

        static ServerSelectionControl()
        {
        }

        #endregion Constructors

        #region Properties

        public static PSServer NullServer
        {
            get { return nullServer; }
        }

        #endregion Properties

        #region Methods

        protected override void Dispose(bool disposing)
        {
            // Detaches the view, then removes server_PropertyChanged from the servers the list
            // returns.
            gridView1.DisconnectFromGridControl();

            var list = this.ServerSelectionList.ServerList();
            if (list != null)
                foreach (PSServer server in list)
                    server.PropertyChanged -= server_PropertyChanged;

            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is bound only when no source was set earlier, for example by SetServerList. If
        /// Tag is not in the bound list, or its server cannot be selected, nothing is focused
        /// (handle -1) and SelectedItem is not set. Example: Tag is the third server and can be
        /// selected, so row 2 is focused, stored and made SelectedItem, which also subscribes the
        /// focus-change relay.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The grid lists the selection list's servers; the editor hands the current value in Tag.
            if (gridControl1.DataSource == null)
                gridControl1.DataSource = ServerSelectionList.ServerList();
            IList servers = gridControl1.DataSource as IList;
            // IndexOf gives -1 for a Tag that is not in the list; a source that is not an IList
            // also gives -1.
            windowsFormsEditorRowIndex = servers == null ? -1 : servers.IndexOf(Tag);

            if (windowsFormsEditorRowIndexIsValid && CanSelectServer(windowsFormsEditorRowIndex))
                gridView1.FocusedRowHandle = windowsFormsEditorRowIndex;
            else
                gridView1.FocusedRowHandle = -1;

            // Stores the handle that was actually focused, so an index that was rejected becomes
            // -1.
            windowsFormsEditorRowIndex = gridView1.FocusedRowHandle;

            if (windowsFormsEditorRowIndex != -1)
                SelectedItem = gridView1.GetRow(windowsFormsEditorRowIndex);

            base.OnLoad(e);
        }

        /// <summary>
        /// Each item must be a PSServer. Its handler is removed before being added, so repeated
        /// calls leave one subscription per server. The grid is then bound to the list's ServerList
        /// and refreshed.
        /// </summary>
        public void SetServerList(IList servers)
        {
            foreach (PSServer server in servers)
            {
                server.PropertyChanged -= server_PropertyChanged;
                server.PropertyChanged += server_PropertyChanged;
            }

            ServerSelectionList.ServerList().Clear();
            foreach (object server in servers)
                ServerSelectionList.ServerList().Add(server);

            gridControl1.DataSource = ServerSelectionList.ServerList();
            gridControl1.RefreshDataSource();
        }

        /// <summary>
        /// Follows the same steps as server_PropertyChanged.
        /// </summary>
        private void service_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (gridView1.FocusedRowHandle == -1 &&
               (e.PropertyName == "ServiceStatus" || e.PropertyName == "Privileges" || string.IsNullOrEmpty(e.PropertyName)))
            {
                List<PSServer> servers = ServerSelectionList.ServerList().Cast<PSServer>().ToList();
                var index = servers.IndexOf(Tag as PSServer);
                if (index == -1 || index < gridView1.TopRowIndex || index > gridView1.BottomRowIndex)
                    index = this.gridView1.TopRowIndex;

                if (index != -1)
                    this.gridView1.FocusedRowHandle = index;
            }
            if (windowsFormsEditorRowIndex != -1 && CanSelectServer(windowsFormsEditorRowIndex) &&
                (e.PropertyName == "ServiceStatus" || e.PropertyName == "Privileges"))
            {
                gridView1.FocusedRowHandle = windowsFormsEditorRowIndex;
            }
        }

        /// <summary>
        /// When nothing is focused and a server's ServiceStatus or Privileges changes, or an empty
        /// name signals all properties, focus goes to the Tag server's row if it is visible, and
        /// otherwise to the top visible row. After that, if the editor row stored at load can be
        /// selected and the change was ServiceStatus or Privileges, focus returns to that row.
        /// Example: Tag at index 7 while rows 0 to 5 are visible focuses row 0.
        /// </summary>
        private void server_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (gridView1.FocusedRowHandle == -1 &&
               (e.PropertyName == "ServiceStatus" || e.PropertyName == "Privileges" || string.IsNullOrEmpty(e.PropertyName)))
            {
                List<PSServer> servers = ServerSelectionList.ServerList().Cast<PSServer>().ToList();
                var index = servers.IndexOf(Tag as PSServer);
                if (index == -1 || index < gridView1.TopRowIndex || index > gridView1.BottomRowIndex)
                    index = this.gridView1.TopRowIndex;

                if (index != -1)
                    this.gridView1.FocusedRowHandle = index;
            }
            if (windowsFormsEditorRowIndex != -1 && CanSelectServer(windowsFormsEditorRowIndex) &&
                (e.PropertyName == "ServiceStatus" || e.PropertyName == "Privileges"))
            {
                gridView1.FocusedRowHandle = windowsFormsEditorRowIndex;
            }
        }

        /// <summary>
        /// Returns null when the view's source has no rows, and otherwise the selection list's
        /// servers; groups are expanded first.
        /// </summary>
        public IList ServerList()
        {
            gridView1.ExpandAllGroups();
            return ((int)gridView1.SourceRowCount > 0) ? ServerSelectionList.ServerList() : null;
        }

        /// <summary>
        /// Negative handles, such as no focus or group rows, give null, and so do rows that are not
        /// servers.
        /// </summary>
        protected PSServer GetServerFromRowHandle(int rowHandle)
        {
            PSServer result = null;

            if (rowHandle >= 0)
                result = gridView1.GetRow(rowHandle) as PSServer;

            return result;
        }

        protected virtual ServerStatusEnum Status(PSServer server)
        {
            return server.Status;
        }

        /// <summary>
        /// Sets or gets the selected Server 
        /// </summary>
        public PSServer SelectedServer
        {
            // Focuses the first row whose server is the same object as value; a null or unlisted
            // value changes nothing.
            set
            {
                for (int rowHandle = 0; rowHandle < gridView1.RowCount; rowHandle++)
                {
                    PSServer server = GetServerFromRowHandle(rowHandle);

                    if ((server != null) && (value == server))
                    {
                        ServerSelectionControl control = this;

                        if (control != null)
                            control.gridView1.FocusedRowHandle = rowHandle;

                        break;
                    }
                }
            }
            get
            {
                // Returns the focused row's server, or null when no server row is focused.
                return GetServerFromRowHandle(gridView1.FocusedRowHandle);
            }
        }

        protected virtual string ServiceName
        {
            get
            {
                return PSServer.PrintServerServiceName;
            }
        }

        public ServerSelectionList ServerSelectionList { get; set; }

        /// <summary>
        /// Delegates to ServerSelectionList; the int overload maps a row handle to its server
        /// first.
        /// </summary>
        protected bool CanSelectServer(PSServer server)
        {
            return ServerSelectionList.CanSelectServer(server);
        }

        protected bool CanSelectServer(int rowIndex)
        {
            return CanSelectServer(GetServerFromRowHandle(rowIndex));
        }

        public event SelectedValueChangedHandler<object> SelectedValueChanged
        {
            add
            {
                selectedValueChanged += value;
            }
            remove
            {
                selectedValueChanged -= value;
            }
        }

        /// <summary>
        /// Setting focuses the matching row. The focus-change relay is removed and added again so
        /// that it stays subscribed once, and from the first set on every focus change raises
        /// SelectedValueChanged.
        /// </summary>
        public object SelectedItem
        {
            get { return SelectedServer; }
            set
            {
                SelectedServer = value as PSServer;

                gridView1.FocusedRowChanged -= SelectedItem_OnFocusedRowChanged;
                gridView1.FocusedRowChanged += SelectedItem_OnFocusedRowChanged;
            }
        }

        private void SelectedItem_OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Reports the server in the previously focused row as the old value and the server now
            // focused as the new value.
            OnSelectedValueChanged(GetServerFromRowHandle(e.PrevFocusedRowHandle), SelectedItem);
        }

        /// <summary>
        /// Acts for an editable ServerName column whose cell object is a DataRow holding a server
        /// in its Object field, drawing the server icon one pixel in from the cell's top-left
        /// corner. Example: an icon of width w and height h in a cell at X 40, Y 20 goes into the
        /// rectangle (41, 21, w, h). A row without a server gets an empty image in an empty
        /// rectangle.
        /// </summary>
        protected virtual void Grid_OnCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName == "ServerName" && !e.Column.OptionsColumn.ReadOnly)
            {
                if (e.Cell != null && ((e.Cell as DataRow) != null))
                {
                    Image image = null;
                    PSServer server = ((e.Cell as DataRow)["Object"] as PSServer);

                    if (server != null)
                        image = ElteLix.Administrator.Properties.Resources.ServerConfigIcon;
                    else
                        image = null;

                    e.Appearance.DrawImage(e.Cache, (image == null) ? new Bitmap(1, 1) : image, (image == null) ? new Rectangle() : new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 1, image.Width, image.Height), (image != null));
                }
            }
        }

        protected virtual void Grid_OnCustomRowFilter(object sender, RowFilterEventArgs e)
        {
            // Every listed server stays visible; the console's server list has no server images to show apart.
        }

        /// <summary>
        /// A press on a selectable server's row focuses it. For presses on unselectable rows, group
        /// rows or empty space, this handler does not change focus.
        /// </summary>
        protected virtual void Grid_OnMouseDown(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;

            if (view != null)
            {
                GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));

                PSServer server = GetServerFromRowHandle(hitInfo.RowHandle);

                if ((server != null) && CanSelectServer(server))
                {
                    if (view.FocusedRowHandle != hitInfo.RowHandle)
                        view.FocusedRowHandle = hitInfo.RowHandle;
                }
            }
        }

        private void Grid_OnMouseUp(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            // Only a release over the row indicator counts as a choice.
            if (view != null && view.CalcHitInfo(new Point(e.X, e.Y)).HitTest == GridHitTest.RowIndicator)
                ProcessGridValueChangedEvent(e);
        }

        /// <summary>
        /// When a server is chosen, its focused row is painted ControlLight if EnableEditing is
        /// false and Highlight otherwise; servers that cannot be selected get gray text.
        /// </summary>
        private void Grid_OnRowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (SelectedServer != null && gridView1.FocusedRowHandle == e.RowHandle)
                e.Appearance.BackColor = !EnableEditing ? SystemColors.ControlLight : SystemColors.Highlight;

            PSServer server = GetServerFromRowHandle(e.RowHandle);
            if (server != null && !CanSelectServer(server))
                e.Appearance.ForeColor = SystemColors.GrayText;
        }

        /// <summary>
        /// Acts only for an editor service whose type is named PropertyGridEditorService. If focus
        /// is now -1, it is set back to the new handle from the event. Otherwise, when the newly
        /// focused server can be selected, SelectedValueChanged is raised with the old and new
        /// servers. This is separate from the relay that SelectedItem subscribes, so both can fire
        /// for one focus change.
        /// </summary>
        protected virtual void Grid_OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (editorService != null &&
                editorService.GetType().Name == "PropertyGridEditorService" &&
                gridView1.FocusedRowHandle == -1)
            {
                gridView1.FocusedRowHandle = e.FocusedRowHandle;
            }
            else if (
                editorService != null && editorService.GetType().Name == "PropertyGridEditorService" &&
                CanSelectServer(gridView1.FocusedRowHandle))
            {
                object oldValue = GetServerFromRowHandle(e.PrevFocusedRowHandle);
                object newValue = GetServerFromRowHandle(e.FocusedRowHandle);

                SelectedValueChangedHandler<object> handler = selectedValueChanged;
                if (handler != null)
                    handler(this, new SelectedObjectChanged<object>(oldValue, newValue));
            }
        }

        private void Grid_OnKeyDown(object sender, KeyEventArgs e)
        {
            ProcessGridValueChangedEvent(e);
        }

        /// <summary>Enter, or a click on the row indicator, takes the focused server when it can be selected.</summary>
        private void ProcessGridValueChangedEvent(EventArgs e)
        {
            // Mouse arguments are not KeyEventArgs, so they skip the key test. Any key other than
            // Enter does nothing, and without an editor service nothing is closed.
            KeyEventArgs keyArgs = e as KeyEventArgs;
            if ((keyArgs == null || keyArgs.KeyCode == Keys.Enter) && CanSelectServer(gridView1.FocusedRowHandle) && editorService != null)
                editorService.CloseDropDown();
        }

        private void OnSelectedValueChanged(object oldValue, object newValue)
        {
            // The delegate is copied once, so the null check and the call use the same handler
            // list.
            SelectedValueChangedHandler<object> handler = selectedValueChanged;
            if (handler != null)
                handler(this, new SelectedObjectChanged<object>(oldValue, newValue));
        }
        #endregion Methods

        #region Visual Designer Code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gridControl1 = new GridControl();
            this.gridView1 = new NotCustomizableGridView();
            this.serverStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.serverName = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.serverStatus,
            this.serverName});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // serverStatus
            // 
            this.serverStatus.FieldName = "ServiceStatus";
            this.serverStatus.Name = "serverStatus";
            this.serverStatus.Visible = true;
            this.serverStatus.VisibleIndex = 0;
            // 
            // serverName
            // 
            this.serverName.FieldName = "ServerName";
            this.serverName.Name = "serverName";
            this.serverName.Visible = true;
            this.serverName.VisibleIndex = 1;
            // 
            // ServerSelectionControl
            // 
            this.Controls.Add(this.gridControl1);
            this.Name = "ServerSelectionControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private GridControl gridControl1;
        private NotCustomizableGridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn serverStatus;
        private DevExpress.XtraGrid.Columns.GridColumn serverName;
        #endregion Visual Designer Code
    }
}
