using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator
{
    /// <summary>
    /// The console's global state: product, server, log-on, registry names and message helpers.
    /// </summary>
    public partial class AdminGlobal
    {
        public const string SmallImageListClipboardFormat = "CCF_SMALL_IMAGE_LIST";
        public const string ResultTaskpadNavigationUrlClipboardFormat = "CCF_RESULT_TASKPAD_NAVIGATION_URL";
        public const string REGISTRY_NMT_DATE = "NMT Date";
        public const string REGISTRY_NOMORE_ALERTS_DATE = "No More Alerts Date";

        /// <summary>The environment variable that names the server the console administers.</summary>
        public const string ServerNameVariable = "ELTELIX_SERVER";

        public static string ProductName = ApplicationName;
        public static string BuildDescription;
        public static bool UnprotectedCheck;
        public static bool ThrowLogonErrors = true;
        public static bool Debug;
        public static bool AdministratorDlgShowing;
        public static bool HasUnsupportedDevices;
        public static int RSSFeedACceptableDate = 7;
        public static DateTime FontserverPopupDate = DateTime.MinValue;
        public static int ColorDepth = 32;
        public static Task StatusTask;
        public static Framework.ShowHelpCallBack showHelp;
        public static ImageTable Images = new ImageTable();

        /// <summary>The console's images by name: one not added is the resources' image of that name (else a blank placeholder).</summary>
        public class ImageTable : Dictionary<string, Image>
        {
            public new Image this[string name]
            {
                get
                {
                    Image image;
                    if (!TryGetValue(name, out image))
                        base[name] = image = Resources.GetImage(name);
                    return image;
                }
                set { base[name] = value; }
            }
        }

        public static AdminLogonServices LogonServices = new AdminLogonServices();
        public static ElteLix.Administrator.ContextViews.Servers.Server PServer;

        private static PSComDBClient dbClient;

        /// <summary>The database client the data views share.</summary>
        public static PSComDBClient DBClient
        {
            get { return dbClient ?? (dbClient = new PSComDBClient()); }
        }

        /// <summary>Makes a new, empty data object of the type.</summary>
        public static ElteLix.Administrator.ContextViews.DataObject CreateDataObject(Type dataObjectType)
        {
            return (ElteLix.Administrator.ContextViews.DataObject)Activator.CreateInstance(dataObjectType, true);
        }

        public static AdminInitializationIssue InitializeIssue
        {
            get { return InitSuccess; }
            set { InitSuccess = value; }
        }

        /// <summary>
        /// The server the console administers: the environment's setting, else this machine.
        /// </summary>
        public static string ServerName
        {
            get {
                string name = Environment.GetEnvironmentVariable(ServerNameVariable);
                return string.IsNullOrEmpty(name) ? Environment.MachineName : name;
            }
        }

        private static readonly HashSet<System.Threading.Timer> singleTimers = new HashSet<System.Threading.Timer>();

        /// <summary>Calls the callback once, after the time span (at once when it has passed).</summary>
        public static void SingleTimeSpan(TimerCallback callback, TimeSpan dueTime)
        {
            System.Threading.Timer timer = null;
            lock (singleTimers)
            {
                timer = new System.Threading.Timer(state =>
                {
                    lock (singleTimers)
                        singleTimers.Remove(timer);
                    timer.Dispose();
                    callback(state);
                }, null, Timeout.Infinite, Timeout.Infinite);
                singleTimers.Add(timer);
                timer.Change(dueTime < TimeSpan.Zero ? TimeSpan.Zero : dueTime, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>Keeps the build part of the product description.</summary>
        public static void Build(string description)
        {
            BuildDescription = description;
        }

        /// <summary>Reads the screen's colour depth.</summary>
        public static void InitializeColorDepth()
        {
            Screen screen = Screen.PrimaryScreen;
            if (screen != null)
                ColorDepth = screen.BitsPerPixel;
        }

        /// <summary>
        /// True when the administered server resolves to an address of this machine.
        /// </summary>
        public static bool CheckIsLocalIPv6Address()
        {
            try {
                string server = ServerName;
                if (string.Compare(server, Environment.MachineName, true) == 0 || string.Compare(server, "localhost", true) == 0)
                    return true;
                List<IPAddress> local = new List<IPAddress>(Dns.GetHostAddresses(Dns.GetHostName()));
                foreach (IPAddress address in Dns.GetHostAddresses(server)) {
                    if (IPAddress.IsLoopback(address) || local.Contains(address))
                        return true;
                }
            } catch (SocketException) {
            }
            return false;
        }

        /// <summary>The folder the console's images are installed under (with a trailing separator).</summary>
        public static string GetEvritroRemoteImagePath()
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return path + Path.DirectorySeparatorChar;
        }

        /// <summary>Removes the root node's name from the front of a node path.</summary>
        public static string TrimRootNodeFromPath(string nodePath, string rootNodeName)
        {
            if (nodePath == null)
                return null;
            if (!string.IsNullOrEmpty(rootNodeName) && nodePath.StartsWith(rootNodeName))
                nodePath = nodePath.Substring(rootNodeName.Length);
            return nodePath.TrimStart('/');
        }

        /// <summary>Logs an exception and shows it to the user.</summary>
        public static void DisplayException(Assembly assembly, Exception exception, string caption, string message)
        {
            string text = (message ?? exception.Message) + Environment.NewLine + exception.Message;
            ErrorLogging.Log(((assembly != null) ? assembly.GetName().Name + ": " : string.Empty) + exception.ToString(), ErrorLogging.LogAsError);
            ShowMessageBox(text, caption ?? ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Writes an admin alert to the system log: the arguments are packed by RaiseAdminAlert(2).</summary>
        private static void RaiseAlert(object[] args)
        {
            EventWaitHandle done = (EventWaitHandle)args[args.Length - 1];
            try {
                string operation = (string)args[3];
                string message = (string)args[4];
                if (args.Length > 6)
                    message = string.Format("{0} ({1}: {2})", message, args[5], args[6]);
                RecordActionEvent(args[2].ToString(), operation, message);
            } catch (Exception e) {
                ErrorLogging.Log("Error:RaiseAlert => " + e.Message, ErrorLogging.LogAsError);
            } finally {
                done.Set();
            }
        }

        /// <summary>The features the server's licence service grants (0 when it refuses).</summary>
        internal static long LicensedFeatures()
        {
            return GetLicensedFeatures();
        }

        /// <summary>Builds the principal of the logged-on user from the server's roles, privileges and licence.</summary>
        internal static void SetPrincipal(string user)
        {
            AdministratorUser = user;
            Principal principal = new Principal(new Identity(user, true, false)) {
                GetRoles = GetRoles,
                GetPrivileges = GetPrivileges,
                GetLicensedFeatures = GetLicensedFeatures,
                GetSecurableResources = GetSecurableResources
            };
            // Loads the roles, privileges and licensed features through the hooks set above.
            principal.ChangeIdentity(principal.Identity);
            // Threads started from here on take the principal with the call context.
            Thread.CurrentPrincipal = principal;
        }
    }

    /// <summary>The console's log-on against the server's access policy.</summary>
    public class AdminLogonServices
    {
        public Services.LogonResult Logon(string user, string password, bool administrator, bool debug)
        {
            try {
                AdministratorAccessPolicy policy = AdministratorAccessPolicy.AccessPolicy;
                bool ok = administrator ? policy.VerifyAdminUser(user, password) : policy.VerifyUser(user, password);
                if (!ok)
                    return Services.LogonResult.Failed;
                AdminGlobal.SetPrincipal(user);
                // A 'Power User' (the administrator's log-on) administers everything.
                ContextViews.LoggedInAdminInfo.AdminGroup = administrator ? ContextViews.AdminGroup.UserType_FullAdmin : ContextViews.AdminGroup.UserType_Admin;
                return Services.LogonResult.OK;
            } catch (SocketException) {
                return Services.LogonResult.NameResolutionFailure;
            } catch (TimeoutException) {
                return Services.LogonResult.Timeout;
            } catch (Exception e) {
                if (debug)
                    ErrorLogging.Log("Logon => " + e, ErrorLogging.LogAsError);
                return Services.LogonResult.ServerError;
            }
        }
    }

    /// <summary>Outcomes of a log-on.</summary>
    public static class Services
    {
        public enum LogonResult
        {
            OK,
            Failed,
            NameResolutionFailure,
            Timeout,
            ServerError
        }
    }

    /// <summary>The console's error log: hands on to the updater's logging and the trace.</summary>
    public static class ErrorLogging
    {
        public const bool LogAsError = true;

        public static void Log(string message)
        {
            Log(message, false);
        }

        public static void Log(string message, bool asError)
        {
            if (asError)
                ElteLix.Updater.Logging.Log.Error("{0}", message);
            else
                ElteLix.Updater.Logging.Log.Info("{0}", message);
            System.Diagnostics.Trace.WriteLine(message, AdminGlobal.ApplicationName);
        }

        public static void LogEvent(string message, System.Diagnostics.EventLogEntryType type)
        {
            Log(message, type == System.Diagnostics.EventLogEntryType.Error);
        }
    }

    /// <summary>Named loggers of the console.</summary>
    public static class LogManager
    {
        public static ConsoleLogger GetLogger(string name)
        {
            return new ConsoleLogger(name);
        }

        public static void Close()
        {
            System.Diagnostics.Trace.Flush();
        }

        public sealed class ConsoleLogger
        {
            private readonly string name;

            internal ConsoleLogger(string name)
            {
                this.name = name;
            }

            public void UpdaterLogError(string message)
            {
                ErrorLogging.Log(name + ": " + message, ErrorLogging.LogAsError);
            }
        }
    }

    /// <summary>Names the current method in the activity trace.</summary>
    public sealed class LogActivityScope
    {
        public static void GetMethodNameAndSetActivityMessage()
        {
            System.Diagnostics.StackFrame frame = new System.Diagnostics.StackFrame(1);
            MethodBase method = frame.GetMethod();
            System.Diagnostics.Trace.WriteLine(method != null ? method.DeclaringType.Name + "." + method.Name : "?", "Activity");
        }
    }
}

namespace ElteLix.Administrator
{
    /// <summary>The console's logging of failures: hands on to the error log.</summary>
    public static class Logging
    {
        /// <summary>Severities of a log entry.</summary>
        public enum LogLevel
        {
            Trace,
            Debug,
            Information,
            Warning,
            Error,
            Fatal
        }

        public static void Error(Exception exception)
        {
            ErrorLogging.Log(exception.ToString(), ErrorLogging.LogAsError);
        }

        /// <summary>The trace of the data objects' calls, written in debug builds.</summary>
        public static class LogService
        {
            public static void DebugMethod(string message)
            {
                System.Diagnostics.Debug.WriteLine(message);
            }
        }
    }
}
