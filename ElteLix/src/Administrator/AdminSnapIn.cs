/*
 * Hosts the management-console snap-in. The constructor captures the UI synchronization context
 * and reads its own class attributes for help and display settings. It then connects to the
 * database and, when the address check passes, builds a server, loads system properties, looks up
 * the current user and reads a status interval from the registry. Each of these steps records its
 * outcome in AdminGlobal.InitializeIssue, which the root AdminNode reads when it is created, so
 * the node has to be built after them. Images are registered by display name before the root node
 * exists, FindScopeNode resolves slash-separated paths through the scope tree, and the static
 * SetSharedData overloads use these to push icons or taskpad URLs into nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using ElteLix.Administrator.Init;
using ElteLix.POT.UPrintLibrary;
using System.Threading;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Reflection;
using System.ComponentModel;
using System.ServiceProcess;

using ElteLix.Administrator.Security;

using ElteLix.Administrator;
using ElteLix.Administrator.Activities;
using ElteLix.Library.Utility;
using ElteLix.LoggingLibrary;
using Microsoft.ManagementConsole;
using System.Drawing;
using Microsoft.Win32;
using System.Configuration.Install;
using ElteLix.Administrator.ContextViews.SystemSettings;
using ElteLix.Uniprint.BaseComClient;


namespace ElteLix.Administrator
{
    /// <summary>
    /// Create the installer for this MMC Snapin.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public class InstallUtilSupport : SnapInInstaller
    {
        /// <summary>
        /// Nothing is added to the base constructor; the RunInstaller(true) attribute above is what
        /// lets installer tools such as InstallUtil find this class.
        /// </summary>
        public InstallUtilSupport()
            : base()
        {
            
        }
    }

    /// <summary>
    /// About text for this MMC Snapin.
    /// </summary>
    [SnapInHelpTopic("..\\\\Help\\\\EvritroRemote.chm", ApplicationBaseRelative = true)]
    [SnapInLinkedHelpTopic("..\\\\Help\\\\EvritroRemote.chm", ApplicationBaseRelative = true)]
    [SnapInSettingsAttribute("{2B92F433-6802-4d57-96B6-3ACBB1DA0780}",
        ConfigurationFile = "ElteLix.Remote.dll.config",
        DisplayName = "Evritro Remote",
        Description = "Evritro Remote performs administration tasks for users and printers within the Evritro system.  Copyright © 2000 - 2015 ElteLix International.")]
    [SnapInAbout("RemoteAbout.dll",
        DisplayNameId = 101,
        SmallFolderSelectedBitmapId = 105,
        LargeFolderBitmapId = 104,
        DescriptionId = 103,
        SmallFolderBitmapId = 105,
        VersionId = 201,
        VendorId = 102,
        IconId = 5,
        ApplicationBaseRelative = true)]

    public partial class AdminSnapIn : SnapIn
    {
        /// <summary>
        /// Help file path taken from the SnapInHelpTopic attribute in the constructor; ShowHelp
        /// does nothing while it is null or empty.
        /// </summary>
        private string _helpTopic;
        private LogActivityScope _logActivityScope;
        /// <summary>
        /// Maps an image display name to its position, which is the same in largeImageList,
        /// smallImageList and the snap-in's LargeImages and SmallImages because AddImage appends to
        /// all four together.
        /// </summary>
        private Dictionary<string, int> imageIndex;
        private ImageList largeImageList;
        private ImageList smallImageList;
        /// <summary>
        /// Alias to display name pairs filled by AddImageAlias; an alias that is already a display
        /// name in imageIndex is not stored.
        /// </summary>
        private Dictionary<string, string> imageAlias;

        /// <summary>
        /// Initializes a new instance of the AdminSnapIn class.
        /// </summary>
        public AdminSnapIn()
        {
            LogActivityScope.GetMethodNameAndSetActivityMessage();
            
            // Captured here so later work, such as AdminNode.OnLogin, can Post back to the thread
            // that created the snap-in; if that thread has no context installed this stores null.
            AdminGlobal.SynchronizationContext = WindowsFormsSynchronizationContext.Current;
            // Determine the Color bit depth 
            AdminGlobal.InitializeColorDepth();

            // Query our assembly (which is the current executing assembly) for our help topic
            MemberInfo adminSnapInTypeInfo = typeof(AdminSnapIn);
            // Only the first SnapInHelpTopic attribute is used, and an absent attribute leaves
            // HelpTopic null.
            object[] attrs = adminSnapInTypeInfo.GetCustomAttributes(typeof(SnapInHelpTopicAttribute), false);
            if (attrs.Length >= 1)
            {
                HelpTopic = ((SnapInHelpTopicAttribute)attrs[0]).HelpTopic;
            }

            // Query our assembly (which is the current executing assembly) for our SnapInSettings
            attrs = adminSnapInTypeInfo.GetCustomAttributes(typeof(SnapInSettingsAttribute), false);
            if (attrs.Length >= 1)
            {
                SnapInSettingsAttribute settings = (SnapInSettingsAttribute)attrs[0];
                AdminGlobal.ProductName = settings.DisplayName;
                // Build receives the description from its last period onward, which for the
                // description above is just the final period; a description with no period makes
                // LastIndexOf return -1 and Substring throw.
                AdminGlobal.Build(settings.Description.Substring(settings.Description.LastIndexOf(".")));
            }

            // Initialize UnprotectedCheck flag to "if we are protecting remote server, we do not need to do validation";
            // otherwise this flag will be used somewhere else to check whether server has unauthorized access.
            AdminGlobal.UnprotectedCheck = true;

            // Set before ConnectDB and before the root node is built, because the AdminNode
            // constructor reads AdminGlobal.adminSnapIn.RootNode.
            AdminGlobal.adminSnapIn = this;
            AdminGlobal.ConnectDB();
            
            // if localhost uses launched from remote, otherwise remote computer name needs 
            // to be passed in directly from remote command.
            if (AdminGlobal.CheckIsLocalIPv6Address() == true)
            {
                // Only a passing address check builds a Server and loads system properties:
                // success records NoIssue, any exception records InitialisationError, and a
                // failing check goes straight to ConnectionFailed. PServer is assigned only after
                // SetSystemProperties returns, so a throw leaves the earlier value in place.
                try
                {
                    ElteLix.Administrator.ContextViews.Servers.Server server = new ElteLix.Administrator.ContextViews.Servers.Server(AdminGlobal.ServerName);
               
                    // Initialize the system properties.
                    ElteLix.Administrator.ContextViews.SystemSettings.SystemProperties systemProperties =
                        ElteLix.Administrator.ContextViews.SystemSettings.SystemSettings.SetSystemProperties(server, str => Console.WriteLine(str));
                    AdminGlobal.PServer = server;

                    AdminGlobal.InitializeIssue = AdminInitializationIssue.NoIssue;
                }
                catch (Exception exp)
                {
                    // The failure is logged and the issue recorded; construction carries on, and
                    // the root node then shows the logon form because AdminNode only treats
                    // NoIssue and UserDisabled specially.
                    LogManager.GetLogger("Common").UpdaterLogError("Unable to initialize system settings." + Environment.NewLine +
		                "Error Message: " + exp.Message + Environment.NewLine +
		                "Error Stacktrace: " + exp.StackTrace);
                    LogManager.Close();

                    AdminGlobal.InitializeIssue = AdminInitializationIssue.InitialisationError;
                }
            }
            else
            {
                AdminGlobal.InitializeIssue = AdminInitializationIssue.ConnectionFailed;
            }

            // Initialize delegates
            AdminGlobal.showHelp = new Framework.ShowHelpCallBack(ShowHelp);
            
            // tempAssembly is later passed to DisplayException when the Windows version is not
            // supported.
            Assembly tempAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            FileInfo assemblyFileInfo = new FileInfo(tempAssembly.Location);
            if (AdminGlobal.CheckIsLocalIPv6Address() == true)
            {
                // The user lookup only probes the connection: the returned user is discarded, and
                // any failure, PSComException or otherwise, overwrites the issue with
                // ConnectionFailed even when system settings loaded above.
                try
                {
                    // Get the user information with the localhost in mind
                    AdminGlobal.dbConnectionManager.RunAction(delegate(PSComDBClient dbClient)
                    {
                        ElteLix.Administrator.ContextViews.Users.User user = dbClient.GetUserInfo(AdminGlobal.ServerName, Environment.UserName, ResultsType.SUBSET, DcmScope.GLOBAL);
                    }
                    );
                }
                catch (ElteLix.Com.PSComException ex)
                {
                    LogManager.GetLogger("Common").UpdaterLogError("Unable to add/update users." + Environment.NewLine +
		                "Error Message: " + ex.Message + Environment.NewLine +
		                "Error Stacktrace: " + ex.StackTrace);
                    LogManager.Close();

                    AdminGlobal.InitializeIssue = AdminInitializationIssue.ConnectionFailed;
                }
                catch
                {
                    AdminGlobal.InitializeIssue = AdminInitializationIssue.ConnectionFailed;
                }
            }

            // Get the Status service monitoring interval from the registry
            if (AdminGlobal.CheckIsLocalIPv6Address() == true)
            {
                // An empty string keeps the current AdminGlobal interval; a string such as 30
                // becomes 30; a null value converts to 0; a non-numeric value throws
                // FormatException, which the empty catch swallows, leaving the old interval.
                try
                {
                    object obj = Framework.RegistryToolkits.GetRegistryValue(AdminGlobal.RegistryRoot, "ServiceStatusCheckInterval");
                    if (obj is string)
                    {
                        if (String.IsNullOrEmpty((string)obj) == true)
                        {
                            obj = AdminGlobal.ServiceStatusCheckInterval;
                        }
                    }
                    AdminGlobal.ServiceStatusCheckInterval = Convert.ToInt32(obj);
                }
                catch (System.Exception)
                {
                }

                // Set on the local path whether or not the interval read succeeded.
                AdminGlobal.ThrowLogonErrors = false;
            }

            // Create the super scope node
            this.AddImages();
            // Created after InitializeIssue is final and after AddImages, because the AdminNode
            // constructor chooses between the logon form and an error message from InitializeIssue
            // and sets ImageIndex 0, the first image added.
            this.RootNode = new AdminNode();
            if (ActivityControlCentre.showHelpTopic == null)
            {
                // Registered only when no handler is set yet, so an earlier registration is kept.
                ActivityControlCentre.showHelpTopic = new ActivityControlCentre.ShowHelpTopic(ShowHelp);
            }

            // if localhost uses launched from remote, otherwise remote computer name needs 
            // to be passed in directly from remote command.
            if (AdminGlobal.CheckIsLocalIPv6Address() == true)
            {
                try
                {
                    string localMemoKey = null;
                    bool bAllowUIOverride = false;
                    // Both destination paths start at the installed application root of this
                    // assembly, with the Memorized - Startup and Memorized - Dialogue subkeys
                    // appended.
                    localMemoKey = Utility.Update_GetRegInstalledAppRoot(new FileInfo(Assembly.GetExecutingAssembly().Location)) + "\\Memorized - Startup";
                    string dialogueMemoKey = Utility.Update_GetRegInstalledAppRoot(new FileInfo(Assembly.GetExecutingAssembly().Location)) + "\\Memorized - Dialogue";

                    // Look in Control Centre subkey first.
                    string subkey = null;
                    // The per-user subkey depends on the Windows version: major 5 uses the plain
                    // path, 6.0 the Wow6432Node path, and 6.1 to 6.3 the same Wow6432Node path
                    // plus the UI override scan. Any other platform or version reports an
                    // exception through DisplayException and leaves subkey null.
                    switch (Environment.OSVersion.Platform)
                    {
                        case PlatformID.Win32NT:
                            switch (Environment.OSVersion.Version.Major)
                            {
                                case 5:
                                    //this is XP
                                    subkey = "SOFTWARE\\Evritro\\Font Server\\Control Centre\\";
                                    break;
                                case 6:
                                    switch (Environment.OSVersion.Version.Minor)
                                    {
                                        case 0:
                                            // this is Vista, which is 6.0
                                            subkey = "SOFTWARE\\Wow6432Node\\Evritro\\Font Server\\Control Centre\\";
                                            break;
                                        case 1:
                                        case 2:
                                        case 3:
                                            // this is 7 or 8, which is 6.1, ...
                                            subkey = "SOFTWARE\\Wow6432Node\\Evritro\\Font Server\\Control Centre\\";
                                            bAllowUIOverride = true;
                                            break;
                                        default:
                                            AdminGlobal.DisplayException(tempAssembly, new Exception("Current .Net environment." +
                                                "Version.Minor '" + Environment.OSVersion.Version.Minor + "' value is not supported."), null, null);
                                            break;
                                    }
                                    break;
                                default:
                                    AdminGlobal.DisplayException(tempAssembly, new Exception("Current .Net environment." +
                                    "Version.Major '" + Environment.OSVersion.Version.Major + "' value is not supported."), null, null);
                                    break;
                            }
                            break;
                        default:
                            AdminGlobal.DisplayException(tempAssembly, new Exception("Current .Net environment." +
                            "Platform '" + Environment.OSVersion.Platform + "' value is not supported."), null, null);
                            break;
                    }

                    // With subkey still null, OpenSubKey throws ArgumentNullException, which the
                    // catch below logs; a key that does not exist gives null and is logged in the
                    // else branch.
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(subkey, false);
                    if (key != null)
                    {
                        // Override scan: the first child that has a Memorized - UI subkey supplies
                        // the source. For example, with children A and B where only B has one,
                        // B\Memorized - UI is used; the parent is closed before it is replaced
                        // because only the final key is closed later.
                        if (bAllowUIOverride == true)
                        {
                            //this machine allows memorized - UI overrides
                            string[] keyNames = key.GetSubKeyNames();
                            for (int i = 0; i < keyNames.Length; i++)
                            {
                                string keyName = keyNames[i];
                                RegistryKey testKey = key.OpenSubKey(keyName + "\\Memorized - UI", false);
                                if (testKey != null)
                                {
                                    key.Close();
                                    key = testKey;
                                    break;
                                }
                            }
                        }
                        
                        // The same source key is cloned to both destination paths, then closed
                        // once both calls return.
                        ElteLix.CrossPlatform.Components.CloneRegistry(key, localMemoKey, false);
                        ElteLix.CrossPlatform.Components.CloneRegistry(key, dialogueMemoKey, false);
                        key.Close();
                    }
                    else
                    {
                        // Key not found
                        string msg = "Unable to create registry key '" + subkey + "' because found null while trying to open it.";
                        // A missing Control Centre key is only logged, and nothing is cloned.
                        LogManager.GetLogger("Common").UpdaterLogError(msg);
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure in this block, including a null subkey, is logged and does not
                    // stop construction.
                    string msg = "Unable to create registry key." +
                        "Message: " + Utility.ExceptionToString(ex);
                    LogManager.GetLogger("Common").UpdaterLogError(msg);
                }
            }
        }


        #region Properties
        
        /// <summary>
        /// Gets or sets the HelpTopic.
        /// </summary>
        public string HelpTopic
        {
            get
            {
                return _helpTopic;
            }
            set
            {
                _helpTopic = value;
            }
        }
        
        #endregion Properties

        #region Methods
        
        /// <summary>
        /// Each call starts a new thread that opens the help file at helpTopic with no owner
        /// control, so callers on threads other than the main form's can use it; nothing happens
        /// while HelpTopic is null or empty.
        /// </summary>
        public void ShowHelp(string helpTopic)
        {
            if (String.IsNullOrEmpty(this.HelpTopic) == false)
            {
                //Need to use the correct calling context - when this is not the main form this
                //method can be called from the context of a different thread.
                System.Threading.Thread thread = null;
                thread = new System.Threading.Thread(delegate()
                {
                    System.Windows.Forms.Help.ShowHelp(null, this.HelpTopic, helpTopic);
                });
                thread.Start();
            }
        }

        /// <summary>
        /// ExceptionObject is cast to Exception before it is reported, so a thrown object that is
        /// not an Exception causes an InvalidCastException here.
        /// </summary>
        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Console.WriteLine("in unhandled exception handler.1 - top level exception handler");

            // Capture the error message and write to the log file
            AdminGlobal.DisplayException(System.Reflection.Assembly.GetAssembly(typeof(AdminSnapIn)), (Exception)e.ExceptionObject, null, null);
        }

        public static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            Console.WriteLine("in unhandled exception handler.2 - top level exception handler");

            // Capture the error message and write to the log file
            AdminGlobal.DisplayException(System.Reflection.Assembly.GetAssembly(typeof(AdminSnapIn)), e.Exception, null, null);
        }

        /// <summary>
        /// Initializes the SnapIn.  OnInitialize is called once when a Snap-In is
        /// first loaded before it is shown.
        /// </summary>
        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Both lifecycle overrides are empty; all setup is done in the constructor.
        /// </summary>
        protected override void OnShutdown(AsyncStatus status)
        {
        }
        
        /// <summary>
        /// Shares the specified data with the result pane
        /// </summary>
        /// <param name="scopeNode">Represents the selected node in the console tree.</param>
        /// <param name="clipboardFormatId">Represents the id of the format for the share data</param>
        /// <param name="data">Represents the data to clipboard format the result pane</param>
        public static void SetSharedData(ScopeNode scopeNode, string clipboardFormatId, byte[] data)
        {
            // bResult becomes true once the node and its snap-in exist, whichever case the switch
            // takes, so the exception at the end reports only a null node or snap-in.
            bool bResult = false;
            if (scopeNode != null )
            {
                if (scopeNode.SnapIn != null)
                {
                    switch (clipboardFormatId)
                    {
                        case AdminGlobal.SmallImageListClipboardFormat:
                            // Overwrite any previous large image list images
                            Icon smallIcon = null;
                            // On Windows the icon is read from the bytes at the size nearest 24 by
                            // 24; Mac and Unix use a cross-platform helper; other platforms call
                            // NotSupported and leave smallIcon null.
                            switch (Environment.OSVersion.Platform)
                            {
                                case PlatformID.MacOSX:
                                case PlatformID.Unix:
                                    smallIcon = ElteLix.CrossPlatform.Components.GetIcon(data);
                                    break;
                                case PlatformID.Win32NT:
                                    smallIcon = new Icon(new System.IO.MemoryStream(data), 24, 24);
                                    break;
                                default:
                                    ElteLix.CrossPlatform.Components.NotSupported();
                                    break;
                            }
                            
                            // Both lists are cleared and given this one icon, so index 0 in either
                            // list then refers to it.
                            scopeNode.SnapIn.SmallImages.Clear();
                            scopeNode.SnapIn.SmallImages.Add(smallIcon);
                            scopeNode.SnapIn.LargeImages.Clear();
                            scopeNode.SnapIn.LargeImages.Add(smallIcon);
                            break;
                        default:
                            ElteLix.CrossPlatform.Components.NotSupported();
                            break;
                    }
                
                    bResult = true;
                }
            }

            if (bResult == false)
            {
                throw new Exception("SetSharedData failed for clipboardFormatId '" + clipboardFormatId + "'.");
            }
        }

        /// <summary>
        /// Shares the specified data with the result pane
        /// </summary>
        /// <param name="nodePath">Represents the path of the node in the console tree.</param>
        /// <param name="clipboardFormatId">Represents the id of the format for the share data</param>
        /// <param name="data">Represents the data to clipboard format the result pane</param>
        public static void SetSharedData(string nodePath, string clipboardFormatId, string data)
        {
            // As in the other overload, the exception below reports a missing snap-in, root node,
            // scope node or node snap-in, not an unknown format.
            bool bResult = false;
            AdminSnapIn tempAdminSnapIn = AdminGlobal.adminSnapIn;
            if (tempAdminSnapIn != null)
            {
                if (tempAdminSnapIn.RootNode != null)
                {
                    ScopeNode scopeNode = tempAdminSnapIn.FindScopeNode(nodePath);
                    if (scopeNode != null)
                    {
                        if (scopeNode.SnapIn != null)
                        {
                            switch (clipboardFormatId)
                            {
                                // Each HtmlViewDescription on the found node gets the new address;
                                // a string that is not an absolute URI makes new Uri throw
                                // UriFormatException.
                                case ElteLix.Administrator.AdminGlobal.ResultTaskpadNavigationUrlClipboardFormat:
                                    foreach (ViewDescription viewDescription in scopeNode.ViewDescriptions)
                                    {
                                        HtmlViewDescription htmlViewDescription = viewDescription as HtmlViewDescription;
                                        if (htmlViewDescription != null)
                                        {
                                            htmlViewDescription.Url = new Uri(data);
                                        }
                                    }
                                    break;
                                default:
                                    ElteLix.CrossPlatform.Components.NotSupported();
                                    break;
                            }

                            bResult = true;
                        }
                    }
                }
            }

            if (bResult == false)
            {
                throw new Exception("SetSharedData failed for nodePath '" + nodePath + "', clipboardFormatId '" + clipboardFormatId + "'.");
            }
        }

        public ScopeNode FindScopeNode(string scopeNodePath)
        {
            ScopeNode foundNode = null;
            // The root's display name is removed from the front of the path before the walk; null
            // is returned when nothing matches.
            string trimmedPath = AdminGlobal.TrimRootNodeFromPath(scopeNodePath, this.RootNode.DisplayName);

            foundNode = FindScopeNode(trimmedPath, this.RootNode);

            return foundNode;
        }

        /// <summary>
        /// Recursive walk over slash-separated segments. For Users/User, the root's children are
        /// searched for an exact Users match, and the recursion then looks under that node for
        /// User. At an inner level, a matching child whose subtree yields nothing lets the loop try
        /// later children with the same name. A trailing slash, as in Users/, leaves an empty last
        /// segment, which selects the first child through StartsWith.
        /// </summary>
        private ScopeNode FindScopeNode(string scopeNodePath, ScopeNode parentNode)
        {
            int index = -1;
            string name;
            ScopeNode foundNode = null;
            index = scopeNodePath.IndexOf("/");
            IEnumerator children = parentNode.Children.GetEnumerator();
            if (index >= 0)
            {
                name = scopeNodePath.Substring(0, index);
                try
                {
                    while (children.MoveNext() == true)
                    {
                        ScopeNode node = (ScopeNode)children.Current;
                        if (node != null)
                        {
                            if (node.DisplayName.Equals(name) == true)
                            {
                                //found child
                                foundNode = FindScopeNode(scopeNodePath.Substring(index+1, scopeNodePath.Length-index-1), node);
                                if (foundNode != null)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                finally
                {   
                    // Children enumerators may implement IDisposable, so each loop disposes its
                    // own in a finally, and an exception during matching does not skip this.
                    if (children != null)
                    {
                        IDisposable d = children as IDisposable;
                        if (d != null)
                        {
                            d.Dispose();
                        }
                    }
                }
            }
            else
            {
                //terminal level
                children = parentNode.Children.GetEnumerator();
                try
                {
                while (children.MoveNext() == true)
                {
                    ScopeNode node = (ScopeNode)children.Current;
                    if (node != null)
                    {
                        if (node.DisplayName.Equals(scopeNodePath) == true)
                        {
                            foundNode = node;
                            break;
                        }
                    }
                }
                }
                finally
                {   
                    if (children != null)
                    {
                        IDisposable d = children as IDisposable;
                        if (d != null)
                        {
                            d.Dispose();
                        }
                    }
                }

                // Fall back to a partial match.
                if (foundNode == null)
                {
                    // Prefix matching is tried only at the last segment; inner segments must match
                    // exactly. The first child in order wins, so Us picks whichever of Users or
                    // User comes first.
                    children = parentNode.Children.GetEnumerator();
                    try
                    {
                        while (children.MoveNext() == true)
                        {
                            ScopeNode node = (ScopeNode)children.Current;
                            if (node != null)
                            {
                                if (node.DisplayName.StartsWith(scopeNodePath) == true)
                                {
                                    foundNode = node;
                                    break;
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (children != null)
                        {
                            IDisposable d = children as IDisposable;
                            if (d != null)
                            {
                                d.Dispose();
                            }
                        }
                    }
                }
            }

            return foundNode;
        }

        /// <summary>
        /// The pair is appended to the snap-in's lists and to the local ImageLists, and the new
        /// last position is recorded: the first call gives index 0, the eighth gives 7. A repeated
        /// displayName makes Dictionary.Add throw after the images were already appended.
        /// </summary>
        private void AddImage(string displayName, Image largeImage, Image smallImage)
        {
            LogActivityScope.GetMethodNameAndSetActivityMessage();

            this.LargeImages.Add(largeImage);
            this.SmallImages.Add(smallImage);
            this.largeImageList.Images.Add(largeImage);
            this.smallImageList.Images.Add(smallImage);

            this.imageIndex.Add(displayName, this.largeImageList.Images.Count - 1);
        }

        private void AddImage(string displayName, Image largeImage, Icon smallImage)
        {
            LogActivityScope.GetMethodNameAndSetActivityMessage();

            this.LargeImages.Add(largeImage);
            this.SmallImages.Add(smallImage);
            this.largeImageList.Images.Add(largeImage);
            this.smallImageList.Images.Add(smallImage);

            this.imageIndex.Add(displayName, this.largeImageList.Images.Count - 1);
        }

        private void AddImageAlias(string alias, string displayName)
        {
            LogActivityScope.GetMethodNameAndSetActivityMessage();

            // An alias equal to an existing display name is ignored; adding the same alias twice
            // throws ArgumentException.
            if (!this.imageIndex.ContainsKey(alias))
            {
                this.imageAlias.Add(alias, displayName);
            }
        }

        private void AddImages()
        {
            LogActivityScope.GetMethodNameAndSetActivityMessage();

            this.largeImageList = new ImageList();
            this.smallImageList = new ImageList();
            this.imageIndex = new Dictionary<string, int>();
            this.imageAlias = new Dictionary<string, string>();
            // Only the large list is sized to 32 by 32; the small list keeps the ImageList default
            // of 16 by 16, and an ImageList scales each added image to its size.
            this.largeImageList.ImageSize = new Size(32, 32);

            // Call order fixes the indexes: this first entry becomes 0, which AdminNode uses as
            // its ImageIndex and which the lookup methods return for unknown names.
            this.AddImage("Evritro Font Server", LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\16\\ServerRei.ico"), LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\24\\ServerRei.ico"));
            this.AddImage("Virtual Printer", LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\16\\ServerRei.ico"), LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\24\\ServerRei.ico"));
            this.AddImage("Admin Nodes", LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\16\\ServerRei.ico"), LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\24\\ServerRei.ico"));
            this.AddImage("Server", LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\16\\ServerRei.ico"), LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\24\\ServerRei.ico"));
            this.AddImage("Port Queue", LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\16\\ServerRei.ico"), LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\24\\ServerRei.ico"));
            this.AddImage("Users", LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\16\\ServerRei.ico"), LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\24\\ServerRei.ico"));
            this.AddImage("User", LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\16\\ServerRei.ico"), LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\24\\ServerRei.ico"));
            this.AddImage("Group", LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\16\\ServerRei.ico"), LoadImage(AdminGlobal.GetEvritroRemoteImagePath() + "images\\24\\ServerRei.ico"));
        }


        /// <summary>Loads an image file; a missing file gives a blank placeholder.</summary>
        private static Image LoadImage(string path)
        {
            // On Windows the separator is already a backslash, so only other platforms see a
            // change. A missing file gives a blank 16 by 16 bitmap instead of an exception, so the
            // index order is kept even when icons are absent.
            path = path.Replace('\\', System.IO.Path.DirectorySeparatorChar);
            return File.Exists(path) ? Image.FromFile(path) : new Bitmap(16, 16);
        }

        public int GetImageIndex(string displayName)
        {
            // An unknown name gives 0, the first image registered, rather than an error.
            int imageIndex = 0;

            if (this.imageIndex.ContainsKey(displayName))
            {
                imageIndex = this.imageIndex[displayName];
            }

            return imageIndex;
        }

        public Image GetLargeImage(string displayName)
        {
            // As in GetImageIndex, an unknown name returns the image at position 0.
            int imageIndex = 0;

            if (this.imageIndex.ContainsKey(displayName))
            {
                imageIndex = this.imageIndex[displayName];
            }

            return this.largeImageList.Images[imageIndex];
        }

        public Image GetSmallImage(string displayName)
        {
            int imageIndex = 0;

            if (this.imageIndex.ContainsKey(displayName))
            {
                imageIndex = this.imageIndex[displayName];
            }

            return this.smallImageList.Images[imageIndex];
        }

        public Image GetImage(string displayName, bool bLargeImage)
        {
            // Unlike GetLargeImage and GetSmallImage, an unknown name returns null here instead of
            // the first image.
            Image image = null;

            int imageIndex = 0;
            if (this.imageIndex.ContainsKey(displayName))
            {
                imageIndex = this.imageIndex[displayName];
                if (bLargeImage == true)
                {
                    image = this.largeImageList.Images[imageIndex];
                }
                else
                {
                    image = this.smallImageList.Images[imageIndex];
                }
            }

            return image;
        }

        #endregion Methods
    }
}
