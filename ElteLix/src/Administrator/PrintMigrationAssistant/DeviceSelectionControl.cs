/*
 * Shows a checkable grid of devices from the device cache, minus those filtered out against the
 * chosen server, and keeps the assistant's selected devices in step with the check boxes. The
 * selection lives in Resources under SelectedDevices, and the grid's binding list is also handed
 * to the data object as Devices. CreateDataSource builds the rows and checks those already
 * selected, or all of them when none are; each ListChanged then rewrites SelectedDevices from the
 * checked rows. Server and Driver cells get combo-box editors and are greyed and locked when a
 * Modify or Assign permission check reports something or the device has a pending action.
 */
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ConfigurationAssistant;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using System;
using System.ComponentModel;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.Servers;
using System.Drawing;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
	public partial class DeviceSelectionControl : AssistantPopupControl
	{
		private IContainer components;
		private GridControl gridControl1;
		private NotCustomizableGridView gridView1;
		private RepositoryItemComboBox serverRepositoryItemComboBox;
		private RepositoryItemComboBox driverRepositoryItemComboBox;
		private Button addDeviceButton;
		private Label descriptionLabel;
		private Label informationLabel;
		private Label infoIconLabel;
		private VerificationContext verificationContext;

		public DeviceSelectionControl()
		{
			this.InitializeComponent();
			this.VerificationContext = new VerificationContext();
			this.driverRepositoryItemComboBox.EditValueChanged += new EventHandler( this.driverRepositoryItemComboBox_EditValueChanged );
			this.serverRepositoryItemComboBox.EditValueChanged += new EventHandler( this.serverRepositoryItemComboBox_EditValueChanged );
			this.gridView1.OptionsBehavior.Editable = true;
			this.gridView1.Appearance.Row.Options.UseForeColor = true;
			this.gridView1.OptionsBehavior.PopulateColumns = false;
			this.gridView1.OptionsBehavior.Editable = true;
			this.gridView1.BestFitColumns();
			this.gridView1.CustomDrawCell += new RowCellCustomDrawEventHandler( this.gridView1_CustomDrawCell );
			this.gridView1.ShowingEditor += new CancelEventHandler( this.gridView1_ShowingEditor );
			this.gridView1.RowCellStyle += new RowCellStyleEventHandler( this.gridView1_RowCellStyle );
			this.gridView1.CustomRowCellEditForEditing += new CustomRowCellEditEventHandler( this.gridView1_CustomRowCellEditForEditing );
			this.addDeviceButton.Text = Strings.Add;
			// SelectedDevices must already resolve to a list here, since CreateDataSource reads
			// its Count first.
			BindingList<DeviceObject> dataSource = this.CreateDataSource();
			// The handler is attached only after the list is filled, so the Adds inside
			// CreateDataSource don't rewrite SelectedDevices mid-loop.
			dataSource.ListChanged += new ListChangedEventHandler( this.dataSource_ListChanged );
			this.ConfigurationAssistantDataObject.Devices = dataSource;
			this.gridControl1.DataSource = dataSource;
			GridColumn column = this.gridView1.Columns.ColumnByFieldName( "Selected" );
			// A narrow column pinned to the left holds the selection check box.
			column.Width = 15;
			column.Caption = "";
			column.OptionsColumn.AllowEdit = true;
			column.OptionsColumn.FixedWidth = true;
			column.Fixed = FixedStyle.Left;
			// Toggling the check box posts the editor at once, so the row's Selected changes,
			// ListChanged fires and SelectedDevices updates without leaving the cell.
			RepositoryItemCheckEdit checkEdit = column.ColumnEdit as RepositoryItemCheckEdit;
			if( checkEdit != null )
				checkEdit.EditValueChanged += new EventHandler( DeviceSelectionControl_EditValueChanged );
			GridColumn column2 = this.gridView1.Columns.ColumnByFieldName( "Name" );
			column2.Width = 80;
			column2.Caption = Strings.Device;
			// The 255-character limit takes effect only if this column's editor is a text edit.
			this.SetMaxLength( column2, 255 );
			GridColumn column3 = this.gridView1.Columns.ColumnByFieldName( "DeviceType" );
			column3.Width = 80;
			column3.Caption = Strings.DeviceType;
			GridColumn column4 = this.gridView1.Columns.ColumnByFieldName( "Server" );
			column4.Width = 80;
			column4.Caption = Strings.Server;
			// The server choices are filled once here, so servers added later don't appear until
			// the control is rebuilt.
			this.serverRepositoryItemComboBox.Items.AddRange( ( from s in ServerCache.GetServerList( this.ProductType, true )
																							select s.Name ).ToArray() );
			GridColumn column5 = this.gridView1.Columns.ColumnByFieldName( "Driver" );
			column5.Width = 80;
			column5.Caption = Strings.Driver;
		}

		/// <summary>Lists the devices again, keeping those selected.</summary>
		public void RefreshDevices()
		{
			BindingList<DeviceObject> dataSource = this.CreateDataSource();
			dataSource.ListChanged += new ListChangedEventHandler( this.dataSource_ListChanged );
			this.ConfigurationAssistantDataObject.Devices = dataSource;
			// Assigned after CreateDataSource has re-matched the selection to the new rows.
			this.ConfigurationAssistantDataObject.SelectedDevices = this.SelectedDevices;
			this.gridControl1.DataSource = dataSource;
		}

		/// <summary>
		/// Does nothing when the column has no editor or its editor is not a text edit.
		/// </summary>
		private void SetMaxLength( GridColumn column, int textMaxLength )
		{
			RepositoryItem i;
			RepositoryItemTextEdit textEdit;
			i = column.ColumnEdit;
			if( i == null )
				return;
			textEdit = i as RepositoryItemTextEdit;
			if( textEdit == null )
				return;
			textEdit.MaxLength = textMaxLength;
		}

		protected override void configurationAssistantDataObject_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			base.configurationAssistantDataObject_PropertyChanged( sender, e );
		}

		private void gridView1_ShowingEditor( object sender, CancelEventArgs e )
		{
			// Only Server and Driver cells are guarded; every other column edits freely.
			if( gridView1.FocusedColumn.Name != "Server" && gridView1.FocusedColumn.Name != "Driver" )
				return;
			var deviceObject = gridView1.GetRow( gridView1.FocusedRowHandle ) as DeviceObject;
			if( deviceObject == null || deviceObject.Device == null )
				return;
			var device = deviceObject.Device;
			// The device should be disabled in the following scenarios:
			// - We don't have permission to modify the device
			// - We don't have permission to assign the device to another server
			// - The device has pending actions
			if( this.CheckPermission( device, "Modify" ) != null || this.CheckPermission( device, "Assign" ) != null || device.Actions.Any( a => a.IsPending ) )
			{
				e.Cancel = true;
				return;
			}
		}

		private void gridView1_RowCellStyle( object sender, RowCellStyleEventArgs e )
		{
			if( e.Column.Name != "Server" && e.Column.Name != "Driver" )
				return;
			var deviceObject = gridView1.GetRow( e.RowHandle ) as DeviceObject;
			if( deviceObject == null || deviceObject.Device == null )
				return;
			var device = deviceObject.Device;
			// Same three conditions as gridView1_ShowingEditor, so the greyed cells are exactly
			// the ones that refuse an editor.
			if( this.CheckPermission( device, "Modify" ) != null || this.CheckPermission( device, "Assign" ) != null || device.Actions.Any( a => a.IsPending ) )
				e.Appearance.ForeColor = Color.Gray;
		}

		private void gridView1_CustomRowCellEditForEditing( object sender, CustomRowCellEditEventArgs e )
		{
			// Other columns will have their default treatment.
			if( e.Column.Name == "Server" )
				e.RepositoryItem = this.serverRepositoryItemComboBox;
			// Both combos are shared instances, one for every row's Server cell and one for every
			// Driver cell.
			if( e.Column.Name == "Driver" )
				e.RepositoryItem = this.driverRepositoryItemComboBox;
		}

		private void gridView1_CustomDrawCell( object sender, RowCellCustomDrawEventArgs e )
		{
		}

		public override bool IsAcceptable
		{
			get
			{
				// True when the grid lists at least one device or a selection remains; an empty
				// device list with an earlier selection still passes.
				return ( this.ConfigurationAssistantDataObject.Devices != null && this.ConfigurationAssistantDataObject.Devices.Count > 0 ) || this.SelectedDevices.Count > 0;
			}
		}

		private string CheckPermission( Device device, string action )
		{
			// Sends a single-device Permission check for the given action and returns whatever
			// text the context reports.
			return this.VerificationContext.Check( new VerificationObject() { Target = "Permission", Value = action, Objects = new List<Device> { device } } );
		}

		private bool ShouldFilterOut( Device device )
		{
			var server = this.ConfigurationAssistantDataObject.HSSServer;
			// Needs HSSServer to be set. A TraditionalDevice of the same type as the server is
			// hidden; when the server type is "7", a device of type "1" stays and one of type "3"
			// is dropped.
			return ( device is TraditionalDevice && device.DeviceType == server.DeviceType ) || ( server.DeviceType == "7" && device.DeviceType != "1" );
		}

		private BindingList<DeviceObject> CreateDataSource()
		{
			var selectedDevicesDataSource = new BindingList<DeviceObject>();
			// On a first fill with nothing selected, every listed device starts checked.
			bool noneSelected = this.SelectedDevices.Count == 0;
			foreach( var d in DeviceCache.GetDeviceList( this.ProductType, true ).Where( d => !this.ShouldFilterOut( d ) ) )
			{
				var deviceObject = new DeviceObject { Device = d, Selected = noneSelected || this.SelectedDevices.Any( dd => dd.Device.Name == d.Name ) };
				selectedDevicesDataSource.Add( deviceObject );
				if( deviceObject != null )
				{
					// Prefers the Device object already held in the selection under the same name,
					// so changes made to it carry over to the new row.
					deviceObject.Device = this.SelectedDevices.Where( d2 => d.Name == d2.Device.Name ).Select( d2 => d2.Device ).FirstOrDefault() ?? d;
					// Drops every entry of that name and re-adds only the new row if checked, so
					// each name appears once; entries for devices no longer listed stay.
					this.SelectedDevices.RemoveAll( d2 => d.Name == d2.Device.Name );
					if( deviceObject.Selected )
						this.SelectedDevices.Add( deviceObject );
				}
			}

			return selectedDevicesDataSource;
		}

		private void addDeviceButton_Click( object sender, EventArgs e )
		{
			ElteLix.Administrator.ViewManagement.ViewManager.ShowAddWizard<Wizards.TraditionalDevice.DeviceWizard>( ContextViewSites.Popup, this.ViewRegistry.ViewHandle );
			// Rebuilds the rows so a device added through the wizard can show up in the grid.
			this.RefreshDevices();
		}

		#region - Properties -
		public List<DeviceObject> SelectedDevices
		{
			get { return ( List<DeviceObject> )this.Resources[ "SelectedDevices" ]; }
			set { this.Resources[ "SelectedDevices" ] = value; }
		}

		private VerificationContext VerificationContext
		{
			get { return this.verificationContext; }
			set { this.verificationContext = value; }
		}

		#endregion

		#region - Event Handlers -
		private void dataSource_ListChanged( object sender, ListChangedEventArgs e )
		{
			// Rebuilds the selection from scratch out of the bound list, in row order.
			this.SelectedDevices.Clear();
			this.SelectedDevices.AddRange( ( ( BindingList<DeviceObject> )sender ).Where( d => d.Selected ) );
		}

		private void DeviceSelectionControl_EditValueChanged( object sender, EventArgs e )
		{
			// Commits the editor's value to the row right away instead of waiting for focus to
			// leave the cell.
			this.gridView1.PostEditor();
		}

		private void driverRepositoryItemComboBox_EditValueChanged( object sender, EventArgs e )
		{
			this.gridView1.PostEditor();
		}

		private void serverRepositoryItemComboBox_EditValueChanged( object sender, EventArgs e )
		{
			this.gridView1.PostEditor();
		}
		#endregion
	}
}
