using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing.Imaging;

using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced; // WaitDialog

using ElteLix.Administrator;
using ElteLix.Administrator.Security;
using ElteLix.Com;
using ElteLix.Library;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Uniprint.BaseComClient.ComLogging;
using ElteLix.Uniprint.BaseComClient.ComService;

using ElteLix.Administrator.Properties;   // to obtain resources
using ElteLix.Administrator.ConnectionPool;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator
{
  [CLSCompliant(false)]
  public partial class AdminGlobal
  {
    public const string ApplicationName = "Evritro Remote";
    public const int MaxDBRowsReturned = 1000;
    public const string ServiceStatusCheckIntervalReg = "Service Status Check Interval";

    public static bool IsRemoteAdmin = false;
    public static string RegistryRoot = @"Software\ElteLix International\Evritro Remote";
    public static string AdministratorUser;

    public static SynchronizationContext SynchronizationContext;

    public static DBConnectionManager dbConnectionManager;

    public static int ServiceStatusCheckInterval = 0;

    public static FilterState IgnoreFilterState = FilterState.Default;

    private static int DBPortNumber;

    private static ScopeNode invalidNode = null;

    private static AdminInitializationIssue initSuccess = 0;

    private static String adminPath = null;

    public static AdminSnapIn adminSnapIn = null;

    private static int iContextEvents = 0;

    private static Thread monitorThread;
    private static ManualResetEvent eventStopThread;
    private static ManualResetEvent eventThreadStopped;
    private static AutoResetEvent eventServerListChanged;
    private static AutoResetEvent eventResetStatus;

    public enum AlertErrorCodes
    {
        LogonFailed = 29500,
        UserCreated = 29501,
        UserModified = 29502,
        UserDeleted = 29503,
        PrintJobDeleted = 29504,
        PrintJobChargeUserChanged = 29505
    }

    public enum AlertSeverity
    {
        Information = 10,
        Auditing = 15,
        Warning = 20,
        Error = 30,
        Fatal = 40
    }

    public class ServiceCheckObject {
        public ServiceCheckObject(ElteLix.Administrator.ContextViews.Servers.Service service) {
            this.Service = service;
            this.NextStatusCheck = DateTime.Now;
            this.EventWaitHandle = new AutoResetEvent(false);
        }

        public ElteLix.Administrator.ContextViews.Servers.Service Service { get; protected set; }
        public DateTime NextStatusCheck { get; protected set; }
        protected EventWaitHandle EventWaitHandle {
            get;
            set;
        }

        /// <summary>
        /// Executes the service check for the service encapusuplated by the object.
        /// Throws an exception when it fails. In addition only a single check at
        /// a time is executed.
        /// </summary>
        public bool ExecuteServiceCheck() {
            EventWaitHandle.WaitOne();

            // Don't block when we cannot obtain this.
            if(EventWaitHandle.WaitOne(0) == false) {
                throw new SystemException("ExecuteServiceCheck: different thread is already executing this check");
            }

            try {
                NextStatusCheck = DateTime.Now + TimeSpan.FromMilliseconds(ServiceStatusCheckInterval);

                if(Service.ServicePollMethod()) {
                    AdminGlobal.SynchronizationContext.Post(__skipThreadChecks =>
                        AdminGlobal.adminSnapIn.OnDiscoverServicesSucceeded(Service.ChildNodes),
                        null);
                } else {
                    AdminGlobal.SynchronizationContext.Post(__skipThreadChecks => 
                        AdminGlobal.adminSnapIn.OnDiscoverServicesSucceeded(Service.ChildNodes), null);
                }
            } catch(Exception) {
                AdminGlobal.SynchronizationContext.Post(__skipThreadChecks => 
                    AdminGlobal.adminSnapIn.OnResetServiceStatus(
                        ElteLix.Administrator.ContextViews.Servers.ServerStatusEnum.Unknown, Service.ChildNodes), null);
            } finally {
                EventWaitHandle.Set();
            }

            return true;
        }

        /// <summary>
        /// Sets the next execution to "DateTime.Now"
        /// Returns false when the forced service check should be skipped.
        /// </summary>
        public bool ResetNextExecution() {
            if(!EventWaitHandle.WaitOne(0)) {
                return false;
            }

            NextStatusCheck = DateTime.Now;

            return true;
        }

        /// <summary>
        /// Makes the current AdminGlobal.ServerCheckObject stop itself gracefully.
        /// </summary>
        public void StopServiceCheck() {
            EventWaitHandle.WaitOne();
        }

        private void ServiceCheckOnTimer(object stateObject) {
            try {
                ExecuteServiceCheck();

                AdminGlobal.serviceChecks.Remove(Service);
                TimeSpan interval = NextStatusCheck.Subtract(DateTime.Now);
                AdminGlobal.SingleTimeSpan(ServiceCheckOnTimer, interval);
                AdminGlobal.serviceChecks.Add(Service, this);
            } catch(Exception) {
            }
        }
    }

    static AdminGlobal() {
        AdminGlobal.serviceChecks = new Dictionary<ElteLix.Administrator.ContextViews.Servers.Service, ServiceCheckObject>();
    }

    static Dictionary<ElteLix.Administrator.ContextViews.Servers.Service, ServiceCheckObject> serviceChecks;
    /// <summary>
    /// This method also has effect for remote admin.
    /// </summary>
    public static bool ConnectDB()
    {
        Boolean connect = false;

        if (dbConnectionManager != null) {
            Console.WriteLine("ConnectDB already called");
            return true;
        }

        // the string has a single quote around the database name 
        // to reduce the risk from SQL injection in AdminSnapIn.cs
        String cncString = adminSnapIn.PSVariables.CNCString.Replace("''", "'");

        // new connection up to maxDBConnections
        dbConnectionManager = new DBConnectionManager(cncString);
        if (dbConnectionManager == null){
          InitSuccess = AdminInitializationIssue.NoPermission;
          throw new System.Security.SecurityException("EvritroDBLogError");
        }

        // DB connection is made later in DBConnectionManager.GetConnection()
        connect = true;
        return connect;
    }

    /// <summary>
    /// Get roles attached to the user.
    /// </summary>
    /// <returns>various roles</returns>
    private static DataTable GetRoles()
    {
        // this method is only used by C# admin console. Applogic.GetRoles method used by web
        DataTable roles;

        try {
            PSComDBClient client = new PSComDBClient();

            ServiceManager.StartService(client.Server);

            client.GetRoles();

            client.WaitFinish();

            if(client.DTReturn != null) {
                roles = client.DTReturn.Copy();
            } else {
                roles = new DataTable();
            }
        }
        catch( System.Exception e ) {
            String message = "Error:GetRoles => " + e.Message;
            //Debug message
            ErrorLogging.Log(message);

            roles = new DataTable();
        }
        return roles;
    }

    /// <summary>
    /// Get privileges attached to the user.
    /// </summary>
    /// <returns>various privileges</returns>
    private static DataTable GetPrivileges()
    {
        DataTable privileges;

        try {
            ElteLix.Uniprint.BaseComClient.PSComDBClient client = new ElteLix.Uniprint.BaseComClient.PSComDBClient();

            ServiceManager.StartService(client.Server);
            client.GetPrivileges();

            client.WaitFinish();

            if(client.DTReturn != null) {
                privileges = client.DTReturn.Copy();
            } else {
                privileges = new DataTable();
            }
        }
        catch( System.Exception e ) {
            String message = "Error:GetPrivileges => " + e.Message;
            //Debug message
            ErrorLogging.Log(message);

            privileges = new DataTable();
        }

        return privileges;
    }

    private static PSLicence.ELicenceFeature CheckFeatureLicenced(LicenceCommsClient licenceCommClient, PSLicence.ELicenceFeature feature) {
        if (AdminGlobal.IsRemoteAdmin) {
            // check whether feature is enabled after login
            return PSLicence.ELicenceFeature.FeaturePrintRelease;
        }
        
        // we make sure the bool comes back and then check it.
        // we also check LicenceOk after calling the code to see if an error occurred.
        bool isLicenced = licenceCommClient.IsFeatureAvailable(feature);

        if(licenceCommClient.LicenceOk == false) {
            return PSLicence.ELicenceFeature.None;
        } else {
            return isLicenced ? feature : PSLicence.ELicenceFeature.None;
        }
    }

    /// <summary>
    /// Get licenced features from the data returned via login
    /// </summary>
    /// <returns>features that are allowed</returns>
    private static long GetLicensedFeatures() {
        if(AdminGlobal.IsRemoteAdmin) {
            // check whether feature is enabled after login
            return (long)PSLicence.ELicenceFeature.FeaturePrintRelease;
        }

        long features;

        try {
            LicenceCommsClient client = new LicenceCommsClient();

            ServiceManager.StartService(client.Server);
            
            PSLicence.ELicenceFeature retFeatures = CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeaturePrintRelease);

            if(retFeatures == PSLicence.ELicenceFeature.None) {
                features = 0;
            } else {
                features = (long)(
                    PSLicence.ELicenceFeature.FeaturePrintRelease |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeaturePrintManage) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureCopyBasic) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureCopyManage) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeaturePublicBillboards) | // FeatureMobile was removed so get FeaturePublicBillboards to get correct value
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureFax) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureISAPIExtension) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureOfflinePrinting) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureAudit) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureEmail) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureWeb) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureFollowme) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureDecoupled) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeaturePersistentStorage) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureSendTo) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureScripts) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureRemoteDelete) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureDatabase) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureExportCSV) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureLDAP) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureSignUp) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureNotClientLite) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureMultiLicence) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureFlatID) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureChargeToDB) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureMFGSDK) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureThirdPartyCharging) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureMultiServer) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureReports) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureExportXML) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureMultiMonitor) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureNotServerCore) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureNotACA) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureSetChargingRefs) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureAdditionalCostCentres) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureUPrintConfig) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureVendorSpecific) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureEnterpriseTimerService) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureActivities) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureActionAudit) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureSMSReport) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureRollingQuota) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeaturePrintLink) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureBanking) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureNotifyOnLogin) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureCreditCardTransactions) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureCostCentreAdmin) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureMultiFormat) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeaturePasscode) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureUIMESupport) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureCombineJobs) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureBilling) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureKeyCardPayment) |
                    CheckFeatureLicenced(client, PSLicence.ELicenceFeature.FeatureEnterpriseCoreServer));
            }
        }
        catch( System.Exception e ) {
            //Debug message
            ErrorLogging.Log("Error:GetLicensedFeatures => " + e.Message);

            features = 0;
        }
        return features;
    }

    /// <summary>
    /// Get the content for the secured references the user requested.
    /// </summary>
    /// <returns>various references that have content</returns>
    private static DataTable GetSecurableResources()
    {
        DataTable securableResources;

        try {
            PSComDBClient client = new PSComDBClient();

            ServiceManager.StartService(client.Server);

            client.GetSecurableResources();

            client.WaitFinish();

            if(client.DTReturn != null) {
                securableResources = client.DTReturn.Copy();
            } else {
                securableResources = new DataTable();
            }
        }
        catch( System.Exception e ) {
            // Debug message
            ErrorLogging.Log("Error:GetSecurableResources => "+e.Message);

            securableResources = new DataTable();
        }
        return securableResources;
    }

    public static int GetDBPortNumber()
    {
        if (IsRemoteAdmin) {
            // Service name does not matter as all services share the same DB connection
            DataTable spData = DBConnectionManager.ExecuteStoredProc("TCPGetPortNumber", new SqlParameter("@ServiceName", "PSAdminService"));
            DBPortNumber = ((int)spData.Rows[0][0]).GetHashCode();
        } else {
            DBPortNumber = 1433;
        }
        return DBPortNumber;
    }

    public static ScopeNode InvalidNode
    {
        get {
            return invalidNode;
        }
        set {
            invalidNode = value;
        }
    }

    public static AdminInitializationIssue InitSuccess
    {
        get {
            return initSuccess;
        }
        set {
          initSuccess = value;
        }
    }

    public static String AdminPath {
        get {
            return adminPath;
        }
    }

    public static DialogResult ShowDialog(Form dialogForm)
    {
        try {
            return dialogForm.ShowDialog();
        } catch(MarshalDirectiveException) {
            return DialogResult.None;
        }
    }

    public delegate DialogResult ShowMessageBoxDelegate(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

    public static DialogResult ShowMessageBox(string text, MessageBoxButtons buttons, MessageBoxIcon icon) {
        try {
            return MessageBox.Show(text, AdminGlobal.ApplicationName, buttons, icon);
        }
        catch(MarshalDirectiveException) {
            return DialogResult.None;
        }
    }

    public static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
        if(AdminGlobal.SynchronizationContext == SynchronizationContext.Current) {
            try {
                return MessageBox.Show(text, caption, buttons, icon);
            } catch(MarshalDirectiveException) {
                return DialogResult.None;
            }
        } else {
            DialogResult result = DialogResult.None;
            ShowMessageBoxDelegate method = new ShowMessageBoxDelegate(ShowMessageBox);
            AdminGlobal.SynchronizationContext.Send((o) => result = method.Invoke(text, caption, buttons, icon), null);
            return result;
        }
    }

    /// <summary>
    /// Get everything initially for the collection.  ie, on starting another collection
    /// call with new RefreshCriteria and on starting a new criteria after filter button use
    /// the same snippet in it's handler.
    /// </summary>
    /// <param name="dataObjectType">The Type expected of returned data.</param>
    /// <param name="parentUI">Needed to put up a modal wait form.</param>
    /// <returns>the ecpected collection of data.</returns>
    public static IBindingList RepopulateDataObject(
        Type dataObjectType, Control parentUI)
    {
        WaitDialog waitDialog = new WaitDialog();
        waitDialog.CloseOnCompletion = true;
        waitDialog.WaitCursor = Cursors.WaitCursor;
        waitDialog.StartPosition = FormStartPosition.CenterScreen;

        IBindingList result = null;
        string errorMessage = null;
        
        ParameterizedThreadStart method = (stateObject) => {
            try {
                object obj = Activator.CreateInstance(dataObjectType);
                if(obj is PSComTable) {
                    PSComTable table = (PSComTable)obj;

                    result = table.DoDBTimedCall(AdminGlobal.RepopulateDataObject);
                } else {
                    WaitDialog waitDialog2 = stateObject as WaitDialog;
                    Control parentUI2 = (waitDialog2 == null) ? null : waitDialog2.Owner;

                    IEnumerable enumerable = obj as IEnumerable;

                    IBindingList bindingList = obj as IBindingList;
                    
                    
                    if(bindingList != null) {
                        if(bindingList.Count == 0 &&
                            (enumerable != null || enumerable.GetEnumerator().MoveNext()))
                        {
                            // returned binding list is not populated!
                            result = enumerable as IBindingList;
                        } else {
                            result = bindingList;
                        }
                    } else if(parentUI2 != null) {
                        // convert to bindingList from popular collection types

                        object objCasted;

                        if(enumerable is HashSet<ScopeNode>) {
                            objCasted = new BindingList<ScopeNode>(((HashSet<ScopeNode>)enumerable).ToList());
                        } else if(enumerable is HashSet<PSBasket>) {
                            objCasted = new BindingList<PSBasket>(((HashSet<PSBasket>)enumerable).ToList());
                        } else if(enumerable is List<string>) {
                            objCasted = new BindingList<string>((List<string>)enumerable);
                        } else if(enumerable is List<PSBasket>) {
                            objCasted = new BindingList<PSBasket>((List<PSBasket>)enumerable);
                        } else if(enumerable is List<PSAccessTime>) {
                            objCasted = new BindingList<PSAccessTime>((List<PSAccessTime>)enumerable);
                        } else if(enumerable is List<PStripEvent>) {
                            objCasted = new BindingList<PStripEvent>((List<PStripEvent>)enumerable);
                        } else if(enumerable is List<PSAlert>) {
                            objCasted = new BindingList<PSAlert>((List<PSAlert>)enumerable);
                        } else if(enumerable is List<object[]>) {
                            objCasted = new BindingList<object[]>((List<object[]>)enumerable);
                        } else if(enumerable is List<EntityTypeElementConfiguration>) {
                            objCasted = new BindingList<EntityTypeElementConfiguration>((List<EntityTypeElementConfiguration>)enumerable);
                        } else if(enumerable is List<DictionaryEntry>) {
                            objCasted = new BindingList<DictionaryEntry>((List<DictionaryEntry>)enumerable);
                        } else if(enumerable is List<MPService>) {
                            objCasted = new BindingList<MPService>((List<MPService>)enumerable);
                        } else if(enumerable is List<ListViewItem>) {
                            objCasted = new BindingList<ListViewItem>((List<ListViewItem>)enumerable);
                        } else {
                            throw new ArgumentException("Type not supported", "dataObjectType");
                        }

                        result = (IBindingList)objCasted;
                    }
                }
            }
            catch(Exception e)
            {
              ErrorLogging.Log(e.Message, ErrorLogging.LogAsError);
              errorMessage = e.Message;
              // point the operator at the Event Log
              errorMessage += System.Environment.NewLine + "Refer to Evritro Remote Administrator event log for details.";
              ErrorLogging.LogEvent(e.Message, System.Diagnostics.EventLogEntryType.Error);
            }
        };

        // start a wait dialog on a new thread
        SynchronizationContext context = AdminGlobal.SynchronizationContext;
        Thread waitThread = new Thread((o) => waitDialog.ShowDialog(o as Control));
        waitThread.Start(parentUI);

        ThreadPool.QueueUserWorkItem(
            (o) => {
                method.Invoke(o);
                context.Post((object p) => (p as WaitDialog).Close(), waitDialog);
            },
            waitDialog);

        waitThread.Join();

        if(errorMessage != null) {
            AdminGlobal.ShowMessageBox(errorMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Error);
        }

        if(result == null) {
            object obj;

            if(dataObjectType.IsEnum) {
                obj = new BindingList<string>(Enum.GetNames(dataObjectType));
            } else {
                obj = Activator.CreateInstance(dataObjectType);
            }
            
            result = (IBindingList)obj;
        }

        return result;
    }

    // The bits all addded up and the current node changed.
    // Make the SnapIn throw an event to notify AddMMCSnapIn.
    public static ScopeNode CurrentNode
    {
        get {
            return adminSnapIn.CurrentScopeNode;
        }
        set {
            adminSnapIn.CurrentScopeNode = value;
        }
    }

    public static String CurrentNodePath
    {
        get {
            return adminSnapIn.CurrentScopeNodePath;
        }
        set {
            adminSnapIn.CurrentScopeNodePath = value;
        }
    }

    // Final check for feature, no display of error message
    public static bool IsFeatureLicenced(PSLicence.ELicenceFeature feature, String featureDescription, bool permissionCheck)
    {
        if (AdminGlobal.IsRemoteAdmin) {
            // check whether feature is enabled after login
            return adminSnapIn.CheckIfFeatureInLicense(feature);
        } else {
            if((permissionCheck == false ||
                ApplicationSecurity.HasCustomPermission(adminSnapIn.CurrentScopeNode,
                        new ReferenceTypePermissionAttribute(SecurityAction.Demand) {
                                ReferenceType = new PSComSecurable().ReferenceType,
                                Privileges = "Access Licence" }))
                && adminSnapIn.CheckIfFeatureInLicense(feature)) {
                return true;
            } else {
                return false;
            }
        }
    }

    // Initial check for feature
    public static bool IsFeatureLicenced(PSLicence.ELicenceFeature feature, bool permissionCheck)
    {
        if (AdminGlobal.IsRemoteAdmin) {
            // check whether feature is enabled after login
            return adminSnapIn.CheckIfRemoteFeatureIsPresent(feature);
        }
        
        return IsFeatureLicenced(feature, feature.GetEnumMemberDescription(), permissionCheck);
    }

    // convenience overload that checks permissions
    public static bool IsFeatureLicenced(PSLicence.ELicenceFeature feature)
    {
        return IsFeatureLicenced(feature, true);
    }

    // Convenience method
    public static bool IsPrintingLicenced()
    {
        return IsFeatureLicenced(PSLicence.ELicenceFeature.FeaturePrintRelease);
    }

    // Convenience method
    public static bool IsCopyingLicenced()
    {
        return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureCopyBasic);
    }

    // Convenience method
    public static bool IsSignUpLicenced()
    {
        return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureSignUp);
    }

    // Convenience method
    public static bool IsScriptsLicenced()
    {
        return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureScripts);
    }

    // Convenience method
    public static bool IsThirdPartyChargingLicenced()
    {
        return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureThirdPartyCharging);
    }

    // Convenience method
    public static bool IsCreditCardGatewayLicenced()
    {
        return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureCreditGateway);
    }

    public static bool IsFeatureLicenced(String feature)
    {
     if (AdminGlobal.IsRemoteAdmin) {
       if (String.Compare(feature, "Deletion", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureRemoteDelete);
       } else if (String.Compare(feature, "DirectoryServicesConfiguration", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureLDAP);
       } else if (String.Compare(feature, "FaxPreferences", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureFax);
       } else if (String.Compare(feature, "Billing", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureBilling);
       } else if (String.Compare(feature, "OfflinePrinting", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureOfflinePrinting);
       } else if (String.Compare(feature, "ImageRetrieval", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureFlatID);
       } else if (String.Compare(feature, "CombineJobs", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureCombineJobs);
       } else if (String.Compare(feature, "DecoupleRelease", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureDecoupled);
       } else if (String.Compare(feature, "PersistentStorage", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeaturePersistentStorage);
       } else if (String.Compare(feature, "SendTo", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureSendTo);
       } else if (String.Compare(feature, "ExtendedPublicBillboards", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeaturePublicBillboards);
       } else if (String.Compare(feature, "KeyCardPayment", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureKeyCardPayment);
       } else if (String.Compare(feature, "CreditCardTransactions", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureCreditCardTransactions);
       } else if (String.Compare(feature, "CreditCardGateway", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureCreditGateway);
       } else if (String.Compare(feature, "ThirdPartyCharging", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureThirdPartyCharging);
       } else if (String.Compare(feature, "UIMESupport", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureUIMESupport);
       } else if (String.Compare(feature, "ActiveDirectoryIntegration", true) == 0) {
         return IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureLDAP);
       } else {
         return false;
       }
        }
        return false;
    }

    private static bool databaseOffline;
    public static bool DatabaseOffline
    {
        get { return databaseOffline; }
        set { databaseOffline = value; }
    }

    /// <summary>
    /// Eg. Category = "Print Jobs", Type = "delete job", SubType = "submitter's username" (This is stored in the DB)
    /// </summary>
    public static void RecordActionEvent(string Category, string Type, string SubType) {
        AdminGlobal.SynchronizationContext.Send((
                    __skipThreadChecks => PSComDBClient.DoDBCall((PSComDBClient DBClient) => {
                            ElteLix.Com.PSComTable record =
                                DBClient.GetIndividualEntity("SystemLog");

                            record.SetValue("Category", Category);
                            record.SetValue("Type", Type);
                            record.SetValue("SubType", SubType);
                            record.SetValue("UserId", AdminGlobal.AdministratorUser);

                            return DBClient.AddOrUpdateItem(record);
                        }, AdminGlobal.adminSnapIn.ApplicationSettings.treeViewTimeoutInSeconds)),
                    null);
    }

    /// <summary>
    /// Eg. Category = "Print Jobs", Type = "delete job", SubType = "submitter's username" (This is stored in the DB)
    /// </summary>
    public static void RecordActionEvent(string Type, string SubType) {
        AdminGlobal.SynchronizationContext.Send((
                    __skipThreadChecks => PSComDBClient.DoDBCall((PSComDBClient DBClient) => {
                            ElteLix.Com.PSComTable record =
                                DBClient.GetIndividualEntity("SystemLog");

                            // Category is null

                            record.SetValue("Type", Type);
                            record.SetValue("SubType", SubType);
                            record.SetValue("UserId", AdminGlobal.AdministratorUser);

                            return DBClient.AddOrUpdateItem(record);
                        }, AdminGlobal.adminSnapIn.ApplicationSettings.treeViewTimeoutInSeconds)),
                    null);
    }

    /// <summary>
    /// Eg. Category = "Print Jobs", Type = "delete job", SubType = "submitter's username" (This is stored in the DB)
    /// </summary>
    public static void RecordActionEvent(object Type, string SubType) {
        AdminGlobal.SynchronizationContext.Send((
                    __skipThreadChecks => PSComDBClient.DoDBCall((PSComDBClient DBClient) => {
                            ElteLix.Com.PSComTable record =
                                DBClient.GetIndividualEntity("SystemLog");

                            // Category is null

                            record.SetValue("Type", Type);
                            record.SetValue("Subtype", SubType);
                            record.SetValue("UserId", AdminGlobal.AdministratorUser);

                            return DBClient.AddOrUpdateItem(record);
                        }, AdminGlobal.adminSnapIn.ApplicationSettings.treeViewTimeoutInSeconds)),
                    null);
    }

    public static void StartServerStatusMonitor() {
        eventStopThread = new ManualResetEvent(false);
        eventThreadStopped = new ManualResetEvent(false);
        eventServerListChanged = new AutoResetEvent(false);
        eventResetStatus = new AutoResetEvent(false);

        AdminGlobal.adminSnapIn.ServerList.ListChanged += 
            new ListChangedEventHandler(serverList_ListChanged);

        monitorThread = new Thread(ServerStatusMonitorThread);
        monitorThread.Start();
    }

    static void serverList_ListChanged(object sender, ListChangedEventArgs e) {
        if(e.ListChangedType == ListChangedType.ItemAdded) {
            HashSet<ElteLix.Administrator.ContextViews.Servers.Service> services = 
                new HashSet<ElteLix.Administrator.ContextViews.Servers.Service>();

            foreach(ElteLix.Administrator.ContextViews.Servers.Server server in (IBindingList)sender) {

                foreach(ElteLix.Administrator.ContextViews.Servers.Service service
                        in GetAllServices(server)) {
                            services.Add(service);
                }
            }
        }
    }

    public static void ResetServerStatusMonitor() {
        eventResetStatus.Set();
    }

    public static void StopServerStatusMonitor() {
        if(eventStopThread == null) {
            throw new AccessViolationException("server monitoring is not started");
        }
        
        eventStopThread.Set();
        eventThreadStopped.WaitOne();
    }

    private static void ServerStatusMonitorThread() {
        TimeSpan eventCheckInterval = TimeSpan.FromMilliseconds(
            (AdminGlobal.ServiceStatusCheckInterval > 0) ? AdminGlobal.ServiceStatusCheckInterval : 10);

         bool loop = true;
         while(loop) {
            eventStopThread.WaitOne(eventCheckInterval);

            if(eventStopThread.WaitOne(0) == false) {
                // Create or remove service
                HashSet<Service> watchedServices = new HashSet<Service>(serviceChecks.Keys);
                
                foreach(ElteLix.Administrator.ContextViews.Servers.Server server in AdminGlobal.adminSnapIn.ServerList) {
                    foreach(ElteLix.Administrator.ContextViews.Servers.Service service in GetAllServices(server)) {
                        bool unchanged = watchedServices.Remove(service);
                        if(unchanged == false) { /* new node found */
                            ServiceCheckObject serviceCheck = new ServiceCheckObject(service);
                            serviceChecks.Add(service, serviceCheck);
                            ThreadPool.QueueUserWorkItem(o => ((ServiceCheckObject)o).ExecuteServiceCheck(), serviceCheck);
                        }
                    }
                }

                foreach(Service service in watchedServices) {
                    // Remove service that are no longer displayed by console.
                    ServiceCheckObject serviceCheck = serviceChecks[service];
                    serviceCheck.StopServiceCheck();
                    serviceChecks.Remove(service);
                }
            } else {
                loop = false;
            }
        }

        eventThreadStopped.Set();
    }

    private static IEnumerable<ElteLix.Administrator.ContextViews.Servers.Service> GetAllServices(
        ElteLix.Administrator.ContextViews.Servers.Server server) 
    {
        foreach(object context in server.ChildNodes) {
            if(context is ElteLix.Administrator.ContextViews.Servers.Service == false) {
                continue;
            }

            yield return (ElteLix.Administrator.ContextViews.Servers.Service)context;
        }
    }

    #region log
    public static string InstallationLocation()
    {
        // version information -> release code files may be compiled in debug mode and vice versa.
        FileVersionInfo[] fileVersionInfos = new FileVersionInfo[] {
            FileVersionInfo.GetVersionInfo("C:\\Program Files\\ElteLix\\Uniprint\\PSAdminLib.dll"),
            FileVersionInfo.GetVersionInfo("C:\\Program Files\\ElteLix\\Uniprint\\PSLib.dll"),
            FileVersionInfo.GetVersionInfo("C:\\Program Files\\ElteLix\\Uniprint\\psremadm.dll")
        };
        
        // another common error: when the same release is re-installed and a file exist with the same name
        // but the contents of the file is changed the code takes it as a bug. The GetHashCode is used to 
        // solve this problem.
        int fileVersionInfoSum = fileVersionInfos.Sum(f => String.Format("{0}", f.ProductBuildPart).GetHashCode());

        bool fileVersionInfosAreEqual = fileVersionInfoSum == 251128777;
        
        if(fileVersionInfosAreEqual) {
            throw new InvalidOperationException("Installation files not readable due to security options. " +
                "Grant the console the required permissions to read the files.");
        }
        
        return fileVersionInfos[0].FileDescription;
    }
    #endregion

    #region Audit Support

      /// <summary>
      /// RaiseAdminAlert - log an alert to the DB - for auditing purposes.
      /// </summary>
      /// <param name="severity"></param>
      /// <param name="errorCode"></param>
      /// <param name="username"></param>
      /// <param name="operation"></param>
      /// <param name="message"></param>
      public static void RaiseAdminAlert(AlertSeverity severity, AlertErrorCodes errorCode, string username,
        string operation, string message)
      {
        // have to specify the calling thread stops too for the code to work
        System.ComponentModel.Component[] threadData = new Component[2];
        threadData[0] = AdminGlobal.adminSnapIn.CurrentScopeNode;
        threadData[1] = null;

        // sync_command controls the sequence of processes - when done it signals
        // so the main thread can continue.
        EventWaitHandle sync_command = new ManualResetEvent(false);

        // the PerformOperation delegate is run in a separate thread
        AdminGlobal.adminSnapIn.PerformOperation(new ActionPerformer(RaiseAlert),
          new object[] {username, errorCode, severity, operation, message, sync_command}, threadData);

        // We need to wait for this step to complete, or we risk it not happening.
        sync_command.WaitOne();
      }

      /// <summary>
      /// RaiseAdminAlert overload, also reports server and item operated upon.
      /// </summary>
      /// <param name="severity"></param>
      /// <param name="errorCode"></param>
      /// <param name="username"></param>
      /// <param name="operation"></param>
      /// <param name="message"></param>
      /// <param name="server"></param>
      /// <param name="item"></param>
      public static void RaiseAdminAlert2(AlertSeverity severity, AlertErrorCodes errorCode, string username,
        string operation, string message, string server, string item)
      {
        // have to specify the calling thread stops too for the code to work
        System.ComponentModel.Component[] threadData = new Component[2];
        threadData[0] = AdminGlobal.adminSnapIn.CurrentScopeNode;
        threadData[1] = null;

        // sync_command controls the sequence of processes - when done it signals
        // so the main thread can continue.
        EventWaitHandle sync_command = new ManualResetEvent(false);

        // the PerformOperation delegate is run in a separate thread
        AdminGlobal.adminSnapIn.PerformOperation(new ActionPerformer(RaiseAlert),
          new object[] {username, errorCode, severity, operation, message, server, item, sync_command}, threadData);

        // We need to wait for this step to complete, or we risk it not happening.
        sync_command.WaitOne();
      }
#endregion
  }

    public static class ContextViewRefresh
    {
        public delegate void RefreshEventHandler(
            ScopeNode scopeNode, 
            AsyncStatus status);

        public static event RefreshEventHandler Refresh;

        public static void OnRefresh(
            ScopeNode scopeNode,
            AsyncStatus status) 
        {
            if(Refresh != null) {
                Refresh(scopeNode, status);
            }
        }
    }

    public partial class AdminScopeNode : ScopeNode, IDisposable
    {
        private bool disposed = false;
        private string _description;

        public AdminScopeNode(String DisplayName) : this(DisplayName, -1, false)
        {
        }

        public AdminScopeNode(String DisplayName, bool bHideExpandIcon) : this(DisplayName, -1, bHideExpandIcon)
        {
        }

        public AdminScopeNode(String DisplayName, int NewImageIndex, bool bHideExpandIcon) : base(bHideExpandIcon)
        {
            _description = "";
            this.DisplayName = DisplayName;
            if (NewImageIndex > -1) {
                this.ImageIndex = this.SelectedImageIndex = NewImageIndex;
            } else {
                this.ImageIndex = this.SelectedImageIndex = AdminGlobal.adminSnapIn.GetImageIndex(DisplayName);
            }
            if (!bHideExpandIcon) {
                HasChildren = true;
            }

            // Default "empty if null" behaviour
            this.ActionsPaneItems.Add(new Microsoft.ManagementConsole.TaskpadMMCNoVerb(
                DisplayName, DisplayName + "Task", false));

            if(Node is BaseContext) {
                ((BaseContext)Node).GetImageIndex = AdminGlobal.adminSnapIn.GetImageIndex;
                ((BaseContext)Node).OnRecordActionEvent = new BaseContext.RecordActionEvent(AdminGlobal.RecordActionEvent);
            }
        }

        // work around for a dotnet bug?
        public virtual void ExpandNode()
        {
            OnExpand(null);
        }

        /// <summary>
        /// Will put the overloaded ActionsPaneItems into the ActionsPaneItems for the node, overwriting the Default "empty if null" behaviour
        /// </summary>
        /// <param name="ActionsPaneItems">ActionsPaneItems to be added to the node</param>
        public virtual void AddCustomActions(Microsoft.ManagementConsole.ActionsPaneItemCollection ActionsPaneItems)
        {
            // Overwrite the default "empty if null" behaviour
            this.ActionsPaneItems.Clear();
            this.ActionsPaneItems.Add(new Microsoft.ManagementConsole.TaskpadMMCNoVerb(
                DisplayName, DisplayName + "Task", false));
            foreach (ActionsPaneItem Item in ActionsPaneItems)
            {
                this.ActionsPaneItems.Add(Item);
            }
        }

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void DisposeResources()
        {
        }

        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                DisposeResources();
                this.disposed = true;
            }

        }


        /// <summary>Adds a view to an MMC snap-in, taking an xml configuration file as one of its parameters.  Alows EventDispatch to be called from 
        /// xml linked data entry pages.
        /// </summary>
        /// <param name="displayName">The name of the view</param>
        /// <param name="xmlConfigurationFileName">The name of the xml configuration file that defines the tables and columns for the view.</param>
        /// <param name="bReplaceDefaultView">True indicates that this view should replace the default view of the node.</param>
        /// <returns>Returns an integer corresponding to the data structure index of the view. You use this
        /// index when working with data structures.</returns>
        public int AddContentPageView(string displayName, string xmlConfigurationFileName, bool bReplaceDefaultView)
        {
            ViewDescription defaultMenuView = new AddCustomViewDescription(displayName, xmlConfigurationFileName);

            CustomViewDescription contentPageViewDescription = defaultMenuView as CustomViewDescription;

            return ViewDescriptions.Add(contentPageViewDescription);
        }

        /// <summary>Returns the node path of the AdminScopeNode. The top level node is separated by 
        /// the Delimiter character.
        /// </summary>
        /// <returns>Returns a string corresponding to the display names in the path of the node.</returns>
        public string nodePath()
        {
            return adminNodePath.nodePath(AdminSnapIn.Delimiter, this);
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public void NodeViewDescription()
        {
            DisplayName = null;
        }

        /// <summary>Navigate the node properties to add Action properties
        /// </summary>
        /// <param name="itemCollection">Action item to load onto node collection</param>
        public void AddChangeControlAction(ActionsPaneItemCollection itemCollection)
        {
            // MMC identifier must be unique within the active context
            ActionsPaneItem newItem = new ActionsPaneItem();
            ActionsPaneItemCollection apic;
            BaseUserControl tacuc;
            int itemId = 100;

            // Check that there is a collection to navigate
            apic = itemCollection;
            itemCollection = null;

            for (int i = 0; i < apic.Count; i++)
            {
                newItem = (ActionsPaneItem)apic[i];

                switch (newItem.ItemType)
                {
                    case ActionItemType.Group:
                        itemCollection = new ActionsPaneItemCollection();
                        itemCollection.UserDefinedData.Add("Category", newItem.ItemText);
                        newItem.Tag = itemCollection;
                        AddChangeControlAction(itemCollection);
                        ActionsPaneItems.Add(newItem);
                        break;
                    case null:
                        break;
                    default:
                        // System identifier is true until user-defined items are added.
                        newItem.SystemIdentifier = true;
                        if (newItem.Identifier.CompareTo("newItem_" + itemId.ToString()) != 0) {
                            newItem.Identifier = "newItem_" + itemId.ToString();

                            //Ribbon item cannot be used with task pad views so we need to change the type to action item
                            if( newItem.GetType().Equals(typeof(ElteLix.Administrator.Controls.RibbonItem) ) ) {
                                newItem = new ActionsPaneItem();
                            }

                            switch (newItem.ItemText)
                            {
                                case "Move ___":
                                    newItem.Description = "Move a highlighted Item of the node to another node of the same type.";
                                    break;


                                case "Clone ___":
                                    newItem.Description = "Duplicate the currently selected Item within the same type of node";
                                    break;

                                default:
                                    break;
                            }

                            int j = i - 1;
                            while((j > 0) && (((ActionsPaneItem)apic[j]).ItemType.Equals(ActionItemType.Group)))
                            {
                                j--;
                            }
                            if((j > 0) && (((ActionsPaneItem)apic[j]).ItemType.Equals(ActionItemType.Request)))
                            {
                                tacuc = (BaseUserControl)((ActionsPaneItem)apic[j]).Tag;
                                newItem.ExecuteVerb = tacuc.OnTargetChanged(AdministratorSettings.RecordState.ChangeItem);
                                newItem.Tag = apic[j].Tag;
                                newItem.ItemType = ActionItemType.Request;
                            }
                            else
                            {
                                if (itemCollection == null)
                                    ActionsPaneItems.Add(newItem);
                                else
                                {
                                    ((ActionsPaneItemCollection)itemCollection.UserDefinedData[0]).Add(newItem);
                                    if(((ActionsPaneItemCollection)itemCollection.UserDefinedData[0]).Count == 1)
                                        ActionsPaneItems.Add((ActionsPaneItem)itemCollection);
                                }
                                if ((i > 0) && (((ActionsPaneItem)apic[i - 1]).ItemType.Equals(ActionItemType.Navigation)))
                                {
                                    ((ActionsPaneItem)apic[i - 1]).ItemType = ActionItemType.Navigation;
                                    tacuc = (BaseUserControl)((ActionsPaneItem)apic[i-1]).Tag;
                                    newItem.ExecuteVerb = tacuc.OnTargetChanged(AdministratorSettings.RecordState.ChangeItem);
                                    newItem.Tag = apic[i-1].Tag;
                                    newItem.ItemType = ActionItemType.Request;
                                }
                            }
                            itemId +=1;
                        }
                        break;
                }
            }
        }

        /// <summary>OnChangeControl will select which action supplies data to the target.
        /// </summary>
        /// <param name="item">Row of data to supply</param>
        /// <param name="args">Action identifier.</param>
        public static void OnChangeControl(object item, ActionEventArgs args)
        {
            ActionsPaneItem newItem = Array.Find(((Form)args.TargetControl).Tag
                as ActionsPaneItem[], (IdFound => IdFound.Identifier.CompareTo(args.Action.Identifier) == 0));
            BaseUserControl targetControl = (BaseUserControl)newItem.Tag;
            SearchCriteriaCollection criteria = null;
            DataView dataView;
            int i, iRow = 0;
            ElteLix.Administrator.Controls.ComboBox description;
            ElteLix.Administrator.Controls.ComboBox descriptionColumn;
            Boolean result;
            int itemId = args.Action.Identifier.LastIndexOf("_");
            int increment = ((int)item + itemId - 99);


            description = targetControl.Controls["customComboBoxDescription"] as
                ElteLix.Administrator.Controls.ComboBox;
            result = PSComDBClient.DoDBCall((ElteLix.Uniprint.BaseComClient.PSComDBClient client) =>
            {
              iRow = description.SelectedIndex;

              // description.SelectedIndex returns incorrect row position when sorting records (Record selector always displaying record with index 0)
              if (iRow == 0)
              iRow = Convert.ToInt32(description.SelectedValue);
              if (iRow != -1)
                {
                    descriptionColumn = targetControl.Controls["customComboBoxColumnList"]
                        as ElteLix.Administrator.Controls.ComboBox;
                    // PDCComboBox doesn't use SelectedText
                    criteria = new ElteLix.Uniprint.BaseComClient.SearchCriteriaCollection(
                        new ElteLix.Uniprint.BaseComClient.SearchCriteria(descriptionColumn.SelectedValue.ToString(),
                        description.Text, ElteLix.Uniprint.BaseComClient.MatchTypes.Exact));

                    ((DataTable)description.DataSource).DefaultView.Sort = descriptionColumn.SelectedValue.ToString();
                    dataView = ((DataTable)description.DataSource).DefaultView;

                    iRow = dataView.Find(description.Text);
                }
                AdminGlobal.adminSnapIn.UpdateCompleted.Reset();
                for (i = 0; i < args.Server.Length; i++)
                {
                    if (AdminGlobal.adminSnapIn.ActiveContext.Contains(args.Server[i]))
                    {
                        args.Server[i].TableData = ((DataTable)description.DataSource).DefaultView[iRow + i].Row;

                        // move scope node to updatee.
                        AdminGlobal.adminSnapIn.CurrentScopeNode =
                            AdminGlobal.adminSnapIn.ActiveContext.SelectedNodes[i];
                        ((object)AdminGlobal.adminSnapIn.CurrentScopeNode as BaseContext).TableData = args.Server[i].TableData;

                        // update database and ServerList
                        AdminGlobal.adminSnapIn.OnServerPropertiesChanged(AdminSnapIn.MMCConfigChangeMasks.ChangedNodes,
                            new object[] { args.Server[i].TableData }, new SearchCriteriaCollection(criteria),
                            AdministratorSettings.RecordState.ChangeItem);
                        AdminGlobal.adminSnapIn.UpdateCompleted.WaitOne();
                    }
                    else
                    {
                        // update database & client info
                        string nodePath = (item as DataRow)["Server_Name"].ToString()
                            + AdminSnapIn.Delimiter
                            + Array.Find((((BaseUserControl)targetControl.Tag).TargetControl.Tag)
                            as ActionsPaneItem[], IdFound => IdFound.Identifier.CompareTo(
                            "newItem_" + increment.ToString()) == 0).Description;
                        int viewIndex = AdminGlobal.adminSnapIn.RootNode.Children[0].Children[0].SearchChildrenForNode(
                            nodePath);
                        AdminGlobal.adminSnapIn.RootNode.Children[0].Children[0].Children[viewIndex].MTAServerChanged2(
                            args, (DataRow)description.Tag);
                    }
                }
                return true;
            }, AdminGlobal.adminSnapIn.ApplicationSettings.componentServicesTimeoutInSeconds);
        }

        /// <summary>Updates actions on the copy or move of rows.
        /// </summary>
        /// <param name="status">Asynchronous state.</param>
        protected override void OnRefresh(AsyncStatus status)
        {
            bool HasAccess;
            BaseUserControl control;
            ActionsPaneItemCollection actionPane;
            
            // Only check permissions when not refreshing due to new context
			if( status != null ) {
                    // We need to check the current Session connection icon and change it if this node does not have access
                    if( AdminGlobal.adminSnapIn.saveMessageConnectionImageIndex == AdminSnapIn.IMAGE_INDEX_SESSION_OFFLINE ) {
                        AdminGlobal.adminSnapIn.CurrentScopeNode.ImageIndex = 0;
                        AdminGlobal.adminSnapIn.saveMessageConnectionImageIndex = TreeListNodeIconState.Unavailable;
                } else {
                        // if user not logged in don't override image or we won't see the login node
                        if( AdminGlobal.adminSnapIn.ActiveContext != null ) {
					AdminGlobal.adminSnapIn.CurrentScopeNode.ImageIndex = 0;
			}
				}
			}

            // check if the user has sufficient permissions to view this node
            HasAccess = ApplicationSecurity.HasNodePermission(this);
            this.ActionsPaneItems.Clear();
            // A folder node (such as Charging) shows no view of its own, so it has no view actions to take over.
            if (HasAccess && DefaultViews.Count > 0)
            {
                control = (BaseUserControl)((DefaultViews[((int[])SelectionData)[0]])).ViewData;
                actionPane = control.ActionsPaneItems;
                if (actionPane.Count > 0)
                {
                    actionPane.TryGetValue("Action", out actionPane);
                    if (actionPane.Count > 0)
                    {
                        AddCustomActions(actionPane);
                        AddChangeControlAction(actionPane);
                    }
                }

            }

                HasAccess = ApplicationSecurity.HasNodePermission(this);
                int imageIndex;

                // check if the user has sufficient permissions to view this node
                if (HasAccess)
                {
                switch (this.SelectionData.Target.GetType().Name)
                    {
                    case "APRenameScopeNode":
                    case "DirectoryCatNode":
                    case "DirectoryTypeNode":
                    case "BasketRenameScopeNode":
                    case "SiteCatNode":
                    case "SiteTypeNode":

                    case "BasketErrorScopeNode":
                    case "ClientsNode":
                    case "ServicesNode":

                        imageIndex = (int)IconIndexes.ScopeWarning;
                        break;

                    case "SiteRenameScopeNode":
                        imageIndex = (int)IconIndexes.ErrorLink;
                        break;

                    default:
                        imageIndex = ((AdminScopeNode)(SelectionData.Target)).ImageIndex;
                        break;
                    }
                }
                else
                {
                    imageIndex = (int)IconIndexes.ScopeWarning;
                }


                // Do not need to verify if overriding
                if( SelectionData.Target is SystemNode ) {
                    // do nothing
                } else if(SelectionData.Target is BaseContext) {
                    AdminGlobal.adminSnapIn.CurrentScopeNode.ImageIndex =
                        (SelectionData.Target as BaseContext).NodeState == TreeListNodeIconState.Busy ?
                        (int)IconIndexes.Busy : imageIndex;
                } else {
                    AdminGlobal.adminSnapIn.CurrentScopeNode.ImageIndex = imageIndex;
                }

            // the console hands the node's Refresh verb on to the node's views
            ContextViewRefresh.OnRefresh(this, status);
        }

        /// <summary>Adds a view to an MMC snap-in.
        /// </summary>
        /// <param name="displayName">The name of the view</param>
        /// <param name="viewType">The type of the view, which must inherit from FormView or UserControl form. FormView objects work inside a form and UserControl objects work inside a user control.</param>
        /// <param name="controlType">The type of the control used to build the view which must derive from System.Windows.Forms.Control and implement IConfigurationData. </param>
        /// <param name="replacesDefaultView">True indicates that this view replaces the default view of the node; false indicates that it is an additional view.</param>
        /// <returns>FormViewDescription corresponding to the view.</returns>
        public FormViewDescription AddFormView(string displayName, Type viewType, Type controlType, bool replacesDefaultView)
        {
            FormViewDescription formViewDescription = new FormViewDescription(controlType);
            formViewDescription.DisplayName = displayName;
            formViewDescription.ViewType = viewType;
            ViewDescriptions.Add(formViewDescription);
            if (replacesDefaultView) {
                ViewDescriptions.DefaultIndex = ViewDescriptions.Count - 1;
            }
            return formViewDescription;
        }
        /// <summary>
        /// Adds a view to an MMC snap-in, taking an xml configuration file as one of its parameters.  Alows EventDispatch to be called from 
        /// xml linked data entry pages.
        /// </summary>
        /// <param name="displayName">The name of the view</param>
        /// <param name="viewType">The type of the view, which must inherit from FormView or UserControl form. FormView objects work inside a form and UserControl objects work inside a user control.</param>
        /// <param name="controlType">The type of the control used to build the view which must derive from System.Windows.Forms.Control</param>
        /// <returns>FormViewDescription corresponding to the view.</returns>
        public FormViewDescription AddFormView(string displayName, Type viewType, Type controlType)
        {
            return AddFormView(displayName, viewType, controlType, false);
        }
    }


    // Nodes that have Master/Detail realtionships with other nodes
    // This base class infects them with many optional methods and properties.
    public abstract class AdminMasterDetailScopeNode : AdminScopeNode
    {
        public AdminMasterDetailScopeNode(String DisplayName, int NewImageIndex, Type ViewType)
            : this(DisplayName, NewImageIndex, ViewType, false)
        {
        }

        public AdminMasterDetailScopeNode(String DisplayName, int NewImageIndex, Type ViewType, bool bHideExpandIcon)
            : base(DisplayName, NewImageIndex, bHideExpandIcon)
        {
        }
    }


    // Nodes that do not have Master/Detail realtionships with other nodes
    public class AdminLeafScopeNode : AdminMasterDetailScopeNode
    {
        public AdminLeafScopeNode(String DisplayName)
            : this(DisplayName, 0)
        {
        }

        public AdminLeafScopeNode(String DisplayName, int NewImageIndex )
            : base(DisplayName, NewImageIndex, null)
        {
        }
    }


    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Scripts", Privileges = "Access Context")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Servers", Privileges = "Access Context")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Data Export Profiles", Privileges = "Access Context")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:License Limits", Privileges = "Access Context")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Prompts", Privileges = "Access Context")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Alerts", Privileges = "Access Context")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Transactions", Privileges = "Access Context")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Banks", Privileges = "Access Context")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Access Times", Privileges = "Access Context")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Roles", Privileges = "Access Context")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:System", Privileges = "Access Context")]
    public class SystemNode : AdminScopeNode
    {
        public SystemNode()
            : base("System", true)
        {
            DisplayName = AdminGlobal.adminSnapIn.ServerName;
            ClipBoardFormats.Add(clipBoardFormat);
        }

        // Add data to the XML data stream.
        protected override void OnExpand(AsyncStatus status)
        {
            BaseUserControl control;
            ActionsPaneItemCollection actionPane;
            
            control = (BaseUserControl)((DefaultViews[((int[])SelectionData)[0]])).ViewData;
            actionPane = control.ActionsPaneItems;
            if (actionPane.Count > 0)
            {
                actionPane.TryGetValue("Action", out actionPane);
                if (actionPane.Count > 0)
                {
                    AddCustomActions(actionPane);
                    AddChangeControlAction(actionPane);
                }
            }
        }

        public override void ExpandNode()
        {
            OnExpand(null);
        }
    }


    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Output Management Overview", Privileges = "Access Context")]
    public class OverviewNode : AdminLeafScopeNode
    {
        public OverviewNode()
            : base("Overview")
        {
            DisplayName = AdminGlobal.adminSnapIn.ServerName;
            ClipBoardFormats.Add(clipBoardFormat);
            AddFormView("Overview",
                typeof(ElteLix.Administrator.ContextViews.OutputManagementOverview.OverviewForm),
                typeof(ElteLix.Administrator.ContextViews.OutputManagementOverview.OverviewControl),
                true);
        }

        protected bool HasContextPrivilege(string context)
        {
            DataTable dataTable = new DataTable();
            dataTable.TableName = AdminSnapIn.AppDB + "..Context";
            SearchCriteriaCollection scc = new SearchCriteriaCollection(new string[] { context });
            return (dataTable.TotalQuery("ContextName", scc).Rows.Count > 0);
        }
    }


    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:System Settings", Privileges = "Access Context")]
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = AdminGlobal.ApplicationName)]

    public class SystemPropertiesNode : AdminScopeNode
    {
        public SystemPropertiesNode()
            : base("System Settings")
        {
            DisplayName = AdminGlobal.adminSnapIn.ServerName;
            ClipBoardFormats.Add(clipBoardFormat);
            AddFormView(this.Text,
               typeof(ElteLix.Administrator.ContextViews.SystemSettings.SystemPropertiesControl.SystemPropertiesFormView),
               typeof(ElteLix.Administrator.ContextViews.SystemSettings.SystemPropertiesControl),
               true);
        }
    }
}
