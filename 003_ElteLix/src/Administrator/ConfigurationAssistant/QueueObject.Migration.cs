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
