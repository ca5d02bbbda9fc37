#region Using directives
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using System.Globalization;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Library;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.Report;
using ElteLix.Administrator.Planner;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using ElteLix.Library.Reporting;
using ElteLix.Administrator.ContextViews;
using ElteLix.Uniprint.Data;
using ElteLix.Administrator.Library;
using System.IO.Compression;
using ElteLix.SecureRelease.Contracts;
using ElteLix.Uniprint.BaseComClient;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
#endregion
namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// A base control for a data object grid control.
    /// </summary>
    public class DataObjectGrid : UserControl, ISupportInitialize
    {
        private MemoryStream layoutBackup = new MemoryStream();
        private IContainer components;
        protected GridControl gridControl1;
        protected GridView gridView1;
        private SplitContainer gridAlertsSplitContainer;
        private Label gridViewWarningLabel;
        private Label gridViewWarningImage;

        private static string SaveGridViewRegPath = AdminGlobal.RegistryRoot;

        public DataObjectGrid()
        {
            InitializeComponent();
            GridView.ShowFilterPopupListBox += GridView_ShowFilterPopupListBox;
            GridView.CustomFilterDialog += GridView_CustomFilterDialog;
            GridView.ColumnFilterChanged += GridView_ColumnFilterChanged;
        }

        /// <summary>
        /// A property that indicates whether the grid displays the number of rows returned
        /// by a query and asks the user if they would like to redo the query to return
        /// more records.  
        /// 
        /// If true, a warning will be displayed and the user may re-execute the query to 
        /// retrieve more records.
        /// 
        /// If false, no warning will be displayed and the user will be unable to query for
        /// more records.
        /// </summary>
        public bool CanDisplayDataListTruncated { get; set; }

        /// <summary>
        /// The iBindingList with the records in this grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IBindingList BindingList
        {
            get { return _bindingList; }
            set
            {
                if (_bindingList != value)
                {
                    _bindingList = value;
                    List = _bindingList;
                }
            }
        }
        private IBindingList _bindingList;

        /// <summary>
        /// The iBindingList that is used to populate the grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IBindingList List { get; private set; }

        /// <summary>
        /// The Type of the data objects shown in the grid (so the type of records on the grid).
        /// </summary>
        public Type DataObjectType
        {
            get { return _dataObjectType; }
            set
            {
                _dataObjectType = value;
            }
        }
        private Type _dataObjectType;

        public Func<object, bool> Predication
        {
            get { return _predication; }
            set { _predication = value; }

        }
        private Func<object, bool> _predication;


        /// <summary>
        /// A boolean value that indicates whether this control supports filtering in the database.
        /// </summary>
        public bool SupportsDatabaseFiltering { get; set; }

        /// <summary>
        /// If true, indicates that object-level privileges are supported on the grid.
        /// </summary>
        public bool ObjectLevelPrivilegesSupported { get; set; }

        public bool DataListTruncated
        {
            get { return _dataListTruncated; }
            set
            {
                _dataListTruncated = value;
            }
        }
        private bool _dataListTruncated;

        public bool FilterActive
        {
            get
            {
                return _filterActive;
            }
            set
            {
                _filterActive = value;
            }
        }

        public bool CanInsertRecords { get; private set; }
        /// <summary>
        /// A boolean represennting whether the grid is currently filtered
        /// through the user clicking the filter button in the grid header.
        /// </summary>
        private bool _filterActive;

        public event EventHandler GridViewColumnFilterChanged;

        public GridView GridView
        {
            get { return gridView1; }
        }

        public DevExpress.XtraGrid.Views.Base.BaseView MainView
        {
            get { return gridControl1.MainView; }
            set { gridControl1.MainView = value; }
        }

        public DevExpress.XtraGrid.ControlNavigator EmbeddedNavigator
        {
            get { return gridControl1.EmbeddedNavigator; }
        }

        public DevExpress.XtraGrid.ViewCollection ViewCollection
        {
            get { return gridControl1.ViewCollection; }
        }

        public object DataSource
        {
            get { return gridControl1.DataSource; }
            set { gridControl1.DataSource = value; }
        }

        /// <summary>
        /// The records of a grid that is filled item by item (the constraints editor's grids).
        /// </summary>
        public BindingList<DataObject> AsBindingList
        {
            get
            {
                if (_asBindingList == null)
                {
                    _asBindingList = new BindingList<DataObject>();
                    BindingList = _asBindingList;
                    gridControl1.DataSource = _asBindingList;
                }
                return _asBindingList;
            }
        }
        private BindingList<DataObject> _asBindingList;

        public void AddItem(DataObject item)
        {
            AsBindingList.Add(item);
        }

        /// <summary>
        /// Where the grid's records come from: by default the cached list of its data object type.
        /// </summary>
        public IDataObjectSource Source
        {
            get { return _source ?? (_source = new CachedDataObjectSource(this)); }
            set { _source = value; }
        }
        private IDataObjectSource _source;

        public bool AllowGroupColumns
        {
            get { return gridView1.OptionsCustomization.AllowGroup; }
            set { gridView1.OptionsCustomization.AllowGroup = value; }
        }

        /// <summary>
        /// Whether a click on a row shows the row's tool tip.
        /// </summary>
        public bool RowClickToolTipEnabled { get; set; }

        /// <summary>
        /// Tells the listeners of the grid that its filter changed.
        /// </summary>
        public void FilterChanged()
        {
            if (GridViewColumnFilterChanged != null)
                GridViewColumnFilterChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shows the columns that another grid shows, in its order.
        /// </summary>
        public void CloneVisibleColumns(DataObjectGrid other)
        {
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridView1.Columns)
            {
                DevExpress.XtraGrid.Columns.GridColumn otherColumn = other.GridView.Columns.ColumnByFieldName(column.FieldName);
                if (otherColumn != null)
                    column.VisibleIndex = otherColumn.VisibleIndex;
            }
        }

        /// <summary>
        /// Sorts the rows as another grid sorts them.
        /// </summary>
        public void CloneSortOrder(DataObjectGrid other)
        {
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridView1.Columns)
            {
                DevExpress.XtraGrid.Columns.GridColumn otherColumn = other.GridView.Columns.ColumnByFieldName(column.FieldName);
                if (otherColumn != null)
                {
                    column.SortOrder = otherColumn.SortOrder;
                    column.SortIndex = otherColumn.SortIndex;
                }
            }
        }

        public interface IDataObjectSource
        {
            IEnumerable<DataObject> Retrieve(PSComDBClient dbClient);
        }

        private class CachedDataObjectSource : IDataObjectSource
        {
            private readonly DataObjectGrid grid;

            public CachedDataObjectSource(DataObjectGrid grid)
            {
                this.grid = grid;
            }

            public IEnumerable<DataObject> Retrieve(PSComDBClient dbClient)
            {
                return grid.DataObjectType == null
                    ? new List<DataObject>()
                    : BindingListCache.Cache.Populate(grid.DataObjectType, true, grid.GetWhereFilter()).Cast<DataObject>().ToList();
            }
        }

        public GridControl GridControl
        {
            get { return gridControl1; }
        }

        /// <summary>
        /// Initializes the grid for a type of data object.
        /// </summary>
        /// <param name="typeOfDataObject"></param>
        public void Initialize(Type typeOfDataObject)
        {
            DataObjectType = typeOfDataObject;

            RestoreFilterFromRegistry();
        }

        /// <summary>
        /// Initialize the grid, optionally refreshing its records.
        /// </summary>
        public void Initialize(Boolean refreshRecords)
        {
            if (refreshRecords)
            {
                RefreshRecords(null);
            }
        }

        /// <summary>
        /// The designer of a view initializes the grid control as a whole.
        /// </summary>
        public void BeginInit()
        {
            ((ISupportInitialize)gridControl1).BeginInit();
        }

        public void EndInit()
        {
            ((ISupportInitialize)gridControl1).EndInit();
        }

        private void gridView1_LayoutUpgrade(object sender, DevExpress.Utils.LayoutUpgadeEventArgs e)
        {
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Save the grid's filter to the registry.
        /// </summary>
        public void SaveFilterToRegistry()
        {
        }

        public void ApplyFilterFromString(string filterValue)
        {
        }

        /// <summary>
        /// Restore the grid's filter from whatever's stored in the registry.
        /// </summary>
        public void RestoreFilterFromRegistry()
        {
        }
        public static void CascadeRefresh(Type typeToRefresh, ref List<Type> typesRefreshedAlready, string whereFilter)
        {
        }

        private List<string> StoreGroupExpansionState()
        {
            List<string> collapsedGroups = new List<string>();
            for (int rowHandle = -1; gridView1.IsValidRowHandle(rowHandle); rowHandle--)
            {
                if (!gridView1.GetRowExpanded(rowHandle))
                    collapsedGroups.Add(Convert.ToString(gridView1.GetGroupRowValue(rowHandle), CultureInfo.InvariantCulture));
            }
            return collapsedGroups;
        }

        private void RestoreGroupExpansionState(List<string> collapsedGroups)
        {
            if (collapsedGroups == null)
                return;

            for (int rowHandle = -1; gridView1.IsValidRowHandle(rowHandle); rowHandle--)
            {
                string groupValue = Convert.ToString(gridView1.GetGroupRowValue(rowHandle), CultureInfo.InvariantCulture);
                if (collapsedGroups.Contains(groupValue))
                    gridView1.SetRowExpanded(rowHandle, false);
            }
        }

        /// <summary>
        /// Refresh the records in this grid, reloading from whatever data source is currently
        /// available.
        /// </summary>
        public virtual void RefreshRecords(WaitDialog waitDialog)
        {
            if (DataObjectType == null)
                return;

            BindingList = BindingListCache.Cache.Populate(DataObjectType, true, GetWhereFilter());
            gridControl1.DataSource = List;
        }

        /// <summary>
        /// Displays or hides the truncated data warning banner on the data grid
        /// </summary>
        /// <param name="show"></param>
        public void DisplayTruncatedDataMessage(bool show)
        {
        }

        /// <summary>
        /// Used to clear the filter to return the grid to its default state.
        /// </summary>
        public void ClearFilter()
        {
        }

        /// <summary>
        /// A value that can be used to set the default WHERE filter to be used on
        /// the underlying data source of this grid.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string AdditionalWhereFilter
        {
            get { return _additionalWhereFilter; }
            set
            {
                _additionalWhereFilter = value;
            }
        }
        private string _additionalWhereFilter = "";

        /// <summary>
        /// Did the user apply a filter to this grid?
        /// </summary>
        /// <returns></returns>
        public bool HasUserAppliedFilter()
        {   
            return false;
        }

        /// <summary>
        /// Gets the WHERE filter in effect
        /// </summary>
        /// <returns></returns>
        public string GetWhereFilter()
        {
            return String.IsNullOrEmpty(AdditionalWhereFilter) ? null : AdditionalWhereFilter;
        }

        internal static string PrefixUnicodeStringLiteral(string str)
        {
            return str == null || str.Length == 0 ? str :
                str.Replace("null", "null[unicodeLiteralPrefix]");
        }

        internal static string RemoveUnicodeStringPrefix(string str)
        {
            return str == null || str.Length == 0 ? str : str.Replace("[unicodeLiteralPrefix]", "");
        }

        #region Event Handlers
        private void GridView_ShowFilterPopupListBox(object sender, DevExpress.XtraGrid.Views.Grid.FilterPopupListBoxEventArgs e)
        {
        }

        private void GridView_CustomFilterDialog(object sender, DevExpress.XtraGrid.Views.Grid.CustomFilterDialogEventArgs e)
        {    
        }

        private void GridView_ColumnFilterChanged(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Gets the selected objects in the grid, in the order they are displayed inside of the grid.
        /// </summary>
        /// <returns></returns>
        public List<DataObject> GetSelectedObjects()
        {
            return GetSelectedObjects(gridView1);
        }


        /// <summary>
        /// Gets the selected objects in the grid, in the order they are displayed inside of the grid.
        /// </summary>
        /// <returns></returns>
        public static List<DataObject> GetSelectedObjects(DevExpress.XtraGrid.Views.Grid.GridView gridView)
        {
            List<DataObject> selectedObjects = new List<DataObject>();
            foreach (int rowHandle in gridView.GetSelectedRows())
            {
                if (gridView.IsDataRow(rowHandle))
                {
                    selectedObjects.Add(gridView.GetRow(rowHandle) as DataObject);
                }
            }
            return selectedObjects;
        }
        /// <summary>
        /// Gets the selected objects in the grid, in the order they are displayed inside of the grid.
        /// </summary>
        /// <returns></returns>
        public static List<DataObject> GetSelectedObjects(DevExpress.XtraGrid.Views.Grid.GridView gridView, bool propertyObject)
        {
            List<DataObject> selectedObjects = new List<DataObject>();
            foreach (int rowHandle in gridView.GetSelectedRows())
            {
                if (gridView.IsDataRow(rowHandle))
                {
                    if (propertyObject)
                        selectedObjects.Add((gridView.GetRow(rowHandle) as EvritroObject));
                    else
                        selectedObjects.Add(gridView.GetRow(rowHandle) as DataObject);
                }
            }
            return selectedObjects;
        }

        /// <summary>
        /// clearSelection will not select any rows in the grid.
        /// </summary>
        public void ClearSelection()
        {
        }

        /// <summary>
        /// selectFirstRow will select the first row in the grid.
        /// </summary>
        public void SelectFirstRow()
        {
        }

        /// <summary>
        /// selectObjects will select all the objects in the grid.
        /// </summary>
        /// <param name="selectedObjects">A List of objects to select. The type of objects should
        /// be the type this grid displays.</param>
        public void SelectObjects(List<DataObject> selectedObjects)
        {
        }

        /// <summary>
        /// selectRow will select a row in the grid.
        /// </summary>
        /// <param name="rowHandle">The handle of the row to select.</param>
        public void SelectRow(int rowHandle)
        {
        }

        private void ExpandRow(int rowHandle)
        {
        }

        public void SelectObject(DataObject selectedObject)
        {
            // the list holds the object as it was read back: its row is the one of its kind with its id
            for (int rowHandle = 0; selectedObject != null && rowHandle < gridView1.RowCount; rowHandle++)
            {
                DataObject row = gridView1.GetRow(rowHandle) as DataObject;
                if (row == null || !(ReferenceEquals(row, selectedObject) || (selectedObject.Id != 0 && row.Id == selectedObject.Id
                    && (row.GetType().IsInstanceOfType(selectedObject) || selectedObject.GetType().IsInstanceOfType(row)))))
                    continue;
                gridView1.FocusedRowHandle = rowHandle;
                gridView1.SelectRow(rowHandle);
                return;
            }
        }

        #region Data Manipulation
        /// <summary>
        /// insertRecord adds a record and allows the user to define its properties.
        /// </summary>
        public bool InsertRecord()
        {
            ICreateDataObject templateObject = DataObjectType == null ? null : Activator.CreateInstance(DataObjectType) as ICreateDataObject;
            return templateObject != null ? InsertRecord(templateObject) : InsertRecord(DataObjectType);
        }

        /// <summary>
        /// insertRecord adds a record of a specified type, showing an empty editor.
        /// </summary>
        public bool InsertRecord(Type typeOfObject)
        {
            return InsertRecord(new InsertPropertyGrid(typeOfObject, GetSelectedObjects()));
        }

        /// <summary>
        /// insertRecord creates the object of an insert form once the user confirms it.
        /// </summary>
        public bool InsertRecord(InsertPropertyGrid insertForm)
        {
            using (insertForm)
            {
                if (insertForm.ShowDialog(this) != DialogResult.OK)
                    return false;

                dataObjectAction(List, DatabaseAction.Create, AdminGlobal.DBClient, GetWhereFilter(), insertForm.CreateDataObject);
                SelectObject(insertForm.CreateDataObject);
            }
            return true;
        }

        /// <summary>
        /// insertRecord adds a record by completing a template object's
        /// CreateNewDataObject function.
        /// </summary>
        public bool InsertRecord(ICreateDataObject templateObject)
        {
            return InsertRecord(templateObject.CreateDataObjectType);
        }

        /// <summary>
        /// A procedure that will Delete the selected records.
        /// </summary>
        /// <param name="objects"></param>
        public virtual void DeleteRecord(object[] objects)
        {
            foreach (DataObject dataObject in objects)
            {
                dataObjectAction(List, DatabaseAction.Delete, AdminGlobal.DBClient, GetWhereFilter(), dataObject);
            }
        }

        /// <summary>
        /// Collapses groups on the grid that have no data in them.
        /// </summary>
        public void CollapseEmptyGroups()
        {
        }

        /// <summary>
        /// Performs a database action on a data object held in a binding list.
        /// </summary>
        /// <param name="bindingList"></param>
        /// <param name="databaseAction"></param>
        /// <param name="dbClient"></param>
        /// <param name="whereFilter"></param>
        /// <param name="dataObject"></param>
        public static void dataObjectAction(IBindingList bindingList, DatabaseAction databaseAction, PSComDBClient dbClient, string whereFilter, DataObject dataObject)
        {
            DataObjectCurrentOperation previousOperation = DataObjectDetails.CurrentOperation;
            DataObjectDetails.CurrentOperation = databaseAction == DatabaseAction.Create ? DataObjectCurrentOperation.Inserting
                : databaseAction == DatabaseAction.Update ? DataObjectCurrentOperation.Updating
                : databaseAction == DatabaseAction.Delete ? DataObjectCurrentOperation.Deleting
                : databaseAction == DatabaseAction.Refresh ? DataObjectCurrentOperation.Refreshing : DataObjectCurrentOperation.None;
            try
            {
                dataObjectActionCore(bindingList, databaseAction, dbClient, whereFilter, dataObject);
            }
            finally
            {
                DataObjectDetails.CurrentOperation = previousOperation;
            }
        }

        private static void dataObjectActionCore(IBindingList bindingList, DatabaseAction databaseAction, PSComDBClient dbClient, string whereFilter, DataObject dataObject)
        {
            switch (databaseAction)
            {
                case DatabaseAction.Create:
                    if (dataObject is IDatabaseCreateAction)
                    {
                        // the list holds the object as it is read back (its id and time stamp), of the list's type
                        Type listType = ListBindingHelper.GetListItemType(bindingList);
                        Type storedType = listType != null && listType != typeof(DataObject) && listType.IsInstanceOfType(dataObject) ? listType : dataObject.GetType();
                        while (storedType != listType && storedType.BaseType != typeof(DataObject) && typeof(IDatabaseCreateAction).IsAssignableFrom(storedType))
                            storedType = storedType.BaseType;
                        List<int> storedIds = StoredObjects(storedType, dbClient, whereFilter).Select(o => o.Id).ToList();
                        ((IDatabaseCreateAction)dataObject).Create(dbClient);
                        DataObject stored = StoredObjects(storedType, dbClient, whereFilter).FirstOrDefault(o => dataObject.Id != 0 ? o.Id == dataObject.Id : !storedIds.Contains(o.Id)) ?? dataObject;
                        if (bindingList != null && listType != null && listType.IsInstanceOfType(stored) && (!(dataObject is IBindingListInsertionCheck) || ((IBindingListInsertionCheck)dataObject).CanInsertDataObject(bindingList, stored)))
                            bindingList.Add(stored);
                        // it joins its own kind's listed objects too, which the list editors offer
                        for (Type kind = stored.GetType(); kind != null; kind = kind.BaseType)
                        {
                            if (!BindingListCache.Cache.CachedDataObjectType(kind))
                                continue;
                            IBindingList listed = BindingListCache.Cache.Populate(kind);
                            if (listed != bindingList && !listed.Contains(stored))
                                listed.Add(stored);
                            break;
                        }
                        if (dataObject is IDatabaseCreateGroupAction)
                        {
                            foreach (DataObject child in ((IDatabaseCreateGroupAction)dataObject).InsertedChildObjects() ?? new List<DataObject>())
                            {
                                if (BindingListCache.Cache.CachedDataObjectType(child.GetType()))
                                    BindingListCache.Cache.Populate(child.GetType()).Add(child);
                            }
                        }
                    }
                    break;
                case DatabaseAction.Update:
                    if (dataObject is IDatabaseUpdateFilteredAction)
                        ((IDatabaseUpdateFilteredAction)dataObject).Update(dbClient, whereFilter);
                    else if (dataObject is IDatabaseUpdateAction)
                        ((IDatabaseUpdateAction)dataObject).Update(dbClient);
                    break;
                case DatabaseAction.Delete:
                    if (dataObject is IDatabaseDeleteAction)
                    {
                        ((IDatabaseDeleteAction)dataObject).Delete(dbClient);
                        if (bindingList != null)
                            bindingList.Remove(dataObject);
                    }
                    break;
                case DatabaseAction.Refresh:
                    if (dataObject is IDatabaseRefreshAction)
                        ((IDatabaseRefreshAction)dataObject).Refresh(dbClient);
                    if (dataObject is IRefreshRelated)
                        ((IRefreshRelated)dataObject).RefreshRelated(dbClient);
                    break;
            }
        }

        /// <summary>
        /// The stored objects of a type as its list reads them, none where its rows carry no id.
        /// </summary>
        private static List<DataObject> StoredObjects(Type type, PSComDBClient dbClient, string whereFilter)
        {
            DataTable dataTable;
            DatabaseTableMap.Table(type).Select(dbClient, whereFilter, out dataTable);
            return dataTable.Rows.Cast<DataRow>().Select(row =>
            {
                DataObject stored = AdminGlobal.CreateDataObject(type);
                stored.Populate(row);
                return stored;
            }).Where(o => o.Id != 0).ToList();
        }

        public static bool dataObjectActionOnSelectedObject(DatabaseAction databaseAction, string whereFilter, params Object[] selectedObjects)
        {
            List<Exception> failures = new List<Exception>();
            var principal = AdminGlobal.ActiveAdminPrincipal;
            foreach (var selectedObject in selectedObjects)
            {
                var resourceObject =
                    (selectedObject is ResourceObject)
                    ? ((ResourceObject)selectedObject) : null;
                var dataObject = selectedObject as DataObject;

                if (dataObject == null)
                {
                    continue;
                }

                #region Perform Action
                {
                    try
                    {
                        using (var client =
                            EvritroObject.ConnectToActiveDatabase())
                        {
                            if (client == null)
                                throw new InvalidOperationException("Can't connect to database!");

                            if (resourceObject != null && principal != null)
                            {
                                var interfaceType = Interface.InterfaceType.FAT_Interface;

                                if (null !=
                                    resourceObject.TryXpSpecificUpdateDataObject(
                                        AdminDataSet.Tx_DSADMIN_EXISTS(client, principal.EncryptedText), client,
                                        interfaceType, principal.PrivilegesString, databaseAction))
                                {
                                    if (DataObject.UpdateObjectOnClientRightNow(databaseAction, resourceObject,
                                        AdminDataSet.Tx_DSADMIN_EXISTS(client, principal.EncryptedText),
                                        client, interfaceType, principal.PrivilegesString, whereFilter))
                                    {
                                        EvritroObject.RequestContextViewRefresh(dataObject.ToType(), whereFilter);
                                    }
                                }
                            }
                            else
                            {
                                try
                                {
                                    dataObject.UpdateDataObjectAsLicensed(client, Interface.InterfaceType.FAT_Interface,
                                        AdminGlobal.privilegeString, databaseAction);
                                }
                                catch
                                {
                                    throw;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        AppLog.Current.Logger.Error(
                            typeof(DataObjectGrid).FullName,
                            "Failure updating data object in database", ex);
                        failures.Add(ex);
                        continue;
                    }
                }
                #endregion
            }

            return failures.Count == 0;
        }
        #endregion

        public static void ShowFailures(List<Exception> failures, string actionText)
        {
            ShowFailures(failures, actionText, "EditorActionFailuresDescriptionLabel.Text",
                "EditorActionFailuresDescriptionTitle.Text");
        }

        public static void ShowFailures(List<Exception> failures, string actionText,
            string descriptionResourceKey, string titleResourceKey)
        {
        }

        public static void ShowFailures(IEnumerable<string> failures, string actionText,
            string descriptionResourceKey, string titleResourceKey)
        {
        }

        #region UI Event Handler
        private void OnGridControlEditorKeyPress(object sender, KeyPressEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Updates the selected objects of this grid.
        /// </summary>
        /// <param name="selectedObjects"></param>
        public bool dataGridUpdateSelectedObjects(params Object[] selectedObjects)
        {
            return false;
        }

        private delegate void SelectObjectDelegate(DataObject selectedObject);
        private delegate void SelectRowDelegate(int rowHandle);

        #region Component Designer generated code
        private void InitializeComponent()
        {
            gridControl1 = new GridControl();
            gridView1 = new GridView();
            gridAlertsSplitContainer = new System.Windows.Forms.SplitContainer();
            gridViewWarningLabel = new System.Windows.Forms.Label();
            gridViewWarningImage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)gridControl1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridAlertsSplitContainer).BeginInit();
            gridAlertsSplitContainer.Panel1.SuspendLayout();
            gridAlertsSplitContainer.Panel2.SuspendLayout();
            gridAlertsSplitContainer.SuspendLayout();
            SuspendLayout();
            //
            // gridControl1
            //
            gridControl1.Cursor = System.Windows.Forms.Cursors.Default;
            gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            gridControl1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gridControl1.Location = new System.Drawing.Point(0, 0);
            gridControl1.MainView = gridView1;
            gridControl1.Name = "gridControl1";
            gridControl1.Size = new System.Drawing.Size(477, 628);
            gridControl1.TabIndex = 0;
            gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            gridView1});
            gridControl1.KeyPress += OnGridControlEditorKeyPress;
            //
            // gridView1
            //
            gridView1.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(146)))), ((int)(((byte)(190)))));
            gridView1.Appearance.FocusedRow.Font = new System.Drawing.Font("Tahoma", 9.75F);
            gridView1.Appearance.FocusedRow.Options.UseBackColor = true;
            gridView1.Appearance.FocusedRow.Options.UseFont = true;
            gridView1.Appearance.Row.Font = new System.Drawing.Font("Tahoma", 9.75F);
            gridView1.Appearance.Row.Options.UseFont = true;
            gridView1.OptionsSelection.InvertSelection = true;
            gridView1.OptionsSelection.MultiSelect = true;
            gridView1.OptionsView.RowAutoHeight = true;
            gridView1.OptionsView.ShowGroupExpandCollapseButtons = false;
            gridView1.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            gridView1.LayoutUpgrade += gridView1_LayoutUpgrade;
            //
            // gridAlertsSplitContainer
            //
            gridAlertsSplitContainer.BackColor = System.Drawing.SystemColors.ControlLightLight;
            gridAlertsSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            gridAlertsSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            gridAlertsSplitContainer.IsSplitterFixed = true;
            gridAlertsSplitContainer.Location = new System.Drawing.Point(0, 0);
            gridAlertsSplitContainer.Name = "gridAlertsSplitContainer";
            gridAlertsSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            //
            // gridAlertsSplitContainer.Panel1
            //
            gridAlertsSplitContainer.Panel1.AutoScroll = true;
            gridAlertsSplitContainer.Panel1.BackgroundImage = Resource2.ActiveAlert;
            gridAlertsSplitContainer.Panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            gridAlertsSplitContainer.Panel1.Controls.Add(gridViewWarningLabel);
            gridAlertsSplitContainer.Panel1.Controls.Add(gridViewWarningImage);
            //
            // gridAlertsSplitContainer.Panel2
            //
            gridAlertsSplitContainer.Panel2.Controls.Add(gridControl1);
            gridAlertsSplitContainer.SplitterWidth = 1;
            gridAlertsSplitContainer.Size = new System.Drawing.Size(477, 670);
            gridAlertsSplitContainer.SplitterDistance = 42;
            gridAlertsSplitContainer.TabIndex = 2;
            //
            // gridViewWarningLabel
            //
            gridViewWarningLabel.AutoSize = true;
            gridViewWarningLabel.BackColor = System.Drawing.Color.Transparent;
            gridViewWarningLabel.Cursor = System.Windows.Forms.Cursors.Default;
            gridViewWarningLabel.ForeColor = System.Drawing.Color.Red;
            gridViewWarningLabel.Location = new System.Drawing.Point(75, 11);
            gridViewWarningLabel.Name = "gridViewWarningLabel";
            gridViewWarningLabel.Size = new System.Drawing.Size(383, 26);
            gridViewWarningLabel.TabIndex = 1;
            gridViewWarningLabel.Text = Resource2.NoticeText;
            gridViewWarningLabel.Visible = false;
            //
            // gridViewWarningImage
            //
            gridViewWarningImage.BackgroundImage = Resource2.OrangeExclamationMark;
            gridViewWarningImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            gridViewWarningImage.Cursor = System.Windows.Forms.Cursors.Default;
            gridViewWarningImage.Location = new System.Drawing.Point(50, 6);
            gridViewWarningImage.Name = "gridViewWarningImage";
            gridViewWarningImage.Size = new System.Drawing.Size(32, 32);
            gridViewWarningImage.TabIndex = 0;
            gridViewWarningImage.Visible = false;
            //
            // DataObjectGrid
            //
            AutoScaleDimensions = new System.Drawing.SizeF(9.0F, 19.0F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(gridAlertsSplitContainer);
            Name = "DataObjectGrid";
            Size = new System.Drawing.Size(477, 670);
            ((System.ComponentModel.ISupportInitialize)gridControl1).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).EndInit();
            gridAlertsSplitContainer.Panel1.ResumeLayout(false);
            gridAlertsSplitContainer.Panel1.PerformLayout();
            gridAlertsSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridAlertsSplitContainer).EndInit();
            gridAlertsSplitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
