using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;

using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.PrinterDevices;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Controls.Diagram;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{

  public partial class OverviewControl
    : ContextViewControl
  {
    private DiagramElementSize diagramElementSize;
    // An optional set of names (which may match properties of this objects class)
    // which can be refreshed without the need to repopulate the entire underlying ObjectSet
    private System.Collections.Generic.List<String> refreshPropertyNameList;

    private DevExpress.XtraBars.Docking.AutoHideContainer autoHideContainerBottom;
    private System.ComponentModel.IContainer components;
    private AutoSizeVerticalLayoutPanel autoSizeVerticalLayoutPanel1;
    private System.Windows.Forms.Panel ContentPanel;
    private PropertyGrid propertyGrid1;
    private FilteredPrintServerOverviewControl filteredPrintServerOverviewControl1;
    private DevExpress.XtraBars.Docking.DockManager dockManager;
    private DevExpress.XtraBars.Docking.DockPanel propertiesPanel;
    private DevExpress.XtraBars.Docking.ControlContainer propertiesDockPanel_Container;
    private DatabaseOfflineControl databaseOfflineControl1;

    public OverviewControl()
      : base(null)
    {
      InitializeComponent();

      // Set the data source for the filteredPrintServerOverview
      this.filteredPrintServerOverviewControl1.PrintServerOverviewControl.EditorOwner = OutputManagementMiscellaneousControlBase.EditorOwner as BindingList<DiagramObject>;

      this.diagramElementSize = DiagramElementSize.MinSize;
      this.GridItemExpansionState = new PropertyGridItemExpansionState();
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing && this.components != null )
      {
        this.components.Dispose();
      }
      base.Dispose( disposing );
    }

    new private ContextViewMenu ContextMenu
    {
      get;
      set;
    }

    public override void Initialize( FormView formView )
    {
      base.Initialize( formView );
      this.filteredPrintServerOverviewControl1.OnRefresh( false );
    }


    public override void Offline( Service service )
    {
      base.Offline( service );
    }

    public virtual void InsertRecord( object item, System.EventArgs args )
    {

      // Get the dataobject type of the selected object
      System.Type typeOfCreateDataObject = (from itemObject in this.SelectedObjects() select itemObject.GetType()).Distinct().SingleOrDefault();
      if( typeOfCreateDataObject != null )
      {
        var dataObject = InsertRecord( typeOfCreateDataObject );
        if( dataObject != null )
        {
          SelectDataObject( dataObject );
        }
      }
    }

    public void InsertPrintGroupRecord( object item, System.EventArgs args )
    {
      InsertRecord( typeof( PrintGroup ) );
    }

    public virtual void InsertQueueRecord( object item, System.EventArgs args )
    {
      var dataObject = InsertRecord( typeof( ControlledQueue ) );
      // Change the operational state of the queue...
      if( dataObject != null )
      {
        SubmitChanges();
        (from o in this.OutputManagementMiscellaneousControlBase.CachedEditorItems where o is ControlledQueue select o as ControlledQueue).Single().ChangeOperationalState( dataObject.Id );
        SubmitChanges();
        this.SelectDataObject( dataObject );
      }
    }

    public virtual void InsertDeviceRecord( object item, System.EventArgs args )
    {
      var dataObject = InsertRecord( typeof( ControlledDevice ) );
      if( dataObject != null )
      {
        SelectDataObject( dataObject );
      }
    }

    public virtual void InsertPCEvritroStation( object item, System.EventArgs args )
    {
      var dataObject = InsertRecord( typeof( PCEvritroStation ) );
      if( dataObject != null )
      {
        SelectDataObject( dataObject );
      }
    }

    public virtual void InsertEDITerminalStation( object item, System.EventArgs args )
    {
      var dataObject = InsertRecord( typeof( EDIEvritroStation ) );
      if( dataObject != null )
      {
        SelectDataObject( dataObject );
      }
    }

    /// <summary>
    /// Inserts a new record of the given type.
    /// </summary>
    private DataObject InsertRecord( global::System.Type typeOfCreateDataObject )
    {
      var dataObject = (
        from
          item in OutputManagementMiscellaneousControlBase.CachedEditorItems
        where
          item.GetType() == typeOfCreateDataObject
        select
          item ).FirstOrDefault();

      var dataObjectAction = dataObject as IDataObjectActions;
      {
        // As a fall back for the control cache not being updated
        // check if the object actually exists yet....
        if( dataObject != null )
        {
          SubmitChanges();
          var dbClient = DbClient;
          {
            if( DataObject.InRepository( dataObject.Id, dataObject.GetType(), dbClient ) )
            {
              return null;
            }
          }
        }
      }

      if( dataObjectAction != null && dataObjectAction.CanInsert( null ) )
      {
        var newObject = (DataObject)Activator.CreateInstance( dataObject.GetType() );

        newObject["Description"] = String.Format( Strings.New, dataObject["Description"] );

        OutputManagementMiscellaneousControlBase.AddRecord( newObject );

        return newObject;
      }

      return null;
    }

    /// <summary>
    /// Deletes the records.
    /// </summary>
    /// <param name="recordGroups">The record groups.</param>
    /// <param name="totalRecords">The total records.</param>
    /// <returns>The list of messages.</returns>
    protected List<String> DeleteRecords( List<IEnumerable<DataObject>> recordGroups, int totalRecords )
    {
      var failures = new List<string>();

      // check for security violation.
      var recordsToDelete = ( from recordGroup in recordGroups
                              from record in recordGroup
                              where record.IsSecurableOrHasSecurableOwningAncestor
                              select record.Id ).ToList();

      var adminObjects = new List<AdminObject>();
      if( recordsToDelete.Count > 0 )
      {
        var dbClient = DbClient;
        {
          adminObjects = dbClient.AdminGetObjects( recordsToDelete );
          recordsToDelete = ( from obj in adminObjects
                              where
                                !string.Equals( obj.UpdatedBy, PSComServerName, StringComparison.OrdinalIgnoreCase )
                              select obj ).Select( o => o.ObjectID ).ToList();
        }
      }

      recordGroups = recordGroups.Select( g => (IEnumerable<DataObject>)g.Where( r => !r.IsSecurableOrHasSecurableOwningAncestor || recordsToDelete.Contains( r.Id ) || !adminObjects.Any( o => o.ObjectID == r.Id ) ).ToList() ).ToList();

      int failureCount = 0;
      string actionText;

      if( totalRecords > 1 )
      {
        actionText = Strings.DeletingThese;

        WaitDialog.RunWorkerCompleted += delegate(
          object sender, RunWorkerCompletedEventArgs args )
          {
            DisplayMessageBoxesForFailures( failures, actionText, totalRecords, Strings.ThisRecord );
          };
      }
      else
      {
        actionText = Strings.DeletingThis;
      }

      int errorStatus;  // The meaning of this variable varies depending upon the DataObject.  It is
                        //  used only by OutputManagementDLC.DeleteRecords.  For details see there.

      // iterate through the record groups.
      foreach( var recordGroup in recordGroups )
      {
        // call DELETERECORD on dlc objects.
        if( ( errorStatus = OutputManagementMiscellaneousControlBase.DeleteRecords( recordGroup.ToList() ) ) == 0 )
        {
          // send to failures.
          failures.AddRange( recordGroup.Select( obj => AddDeleteMessage( Strings.Failure, obj.MessageObjectType, totalRecords ) ) );
        }
        else if( totalRecords > 1 )
        {
          if( errorStatus > 0 )
          {
            actionText = AddDeleteMessage( actionText, Strings.SomeRecords, errorStatus );
          }
        }
        else if( errorStatus != 0 )
        {
          actionText = Strings.DeletingReleaseStation;
        }

      }
      WaitDialog.Close();

      return failures;
    }

    private String AddDeleteMessage( String message, String resourceKey, int count )
    {
      var objectDescription = Strings.ResourceManager.GetString( resourceKey );

      return String.IsNullOrWhiteSpace( message )
        ? String.Format( objectDescription, count )
        : String.Format( message.Replace( "{0}", objectDescription ), count );
    }


    public virtual void DeleteRecord( object item, System.EventArgs args )
    {
      String actionText;
      
      var selectedObjects = SelectedObjects().ToList();

      var recordGroups = ( from selectedObject in selectedObjects
                           group selectedObject by selectedObject.Group() into selectedObjectGroup
                           select selectedObjectGroup ).ToList();

      int totalRecords = selectedObjects.Count;

      if( totalRecords > 1 )
      {
        actionText = Strings.DeletingTheseQuestion;
      }
      else
      {
        actionText = Strings.DeletingThisQuestion;
      }

      var controlsCanDelete = totalRecords > 0;

      switch( recordGroups.Count )
      {
        case 1:  // Only one group - Offer to delete each member of the group
          // Only clients have any dependencies - but they're all in the UserClients Group
          var recordGroup = recordGroups.First();
          var delete = ( from d in recordGroup where d.Group() == PSComDataSource.UserClients select d ).Any();
          if( delete && totalRecords > 1 && MessageBox.Show( this, actionText, Strings.Warning, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning ) != DialogResult.Yes )
          {
            // the user elected to not delete. execution should stop.
            return;
          }
          // iterate through the record groups.
          foreach( var rg in recordGroups )
          {
            WaitDialog.RunWorkerAsync( rg, c => DeleteRecords( new List<IEnumerable<DataObject>> { rg }, totalRecords ) );
          }
          break;

        case 0:  // No groups - delete the quota

          // call DELETERECORD on all plugin objects to try to delete the selected items.
          foreach( var pluginObject in OutputManagementMiscellaneousControlBase.LoadedPluginObjects )
          {
            var dataObjectActions = pluginObject as IDataObjectActions;

            if( dataObjectActions != null )
            {
              foreach( var selectedObject in selectedObjects )
              {
                controlsCanDelete = controlsCanDelete || dataObjectActions.CanDelete( selectedObject );
              }
            }
          }

          if( !controlsCanDelete )
          {
            MessageBox.Show( this, Strings.deleteFailure, Strings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning );
            return;
          }

          if( totalRecords > 1 && MessageBox.Show( this, actionText, Strings.Warning, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning ) != DialogResult.Yes )
          {
            // the user did not confirm the deletion
            return;
          }

          WaitDialog.RunWorkerAsync( selectedObjects, c =>
            {
              // ReSharper disable AccessToDisposedClosure
              var failures = DeleteBaseClientObject( OutputManagementMiscellaneousControlBase, c );
              WaitDialog.Close();
              return failures;
              // ReSharper restore AccessToDisposedClosure
            } );
          break;

        default:
          // mixed types - deny delete.
          MessageBox.Show( this, Strings.OMCannotDeleteMixtureOfObjects, Strings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning );
          return;
      }

      try
      {
        if( DataComponentAggregate != null ) //Defensive check for null to handle occurance of null ref
          OutputManagementMiscellaneousControlBase.CommitChangesHolder( DataComponentAggregate.ChangesHolder );
        else
          OutputManagementMiscellaneousControlBase.CommitChanges();
      }
      catch( Exception ex )
      {
        WaitDialog.Close();
        OutputManagementMiscellaneousControlBase.Abort();
        MessageBox.Show( this, Strings.failureToCommit, Strings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Error );
        return;
      }

      try
      {
        if( WaitDialog.RunWorkerDialogResult == System.Windows.Forms.DialogResult.OK )
        {
          // if the dlc requires a save.
          // call commit on all plugins objects.
          SaveOutputManagementMiscellaneousControlClasses();
          OutputManagementMiscellaneousControlBase.OnRefresh( true, null );
          BindDataObjectsToTree();
        }
      }
      catch( ObjectSetException oe )
      {
        WaitDialog.Close();
        Aborter aborter = new Aborter( OutputManagementMiscellaneousControlBase.CachedFindObject, DbClient );
        aborter.RevertObjects( oe.Errors );
        // we need to abort here ( due to undo add ).
        OutputManagementMiscellaneousControlBase.Abort();
        MessageBox.Show( this, oe.Message, Strings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Error );
      }

    }

    /// <summary>
    /// Filter item.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="args">The arguments.</param>
    public virtual void FilterObject( object item, System.EventArgs args )
    {
      var printserverOverview = this.PrintServerOverviewControl.PrintServerOverview.OutputManagementOverview;
      printserverOverview.ObscurityMode = true;

      Plugin selectedPlugin = null;

      // Deal with plugins
      foreach( Plugin plugin in printserverOverview.Plugins )
      {
        selectedPlugin = plugin.SelectedElement as Plugin;
        if( selectedPlugin != null )
        {
          break;
        }
      }

      DataObject dataObject = this.NavigationTree.SelectedNode.Tag as DataObject;
      if( dataObject != null )
      {
        if( selectedPlugin != null )
        {
          // Convenient Wrapper - send of event to the filterobject currently located in the miscellaneous control
          // user control.. sorry for any potential confusion.
          this.filteredPrintServerOverviewControl1.Show( printserverOverview, selectedPlugin );
        }
        else
        {
          this.filteredPrintServerOverviewControl1.Show( printserverOverview );
        }
        this.FilterDigramElement = this.PrintServerOverviewControl.PrintServerOverview.OutputManagementOverview.GetDiagramElement( dataObject );
      }
    }

    /// <summary>
    /// Clear Filter on items.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="args">The arguments.</param>
    public virtual void ClearFilter( object item, System.EventArgs args )
    {
      var printserverOverview = this.PrintServerOverviewControl.PrintServerOverview.OutputManagementOverview;
      printserverOverview.ObscurityMode = false;
      this.FilterDigramElement = null;

      // Get the currently selected node..
      DataObject dataObject = this.NavigationTree.SelectedNode.Tag as DataObject;
      if( dataObject == null )
      {
        // try the parent
        if( this.NavigationTree.SelectedNode.ParentNode != null && this.NavigationTree.SelectedNode.ParentNode.Tag != null )
        {
          dataObject = (DataObject)this.NavigationTree.SelectedNode.ParentNode.Tag;
        }
      }
      if( dataObject != null )
      {
        var selectedDiagramElement = this.PrintServerOverviewControl.PrintServerOverview.OutputManagementOverview.GetDiagramElement( dataObject );
        if( selectedDiagramElement != null )
        {
          this.PrintServerOverviewControl.SelectedElement = selectedDiagramElement;
        }
      }
      this.filteredPrintServerOverviewControl1.Hide();
    }

    protected DiagramElement FilterDigramElement
    {
      get;
      set;
    }

    // event fired when a property has been changed in the property grid.
    // Marks the selected node as having pending changes.
    private void propertyGrid1_PropertyValueChanged( object sender, PropertyValueChangedEventArgs e )
    {
      if( sender == this.propertyGrid1 )
      {
        this.PropertiesChanged = true;
        this.PropertyChangesApplied = false;

        TreeListNode selectedNode = this.NavigationTree.SelectedNode;

        if( selectedNode != null )
        {
          DataObject dataObject = selectedNode.Tag as DataObject;
          var dataObjectActions = selectedNode.Tag as IDataObjectActions;

          if( dataObject != null && dataObjectActions != null )
          {
            if( dataObjectActions.CanUpdate( dataObject ) == true )
            {
              selectedNode.ImageIndex = (int)ImageList.ChangesPending;
              selectedNode.SelectImageIndex = (int)ImageList.ChangesPending;
            }
          }
        }
      }
    }

    public ContextViewMenuItem InsertAction
    {
      get;
      private set;
    }

    public ContextViewMenuItem DeleteAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem RetrieveMakeModelAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem RunOnlineStateCheckAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem FilterObjectAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem ClearFilterAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem InsertQueueAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem InsertDeviceAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem InsertPCEvritroStationAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem InertEDITerminalStationAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem SaveDiagramToFileAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem MakeDiagramBiggerAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem MakeDiagramSmallerAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem ViewAlertsAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem ViewTransactionsAction
    {
      get;
      private set;
    }

    protected ContextViewMenuItem RestoreWindowsPrinterObjectAction
    {
      get;
      private set;
    }

    private List<Exception> AssociateDevicesandTerminals(
        WaitDialog waitDialog,
        PSComDBClient dbClient,
        IEnumerable<ControlledDevice> devices,
        IEnumerable<EvritroStation> evritroStations )
    {
      waitDialog.Message = Resources.Strings.AssociatingDeviceOfflineStatus;
      var exceptions = new List<Exception>();
      // Loop through the devices and populate their state
      int deviceIndex = 1;
      foreach( var device in devices )
      {
        if( waitDialog.CheckPendingCancel() ) break;
        
        waitDialog.Message = String.Format(
          Resources.Strings.AssociatingDeviceOfflineStatusForDevice,
          device.Description ?? device.Id.ToString() );

        waitDialog.Value = 100 * deviceIndex++ / devices.Count();
        
        var assignedEvritroStations = device.GetAssignedEvritroStations().Select( s => s.TargetId );

        var evritroStationEntries = ( from id in assignedEvritroStations
                                     from evritroStation in evritroStations
                                     where string.Compare( evritroStation.Id.ToString(), id ) == 0
                                     select evritroStation );

        // default the state to Station Not Found
        var state = EvritroStation.StateType.StationNotFound;

        // loop through the evritro stations associated with this device.
        // If we find at least one with a UnavailableReason of NoConnection,
        // then the state is NoConnection.
        foreach( var evritroStation in evritroStationEntries )
        {
          if( evritroStation.UnavailableReason == "NoConnection" )
          {
            state = EvritroStation.StateType.NoConnection;
            break;
          }
        }

        // is the connection attempt required 
        // verify that we are not in unit test.
        if( Environment.UserName != "TestUser" || TestUtility.TestingWebService == true )
        {
          if( state == EvritroStation.StateType.NoConnection )
          {
            // Make a connection attempt
            var protocol = device.ProtocolFromEnumeratedValue( device.Protocol );
            String chosenAddress = null;

            // get the response status, silmulating verifyconnectivity
            // for mono instance evritro.
            IFDRConfigurationClient5.PrinterStatus printerStatus;

            if( Environment.UserName != "SystemTest" )
            {
              // obtain printer status.
              System.Xml.Linq.XElement stationStateXML = null;
              printerStatus = dbClient.DeviceGetIPStatus(
                  device.Id,
                  device.IPAddressOrHostName,
                  device.Port,
                  (int)protocol,
                  out chosenAddress, out stationStateXML );
            }
            else
            {
              // prepare for system test
              printerStatus = 0;
              Thread.Sleep( 500 );
            }

            // Now determine if the connection attempt was successful
            if( printerStatus == IFDRConfigurationClient5.PrinterStatus.Ready )
            {
              // Only run the retrieve make model process if we do not have a make and model.
              // need to run this outside of the connection loop, otherwise we end up in a redundant
              // loop.
              if( ( String.IsNullOrEmpty( device.Make ) && String.IsNullOrEmpty( device.Model ) ) )
              {
                try
                {
                  device.UpdateMakeModelFromSNMPMIB();
                }
                catch( HttpListenerException e )
                {
                  exceptions.Add( e );
                }
              }
            }

            switch( printerStatus )
            {
              case IFDRConfigurationClient5.PrinterStatus.Ready:
                state = EvritroStation.StateType.Available;
                break;

              case IFDRConfigurationClient5.PrinterStatus.Offline:
              case IFDRConfigurationClient5.PrinterStatus.Error:
                state = EvritroStation.StateType.Offline;
                break;

              case IFDRConfigurationClient5.PrinterStatus.Busy:
                // printer is busy - use the evritro station state
                if( state != EvritroStation.StateType.NoConnection )
                {
                  state = EvritroStation.StateType.Busy;
                }
                break;

              case IFDRConfigurationClient5.PrinterStatus.NoConnection:
              default:
                state = EvritroStation.StateType.NoConnection;
                break;
            }

            // determine whether the device needs saving
            var requiresDlcSave = ( printerStatus == IFDRConfigurationClient5.PrinterStatus.Offline ) ||
                                  ( printerStatus == IFDRConfigurationClient5.PrinterStatus.Error &&
                                    device.Status != (int)IFDRConfigurationClient5.PrinterStatus.Offline );
            device.Status = (int)printerStatus;
            device.DeviceStatus = ( (IFDRConfigurationClient5.PrinterStatus)device.Status ).ToString();
            device.Save();

            foreach( var evritroStation in evritroStationEntries )
            {
              var psAction = evritroStation as IDataObjectActions;

              if( psAction != null && psAction.CanUpdate( null ) )
              {
                // if the printer state has changes - set the dirty pending state.
                requiresDlcSave = requiresDlcSave ||
                                  ( evritroStation.LastKnownPrinterState != (int)printerStatus );

                evritroStation.LastKnownPrinterState = (int)printerStatus;
                evritroStation.UpdatePrinterStatus( null );
              }
            }

            // all evritro stations have been pushed onto the db client via the UpdatePrinterStatus() call.
            // all that is left is to save the device.
            if( requiresDlcSave )
            {
              device.Save();
            }
          }
        }

        // Now set the state as appropriate for the printer devices
        // NoConnection and if we couldn't fix it up, offline
        // loop through the evritro stations associated with this device.
        string printerStateMessage = state.ToString();

        // if the station isn't available, look for the unavailable 
        // reason - this helps us determine if the station is in 
        // maintenance or not.
        if( state != EvritroStation.StateType.Available )
        {
          foreach( var stn in evritroStationEntries )
          {
            printerStateMessage = stn.UnavailableReason;
          }
        }

        device.DeviceStatus = String.IsNullOrWhiteSpace( printerStateMessage )
                                ? "NoConnection"
                                : printerStateMessage;
        device.Save();
      }

      return exceptions;
    }

    private IEnumerable<DataObject> SelectedObjects()
    {
      return (from DataObject selectedObject in this.PrintServerOverviewControl.SelectedElement.SelectedObjects select selectedObject).ToList();
    }

    /// <summary>
    /// retrieves the make model.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="args">The arguments.</param>
    public virtual void RetrieveMakeModel( object item, System.EventArgs args )
    {
      foreach( var printerDevice in this.SelectedObjects().OfType<ControlledDevice>() )
      {
        printerDevice.UpdateMakeModelFromSNMPMIB();
      }
    }

    /// <summary>
    /// Updates the state of the printer devices.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    public void RunOnlineStateCheck( object item, System.EventArgs args )
    {
      IEnumerable<ControlledDeviceSnmpRefresh> printerDevices;
      
      var selectedDevices = this.SelectedObjects().OfType<ControlledDevice>().ToList();
      if( selectedDevices.Any() )
      {
        // Add component refresh attribute, if required.
        var refreshMibInformation = selectedDevices.Any( d => d.RequiresMibRefresh() );
        foreach( var selectedDevice in selectedDevices )
        {
          selectedDevice.RefreshMib = refreshMibInformation;
        }

        printerDevices = from info in selectedDevices
                         select info.SetSnmpRefreshType(
                           refreshMibInformation
                             ? SnmpDataRefreshType.ComponentRefresh
                             : SnmpDataRefreshType.DeviceOnly );
      }
      else
      {
        // if no selected objects - update ALL
        printerDevices = OutputManagementMiscellaneousControlBase.CachedEditorItems
                                                                 .Filter()
                                                                 .OfType<ControlledDevice>()
                                                                 .Where( d => d.RequiresMibRefresh() )
                                                                 .Select( info => info.SetSnmpRefreshType(
                                                                 SnmpDataRefreshType.ComponentRefresh ) );
      }

      this.WaitDialog.RunWorkerAsync(
          printerDevices,
          c =>
          {
            // do the following:
            // first, save all dlc classes.
            this.OutputManagementMiscellaneousControlBase.SaveObjectSets();
            // all set the state string.
            var message = Resources.Strings.DeviceStateUpdated;
            DisplayMessage(
              message,
              Strings.DeviceState,
              MessageBoxButtons.OK,
              MessageBoxIcon.Information );

            // apply the information
            var deviceUpdates = from info in (IEnumerable<ControlledDeviceSnmpRefresh>)c
                                group info by info.Id into infoGroup
                                from info in infoGroup  // addresses an issue with SL3600 where job related info (from StationInformation) can vary by componenet
                                select info;

            // update for the devices
            UpdateDeviceInformation( deviceUpdates );
          } );
    }

    /// <summary>
    /// Restores the windows printer object.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="args">The arguments.</param>
    public virtual void RestoreWindowsPrinterObject( object item, System.EventArgs args )
    {
      var dataObjects = from selectedObject in
                          ( from DataObject selectedObject in this.PrintServerOverviewControl.SelectedElement.SelectedObjects
                            select selectedObject ).ToList()
                        where selectedObject.GetType() == typeof( WindowsPrinter )
                        select selectedObject;

      var pluginObjects = from selectedObject in
                            ( from DataObject selectedObject in this.PrintServerOverviewControl.SelectedElement.SelectedObjects
                              select selectedObject ).ToList()
                          where selectedObject.GetType() == typeof( Plugin )
                          select selectedObject as Plugin;

      // iterate the objecs for the plugin
      foreach( var pluginObject in pluginObjects )
      {
        dataObjects =
          dataObjects.Concat( from selectedObject in SubmitChangesAndGetObjects( pluginObject.GetReferencedIds() )
                              where selectedObject.GetType() == typeof( WindowsPrinter )
                              select selectedObject );
      }

      var failures = ExportProcessor.ProcessObjectSet(
          dataObjects,
          OutputManagementMiscellaneousControlBase.CachedFindObject,
          ( DataObject dataObject ) => RestoreWindowsPrinterObject( dataObject ),
          ( Exception x ) => { },
          default( LogWritingDelegate ) );

      if( failures.Any() )
      {
        System.Windows.Forms.MessageBox.Show(
            this,
            ElteLix.Administrator.Resources.Strings.FailedToRestoreWindowsPrinter,
            ElteLix.Administrator.Resources.Strings.ConfirmationTitle,
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning );
      }
    }

    /// <summary>
    /// Restores the windows printer object.
    /// </summary>
    /// <param name="dataObject">The data object.</param>
    public static void RestoreWindowsPrinterObject( DataObject dataObject )
    {
      var windowsPrinter = (WindowsPrinter)dataObject;

      var dbClient = windowsPrinter.DbClient;
      {
        // first detach the port from the printer - this makes it a local port
        dbClient.SpoolerDetachDevice( windowsPrinter.Name );

        // now attach the printer to the port 
        // if successfull - then finally update the printer properties for Evritro..
        dbClient.SpoolerAttachDevice( windowsPrinter.Id, windowsPrinter.Name, "winspool", "LPT7" );

        dbClient.SpoolerSetPrinterLevel1( windowsPrinter.Name,
                                            windowsPrinter.Name,
                                            null,
                                            windowsPrinter.DriverName,
                                            null,
                                            windowsPrinter.HostName,
                                            windowsPrinter.Location,
                                            null,
                                            windowsPrinter.Comment,
                                            null );
      }
    }

    /// <summary>
    /// makes the diagram bigger.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    public virtual void MakeDiagramBigger( object item, System.EventArgs args )
    {
      this.DiagramElementSize++;
    }

    /// <summary>
    /// makes the diagram smaller.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    public virtual void MakeDiagramSmaller( object item, System.EventArgs args )
    {
      this.DiagramElementSize--;
    }

    /// <summary>
    /// Updates the save diagram action.
    /// </summary>
    protected void UpdateSaveDiagramAction()
    {
      bool hasSelectedObject = false;
      OutputManagementDiagram control = this.PrintServerOverviewControl.PrintServerOverview.OutputManagementOverview;
      if( control != null )
      {
        foreach( Plugin plugin in control.Plugins )
        {
          if( plugin.SelectedElement != null )
          {
            hasSelectedObject = true;
            break;
          }
        }
      }
      if( this.PrintServerOverviewControl.PrintServerOverview.SelectedElement == control.MainCanvas )
      {
        hasSelectedObject = true;
      }
 
      this.SaveDiagramToFileAction.InsertWhenEnabled
      = this.PrintServerOverviewControl.PrintServerOverview.OutputManagementOverview.IsOperational && hasSelectedObject;
    }

    /// <summary>
    /// Save diagram to file
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    public virtual void CanvasImage( object item, System.EventArgs args )
    {
      SaveDiagramToFile( this.PrintServerOverviewControl );
    }

    /// <summary>
    /// Gets or sets the selected object types.
    /// </summary>
    /// <value>The selected object types.</value>
    private IEnumerable<System.Type> UniqueSelectedTypes
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the grid item expansion state.
    /// </summary>
    /// <value>The grid item expansion state.</value>
    private PropertyGridItemExpansionState GridItemExpansionState
    {
      get;
      set;
    }

    public PrintServerOverviewControl PrintServerOverviewControl
    {
      get
      {
        return this.filteredPrintServerOverviewControl1.PrintServerOverviewControl;
      }
    }

    public DiagramElementSize DiagramElementSize
    {
      get
      {
        return this.diagramElementSize;
      }
      set
      {
        this.diagramElementSize = value;
        this.PrintServerOverviewControl.OutputManagementOverviewSize = value;
      }
    }

    /// <summary>
    /// Gets the objects selected in the diagram.
    /// </summary>
    /// <param name="outputManagementDiagram">The output management diagram.</param>
    private List<DataObject> SelectedDiagramObjects( OutputManagementDiagram outputManagementDiagram )
    {
      var selectedObjects = new List<DataObject>() {};
      if( outputManagementDiagram.SelectedElement != null )
      {
        selectedObjects.AddRange( outputManagementDiagram.SelectedElement.SelectedObjects.Cast<DataObject>() );
        // add the the selected items... the dataobject is immutable so we just generate another reference.
        outputManagementDiagram.SelectedElement.ObjectsChanged();
      }
      return selectedObjects;
    }

    private void PrintServerOverviewControl_SelectionChanged( object sender, EventArgs e )
    {
      SelectedObjectsChanged(
        this.PrintServerOverviewControl == null ? null : this.PrintServerOverviewControl.PrintServerOverview.OutputManagementOverview );
    }

    private void SelectedObjectsChanged( OutputManagementDiagram outputManagementDiagram )
    {
      SelectedObjectsChanged( outputManagementDiagram, SelectedDiagramObjects( outputManagementDiagram ) );
    }

    private void SelectedObjectsChanged( OutputManagementDiagram outputManagementDiagram, List<DataObject> selectedObjects )
    {
      this.DeleteAction.InsertWhenEnabled = (
        selectedObjects.Any() && ( from o in OutputManagementMiscellaneousControlBase.LoadedPluginObjects
                                   where ( o as IDataObjectActions ) != null ? ( o as IDataObjectActions ).CanDelete( selectedObjects[0] ) : false
                                   select o ).Any() )
        || ( ( from selectedObject in selectedObjects
               where ( OutputManagementMiscellaneousControlBase.CachedEditorItems.Count( item => item.Id == selectedObject.Id ) > 0 ) &&
                     ( selectedObject as IDataObjectActions != null )
               select selectedObject as IDataObjectActions ).Any() );

      this.NavigationTree.DataSource = OutputManagementMiscellaneousControlBase.CachedEditorItems;

      UpdateSaveDiagramAction();
    }

    /// <summary>
    /// Handles an element being dropped on the print server overview.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ElteLix.Administrator.ContextViews.OutputManagementOverview.OutputManagementDragDropEventArgs"/> instance containing the event data.</param>
    private void PrintServerOverviewControl_ElementDragDrop( object sender, OutputManagementDragDropEventArgs e )
    {
      // if the data being dropped is a printgroup, then we only want it bound to queues.
      if( e.DropElement == null )
      {
        // nothing was dropped.
      }
      else if( e.DropElement.Instance is PrintGroup || e.DropElement.Instance is ControlledDevice )
      {
        if( e.ElementDataBound.ObjectInstance is ControlledQueue ||
            e.ElementDataBound.ObjectInstance is PrintGroup )
        {
          var waitDialogComplete = new System.Threading.ManualResetEvent( false );
          var refreshRequired = false;

          this.WaitDialog.RunWorkerCompleted +=
            delegate
            {
              this.OutputManagementMiscellaneousControlBase.CommitChangesHolder( this.DataComponentAggregate.ChangesHolder );
              this.SaveOutputManagementMiscellaneousControlClasses();
              if( refreshRequired )
              {
                OperationalStateChanged();
              }

              waitDialogComplete.Set();
            };

          this.WaitDialog.RunWorkerAsync(
            e,
            c =>
            {
              // got to wait for the other handler to work.. hack but works
              // ok for this sort of scenario. Wait dialog arrangement is bizarre..
              var ewh = new ManualResetEvent( false );
              ewh.WaitOne( 10 );

              // now wait for the handler to do its stuff.
              waitDialogComplete.WaitOne();
            } );
        }
      }
      else if( e.DropElement.Instance is ControlledQueue && e.ElementDataBound.ObjectInstance is Plugin )
      {
        // since we cannot be sure of the data bound (since we cannot be sure of the old element bound instance)
        // we need to iterate the objects in the set to determine where the plugin is associated with corresponding
        // target print server or directory service.
        var objectSelected = this.PrintServerOverviewControl.SelectedElement.SelectedObject as DataObject;

        // iterate the collection of plugin objects - the list is always smaller than the underlying collection of objects
        // making this more efficient than iterating the underlying collection.
        var printServers = from po in OutputManagementMiscellaneousControlBase.LoadedPluginObjects
                           where po is PrintServerAccessPoint
                           select ( (PrintServerAccessPoint)po ).PrintServerID ?? ( (PrintServerAccessPoint)po ).InetIPAddress;

        // iterate the print servers and determine which one has the object selected
        // wait match current context (yuck)..
        // find the print server with the source queue containing the selected object.
        var matchQueueSource = printServers.FirstOrDefault( printServer =>
          {
            // fetch the queues from the service for each directory service
            return OutputManagementMiscellaneousControlBase.GetQueuesBySource( printServer ).Any(
              o => ( o as PrintServerAccessPoint ) != null ? General.MatchQueueSource( (PrintServerAccessPoint)o, objectSelected ) : false );
          } );
        if( matchQueueSource != null )
        {
          var filter = this.OutputManagementMiscellaneousControlBase.FilterReferenceFactory.Create( matchQueueSource );
          this.OutputManagementMiscellaneousControlBase.Add( filter );
          ( (ControlledQueue)e.TargetElement.ObjectInstance ).SourceFilter.Add( (QueueSourceFilter)(ReferenceObjectBase)filter );
        }
      }
    }

    public void SelectDataObject( DataObject dataObject )
    {
      // update the navigation tree with the children...
      if( dataObject != null )
      {
        // update the tree on the right hand side
        PrintServerOverviewControl.SelectedElement = PrintServerOverviewControl.PrintServerOverview.OutputManagementOverview.GetBySelector( dataObject );
      }
    }


    public bool HasErrorCondition()
    {
      foreach( var outputManagementObject in this.OutputManagementMiscellaneousControlBase.CachedEditorItems )
      {
        if( outputManagementObject is ControlledQueue && ( (ControlledQueue)outputManagementObject ).hasErrorCondition() )
        {
          return true;
        }
      }

      return false;
    }

    private void SelectActionNode( string actionNode )
    {
      FormsTreeNode searchNode = this.ScopeTree.SelectedNode;
      if( searchNode == null )
      {
        return;
      }

      searchNode = searchNode.NextVisibleNode;
      while( searchNode != null && searchNode != this.ScopeTree.SelectedNode && searchNode.Name != actionNode )
      {
        searchNode = searchNode.NextVisibleNode;
      }

      if( searchNode != null && searchNode != this.ScopeTree.SelectedNode )
      {
        this.ScopeTree.SelectedNode = searchNode;
      }

    }

    public bool CanRefreshRecords()
    {
      return this.IsOperational;
    }

    public void OnRefresh( bool repopulate, WaitDialog waitDialog )
    {
      var selectedObjects = from DataObject selectedObject in this.PrintServerOverviewControl.SelectedElement.SelectedObjects
                            select selectedObject;

      List<DataObject> sourceObjects = new List<DataObject>();
      foreach( DataObject dataObject in this.OutputManagementMiscellaneousControlBase.CachedEditorItems )
      {
        if( selectedObjects.Any( selectedObject => dataObject.AreEqual( selectedObject ) == true ) )
        {
          sourceObjects.Add( dataObject );
        }
      }

      var dbClient = DbClient;
      {
        var serverEnumerator = ( from server in this.OutputManagementMiscellaneousControlBase.CachedEditorItems where server is Server select server ).GetEnumerator( );

        // get the first print server.
        if( serverEnumerator.MoveNext() )
        {
        var firstPrintServer = serverEnumerator.Current;

        // grab all queues and printers for reference.
        foreach( var obj in dbClient.GetAllChildren( firstPrintServer.Id ) )
        {
          Type type = Types.StringType( obj.DescriptiveType );

          ReferenceObjectBase referenceObject;

          if( type != null && FilterReferenceFactory.INHERITED_TABLES.TryGetValue( type, out referenceObject ) )
          {
            referenceObject.Get( obj.ObjectID, dbClient );
            foreach( DataObject dataObject in sourceObjects )
            {
              var pluginObject = dataObject as IRefreshPluginObject;

              if( pluginObject != null )
              {
                pluginObject.OnRefreshSource( referenceObject );
              }
            }
          }
        }
        }

        foreach( DataObject dataObject in sourceObjects )
        {
          var pluginObject = dataObject as IRefreshPluginObject;

          if( pluginObject != null )
          {
            pluginObject.OnRefreshSourceExecuted();
          }
        }

        serverEnumerator.Dispose();
      }

      OutputManagementMiscellaneousControlBase.OnRefresh( repopulate, null );
      OutputManagementMiscellaneousControlBase.OnRefreshSourceExecuted( repopulate );
      if( waitDialog != null )
      {
        waitDialog.Close();
      }
    }

    protected override void ShowDatabaseOffline()
    {
      UIHelpers.SafeCallOnUIThread( ShowDatabaseOfflineInternal, this );
    }

    protected override void ShowDatabaseOnline()
    {
      switch( this.Status )
      {
        case ProductStatus.Active:
          break;
        case ProductStatus.Installed:
        case ProductStatus.Inaccessible:
          // make the console available
          DetachAndResetView();
          break;
        default:
          // should never come to this.
          break;
      }
    }

    private void hideContainerBottom_MouseDown( object sender, MouseEventArgs e )
    {
      if( e.Button == MouseButtons.Right )
      {
        var menu = new DXPopupMenu();
        {
          menu.Items.Add( new DXMenuItem( ElteLix.Administrator.Resources.Strings.Hide,
            delegate
            {
              SetDockVisibility( DevExpress.XtraBars.Docking.DockVisibility.AutoHide );
            }
          ) );

          menu.Items[0].BeginGroup = true;

          var exitIndx = menu.Items.Add(
            new DXMenuItem( ElteLix.Administrator.Resources.Strings.Close,
              delegate
              {
                SetDockVisibility( DevExpress.XtraBars.Docking.DockVisibility.Hidden );
              }
            ) );

          menu.Items[exitIndx].BeginGroup = true;

          menu.ShowPopup( this.autoHideContainerBottom, new Point( e.X, e.Y ) );
        }
      }
    }

    private void hideContainerBottom_MouseHover( object sender, EventArgs e )
    {
      this.autoHideContainerBottom.ActiveControl = this.propertiesDockPanel_Container;
    }

    private void dockManager_CreateAutoHideContainer( object sender, DevExpress.XtraBars.Docking.AutoHideContainerEventArgs e )
    {
      this.autoHideContainerBottom = e.Container;
      // attach an event handler for mouse down.
      this.autoHideContainerBottom.MouseDown += hideContainerBottom_MouseDown;
      this.autoHideContainerBottom.MouseHover += hideContainerBottom_MouseHover;
    }

    private void dockManager_DestroyAutoHideContainer( object sender, DevExpress.XtraBars.Docking.AutoHideContainerEventArgs e )
    {
      this.autoHideContainerBottom.MouseDown -= hideContainerBottom_MouseDown;
      this.autoHideContainerBottom.MouseHover -= hideContainerBottom_MouseHover;
    }

    private void SetDockVisibility( DevExpress.XtraBars.Docking.DockVisibility dockVisibility )
    {
      // update the setting.
      this.DockVisibility = dockVisibility;

      this.propertiesPanel.Visibility = dockVisibility;
      this.ScopeTree.UpdateDockVisibility( dockVisibility );
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.dockManager = new DevExpress.XtraBars.Docking.DockManager( this.components );
      this.propertiesPanel = new DevExpress.XtraBars.Docking.DockPanel();
      this.propertiesDockPanel_Container = new DevExpress.XtraBars.Docking.ControlContainer();
      this.propertyGrid1 = new PropertyGrid();
      this.ContentPanel = new System.Windows.Forms.Panel();
      this.filteredPrintServerOverviewControl1 = new FilteredPrintServerOverviewControl();
      this.autoSizeVerticalLayoutPanel1 = new AutoSizeVerticalLayoutPanel();
      this.databaseOfflineControl1 = new DatabaseOfflineControl();
      ( (System.ComponentModel.ISupportInitialize)( this.dockManager ) ).BeginInit();
      this.propertiesPanel.SuspendLayout();
      this.propertiesDockPanel_Container.SuspendLayout();
      this.ContentPanel.SuspendLayout();
      this.autoSizeVerticalLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      //
      // dockManager
      //
      this.dockManager.Form = this;
      this.dockManager.RootPanels.AddRange( new DevExpress.XtraBars.Docking.DockPanel[] { this.propertiesPanel } );
      this.dockManager.CreateAutoHideContainer += this.dockManager_CreateAutoHideContainer;
      this.dockManager.DestroyAutoHideContainer += this.dockManager_DestroyAutoHideContainer;
      //
      // propertiesPanel
      //
      this.propertiesPanel.Controls.Add( this.propertiesDockPanel_Container );
      this.propertiesPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
      this.propertiesPanel.Name = "propertiesPanel";
      //
      // propertiesDockPanel_Container
      //
      this.propertiesDockPanel_Container.Controls.Add( this.propertyGrid1 );
      this.propertiesDockPanel_Container.Dock = DockStyle.Fill;
      this.propertiesDockPanel_Container.Name = "propertiesDockPanel_Container";
      //
      // propertyGrid1
      //
      this.propertyGrid1.Dock = DockStyle.Fill;
      this.propertyGrid1.Name = "propertyGrid1";
      this.propertyGrid1.PropertyValueChanged += this.propertyGrid1_PropertyValueChanged;
      //
      // ContentPanel
      //
      this.ContentPanel.Controls.Add( this.filteredPrintServerOverviewControl1 );
      this.ContentPanel.Dock = DockStyle.Fill;
      this.ContentPanel.Name = "ContentPanel";
      //
      // filteredPrintServerOverviewControl1
      //
      this.filteredPrintServerOverviewControl1.Dock = DockStyle.Fill;
      this.filteredPrintServerOverviewControl1.Name = "filteredPrintServerOverviewControl1";
      //
      // autoSizeVerticalLayoutPanel1
      //
      this.autoSizeVerticalLayoutPanel1.Controls.Add( this.databaseOfflineControl1 );
      this.autoSizeVerticalLayoutPanel1.Dock = DockStyle.Top;
      this.autoSizeVerticalLayoutPanel1.Name = "autoSizeVerticalLayoutPanel1";
      //
      // databaseOfflineControl1
      //
      this.databaseOfflineControl1.Name = "databaseOfflineControl1";
      this.databaseOfflineControl1.Visible = false;
      //
      // OverviewControl
      //
      this.Controls.Add( this.ContentPanel );
      this.Controls.Add( this.autoSizeVerticalLayoutPanel1 );
      this.Controls.Add( this.propertiesPanel );
      this.Name = "OverviewControl";
      ( (System.ComponentModel.ISupportInitialize)( this.dockManager ) ).EndInit();
      this.propertiesPanel.ResumeLayout( false );
      this.propertiesDockPanel_Container.ResumeLayout( false );
      this.ContentPanel.ResumeLayout( false );
      this.autoSizeVerticalLayoutPanel1.ResumeLayout( false );
      this.ResumeLayout( false );
    }
  }
}
