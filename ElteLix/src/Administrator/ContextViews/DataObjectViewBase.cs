using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Security;
using DevExpress.XtraGrid.Columns;
using System.Diagnostics;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.Controls;
using System.Collections;
using System.Threading;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using System.Timers;
using DevExpress.XtraEditors.Repository;
using Evritro.Utility;

namespace ElteLix.Administrator.ContextViews
{
    public class DataObjectViewBase : ContextViewControl
    {
        public const string ClipboardFilterId = "Filter";

        private bool refreshSupported;
        private bool applySplitterPercentage;
        private System.ComponentModel.IContainer components;
        private ElteLix.Administrator.Controls.AutoSizeVerticalLayoutPanel verticalLayoutPanel1;
        protected System.Windows.Forms.Panel ContentPanel;
        protected DataObjectGrid dataObjectGrid1;
        protected System.Windows.Forms.Splitter splitter1;
        protected System.Windows.Forms.Panel panel1;

        public delegate string DisplayTextHandler(string displayText);

        public DataObjectViewBase()
            : base()
        {
            refreshSupported = true;

            if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
            {
                throw new InvalidOperationException("CRITICAL ERROR: The UI Thread verification failed.");
            }

            InitializeComponent();
        }

        public DataObjectViewBase(Type typeOfDataObject)
            : base(typeOfDataObject)
        {
            refreshSupported = true;
            InitializeComponent();
            SetStyle(ControlStyles.Selectable, false);
            Dock = DockStyle.Fill;
            dataObjectGrid1.Initialize(typeOfDataObject);
            dataObjectGrid1.GridView.SelectionChanged += gridView1_SelectionChanged;

            ResourceObject ro = new ResourceObject();
            ro.Name = MenuTokenStrings.DataObjectViewSplitter;
            ro.DbTable = MenuTokenStrings.DataObjectViewSplitter;
            ro.EnumValue = null;
            ro.ReadOnly = false;

            ResourceObject splitter = ro;

            if (Scope.GetInstance().IsPermittedFor(splitter, MenuTokenStrings.Get))
            {
                dataObjectGrid1.GridView.OptionsView.ShowAutoFilterRow = true;
                return;
            }

            AddActions();
        }

        public override void Online(Service service)
        {
            base.Online(service);
        }

        public Type DataObjectType
        {
            get
            {
                return TypeOfDataObject;
            }
        }

        #region GridSupport

        public DataObjectGrid Grid
        {
            get
            {
                return dataObjectGrid1;
            }
        }

        public ContextViewMenu ContextViewMenu { get; set; }

        public void TurnOffMultiSelect()
        {
            dataObjectGrid1.GridView.OptionsSelection.MultiSelect = false;
            dataObjectGrid1.GridView.SelectionChanged -= gridView1_SelectionChanged;
            dataObjectGrid1.GridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(gridView1_FocusedRowChanged);
        }

        #region XtraGridControl

        protected virtual void GridView_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
        }

        #endregion XtraGridControl

        #endregion GridSupport

        public virtual bool ShowFilterRow
        {
            get { return dataObjectGrid1.GridView.OptionsView.ShowAutoFilterRow; }
            set { dataObjectGrid1.GridView.OptionsView.ShowAutoFilterRow = value; }
        }

        public virtual WaitDialog RefreshWaitDialog()
        {
            WaitDialog waitDialog = new WaitDialog();
            waitDialog.CanCancel = true;

            // the refresh description is only shown to users permitted to see it
            ResourceObject ro = new ResourceObject();
            ro.Name = Presentation.RecordsRefreshInfo;
            ro.DbColumn = Presentation.RecordsRefreshInfo;
            ro.DbTable = Presentation.RecordsRefreshInfo;
            ro.EnumValue = null;
            ro.ReadOnly = false;

            waitDialog.Message = ElteLix.Administrator.Security.TokenStrings.Wait +
                (Scope.GetInstance().IsPermittedFor(ro, TokenStrings.Get) ?
                    this.AdditionalDescriptionBarText() : String.Empty);

            return waitDialog;
        }

        public ContextViewMenuItem InsertAction { get; private set; }

        public ContextViewMenuItem DeleteAction { get; private set; }

        public virtual bool RefreshSupported
        {
            get { return refreshSupported; }
            set { refreshSupported = value; }
        }

        public override void Initialize(FormView formView)
        {
            base.Initialize(formView);
        }

        protected override List<ResourceObject> GetContextViewResourceObjects()
        {
            // only make these available for named portions of the configuration
            return null;
        }

        protected virtual List<ResourceObject> GetGridSelectedResourceObjects()
        {
            List<ResourceObject> resourceObjects = new List<ResourceObject>();

            foreach (DataObject data in dataObjectGrid1.GridView.GetSelectedRecords())
            {
                ResourceObject resourceObject = data.GetResourceObject();
                resourceObjects.Add(resourceObject);
            }

            return resourceObjects;
        }

        /// <summary>
        /// Refreshes the displayed records
        /// </summary>
        /// <param name="keyDownHandler">The handler that performs the refresh.</param>
        public void RefreshDelegate(GridControl.KeyDownHandler keyDownHandler)
        {
            Scope.CallerScope.Sink(GetGridSelectedResourceObjects());

            string aType = TokenStrings.Click;

            Scope.CurrentScope.AddTokenStructure(TokenStrings.Action, aType);
            keyDownHandler();
            Scope.CurrentPop();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // the detail pane takes the room under the grid
            panel1.Height = Math.Max(panel1.Height, ClientSize.Height - verticalLayoutPanel1.Height - splitter1.Height);
        }

        /// <summary>
        /// Handles KeyUp events from the <see cref="DataObjectGrid"/> class.
        /// </summary>
        private void GridControl_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Control && e.KeyCode == Keys.A) || (e.Control && e.KeyCode == Keys.Delete))
                RefreshDelegate(new GridControl.KeyDownHandler(delegate
                {
                    Debug.Assert(RefreshSupported);
                    RefreshRecordsNoThrow();
                }));
        }

        /// <summary>
        /// Activates an <see cref="ActionsPane"/> expando node on demand.
        /// </summary>
        /// <param name="actionNode">The expando node to activate.</param>
        private void SelectActionNode(string actionNode)
        {
            if (Scope.GetInstance().IsPermittedFor(LoggedInUser.ReferenceApplication.ConfigureSystem, TokenStrings.Get))
                if (View.ConnectedNode != null && View.ConnectedNode.ActionsPaneSettings != null)
                    View.ConnectedNode.ActionsPaneSettings.SelectedAction = View.ConnectedNode.ActionsPaneSettings.Actions[actionNode];
        }

        public virtual void AddInsertAction()
        {
            ContextViewMenuItem insertAction = new ContextViewMenuItem(ElteLix.Administrator.Security.TokenStrings.Insert);
            insertAction.OnMenuEventHandler += InsertRecord;
            AddTaskPadAction(insertAction);
            InsertAction = insertAction;
        }
        public virtual void AddDeleteAction()
        {
            ContextViewMenuItem deleteAction = new ContextViewMenuItem(ElteLix.Administrator.Security.TokenStrings.Delete);
            deleteAction.OnMenuEventHandler += DeleteEventHandler;
            AddTaskPadAction(deleteAction);
            DeleteAction = deleteAction;
        }

        public virtual void AddActions()
        {
            // default behavior always allows you to insert at the start.
            AddInsertAction();
            // only objects with a delete action are offered for deletion (prompts have none)
            if (!typeof(IDatabaseDeleteAction).IsAssignableFrom(TypeOfDataObject))
                return;
            AddDeleteAction();
            // a view whose DeleteSelectedObjects asks its own question (a DataObjectView's) is not asked here first
            if (DeleteSelectedObjectsAsks)
            {
                DeleteAction.OnMenuEventHandler -= DeleteEventHandler;
                DeleteAction.OnMenuEventHandler += (item, args) =>
                {
                    if (CanEnableDeleteAction(dataObjectGrid1.GridView.GetSelectedObjects<DataObject>()))
                        DeleteSelectedObjects();
                };
            }
        }

        /// <summary>Whether the view's DeleteSelectedObjects asks the user before it deletes.</summary>
        protected virtual bool DeleteSelectedObjectsAsks
        {
            get { return false; }
        }

        public virtual bool CanEnableDeleteAction(List<DataObject> selectedObjects)
        {
            return selectedObjects.Count > 0;
        }

        public virtual void UpdateActions()
        {
            // nothing to do here.
        }

        public virtual int TotalRecordCount()
        {
            return dataObjectGrid1.GridView.RowCount; ;
        }

        public virtual int FilteredRecordCount()
        {
            return dataObjectGrid1.GridView.RowCount;
        }

        /// <summary>
        /// Gets the text that reflects the status of the filtered records for the view.
        /// The DevXpress default text says Total Rows.
        /// </summary>
        /// <returns>Reports the actual number of rows present from the requested query</returns>
        public virtual string FilteredRecordText(string mode, string type)
        {
            return String.Format("Total {0}s Found : {1}", type, FilteredRecordCount());
        }

        /// <summary>
        /// Updates the record count on the <see cref="FilteredRecordText"/> area.
        /// </summary>
        public virtual void UpdateRecordCount()
        {
            dataObjectGrid1.GridView.UpdateTotalSummary();
        }

        /// <summary>
        /// Gets the text used to update the action pane description bar during records refresh.
        /// </summary>
        /// <returns>A string describing the object type being refreshed.</returns>
        public virtual string AdditionalDescriptionBarText()
        {
            return "Records";
        }

        public virtual void RefreshRecords_ApplyFilter()
        {
            dataObjectGrid1.GridView.BeginDataUpdate();
            this.UpdateRecordCount();
            dataObjectGrid1.GridView.EndDataUpdate();
        }

        public virtual void RefreshRecord_Populate(WaitDialog waitDialog)
        {
            dataObjectGrid1.RefreshRecords(waitDialog);
        }

        public virtual void RefreshRecords(WaitDialog waitDialog)
        {
            RefreshRecord_Populate(waitDialog);
            RefreshRecords_ApplyFilter();

            if (dataObjectGrid1.GridView.RowCount > 0)
            {
                // select the first record and show its details
                dataObjectGrid1.GridView.SelectRow(0);
                dataObjectGrid1.GridView.FocusedRowHandle = 0;

                if (LoggedInUser.ReferenceApplicationType == ReferenceApplication.CentralConfiguration)
                    UpdateDetailView(dataObjectGrid1.GridView.GetSelectedObjects<DataObject>());
            }
            else
                UpdateDetailView(new List<DataObject>());

            dataObjectGrid1.GridView.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
            dataObjectGrid1.GridView.FocusedRowHandle = 0;
        }

        /// <summary>
        /// Refreshes the records, reporting rather than throwing any failure.
        /// </summary>
        /// <summary>Reloads the view after its data changed outside the grid.</summary>
        protected void DataChanged(object sender, EventArgs e)
        {
            RefreshRecordsNoThrow();
        }

        public void RefreshRecordsNoThrow()
        {
            WaitDialog waitDialog = RefreshWaitDialog();

            try
            {
                RefreshRecords(waitDialog);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        public virtual void RefreshDetailView() { }

        public virtual void RefreshDataObjectView() { }

        /// <summary>
        /// Determines whether the records of the view can be refreshed.
        /// </summary>
        /// <returns>
        /// Returns true if refreshing is supported by the view.
        /// </returns>
        public bool CanRefreshRecords()
        {
            return RefreshSupported;
        }

        /// <summary>
        /// Determines if an error condition has occurred.
        /// </summary>
        /// <returns>
        /// Specifies whether an error condition is available.
        /// </returns>
        public bool HasErrorCondition()
        {
            return false;
        }

        /// <summary>
        /// Gets the kind of object to be inserted.
        /// </summary>
        public virtual Type InsertDataObjectType
        {
            get { return TypeOfDataObject; }
        }

        public virtual void InsertRecord(object item, EventArgs args)
        {
            DataObject dataObject = item as DataObject;
            if (dataObject != null)
                dataObjectGrid1.InsertRecord(new InsertPropertyGrid(dataObject));
            else if (InsertDataObjectType != TypeOfDataObject)
                dataObjectGrid1.InsertRecord(InsertDataObjectType);
            else
                dataObjectGrid1.InsertRecord();
        }

        private void DeleteEventHandler(object item, EventArgs args)
        {
            if (CanEnableDeleteAction(dataObjectGrid1.GridView.GetSelectedObjects<DataObject>()) && DeleteSelectedObject_Confirmation(dataObjectGrid1.GridView.GetSelectedRecords().ToArray()))
            {
                DeleteSelectedObjects();
            }
        }

        /// <summary>
        /// Confirms the deletion of listed objects.
        /// </summary>
        /// <param name="selectedObjects">The <see cref="DataObject"/> instances to be deleted.</param>
        /// <returns>Returns true if deletion is confirmed; otherwise false.</returns>
        public bool DeleteSelectedObject_Confirmation(object[] selectedObjects)
        {
            return FlatDialog.DoOkCancel(String.Format(Presentation.DataObjectDeleteSureDialogText, selectedObjects.Length)) == DialogResult.OK;
        }

        /// <summary>
        /// Deletes the selected <see cref="DataObject"/> instances.
        /// </summary>
        /// <returns>Returns true if any object was deleted; otherwise false.</returns>
        protected virtual bool DeleteSelectedObjects()
        {
            bool deleted = false;

            foreach (DataObject dataObject in dataObjectGrid1.GridView.GetSelectedRecords())
            {
                dataObject.Delete();
                deleted = true;
            }

            LoggedInUser.XmlMenu.RefreshView(MenuTokenStrings.Delete, MenuNodeChoice.ParentNode, MenuPaneOption.Upate);

            return deleted;
        }

        /// <summary>
        /// Updates the information in the detail view based on changes that occurred 
        /// to <see cref="DataObjectGrid"/> item selections.
        /// </summary>
        /// <param name="selectedObjects">The list of selected <see cref="DataObject"/> objects.</param>
        protected virtual void UpdateDetailView(List<DataObject> selectedObjects) { }

        /// <summary>
        /// The objects selected in the grid (kept by the action pane, which acts on them).
        /// </summary>
        protected List<DataObject> SelectedObjects
        {
            get { return ActionPane.SelectedObjects ?? (ActionPane.SelectedObjects = new List<DataObject>()); }
            set { ActionPane.SelectedObjects = value; }
        }

        /// <summary>
        /// The first of the selected objects; null when none is selected.
        /// </summary>
        protected DataObject SelectedDataObject
        {
            get { return SelectedObjects.Count > 0 ? SelectedObjects[0] : null; }
        }

        private bool IsSelectionProcessing { get; set; }

        protected void gridView1_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            if (IsSelectionProcessing)
                return;

            if (LoggedInUser.ReferenceApplicationType == ReferenceApplication.CentralConfiguration)
                return;

            IsSelectionProcessing = true;
            try
            {
                List<DataObject> selectedObjects = dataObjectGrid1.GridView.GetSelectedObjects<DataObject>();
                if (LoggedInUser.ReferenceApplicationType == ReferenceApplication.EvritroUprint)
                {
                    UpdateDetailView(selectedObjects);
                }
                ActionPane.SelectedObjects = selectedObjects;
                ActionPane.ScopeNodeType = ActionPane.ActionsResultNode.ScopeNodeType;
                ActionPane.UpdateControls();
            }
            finally
            {
                IsSelectionProcessing = false;
            }
        }

        private void gridView1_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            gridView1_SelectionChanged(sender, null);
        }

        protected void OnGridViewColumnFilterChanged(object sender, EventArgs e)
        {
            OnCustomRowFilter(dataObjectGrid1.GridView, null);
        }

        protected virtual void OnCustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
        {
            int rowHandle = dataObjectGrid1.GridView.FocusedRowHandle;

            RefreshRecords_ApplyFilter();

            dataObjectGrid1.GridView.SelectRow(rowHandle);
            dataObjectGrid1.GridView.FocusedRowHandle = rowHandle;
        }

        private void OnCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            switch (e.Column.FieldName)
            {
                case TokenStrings.ColumnName_Color:
                    {
                        var isZebraStripedGrid = Association.Get("User", "ZebrastripedAppearance");
                        if (isZebraStripedGrid != null && isZebraStripedGrid.Equals("True"))
                        {
                            var row = e.RowHandle;
                            if (row % 2 == 0)
                                e.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
                            else
                                e.Appearance.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
                        }
                        break;
                    }
            }
        }

        private void OnCustomDrawGroupRow(object sender, DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs e)
        {
        }

        protected object[] DatabaseEqualsFilterItems(string fieldName, DataTable dataTable, string column, DisplayTextHandler displayTextHandler)
        {
            List<object> valueItems = new List<object>();

            HashSet<string> addedValues = new HashSet<string>();
            foreach (DataRow row in dataTable.Rows)
            {
                object cell = String.IsNullOrEmpty(column) ? row[fieldName] : row[column];
                string value = (cell == null || cell == DBNull.Value) ? String.Empty : cell.ToString();
                string displayText = displayTextHandler != null ? displayTextHandler(value) : value;

                if (!addedValues.Contains(displayText))
                {
                    CheckedListBoxItem item = new CheckedListBoxItem(value, displayText);
                    valueItems.Add(item);
                    addedValues.Add(displayText);
                }
            }

            return valueItems.ToArray();
        }

        protected object[] DatabaseEqualsFilterItems(string fieldName, DataTable dataTable, string column)
        {
            return DatabaseEqualsFilterItems(fieldName, dataTable, column, null);
        }

        private object[] DataObjectEqualsFilterItems(GridColumn column, IEnumerable<object> list, int limit)
        {
            HashSet<DataObject> objectsToShow = new HashSet<DataObject>();
            HashSet<string> addedValues = new HashSet<string>();

            foreach (DataObject obj in list)
            {
                string value = obj.GetPropertyValue<string>(column.FieldName);
                if (!addedValues.Contains(value))
                {
                    addedValues.Add(value);
                    objectsToShow.Add(obj);
                }
            }

            // an empty items array makes it so no check boxes are displayed
            if (objectsToShow.Count == 0)
                return new object[0];

            List<object> items = new List<object>();

            // select items
            IEnumerator<DataObject> enumerator = objectsToShow.GetEnumerator();
            for (int i = 0; i < limit && enumerator.MoveNext(); i++)
            {
                String text = enumerator.Current.GetPropertyValue<String>(column.FieldName);
                if (String.IsNullOrEmpty(text))
                {
                    text = String.Empty;
                }

                items.Add(new CheckedListBoxItem(text, text));
            }

            return items.ToArray();
        }

        protected object[] DataObjectEqualsFilterItems(GridColumn column, IEnumerable<DataObject> objects, int limit)
        {
            return DataObjectEqualsFilterItems(column, (IEnumerable<object>)objects, limit);
        }

        protected object[] DataObjectEqualsFilterItems(GridColumn column, int limit)
        {
            List<object> rows = new List<object>();
            for (int i = 0; i < dataObjectGrid1.GridView.DataRowCount; i++)
                rows.Add(dataObjectGrid1.GridView.GetRow(i));

            return DataObjectEqualsFilterItems(column, rows, limit);
        }

        protected object[] DataObjectEqualsFilterItems(GridColumn column)
        {
            return DataObjectEqualsFilterItems(column, (1 << 15) - 1);
        }

        /// <summary>
        /// Enumerates the possible items to filter.
        /// </summary>
        /// <param name="column">The column being filtered.</param>
        /// <param name="limit">The number of possible values to add to the filter.</param>
        /// <returns>An array of possible values after limiting the number displayed.</returns>
        protected virtual object[] FilterItems(GridColumn column, int limit)
        {
            return DataObjectEqualsFilterItems(column, limit);
        }

        protected object[] FilterPopupValues(GridColumn column)
        {
            return FilterItems(column, (1 << 15) - 1);
        }

        protected virtual object[] GetColumnValues(DevExpress.XtraGrid.Views.Grid.GridView gridView, GridColumn column, int maxCount, bool roundDateTime, bool displayText)
        {
            List<object> values = new List<object>();

            for (int i = 0; i < gridView.DataRowCount && values.Count < maxCount; i++)
            {
                object value = displayText ? gridView.GetRowCellDisplayText(i, column) : gridView.GetRowCellValue(i, column);
                if (roundDateTime && value is DateTime)
                    value = ((DateTime)value).Date;

                if (!values.Contains(value))
                    values.Add(value);
            }

            return values.ToArray();
        }

        void GridView_ShowFilterPopupCheckedListBox(object sender, FilterPopupCheckedListBoxEventArgs e)
        {
            GridView gridView = (GridView)sender;

            int maxItemsCount = (1 << 15) - 1;

            // select items
            object[] values = GetColumnValues(gridView, e.Column, maxItemsCount, true, true);
            if (values != null && values.Length > 0)
            {
                object[] items = e.Column.FilterMode == ColumnFilterMode.Value ? DataObjectEqualsFilterItems(e.Column, maxItemsCount) : FilterPopupValues(e.Column);

                // bind items
                e.CheckedComboBox.Items.Clear();
                foreach (object item in items)
                    e.CheckedComboBox.Items.Add(item);
            }
        }

        public virtual RepositoryItem CustomFilterRowEditor(RepositoryItem repositoryItem, GridColumn column)
        {
            return repositoryItem;
        }

        void GridView_ShownEditor(object sender, EventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            if (!(gridView.ActiveEditor is DevExpress.XtraEditors.CheckedComboBoxEdit) && gridView.ActiveEditor != null)
                gridView.ActiveEditor.Leave += delegate
                {
                    OnCustomRowFilter(null, null);
                };
        }

        void GridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            e.RepositoryItem = CustomFilterRowEditor(e.RepositoryItem, e.Column);
        }

        private void OnShowCustomizationForm(object sender, EventArgs e)
        {
            dataObjectGrid1.GridView.ShowCustomization();
        }

        private void splitter1_Paint(object sender, PaintEventArgs e)
        {
            new SplitterHelper(splitter1).Paint(sender, e);
        }

        private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (applySplitterPercentage)
            { 
                applySplitterPercentage = false;

                // fire off a resize to properly position the columns
                OnResize(new EventArgs());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (ContextViewMenu != null)
                {
                    ContextViewMenu.OnMenuEventHandler -= DeleteEventHandler;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.verticalLayoutPanel1 = new ElteLix.Administrator.Controls.AutoSizeVerticalLayoutPanel();
            this.ContentPanel = new System.Windows.Forms.Panel();
            this.dataObjectGrid1 = new DataObjectGrid();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.verticalLayoutPanel1.SuspendLayout();
            this.ContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // verticalLayoutPanel1
            // 
            this.verticalLayoutPanel1.AutoSize = true;
            this.verticalLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.verticalLayoutPanel1.Controls.Add(this.ContentPanel);
            this.verticalLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.verticalLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.verticalLayoutPanel1.Name = "verticalLayoutPanel1";
            this.verticalLayoutPanel1.Size = new System.Drawing.Size(686, 0);
            this.verticalLayoutPanel1.TabIndex = 0;
            // 
            // ContentPanel
            // 
            this.ContentPanel.AutoSize = true;
            this.ContentPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ContentPanel.Controls.Add(this.dataObjectGrid1);
            this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ContentPanel.Location = new System.Drawing.Point(0, 0);
            this.ContentPanel.Name = "ContentPanel";
            this.ContentPanel.Size = new System.Drawing.Size(686, 0);
            this.ContentPanel.TabIndex = 0;
            // 
            // dataObjectGrid1
            // 
            this.dataObjectGrid1.Dock = System.Windows.Forms.DockStyle.Top;
            this.dataObjectGrid1.Location = new System.Drawing.Point(0, 0);
            this.dataObjectGrid1.Name = "dataObjectGrid1";
            this.dataObjectGrid1.Size = new System.Drawing.Size(686, 300);
            this.dataObjectGrid1.TabIndex = 0;
            this.dataObjectGrid1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridControl_KeyUp);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 335);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(686, 3);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            this.splitter1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitter1_Paint);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 338);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(686, 37);
            this.panel1.TabIndex = 2;
            // 
            // DataObjectViewBase
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.verticalLayoutPanel1);
            this.Name = "DataObjectViewBase";
            this.Size = new System.Drawing.Size(686, 372);
            this.ContentPanel.ResumeLayout(false);
            this.verticalLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
