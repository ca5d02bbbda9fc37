/*
 * Holds one print-management server row with its services, checks service status on thread-pool
 * threads, and condenses the status of every server in ServerHelper.ServerList into a
 * shared tooltip text and an aggregate status. StartStatusChecking queues CheckStatus. Under
 * serviceLock, CheckStatus resets and then rechecks each Service and clears updatePending, and
 * GetServiceStatus polls that flag before reading a service's status. UpdateAllServerStatus builds
 * static fields from each server's Status and GetServerStatusInDetail text, and raises
 * AllServerStatusChanged when the aggregate changes. Static helpers find servers by machine name,
 * validate names and order print servers for selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Messaging;
using System.ServiceProcess;
using System.Threading;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using ElteLix.Administrator.ContextViews.Printers;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Library.Utility;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Com;
using System.Collections;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using ElteLix.Administrator.ContextViews.CostCenters;

namespace ElteLix.Administrator.ContextViews.Servers {
  [ResourceDefinition(ReferenceType="Context:Servers")]
  [RefreshDataObjectPolicy(RefreshType=RefreshDataObjectType.Volatile, DisableCascadeRefresh=true)]
  public partial class Server : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IFindObjectWithDataRow, IListBoxItem, IDiagramObjectInterface {
    public Server() : this((DataRow)null) {}
    public Server(DataRow dataRow) : base(dataRow) {}

    private byte[] _timestamp;
    private int _id;
    private ServerStatusEnum _status;
    private string _name;
    private string _description;
    /// <summary>
    /// Starts as an empty collection so Services is non-null for new objects; the setter can still
    /// assign null, which ResetStatus and GetServerStatusInDetail check for.
    /// </summary>
    private ServiceCollection _services = new ServiceCollection();
    /// <summary>
    /// Serializes CheckStatus runs for this server, so two queued checks reset and recheck the
    /// services one after the other instead of interleaving.
    /// </summary>
    private object serviceLock = new object();
    /// <summary>
    /// GetServiceStatus waits while this is true; CheckStatus sets it to false once the services
    /// have been reset, before the recheck begins.
    /// </summary>
    private bool updatePending;

    /// <summary>
    /// Shared by all Server instances: the aggregate status and tooltip written by
    /// UpdateAllServerStatus, and the lock that stops two updates from building the text at the
    /// same time.
    /// </summary>
    static private ServerStatusEnum allServerStatus = ServerStatusEnum.Unknown;
    static private string allServerTooltipText;
    static private object UpdateStatusLockObject = new object();

    static public event EventHandler AllServerStatusChanged;

    #region CopierServerName
    /// <summary>
    /// Compared case-insensitively: the copier server is listed first by PrintServersByResponseTime
    /// and left out of the print and sign-up selection lists.
    /// </summary>
    public static readonly string CopierServerName = "copier";
    #endregion

    /// <summary>The service that makes a server a print server.</summary>
    public static readonly string PrintServerServiceName = "Print Server";

    private ServerStatusEnum FindServiceStatusByName(string serviceName) {
      Service service = Services.FirstOrDefault(s => string.Equals(s.Name, serviceName, StringComparison.OrdinalIgnoreCase));
      return service == null ? ServerStatusEnum.Unknown : service.Status;
    }

    /// <summary>
    /// A null row marks the status Unknown before base population, so a cleared object does not
    /// keep a stale status.
    /// </summary>
    public override void Populate(DataRow dataRow) {
      if(dataRow == null) {
        _status = ServerStatusEnum.Unknown;
      }
      base.Populate(dataRow);
    }
    
    #region Timestamp
    [Browsable(false)]
    public byte[] Timestamp {
      get { return _timestamp; }
      set { _timestamp = value; }
    }
			
    #endregion
			
    #region Id
    [Browsable(false)]
    public int Id {
      set { _id = value; }
      get { return _id; }
    }
			
    #endregion
			
    #region Status
    [Browsable(false)]
    public ServerStatusEnum Status {
      set { _status = value; }
      get { return _status; }
    }
			
    #endregion
			
    #region Name
    /// <summary>
    /// Entry is limited to 255 characters and to letters, digits, hyphen and dot.
    /// </summary>
    [StringResources.SRCategory("Server.Category.General")]
    [DataObjectGridColumn]
    [PropertySortOrder(1)]
    [DataObjectEntry(Length=255, KeySetPattern=@"[A-Za-z0-9\-\.]")]
    [MergableProperty(false)]
    public string Name {
      get { return _name; }
      set { _name = value; }
    }

    [StringResources.SRCategory("Server.Category.General")]
    [Browsable(false)]
    public string ListBoxDisplayName {
      get {
         return Name;
      }
    }
			
    #endregion
			
    #region Description
    [StringResources.SRCategory("Server.Category.General")]
    [PropertySortOrder(3)]
    [MergableProperty(false)]
    public string Description {
      get { return _description; }
      set { _description = value; }
    }

    #endregion

    #region Services
    [StringResources.SRCategory("Server.Category.General")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [PropertySortOrder(4)]
    public ServiceCollection Services {
      get { return _services; }
      set { _services = value; }
    }

    #endregion

    #region Database Population

    public void Refresh(PSComDBClient dbClient) {
      dbClient.GetServer(this);
    }

    public void Update(PSComDBClient dbClient) {
      PSComTable updated;

      // The database call runs under a lock on this object; afterwards the returned table's first
      // row is copied back onto the properties, so values stored by the database replace the local
      // ones.
      lock(this) {
        updated = dbClient.UpdateServer(this);
      }

      updated.SetPropertiesFromDataRow(this, updated.FirstRow());
    }

    Func<System.Data.DataRow, bool> IFindObjectWithDataRow.GetObjectMatchFunction() {
      // A row matches when every byte of its timestamp column equals Timestamp; Timestamp must be
      // set before this is called.
      return r => Timestamp.SequenceEqual((byte[])r["timestamp"]);
    }
    #endregion

    #region AutoPopulate
    public static DataTable AutoPopulate(PSComDBClient dbClient) {
        return dbClient.GetAllServers();
    }
    #endregion

    #region Populate
    public static DataTable Populate(PSComDBClient dbClient) {
      return dbClient.GetAllServers();
    }
    #endregion

    #region Server Util

    /// <summary>
    /// Filtered list of servers based on service name
    /// </summary>
    public static List<Server> GetServerListByService(string serviceName) {
      // Keeps only servers that have the named service and starts a status check on each without
      // waiting on the returned handles. It then sleeps for the configured StatusCheckingDelay so
      // the checks have time to run, which means the caller is blocked for that delay.
      List<Server> serverList = ServerHelper.ServerList().ToList().Where(s => s.HasService(serviceName)).ToList();

      foreach(Server server in serverList) {
        server.StartStatusChecking();
      }

      System.Threading.Thread.Sleep(Utility.GetNoyClientApplicationSettingInt(NoyApplicationSetting.StatusCheckingDelay));

      return serverList;
    }
    #endregion

    #region service management

    public static ServerStatusEnum GetServerServiceStatus(string serverName, string serviceName) {
      return GetServerServiceStatus(GetServer(serverName), serviceName);
    }

    public static ServerStatusEnum GetServerServiceStatus(Server server, string serviceName) {
      if(server == null) {
        return ServerStatusEnum.Offline;
      }

      if(!server.HasService(serviceName)) {
        return ServerStatusEnum.Unknown;
      }

      return server.GetServiceStatus(serviceName);
    }

    public bool HasService(string serviceName) {
      // Trims and lowercases both sides, so " PrintServer " matches "printserver".
      return Services.Any(s => s.Name.Trim().ToLower() == serviceName.Trim().ToLower());
    }

    /// <summary>
    /// Start status checking for this machine and its service.
    /// </summary>
    /// 
    /// <returns>A eventwaithandler that that is signalled when the status checking is finished.</returns>
    public EventWaitHandle StartStatusChecking() {
      // The AutoResetEvent starts unsignalled and CheckStatus sets it in its finally block, so
      // WaitOne returns once that check finishes or fails; it releases one waiter and then resets.
      EventWaitHandle waitHandle = new AutoResetEvent(false);

      ThreadPool.QueueUserWorkItem(CheckStatus, waitHandle);

      return waitHandle;
    }

    /// <summary>
    /// Reset all status for this server to unknown.
    /// </summary>
    public virtual void ResetStatus() {
      Status = ServerStatusEnum.Unknown;

      if(Services != null) {
        foreach(Service service in Services) {
          service.Status = ServerStatusEnum.Unknown;
        }
      }
    }

    private void OnServicePropertyChanged(object sender, PropertyChangedEventArgs e) {
      if(e.PropertyName == PropertyUtility.NameOf<Service>(s => s.Status)) {
        // Only Status changes count. The server is Running when no Active service is in another
        // state, so inactive services are ignored and a server with no active services is Running;
        // for example, two active services, one Running and one Paused, give Stopped.
        if(Services.Where(s => s.Active && s.Status != ServerStatusEnum.Running).Count() == 0) {
          Status = ServerStatusEnum.Running;
        } else {
          Status = ServerStatusEnum.Stopped;
        }
      }
    }

    private void CheckStatus(object waitHandle) {
      // The handle is set in finally, so a waiter is released even when a service check throws;
      // the exception still leaves the work item.
      try {
        if(Name == "dialog-entry") {
          Status = ServerStatusEnum.BadRoute;
        }

        int delay;

        // A single service is checked with no pause. Otherwise ServerCheckingDelay is slept twice,
        // before the reset and before the checks, so with three services and a 500 ms delay one
        // run takes at least 1 s.
        if(Services.Count == 1) {
          delay = 0;
        } else {
          delay = Utility.GetNoyClientApplicationSettingInt(NoyApplicationSetting.ServerCheckingDelay);
        }

        lock(serviceLock) {
          if(Services.Count > 0) {
            // Reset status for all services.
            Thread.Sleep(delay);
            foreach(Service service in Services) {
              service.ResetStatus();
            }

            // Cleared after the reset loop, so callers of GetServiceStatus that wait on the flag
            // can continue.
            updatePending = false;

            // After a delay, check status for all services.
            Thread.Sleep(delay);
            foreach(Service service in Services) {
              service.CheckStatus(null);
            }
          }
        }
      } finally {
        // Release the waiting thread.
        if(waitHandle != null) {
          ((EventWaitHandle)waitHandle).Set();
        }
      }

    }

    private ServerStatusEnum GetServiceStatus(string serviceName) {
      // Sleeps 100 ms first, then polls updatePending every 100 ms, so the call always blocks at
      // least 100 ms and keeps blocking for as long as the flag stays true.
      Thread.Sleep(100);

      while(updatePending) {
        Thread.Sleep(100);
      }

      // Running, Stopped and Unknown pass through unchanged; any other result from
      // FindServiceStatusByName, such as Paused, is reported as Offline.
      switch(FindServiceStatusByName(serviceName)) {
        case ServerStatusEnum.Running:
          return ServerStatusEnum.Running;
        case ServerStatusEnum.Stopped:
          return ServerStatusEnum.Stopped;
        case ServerStatusEnum.Unknown:
          return ServerStatusEnum.Unknown;
      }

      return ServerStatusEnum.Offline;

    }

    private string GetServerStatusInDetail() {
      // An Offline server reports only its status name in upper case, without listing services.
      if(Status == ServerStatusEnum.Offline) {
        return Status.ToString().ToUpperInvariant();
      }

      var message = string.Empty;
      // With no services a fixed text is returned instead of a service breakdown.
      if(Services == null || Services.Count == 0) {
        return "Nothing there";
      }

      // Services are grouped as stopped, paused, running and unknown, each line being two spaces,
      // the name and the category in parentheses, e.g. "  Spooler(Print)". Services in other
      // states are not listed, so the result can be empty, and UpdateAllServerStatus skips empty
      // results.
      var stoppedList = Services.Where(s => s.Status == ServerStatusEnum.Stopped);
      if(stoppedList.Any()) {
        message += "Unexpected stopped services:\n";
        foreach(var service in stoppedList) {
          message += String.Format("  {0}({1})\n", service.Name, service.ServiceType);
        }
      }

      var pausedList = Services.Where(s => s.Status == ServerStatusEnum.Paused);
      if(pausedList.Any()) {
        message += "Paused services:\n";
        foreach(var service in pausedList) {
          message += String.Format("  {0}({1})\n", service.Name, service.ServiceType);
        }
      }

      var runnningList = Services.Where(s => s.Status == ServerStatusEnum.Running);
      if(runnningList.Any()) {
        message += "Running services:\n";
        foreach(var service in runnningList) {
          message += String.Format("  {0}({1})\n", service.Name, service.ServiceType);
        }
      }

      var unknownList = Services.Where(s => s.Status == ServerStatusEnum.Unknown);
      if(unknownList.Any()) {
        message += "Unknown status services:\n";
        foreach(var service in unknownList) {
          message += String.Format("  {0}({1})\n", service.Name, service.ServiceType);
        }
      }
      return message;
    }

    #endregion

    #region ServicePing

    private static int CompareServerPing(Server first, Server second) {
      // Sorts ascending by the Components service's LastResponseTime: 40 against 120 gives -80, so
      // the first server sorts earlier. Single throws unless each server has exactly one
      // Components service.
      return Convert.ToInt32(first.Services.Single(s => s.ServiceType == ServiceType.Components).LastResponseTime - second.Services.Single(s => s.ServiceType == ServiceType.Components).LastResponseTime);
    }

    /// <summary>
    /// Returns the copier server first, then the print servers satisfying each predicate,
    ///  and then the remaining print servers sorted by ping.
    /// </summary>
    /// <param name="predicates">Predicate</param>
    /// <returns>List of server</returns>
    public static IEnumerable<Server> PrintServersByResponseTime(params Func<Server, bool>[] predicates) {
      // As an iterator, nothing here runs until enumeration starts, so the delay in
      // GetServerListByService is paid on the first MoveNext.
      List<Server> serverList = GetServerListByService(PrintServerServiceName);

      Server copierServer = serverList.FirstOrDefault(server => server.Name.ToLower() == CopierServerName.ToLower());

      if(copierServer != null) {
        yield return copierServer;
      }

      // Removing a null copier does nothing, so the list is unchanged when there is no copier.
      serverList.Remove(copierServer);

      foreach(Func<Server, bool> predicate in predicates) {
        if(predicate != null) {
          // Matches are copied with ToList so that servers can be removed from serverList inside
          // the loop. Each removal runs when the consumer asks for the next item, so a server
          // matched by an earlier predicate is not yielded again.
          foreach(Server server in serverList.Where(predicate).ToList()) {
            yield return server;
            serverList.Remove(server);
          }
        }
      }

      // Servers that match no predicate come last, fastest response first.
      serverList.Sort(CompareServerPing);

      foreach(Server server in serverList) {
        yield return server;
      }
    }

    #endregion
    #region TooltipData
    public static ServerStatusEnum AllServerStatus {
      get {
        return allServerStatus;
      }
      protected set { 
        // The new value is stored before the event fires, so a handler that reads AllServerStatus
        // during the event sees the new value; sender is null because the event is static.
        bool changed = allServerStatus != value;

        allServerStatus = value; 

        if(changed && (AllServerStatusChanged != null)) {
          AllServerStatusChanged(null, EventArgs.Empty);
        }
      }
    }

    public static string AllServerTooltipText {
      get { return allServerTooltipText; }
    }


    public static void UpdateAllServerStatus() {
      //this prevents the data from getting thrown around
      //you can't update it from multiple directions at once
      lock(UpdateStatusLockObject) {
        // The text is rebuilt from scratch under the lock on every call.
        allServerTooltipText = string.Empty;
        bool allRunning = true;
        foreach(Server server in ServerHelper.ServerList().ToList()) {
          //if the server is null (which is a state that can happen), do not
          //crash the application when the server is null.
          if(server == null) {
            continue;
          }
          
          // Any server that is not Running clears allRunning, even when its detail text is empty
          // and adds nothing to the tooltip; entries are separated by newlines.
          if(server.Status != ServerStatusEnum.Running) {
            allRunning = false;
            string serverStatus = server.GetServerStatusInDetail();
            if(String.IsNullOrEmpty(serverStatus)) continue;

            if(!String.IsNullOrEmpty(allServerTooltipText)) {
              allServerTooltipText += "\n";
            }
            allServerTooltipText += String.Format(WindowsServer2008R2Strings.Server_InformationMessage_ServerNotRunning, server.Name, serverStatus);
          }
        }

        // An empty list or a list where every server is Running gives the all-running text and
        // Running; otherwise the aggregate is Stopped.
        if(allRunning) {
          allServerTooltipText = WindowsServer2008R2Strings.Server_InformationMessage_AllRunning;
          AllServerStatus = ServerStatusEnum.Running;
        } else {
          AllServerStatus = ServerStatusEnum.Stopped;
        }
      }
    }

    public static bool ValidateHostName(string hostname) {
      Server server = GetServer(hostname);
      if(server == null) {
        // Failures are thrown as ValidationWarning instead of being returned, so the method only
        // ever returns true. The name must resolve through GetServer, and a name that matches more
        // than one list entry, compared case-insensitively, is rejected.
        throw new ValidationWarning(String.Format(WindowsServer2008R2Strings.Server_Validation_MachineNotFound, "'" + hostname + "'"));
      }
      if(ServerHelper.ServerList().ToList().Where(obj => obj != null).Count(obj => obj.Name.ToLower() == hostname.ToLower()) > 1) {
        throw new ValidationWarning(String.Format(WindowsServer2008R2Strings.Server_Validation_MultipleServers, hostname));
      }
      return true;
    }

    public static bool ValidateNetworkName(string networkName) {
      // Blank input is rejected first, with the not-found message showing empty quotes; the
      // remaining checks are the same as in ValidateHostName.
      if(string.IsNullOrWhiteSpace(networkName)) {
        throw new ValidationWarning(String.Format(WindowsServer2008R2Strings.Server_Validation_MachineNotFound, "''"));
      }
      if(GetServer(networkName) == null) {
        throw new ValidationWarning(String.Format(WindowsServer2008R2Strings.Server_Validation_MachineNotFound, "'" + networkName + "'"));
      }
      if(ServerHelper.ServerList().ToList().Where(obj => obj != null).Count(obj => obj.Name.ToLower() == networkName.ToLower()) > 1) {
        throw new ValidationWarning(String.Format(WindowsServer2008R2Strings.Server_Validation_MultipleServers, networkName));
      }
      return true;
    }

    private static Server GetServer(string serverName) {
      if(String.IsNullOrWhiteSpace(serverName)) return null;
      // Both names are lowercased and the argument trimmed before NetUtility.AreMachinesTheSame
      // compares them; the first match in ServerList wins, and blank names return null without
      // searching.
      var servers = (from server in ServerHelper.ServerList().ToList()
                     where NetUtility.AreMachinesTheSame(server.Name.ToLower(), serverName.ToLower().Trim())
                     select server).ToList();
      return servers.FirstOrDefault();
    }


    #endregion


    public override string ToString() {
      return Name;
    }

    #region Diagram Members

    [Browsable(false)]
    public Image Image {
      get { return Properties.Resources.ServerIcon; }
    }

    public void OnDrawForeground(Graphics graphics, DiagramElement diagramElement) { }

    public Size CalculateSize(DiagramElement diagramElement) {
      // The diagram node is always 90 by 75, whatever the element.
      return new Size(90, 75);
    }

    #endregion

    #region IDataObject Members
    public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason) {
      var message = base.GetInformationMessage(propertyName, reason);
      // New servers get an extra note added to the base message.
      if(reason == InformationReason.NewObject) {
        message.Message = string.IsNullOrEmpty(message.Message) ? WindowsServer2008R2Strings.Server_InformationMessage_Attribute_NewServerNote
          : message.Message + System.Environment.NewLine + WindowsServer2008R2Strings.Server_InformationMessage_Attribute_NewServerNote;
      }
      return message;
    }

    #endregion
  }
}
