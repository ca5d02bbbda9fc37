/*
 * Shows a wizard page that lists every device in the assistant's data object, with its current
 * terminal type and a derived action. The constructor loads the system's terminal types (without
 * the PC type) into the combo boxes, then builds the grid rows through CreateDataSource and
 * AddDevice. AddDevice makes one DeviceTerminalObject per device. That object's XmlTerminalType
 * setter recomputes Action, so any change of type also updates the Action column. Clicking a
 * cell's Plus button shows the shared terminalTypeComboBox, and picking a value writes the new
 * type back to the focused row. RefreshControl rebuilds the rows from the data object's
 * DeviceReleaseStations, whose values supply default types for devices with no matching station
 * type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ComboBox = System.Windows.Forms.ComboBox;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    public class TerminalTypeSelectionControl : AssistantPopupControl
    {
        private XmlTerminalType previousSelection;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox terminalTypeComboBox;
        private System.Windows.Forms.Label typeSelectionPrompt;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.Label informationLabel;
        private System.Windows.Forms.Label label3;
        private ElteLix.Administrator.ContextViews.GridControl gridControl1;
        private ElteLix.Administrator.ContextViews.NotCustomizableGridView gridView1;
        private GridColumn device;
        private GridColumn port;
        private GridColumn controller;
        private GridColumn action;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox xmlTerminalTypeItemComboBox;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit plainItemTextEdit;

        private class DeviceTerminalObject
        {
            private XmlTerminalType xmlTerminalType;
            /// <summary>
            /// Shared marker for a device with several terminal types. Both the setter and
            /// ReleaseStationRequired compare against it.
            /// </summary>
            public static XmlTerminalType multipleTerminalTypes = ElteLix.Administrator.ContextViews.EvritroStations.TerminalTypeListBoxEditor.DefaultLabel;

            /// <summary>
            /// The terminal type associated with the device.  Update the action based on the terminal type, when it changes.
            /// </summary>
            public XmlTerminalType XmlTerminalType
            {
                get
                {
                    return this.xmlTerminalType;
                }
                // Action is recomputed on every assignment. It becomes "Modify" when
                // ReleaseStationRequired is true, otherwise "Keep" when the value is the
                // multiple-types marker, otherwise an empty string.
                set
                {
                    this.xmlTerminalType = value;
                    // Update action and class
                    String action = String.Empty;
                    if (this.ReleaseStationRequired() == true)
                    {
                        action = "Modify";
                    }
                    else if (this.XmlTerminalType == multipleTerminalTypes)
                    {
                        action = "Keep";
                    }
                    this.Action = action;
                }
            }

            /// <summary>
            /// Indicates if a release station is required or not.
            /// </summary>
            /// <returns>True if a release station is required.</returns>
            public Boolean ReleaseStationRequired()
            {
                // Worked example: a device whose TerminalTypes holds only A compares against A, so
                // setting B requires a release station and setting A does not. A device with zero
                // or two types compares against the marker, so setting A gives true and setting
                // the marker gives false. A null type always gives false.
                XmlTerminalType deviceTerminalType = this.Device.TerminalTypes.Count == 1 ? this.Device.TerminalTypes.First() : multipleTerminalTypes;
                return this.XmlTerminalType != null && this.XmlTerminalType != deviceTerminalType;
            }

            /// <summary>
            /// Changes the action and terminal type from the current to the new selection.
            /// </summary>
            /// <param name="newSelection">The terminal type which is being changed to.</param>
            public void ChangeTerminalType(XmlTerminalType newSelection)
            {
                // If this is the first modification then set the old terminal type to the new and exit.
                if (this.XmlTerminalType == null)
                {
                    // A row with no type yet simply takes newSelection, and through the setter
                    // this also sets Action.
                    this.XmlTerminalType = newSelection;
                    return;
                }
                // Flip the class if there has been a class change.
                if (this.XmlTerminalType.MembershipClass == newSelection.MembershipClass)
                {
                    return;
                }
            }

            public DeviceTerminalObject(DeviceObject device, XmlTerminalType xmlTerminalType)
            {
                // Device must be assigned before any XmlTerminalType assignment, because the
                // setter calls ReleaseStationRequired, which reads Device.
                this.Device = device;
                if (this.Device.IsSecuReleaseDevice == true)
                {
                    // Only this kind of device keeps the type passed in by AddDevice. Every other
                    // device derives its type from its own release stations below.
                    this.XmlTerminalType = xmlTerminalType;
                    return;
                }
                // More than one station gives the marker, exactly one gives that station's type,
                // and none leaves the type null.
                if (this.Device.ReleaseStations.Count() > 1)
                {
                    this.XmlTerminalType = multipleTerminalTypes;
                    return;
                }
                if (this.Device.ReleaseStations.Count() == 1)
                {
                    ReleaseStation releaseStation = this.Device.ReleaseStations.ElementAt(0);
                    this.XmlTerminalType = releaseStation.TerminalType;
                    return;
                }
                this.XmlTerminalType = null;
            }

            public DeviceObject Device { get; private set; }
            public String Action { get; set; }
        }

        public TerminalTypeSelectionControl()
        {
            this.InitializeComponent();
            this.descriptionLabel.Text = "The Current Terminal Type column shows the terminal types currently installed on your print devices.  The Upgraded Terminal Type and Action columns define the terminal types to be installed and the tasks to be performed when the upgrade runs.";
            this.typeSelectionPrompt.Text = "Select the terminal types you want to install on your upgraded print devices:";
            this.informationLabel.Text = "Devices with multiple terminal types installed can't be upgraded to a single Upgraded Terminal Type.  It is possible to install different Upgraded Terminal Types on those print devices, but this will result in a more complex upgrade.  If you wish do this, after you finish this wizard you can change the terminal type for each unsupported device in the Administrator Console.";

            // Create a list of all the available terminal types for this system and initialize the lists for the combo boxes
            if (this.DesignMode == false)
            {
                try
                {
                    var terminalTypes = ServerHost.Current.Populate<XmlTerminalType>();
                    this.XmlTerminalTypes = new List<XmlTerminalType>(terminalTypes);
                    // The PC terminal type is removed so it cannot be offered. List.Remove does
                    // nothing if the type is absent.
                    this.XmlTerminalTypes.Remove(TerminalTypeListBoxEditor.pcTerminalType);

                    // Setup the combo boxes
                    this.terminalTypeComboBox.DisplayMember = "Name";
                    // The selection is cleared and the handler attached only after DataSource is
                    // set. This keeps the setup changes from running the handler, which writes to
                    // the focused grid row.
                    this.terminalTypeComboBox.DataSource = this.XmlTerminalTypes;
                    this.terminalTypeComboBox.SelectedItem = null;
                    this.terminalTypeComboBox.SelectedValueChanged += this.terminalTypeComboBox_SelectedValueChanged;
                    // The grid's repository combo box gets the same list as the standalone combo
                    // box.
                    this.xmlTerminalTypeItemComboBox.Items.AddRange(this.XmlTerminalTypes);
                }
                catch (Exception exception)
                {
                    CommonExceptionHandler.ShowException(exception);
                    // If Populate throws, XmlTerminalTypes is still unassigned, so it falls back
                    // to an empty list. AddDevice loops over this list and needs it non-null.
                    this.XmlTerminalTypes = this.XmlTerminalTypes ?? new List<XmlTerminalType>();
                }
            }
            // This must be set before CreateDataSource, because AddDevice reads its values. It
            // starts empty, so at construction time no earlier selections supply defaults.
            this.DeviceReleaseStations = new Dictionary<DeviceObject, XmlTerminalType>();

            // Setup the grid
            this.gridControl1.DataSource = this.CreateDataSource();
            this.gridView1.OptionsSelection.MultiSelect = false;
            // The four columns share the width evenly. For example, a 600-pixel display rectangle
            // gives 150 pixels per column.
            Int32 columnWidth = this.DisplayRectangle.Width / 4;
            for (Int32 columnIndex = 0; columnIndex < this.gridView1.Columns.Count; columnIndex += 1)
            {
                GridColumn column = this.gridView1.Columns[columnIndex];
                column.Width = columnWidth;
                // Every column is made editable first, and the controller column is switched back
                // to read-only below.
                column.OptionsColumn.ReadOnly = false;

                // These indexes match the column order given to Columns.AddRange in
                // InitializeComponent: device, port, controller, action.
                const Int32 DeviceColumnIndex = 0;
                const Int32 PortColumnIndex = 1;
                const Int32 ControllerColumnIndex = 2;
                const Int32 ActionColumnIndex = 3;

                switch (columnIndex)
                {
                    case DeviceColumnIndex:
                        column.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
                        column.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                        column.SortIndex = 0;
                        break;

                    case PortColumnIndex:
                        // DeviceTerminalObject has no Port member, so this column is declared as
                        // an unbound string.
                        column.UnboundType = DevExpress.Data.UnboundColumnType.String;
                        break;

                    case ControllerColumnIndex:
                        column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                        // The terminal type cell is shown through this converter and cannot be
                        // edited in place.
                        column.DisplayFormat.Format = new ListBoxItemTypeConverter<XmlTerminalType>();
                        column.OptionsColumn.ReadOnly = true;
                        break;

                    case ActionColumnIndex:
                        break;
                }
            }

            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.OptionsView.ShowColumnHeaders = true;

            // Rows come only from the devices; users cannot add new rows.
            this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.None;
            // Moving focus to any column other than device or action closes an open editor.
            this.gridView1.FocusedColumnChanged += (sender, e) =>
            {
                DevExpress.XtraGrid.Views.Grid.ColumnView view = sender as DevExpress.XtraGrid.Views.Grid.ColumnView;
                if (view.FocusedColumn != this.device && view.FocusedColumn != this.action)
                {
                    if (view.IsEditing)
                    {
                        view.CloseEditor();
                    }
                }
            };
            this.gridView1.ShowingEditor += this.gridView1_ShowingEditor;
            this.gridView1.CustomRowCellEdit += this.gridView1_CustomRowCellEdit;
        }

        /// <summary>
        /// This method overrides the base class to detect changes to the assistant engine's data object.
        /// </summary>
        protected override void configurationAssistantDataObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.configurationAssistantDataObject_PropertyChanged(sender, e);
        }

        /// <summary>
        /// Lists the chosen devices again, with the terminal types last selected for them.
        /// </summary>
        public void RefreshControl()
        {
            // The data object's dictionary is taken again in case it was replaced, with an empty
            // one as fallback. The rows are then rebuilt so AddDevice uses the current selections.
            this.DeviceReleaseStations = this.ConfigurationAssistantDataObject.DeviceReleaseStations ?? new Dictionary<DeviceObject, XmlTerminalType>();
            this.gridControl1.DataSource = this.CreateDataSource();
        }

        /// <summary>
        /// Build the data structure for the gridControl from the configuration assistant engine.
        /// </summary>
        /// <returns>The populated data structure required by the DataGrid.</returns>
        private List<DeviceTerminalObject> CreateDataSource()
        {
            // Create a list of objects to use as a data source
            var dataSource = new List<DeviceTerminalObject>();

            // Update the data grid data source with updated terminal type information from the device objects
            foreach (DeviceObject device in this.ConfigurationAssistantDataObject.Devices)
            {
                this.AddDevice(dataSource, device);
            }
            return dataSource;
        }

        /// <summary>
        /// Worked example: two stations of type A, where A is in XmlTerminalTypes, collect {A} and
        /// the row gets A. Stations of types A and B collect two types and the row gets the marker.
        /// A station whose type is not in XmlTerminalTypes collects nothing, so the row gets the
        /// default selection, which may be null.
        /// </summary>
        private void AddDevice(List<DeviceTerminalObject> deviceObjects, DeviceObject device)
        {
            XmlTerminalType terminalType = null;
            {
                // Collect all the terminal types assigned to the release stations on this device
                List<XmlTerminalType> releaseStationTerminalTypes = new List<XmlTerminalType>();
                foreach (BaseStation releaseStation in device.ReleaseStations)
                {
                    XmlTerminalType releaseStationTerminalType = releaseStation.TerminalType;
                    foreach (XmlTerminalType sTerminalType in XmlTerminalTypes)
                    {
                        // Equals matching keeps only types the control can offer. The Contains
                        // test stops a type shared by several stations from being counted twice.
                        if ((releaseStationTerminalType.Equals(sTerminalType)) &&
                            (!releaseStationTerminalTypes.Contains(releaseStationTerminalType)))
                        {
                            releaseStationTerminalTypes.Add(releaseStationTerminalType);
                        }
                    }
                }

                // Determine the class of terminal types in the system
                XmlClasses xmlTerminalClass = TerminalTypeListBoxEditor.DefaultLabel.MembershipClass;
                // Without any collected type, the class falls back to that of the multiple-types
                // marker.
                if (releaseStationTerminalTypes.Count >= 1)
                {
                    xmlTerminalClass = releaseStationTerminalTypes[0].MembershipClass;
                }

                // According to the class of the first terminal, select a terminal type from the
                // list containing the previous selections.
                XmlTerminalType defaultTerminalTypeSelection = null;
                foreach (XmlTerminalType previousSelection in DeviceReleaseStations.Values)
                {
                    // The null test makes the first matching value in the dictionary's enumeration
                    // order win.
                    if (defaultTerminalTypeSelection == null && previousSelection.MembershipClass == xmlTerminalClass)
                    {
                        defaultTerminalTypeSelection = previousSelection;
                    }
                }

                switch (releaseStationTerminalTypes.Count)
                {
                    case 1:
                        // Indicate that the terminal types match
                        terminalType = releaseStationTerminalTypes[0];
                        break;

                    case 0:
                        // Indicate terminal types not found by using the default selection from the combo box.
                        terminalType = defaultTerminalTypeSelection;
                        break;

                    default:
                        // Indicate multiple release station classes
                        terminalType = DeviceTerminalObject.multipleTerminalTypes;
                        break;
                }
            }
            // This type is used directly only for devices the constructor treats as the special
            // release device; other devices derive their type from their stations.
            DeviceTerminalObject deviceObj = new DeviceTerminalObject(device, terminalType);
            deviceObjects.Add(deviceObj);
        }

        /// <summary>A Boolean indicating whether the control’s information is acceptable and the control can be exited.</summary>
        public override Boolean IsAcceptable
        {
            get
            {
                // This page never blocks the assistant from moving on.
                return true;
            }
        }

        /// <summary>
        /// When this editor shows, scan the list of allowable actions on each device row and its controller.
        /// </summary>
        private void gridView1_ShowingEditor(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            DeviceTerminalObject device = this.gridView1.GetFocusedRow() as DeviceTerminalObject;
            // The focused row is null when it is not a DeviceTerminalObject, and then no button is
            // added.
            if (device != null)
            {
                // Create an new repository item for card editing.
                DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton();
                button.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Plus;
                DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
                repositoryItemButtonEdit.Buttons.Add(button);
                // Runs when the Plus button is pressed: it preselects the row's current type and
                // shows the combo box in a new popup.
                DevExpress.XtraEditors.Controls.ButtonPressedEventHandler cardButtonClick = (cardEditorSender, cardEditorValue) =>
                {
                    terminalTypeComboBox.Enabled = true;
                    terminalTypeComboBox.SelectedItem = device.XmlTerminalType;
                    PopupContainerEdit container = gridView1.ActiveEditor as PopupContainerEdit;
                    PopupContainerControl popupControl = new PopupContainerControl();
                    container.EditValue = "Custom Assignment";
                    container.Popup += (EventHandler)((popupSender, popupEditValue) =>
                    {
                        container.Properties.PopupControl = popupControl;
                    });
                    container.Properties.PopupControl = popupControl;
                    // Controls.Add moves a control to a new parent. Adding the combo box to the
                    // grid below therefore takes it back out of this popup.
                    container.Properties.PopupControl.Controls.Add(terminalTypeComboBox);
                    
                    container.ClosePopup();
                    // Closing and reopening the popup makes the newly assigned popup control take
                    // effect.
                    container.ShowPopup();
                    container.QueryResultValue += (QueryResultValueEventHandler)((qrvSender, qrvValue) =>
                    {
                        // The editor's result value is whatever the combo box has selected when
                        // the popup closes.
                        qrvValue.Value = terminalTypeComboBox.SelectedItem;
                    });
                    DevExpress.XtraGrid.GridControl myGrid = container.Parent as DevExpress.XtraGrid.GridControl;
                    myGrid.Controls.Add(terminalTypeComboBox);
                    terminalTypeComboBox.Visible = true;
                    terminalTypeComboBox.BringToFront();
                    // The combo box ends up as a visible child of the grid, near its top-left
                    // corner.
                    terminalTypeComboBox.Location = new Point(0, 3);
                };
                repositoryItemButtonEdit.ButtonClick += cardButtonClick;
                // Only a button-style active editor gets the extra button and click handler. The
                // action column's popup editor qualifies, since a PopupContainerEdit is a
                // ButtonEdit.
                ButtonEdit activeEditor = gridView1.ActiveEditor as ButtonEdit;
                if (activeEditor != null)
                {
                    activeEditor.Properties.Buttons.Add(button);
                    activeEditor.ButtonClick += cardButtonClick;
                }
            }
        }

        /// <summary>
        /// When a new repository item is assigned to an edited control, use to show a context sensitive choices.
        /// </summary>
        private void gridView1_CustomRowCellEdit(Object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            // Column moving is disabled, so the visible index matches the index in Columns. This
            // lookup therefore finds the column being edited.
            GridColumn actionColumn = this.gridView1.Columns[e.Column.VisibleIndex];
            if (actionColumn == this.action)
            {
                // Create a repository item edit for the action field.
                DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton();
                button.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Plus;
                // Giving the action cells a popup container editor is what lets the click handler
                // cast ActiveEditor to PopupContainerEdit. ReadOnly stops typing, so values arrive
                // only through the popup.
                DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit realColumnEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
                realColumnEdit.ReadOnly = true;
                realColumnEdit.Buttons.Add(button);

                realColumnEdit.EditValueChanged += this.RealColumnEdit_EditValueChanged;
                e.RepositoryItem = realColumnEdit;
            }
        }

        private void RealColumnEdit_EditValueChanged(Object sender, EventArgs e)
        {
        }

        private void terminalTypeComboBox_SelectedValueChanged(Object sender, EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // With no ValueMember set, SelectedValue is the selected XmlTerminalType itself. The
            // setter then also recomputes the row's Action.
            DeviceTerminalObject device = gridView1.GetFocusedRow() as DeviceTerminalObject;
            device.XmlTerminalType = combo.SelectedValue as XmlTerminalType;
            device.ChangeTerminalType(combo.SelectedValue as XmlTerminalType);
            // Refreshing shows the new Action before the editor closes and the combo box is hidden
            // again.
            gridView1.RefreshData();
            gridView1.CloseEditor();
            combo.Visible = false;
        }

        /// <summary>
        /// The terminal type used to change the terminal types on devices.
        /// </summary>
        public XmlTerminalType XmlTerminalType { get; set; }

        /// <summary>
        /// This Dictionary associates each device, present in the system when this class is initialized,
        /// to the last release station selected for that device. This Dictionary outlives this control,
        /// so this control does not know when or if this Dictionary is replaced. Therefore, whenever
        /// the _DeviceReleaseStation is made referrable to a different Dictionary, the calling entity
        /// must set this property to the new Dictionary.
        /// </summary>
        public Dictionary<DeviceObject, XmlTerminalType> DeviceReleaseStations { get; set; }

        /// <summary>
        /// This property determines hsh the combo boxes will contain.
        /// </summary>
        public List<XmlTerminalType> XmlTerminalTypes { get; set; }

        /// <summary>
        /// The assistant engine used to create the wizard pages specific to devices.
        /// </summary>
        private new ConfigurationAssistantDataObject ConfigurationAssistantDataObject { get { return base.ConfigurationAssistantDataObject; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The FieldName values bind the columns to DeviceTerminalObject members, so the controller
        /// column shows XmlTerminalType. The Port column has no matching member.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.terminalTypeComboBox = new System.Windows.Forms.ComboBox();
            this.typeSelectionPrompt = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.informationLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.gridControl1 = new ElteLix.Administrator.ContextViews.GridControl();
            this.gridView1 = new ElteLix.Administrator.ContextViews.NotCustomizableGridView();
            this.device = new GridColumn();
            this.port = new GridColumn();
            this.controller = new GridColumn();
            this.action = new GridColumn();
            this.xmlTerminalTypeItemComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.plainItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xmlTerminalTypeItemComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.plainItemTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // terminalTypeComboBox
            // 
            this.terminalTypeComboBox.FormattingEnabled = true;
            this.terminalTypeComboBox.Name = "terminalTypeComboBox";
            this.terminalTypeComboBox.Size = new System.Drawing.Size(200, 21);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(600, 45);
            // 
            // typeSelectionPrompt
            // 
            this.typeSelectionPrompt.Dock = System.Windows.Forms.DockStyle.Top;
            this.typeSelectionPrompt.Name = "typeSelectionPrompt";
            this.typeSelectionPrompt.Size = new System.Drawing.Size(600, 20);
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this.xmlTerminalTypeItemComboBox,
                this.plainItemTextEdit});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new GridColumn[] {
                this.device,
                this.port,
                this.controller,
                this.action});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            // 
            // device
            // 
            this.device.FieldName = "Device";
            this.device.Name = "device";
            this.device.Visible = true;
            this.device.VisibleIndex = 0;
            // 
            // port
            // 
            this.port.FieldName = "Port";
            this.port.Name = "port";
            this.port.Visible = true;
            this.port.VisibleIndex = 1;
            // 
            // controller
            // 
            this.controller.FieldName = "XmlTerminalType";
            this.controller.Name = "controller";
            this.controller.Visible = true;
            this.controller.VisibleIndex = 2;
            // 
            // action
            // 
            this.action.FieldName = "Action";
            this.action.Name = "action";
            this.action.Visible = true;
            this.action.VisibleIndex = 3;
            // 
            // xmlTerminalTypeItemComboBox
            // 
            this.xmlTerminalTypeItemComboBox.Name = "xmlTerminalTypeItemComboBox";
            // 
            // plainItemTextEdit
            // 
            this.plainItemTextEdit.Name = "plainItemTextEdit";
            // 
            // informationLabel
            // 
            this.informationLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.informationLabel.Name = "informationLabel";
            this.informationLabel.Size = new System.Drawing.Size(600, 60);
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(600, 10);
            // 
            // TerminalTypeSelectionControl
            // 
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.typeSelectionPrompt);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.informationLabel);
            this.Controls.Add(this.label3);
            this.Name = "TerminalTypeSelectionControl";
            this.Size = new System.Drawing.Size(600, 400);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xmlTerminalTypeItemComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.plainItemTextEdit)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
