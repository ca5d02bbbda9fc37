using System.Linq;

namespace ElteLix.Administrator.ConfigurationAssistant
{
    /// <summary>Whether an asset (a queue, a print group, a driver) may be used.</summary>
    public enum AssetState
    {
        Enabled,
        Disabled
    }

    /// <summary>A queue as the print migration assistant lists it: an asset with the name it had before the migration.</summary>
    public partial class QueueObject
    {
        public string Asset
        {
            get { return Name; }
            set { Name = value; }
        }

        public string OriginalQueueName { get; set; }

        /// <summary>The name of the queue's driver: the print group page's grid shows and sets the driver by it.</summary>
        public string DriverName
        {
            get { return Driver == null ? null : Driver.Name; }
            set { Driver = value; }
        }

        /// <summary>The name of the queue's print server: the print group page's grid shows and sets the server by it.</summary>
        public string HostName
        {
            get { return Server == null ? null : Server.Name; }
            set { Server = ContextViews.BindingListCache.Cache.Populate<ContextViews.Servers.Server>(false).FirstOrDefault(s => string.Equals(s.Name, value, System.StringComparison.OrdinalIgnoreCase)); }
        }

        public int PageCount { get; set; }

        public bool IsSecure { get; set; }

        public AssetState State { get; set; }

        public bool IsValidState { get; set; }

        public int DriverID
        {
            get { return Driver == null ? 0 : Driver.Id; }
        }

        /// <summary>The queue's share path on its server.</summary>
        public string FullPath
        {
            get { return Server == null ? Name : @"\\" + Server.Name + @"\" + Name; }
        }
    }
}
