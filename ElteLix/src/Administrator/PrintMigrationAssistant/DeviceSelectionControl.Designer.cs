using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ViewManagement;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
	partial class DeviceSelectionControl
	{
		/// <summary>The control type of the devices and servers listed.</summary>
		private DeviceControlType ProductType
		{
			get { return DeviceControlType.EvritroControlled; }
		}

		private ViewRegistry ViewRegistry
		{
			get { return new ViewRegistry( this ); }
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.gridControl1 = new GridControl();
			this.gridView1 = new NotCustomizableGridView();
			this.serverRepositoryItemComboBox = new RepositoryItemComboBox();
			this.driverRepositoryItemComboBox = new RepositoryItemComboBox();
			this.addDeviceButton = new System.Windows.Forms.Button();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.informationLabel = new System.Windows.Forms.Label();
			this.infoIconLabel = new System.Windows.Forms.Label();
			RepositoryItemCheckEdit selectedCheckEdit = new RepositoryItemCheckEdit();
			this.SuspendLayout();
			this.Resources[ "SelectedDevices" ] = new List<DeviceObject>();
			// 
			// gridControl1
			// 
			this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControl1.MainView = this.gridView1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.RepositoryItems.AddRange( new RepositoryItem[] { this.serverRepositoryItemComboBox, this.driverRepositoryItemComboBox, selectedCheckEdit } );
			this.gridControl1.ViewCollection.AddRange( new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridView1 } );
			// 
			// gridView1
			// 
			foreach( string fieldName in new[] { "Selected", "Name", "DeviceType", "Server", "Driver" } )
				this.gridView1.Columns.Add( new GridColumn { FieldName = fieldName, Name = fieldName, Visible = true, VisibleIndex = this.gridView1.Columns.Count } );
			this.gridView1.Columns[ 0 ].ColumnEdit = selectedCheckEdit;
			this.gridView1.GridControl = this.gridControl1;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.ReadOnly = false; // the devices are ticked in the grid
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size( 600, 45 );
			this.descriptionLabel.Text = Strings.Device;
			// 
			// infoIconLabel, informationLabel
			// 
			this.infoIconLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.infoIconLabel.Name = "infoIconLabel";
			this.infoIconLabel.Size = new System.Drawing.Size( 600, 4 );
			this.informationLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.informationLabel.Name = "informationLabel";
			this.informationLabel.Size = new System.Drawing.Size( 600, 20 );
			// 
			// addDeviceButton
			// 
			this.addDeviceButton.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.addDeviceButton.Name = "addDeviceButton";
			this.addDeviceButton.Size = new System.Drawing.Size( 75, 26 );
			this.addDeviceButton.Click += new System.EventHandler( this.addDeviceButton_Click );
			// 
			// DeviceSelectionControl
			// 
			this.Controls.Add( this.gridControl1 );
			this.Controls.Add( this.descriptionLabel );
			this.Controls.Add( this.addDeviceButton );
			this.Controls.Add( this.informationLabel );
			this.Controls.Add( this.infoIconLabel );
			this.Name = "DeviceSelectionControl";
			this.Size = new System.Drawing.Size( 600, 400 );
			this.ResumeLayout( false );
		}
	}
}
