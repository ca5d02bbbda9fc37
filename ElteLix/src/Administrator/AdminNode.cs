using System;
using ElteLix.POT.UPrintLibrary;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.Management;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.Init;
using ElteLix.Administrator.Settings;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.SystemSettings;
using System.Threading;
using System.Threading.Tasks;

namespace ElteLix.Administrator
{
    public class AdminNode : AdminScopeNode
    {
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly AdminContextMenu contextMenu = new AdminContextMenu();

        public AdminNode()
            : base("Evritro Font Server")
        {
            try
            {         
               DisplayName = AdminGlobal.ProductName;
               ImageIndex = SelectedImageIndex = 0;

                _cancellationTokenSource = new CancellationTokenSource();
                Task printUsageTask = new TaskFactory().StartNew(() =>
                    {
                        //If administrator dlg is not showing return as we don't need to launch this dialog
                        if (AdminGlobal.AdministratorDlgShowing == false)
                        {
                            return;
                        }

                        //If admin node is not showing return as we don't need to launch this dialog
                        if (AdminGlobal.adminSnapIn.RootNode != this)
                        {
                            return;
                        }
                    }, _cancellationTokenSource.Token, TaskCreationOptions.PreferFairness, TaskScheduler.Current);

                if (AdminGlobal.InitializeIssue == AdminInitializationIssue.NoIssue)
                {
                    SystemProperties systemProperties = SystemProperties.Instance;
                    if (systemProperties == null)
                    {
                        MessageViewDescription mvd = new MessageViewDescription();
                        mvd.Title = "Logon Error";
                        mvd.Body = "Unable to log into the Font Server." +
                            Environment.NewLine + Environment.NewLine +
                            "Evritro Remote will now close.";
                        mvd.Icon = MessageViewIcon.Information;
                        int r = this.DisplayMessageView(mvd);
                        return;       
                    }

                    Version version = new Version(FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).ProductVersion);
                    if (version.Major != systemProperties.Database.Major || version.Minor != systemProperties.Database.Minor)
                    {
                        if (version.Major != systemProperties.Database.Major || version.Minor != systemProperties.Database.Minor)
                        {
                            MessageViewDescription mvd = new MessageViewDescription();
                            mvd.Title = "Logon Error";
                            mvd.Body = "Unable to log into the Servers container of the selected Evritro Remote." +
                                Environment.NewLine + Environment.NewLine +
                                "The software version (" + ElteLix.Library.Utility.Utility.Update_GetMajorVersionNumber(version.ToString()) + "." +
                                ElteLix.Library.Utility.Utility.Update_GetMinorVersionNumber(version.ToString()) +
                                ") does not match the database version (" + ElteLix.Library.Utility.Utility.Update_GetMajorVersionNumber(systemProperties.Database.DatabaseVersion.Version) + "." +
                                ElteLix.Library.Utility.Utility.Update_GetMinorVersionNumber(systemProperties.Database.DatabaseVersion.Version) + ")." +
                                Environment.NewLine + Environment.NewLine +
                                "Evritro Remote will now close.";
                            mvd.Icon = MessageViewIcon.Information;
                            int r = this.DisplayMessageView(mvd);
                            return;
                        }
                    }
                    CreateFormViewDescription("FormViewDescription", typeof(LogonFormView), typeof(LogonControl), false);
                }
                else if (AdminGlobal.InitializeIssue == AdminInitializationIssue.UserDisabled)
                {
                    Version version = new Version(FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).ProductVersion);
                    MessageViewDescription mvd = new MessageViewDescription();
                    mvd.Title = "Logon Error";
                    mvd.Body = "Unable to log into the Font Server." +
                        Environment.NewLine + Environment.NewLine +
                        "The current user is disabled.";
                    mvd.Icon = MessageViewIcon.Information;
                    int r = this.DisplayMessageView(mvd);
                    return;
                }
                else
                {
                    CreateFormViewDescription("FormViewDescription", typeof(LogonFormView), typeof(LogonControl), false);
                }
            }
            catch (Exception exception)
            {
                LogManager.GetLogger("Common").UpdaterLogError("Unable to initialize Administrator Node." + Environment.NewLine +
                    "Error Message: " + exception.Message + Environment.NewLine +
                    "Error Stacktrace: " + exception.StackTrace);
                
            }
      }

        protected override void DisposeResources()
        {
			// Make sure the logged in user is logged off
			AdminGlobal.dbConnectionManager.Logoff(2);

            _cancellationTokenSource.Cancel();
        }

        public void CreateAdministratorNodes()
        {
			try 
			{
                // We have now been authenticated

				// Create Servers node and the Printing node (queues, devices, pop-ups, overview and
				// global print settings), then the other containers and contexts: each is added when
				// the access policy lets the user see it (its permission attributes are granted).
				foreach (Type nodeType in new Type[] {
					typeof(ServerNode), typeof(PrintingNode),
					typeof(DashboardNode), typeof(SystemNode), typeof(SystemPropertiesNode), typeof(UsersParentNode),
					typeof(ChargingNode), typeof(JobManagementNode), typeof(TransactionsNode), typeof(AlertsNode),
					typeof(AccessTimesNode), typeof(LicenseLimitsNode), typeof(DataExportProfilesNode), typeof(ScriptsNode),
					typeof(PromptsNode), typeof(PrintGroupsNode), typeof(ReleaseStationsNode), typeof(ThirdPartyChargingNode),
					typeof(BanksNode), typeof(BranchesNode), typeof(HolidaysNode), typeof(EnvironmentsNode), typeof(StartupNoticesNode),
					typeof(ComputersNode), typeof(ComputerGroupsNode), typeof(ComputerTypesNode), typeof(CustomModulesNode),
					typeof(SignupNode), typeof(SignupGlobalSettingsNode), typeof(PermissionsNode), typeof(PackagesNode),
					typeof(UpdaterServiceNode), typeof(KnowledgeBaseNode) })
				{
					ElteLix.Administrator.Security.AdministratorAccessPolicy.AccessPolicy.CanViewContext(this, nodeType);
				}
			} 
			catch (Exception exception) 
			{
				// Log the error to the clients logging framework
			    LogManager.GetLogger("Common").UpdaterLogError("Unable to initialize Administrator Nodes." + Environment.NewLine +
		            "Error Message: " + exception.Message + Environment.NewLine +
		            "Error Stacktrace: " + exception.StackTrace);
                LogManager.Close();

				AdminGlobal.DisplayException(null, exception, "Unable to initialize Administrator Nodes.", "Unable to initialize Administrator Nodes.");
			}
		}

        /// <summary>
        /// Checks all devices in this server and shows a message if unsupported devices found.
        /// </summary>
        private void CheckUnsupportedDevices()
        {
            if (AdminGlobal.StatusTask != null)
            {
                AdminGlobal.StatusTask.Wait();  //Don't need to check the status cache here.
            }
            object unsupportedDeviceCount = null;

            try
            {
                // Left out of the build (README): the device gateway ping list is not in this program, so no count comes back.
#if DEVICE_GATEWAYS
                ElteLix.Administrator.ContextViews.Gateways.GatewayList.GetDevicePingCollection().Message.JobMetadata.PropertyCollection.TryGetValue("NumUnsupported", out unsupportedDeviceCount);
#endif

                if (unsupportedDeviceCount != null && AdminGlobal.HasUnsupportedDevices)
                    this.ShowMessageForUnsupportedDevices((int)unsupportedDeviceCount);
            }
            catch
            {
                 // Ignore
            }
        }

        /// <summary>
        /// Shows a message for unsupported devices in the system.
        /// </summary>
        /// <param name="devCount">Unsupported device count</param>
        private void ShowMessageForUnsupportedDevices(int devCount)
        {
            MessageViewDescription mvd = new MessageViewDescription();
            mvd.Title = "Devices are no longer supported";

            mvd.Body = "There are " + devCount + " devices in your system which are not supported. "  +
                            " We recommend you remove them from the system or upgrade to a later model. Configure your notifications \n in the Setup Center to be notified when a new device is using this server.\n" + Environment.NewLine +
                            "Please goto our site at http://www.vendor.example/documentation/faq/supported-devices.aspx \n and view the list of supported devices.\n";

            mvd.Icon = MessageViewIcon.Warning;

            this.DisplayMessageView(mvd);
            AdminGlobal.HasUnsupportedDevices = false;
        }

        public void OnLogin()
        {
            AdminGlobal.SynchronizationContext.Post((o) =>
                {
                    //Register for transaction events when they come in at the Server level
                    try
                    {
                        // Explicitly called when the logon form is complete, see LogonControl.cs ButtonOK_Click
                        if (AdminGlobal.adminSnapIn.ServerList.Count > 0)
                        {
                            ElteLix.Administrator.ContextViews.Servers.Server server = AdminGlobal.adminSnapIn.ServerList[0];

                            server.ScanForDevicesEvent += server.OnScanForDevices;
                            server.ListDevicesEvent += server.menuListDevicesMenu_Click;
                            contextMenu.AddBusinessLogicToMenuItems(this, this.ScopeNodes[0].ScopeNodes[0]);
                        }

                        DisplayRSSFeedPopup();
                    }
                    catch (Exception exception)
                    {
                        LogManager.GetLogger("Common").UpdaterLogError("Unable to complete login setup." + Environment.NewLine +
                            "Error Message: " + exception.Message + Environment.NewLine +
                            "Error Stacktrace: " + exception.StackTrace);
                    }

                    string toMemo = null;
                    string fromMemo = null;
                    string dialogueMemo = null;
                    bool bAllowUIOverride = false;

                    toMemo = ElteLix.Library.Memorized.RunningConfiguration.BuildRegistryPath(new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location));
                    fromMemo = ElteLix.Library.Memorized.RunningConfiguration.BuildRegistryPath(new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location)) +
                        @"\Memorized - Startup";
                    dialogueMemo = ElteLix.Library.Memorized.RunningConfiguration.BuildRegistryPath(new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location)) + @"\Memorized - Dialogue";

                    // Look in Control Centre subkey first.
                    string subkey = null;
                    switch (Environment.OSVersion.Platform)
                    {
                        case PlatformID.Win32NT:
                            switch (Environment.OSVersion.Version.Major)
                            {
                                case 5:
                                    //this is XP
                                    subkey = @"SOFTWARE\Evritro\Font Server\Control Centre\";
                                    break;
                                case 6:
                                    switch (Environment.OSVersion.Version.Minor)
                                    {
                                        case 0:
                                            // this is Vista, which is 6.0
                                            subkey = @"SOFTWARE\Wow6432Node\Evritro\Font Server\Control Centre\";
                                            break;
                                        case 1:
                                        case 2:
                                        case 3:
                                            // this is 7 or 8, which is 6.1, ...
                                            subkey = @"SOFTWARE\Wow6432Node\Evritro\Font Server\Control Centre\";
                                            bAllowUIOverride = true;
                                            break;
                                        default:
                                            AdminGlobal.DisplayException(null, new System.Exception("Current .Net environment." +
                                                "Version.Minor '" + Environment.OSVersion.Version.Minor + "' value is not supported."), null, null);
                                            break;
                                    }
                                    break;
                                default:
                                    AdminGlobal.DisplayException(null, new System.Exception("Current .Net environment." +
                                    "Version.Major '" + Environment.OSVersion.Version.Major + "' value is not supported."), null, null);
                                    break;
                            }
                            break;
                        default:
                            AdminGlobal.DisplayException(null, new System.Exception("Current .Net environment." +
                            "Platform '" + Environment.OSVersion.Platform + "' value is not supported."), null, null);
                            break;
                    }

                    Microsoft.Win32.RegistryKey pKey = subkey == null ? null : Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subkey, false);
                    if (pKey != null)
                    {
                        if (bAllowUIOverride == true)
                        {
                            //this machine allows memorized - UI overrides
                            string[] keyNames = pKey.GetSubKeyNames();
                            for (int i = 0; i < keyNames.Length; i++)
                            {
                                string keyName = keyNames[i];
                                Microsoft.Win32.RegistryKey testKey = pKey.OpenSubKey(keyName + "\\Memorized - UI", false);
                                if (testKey != null)
                                {
                                    pKey.Close();
                                    pKey = testKey;
                                    break;
                                }
                            }
                        }

                        ElteLix.CrossPlatform.Components.CloneRegistry(pKey, fromMemo, false);
                        ElteLix.CrossPlatform.Components.CloneRegistry(pKey, dialogueMemo, false);
                        pKey.Close();
                    }
                    else
                    {
                        string msg = "Unable to create registry key '" + subkey + "' because found null while trying to open it.";
                        LogManager.GetLogger("Common").UpdaterLogError(msg);
                    }

                }, null);
       }

        private void DisplayRSSFeedPopup()
       { 
            Microsoft.Win32.RegistryKey registryKey = (Microsoft.Win32.RegistryKey)Framework.RegistryToolkits.GetRegistryValue(AdminGlobal.RegistryRoot, ElteLix.Administrator.AdminGlobal.REGISTRY_NMT_DATE);
            int numDays = -(AdminGlobal.RSSFeedACceptableDate);
            DateTime startDate = DateTime.Now.AddDays(numDays);
            

            while (startDate.Date <= DateTime.Now.Date)
            {
                if ((registryKey == null) || (AdminGlobal.FontserverPopupDate.Date > Convert.ToDateTime(registryKey.GetValue("LastUsed"))))
                {
                    Microsoft.Win32.RegistryKey noMoreAlertsKey = (Microsoft.Win32.RegistryKey)Framework.RegistryToolkits.GetRegistryValue(AdminGlobal.RegistryRoot, ElteLix.Administrator.AdminGlobal.REGISTRY_NOMORE_ALERTS_DATE);
                    if (noMoreAlertsKey == null || (AdminGlobal.FontserverPopupDate.Date > Convert.ToDateTime(noMoreAlertsKey.GetValue("LastUsed"))))
                    {
                        RssFeedPopupForm alertCrow = new RssFeedPopupForm(new ElteLix.Administrator.Dashboard.RSSViewer());
                        alertCrow.ShowDialog();
                    }
                    break;
                }
                else
                {
                    break;
                }
            }
        }
    }
}
