using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.Users;
using ElteLix.Administrator.ServersViewContext;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    /// <summary>
    /// The system's properties as the console reads them after start: settings of the SYSTEM category
    /// (SystemPropertiesConnection), the database version and the servers of the system.
    /// </summary>
    public class SystemProperties
    {
        private readonly SystemPropertiesConnection connection = new SystemPropertiesConnection();

        /// <summary>The properties read at start (SystemSettings.SetSystemProperties), or null before.</summary>
        public static SystemProperties Instance { get; internal set; }

        /// <summary>Raised when a change to the system's state is made.</summary>
        public static event EventHandler<StateChangedEventArgs> StateChanged;

        /// <summary>Whether the system's state was changed since the properties were read.</summary>
        public static bool StateModified { get; private set; }

        internal SystemProperties(Server server)
        {
            Server = server;
            Database = new DatabaseInfo(Convert.ToString(connection.SysProperty("DatabaseVersion")));
        }

        public Server Server { get; private set; }

        public DatabaseInfo Database { get; private set; }

        /// <summary>Whether users are verified against every server of the system rather than the one connected.</summary>
        public bool ServerMode
        {
            get { return Flag("ServerMode", false); }
        }

        public IEnumerable<Server> Servers
        {
            get { return ServerHelper.ServerList() ?? Enumerable.Empty<Server>(); }
        }

        public string Purse1Name { get { return Text("Purse1Name"); } }
        public string Purse2Name { get { return Text("Purse2Name"); } }
        public string Purse3Name { get { return Text("Purse3Name"); } }

        public string MoodleType { get { return Convert.ToString(connection.SysProperty("MoodleType")) ?? string.Empty; } }

        public CostCenterResourceType CostCenterResourceTuition
        {
            get
            {
                CostCenterResourceType type;
                return Enum.TryParse(Convert.ToString(connection.SysProperty("CostCenterResourceTuition")), true, out type) ? type : CostCenterResourceType.Currency;
            }
        }

        /// <summary>Whether a user's change of group takes the group's cost centre constraints over.</summary>
        public bool AlterHierarchy(User user)
        {
            return user != null && Flag("AlterHierarchy", true);
        }

        /// <summary>Saves the name format of users' full names in the background.</summary>
        public void BeginUpdateSaveAlternateNameFormat()
        {
            string format = StringResources.SR.GetString("User.FullNameFormat");
            ThreadPool.QueueUserWorkItem(state =>
            {
                try { connection.SetSysProperty("AlternateNameFormat", format); OnStateChanged(); }
                catch (Exception ex) { ContextViews.ExceptionManager.HandleException(ex); }
            });
        }

        /// <summary>The user's cost centre constraints are gone: the state of the system changed.</summary>
        public void BeginClearUserComputerConstraint(User user)
        {
            ThreadPool.QueueUserWorkItem(state => OnStateChanged());
        }

        private static void OnStateChanged()
        {
            StateModified = true;
            EventHandler<StateChangedEventArgs> handler = StateChanged;
            if (handler != null)
                handler(Instance, new StateChangedEventArgs());
        }

        private bool Flag(string name, bool fallback)
        {
            bool value;
            return bool.TryParse(Convert.ToString(connection.SysProperty(name)), out value) ? value : fallback;
        }

        private string Text(string name)
        {
            return Convert.ToString(connection.SysProperty(name)) ?? name;
        }

        /// <summary>The version of the server's database (setting DatabaseVersion).</summary>
        public class DatabaseInfo
        {
            internal DatabaseInfo(string version)
            {
                DatabaseVersion = new VersionText { Version = version ?? string.Empty };
                Version parsed;
                if (System.Version.TryParse(version, out parsed))
                {
                    Major = parsed.Major;
                    Minor = parsed.Minor;
                }
                else
                {
                    Major = Minor = -1;
                }
            }

            public int Major { get; private set; }
            public int Minor { get; private set; }
            public VersionText DatabaseVersion { get; private set; }
        }

        public class VersionText
        {
            public string Version { get; set; }
        }
    }

    /// <summary>A change of the system's state (SystemProperties.StateChanged).</summary>
    public class StateChangedEventArgs : EventArgs
    {
    }

    public static class SystemSettings
    {
        /// <summary>Reads the system's properties through the server and makes them SystemProperties.Instance.</summary>
        public static SystemProperties SetSystemProperties(Server server, Action<string> log)
        {
            SystemProperties properties = new SystemProperties(server);
            if (log != null)
                log(string.Format(CultureInfo.InvariantCulture, "System properties read, database version {0}.", properties.Database.DatabaseVersion.Version));
            SystemProperties.Instance = properties;
            return properties;
        }
    }

    internal static class CostCenterResourceTypeExtensions
    {
        /// <summary>The name the database knows the resource type by.</summary>
        public static string SystemName(this CostCenterResourceType type)
        {
            return type.ToString();
        }
    }
}
