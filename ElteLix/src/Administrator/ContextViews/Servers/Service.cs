/*
 * Holds one service running on a host Server, filled from a database row by Populate and linked
 * back to that server. Its identity is the service name plus the server name, which Equals and
 * GetHashCode share, while CompareTo sorts by display order first. A status check goes through the
 * public CheckStatus(object), which times the overridable parameterless CheckStatus and stores its
 * result and duration. The static helpers map a stored name to a display name or a sort position
 * by matching it against fixed lists, ignoring spaces and case.
 */
using System;
using System.Data;
namespace ElteLix.Administrator.ContextViews.Servers
{
    /// <summary>
    /// A class that represents a single server service.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Service: name={Name}  staus={Status}")]
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public partial class Service : DataObject, IComparable
    {
        #region Private Class Members
        private byte[] _timestamp;
        private int _serviceTypeId;
        private Server _server;

        private string _name;
        private string _serviceType;
        private int _port;
        private int _timeout;
        private ServerStatusEnum _status;
        private int _displayOrder;
        private bool _active = true;
        /// <summary>
        /// Guards the status write in CheckStatus(object).
        /// </summary>
        private object _serviceLock = new object();
        #endregion

        #region Constructors
        /// <summary>
        /// The body runs only after the base constructor has finished with the row, so any code the
        /// base constructor runs still sees Server as null.
        /// </summary>
        public Service(DataRow dataRow, Server hostingServer)
            : base(dataRow)
        {
            this.Server = hostingServer;
        }

        public static int ServiceCheckTimeout = 30;
        #endregion

        #region Public Members
        /// <summary>
        /// Each cast needs its column present and non-null: a missing column makes the row indexer
        /// throw, and casting a DBNull throws InvalidCastException.
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
            this.Timestamp = (byte[])dataRow["Timestamp"];
            // ServiceTypeId is read from the ServiceId column.
            this.ServiceTypeId = (int)dataRow["ServiceId"];

            this.Name = (string)dataRow["Name"];
            this.ServiceType = (string)dataRow["ServiceType"];
            this.Port = (int)dataRow["Port"];
            this.Timeout = (int)dataRow["RequestTimeout"];
            this.Status = (ServerStatusEnum)dataRow["Status"];
            this.DisplayOrder = (int)dataRow["DisplayOrder"];
            // Active is optional: without the column the field keeps its initial true; with it,
            // Convert.ToBoolean accepts a bool or a number, so 1 gives true and 0 false.
            if (dataRow.Table.Columns.Contains("Active"))
            {
                this.Active = Convert.ToBoolean(dataRow["Active"]);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public byte[] Timestamp
        {
            get { return this._timestamp; }
            set { this._timestamp = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public int ServiceTypeId
        {
            get { return this._serviceTypeId; }
            set { this._serviceTypeId = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public Server Server
        {
            get { return this._server; }
            set { this._server = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        /// <summary>Whether the server's status counts this service; a row without the column counts it.</summary>
        [System.ComponentModel.Browsable(false)]
        public bool Active
        {
            get { return this._active; }
            set { this._active = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public string ServiceType
        {
            get { return this._serviceType; }
            set { this._serviceType = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public int Port
        {
            get { return this._port; }
            set { this._port = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public int Timeout
        {
            get { return this._timeout; }
            set { this._timeout = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public ServerStatusEnum Status
        {
            get { return this._status; }
            set { this._status = value; }
        }

        /// <summary>How long the last status check took, in milliseconds.</summary>
        [System.ComponentModel.Browsable(false)]
        public long LastResponseTime { get; private set; }

        [System.ComponentModel.Browsable(false)]
        public int DisplayOrder
        {
            get { return this._displayOrder; }
            set { this._displayOrder = value; }
        }


        /// <summary>
        /// Sorts by DisplayOrder, then hosting server name, then service name; two services both at
        /// order 5 on servers A and B put the one on A first. An argument that is not a Service,
        /// null included, raises ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Service)
            {
                Service other = (Service)obj;
                int nCompareValue = this._displayOrder.CompareTo(other.DisplayOrder);
                if (nCompareValue != 0)
                {
                    return nCompareValue;
                }
                nCompareValue = this._server.Name.CompareTo(other.Server.Name);
                if (nCompareValue != 0)
                {
                    return nCompareValue;
                }
                return this._name.CompareTo(other.Name);
            }
            throw new ArgumentException("object is not a Service");
        }

        /// <summary>
        /// Port, type and status play no part; only the service name and the hosting server name
        /// must match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is Service))
                return false;

            Service other = (Service)obj;
            return (this.Name == other.Name
                && this.Server.Name == other.Server.Name);

        }

        /// <summary>
        /// Uses the same two names as Equals, so equal services give equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Name.GetHashCode() + this.Server.Name.GetHashCode();
        }

        public override string ToString()
        {
            // With a server named SRV1 and a service named Updater this gives "SRV1 - Updater";
            // without a server only the name is returned.
            return (Server == null ? "" : Server.Name + " - ") + Name;
        }

        #endregion

        #region IService members
        /// <summary>
        /// Initiate a service check
        /// </summary>
        /// <param name="waitHandle">controls asynchronous communication</param>
        public void CheckStatus(object waitHandle)
        {
            ServerStatusEnum status = ServerStatusEnum.Unknown;
            try
            {
                // Only the overridable check is timed, so LastResponseTime is that call's duration
                // in milliseconds; if the check throws, the previous LastResponseTime stays.
                System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
                status = this.CheckStatus();
                this.LastResponseTime = watch.ElapsedMilliseconds;
                lock (this._serviceLock)
                {
                    this.Status = status;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the check marks the service Stopped instead of keeping the
                // old status.
                this.Status = ServerStatusEnum.Stopped;
            }
        }

        /// <summary>
        /// Perform the actual service status check in service specific way.
        /// </summary>
        /// <remarks>
        /// This is separated out so that it can be wrapped in the asynchronous status check.
        /// </remarks>
        protected virtual ServerStatusEnum CheckStatus()
        {
            // The base version reports Unknown; subclasses override it, as UpdaterService does.
            return ServerStatusEnum.Unknown;
        }

        /// <summary>
        /// Reset service state to unknown status.
        /// </summary>
        /// <remarks>
        /// This method is automatically called after changing any server
        /// attributes or state.
        /// </remarks>
        public virtual void ResetStatus()
        {
            this.Status = ServerStatusEnum.Unknown;
        }
        #endregion

        #region Static methods
        /// <summary>
        /// Get a user friendly external name for a service from 
        /// the sanitized internal name stored in the database.
        /// </summary>
        /// <param name="serviceName">service name as store din database</param>
        /// <returns></returns>
        public static string FriendlyServiceName(string serviceName)
        {
            // Only these six names have a friendly form. A stored "task manager" loses its space
            // and case to become "taskmanager", matches the second entry, and "Taskmanager" is
            // returned.
            string[] propertyNames = new string[] { "Updater", "Taskmanager", "Dial-Thru Management", "Dial-Thru Logging 1", "Dial-Thru Logging 2", ElteLix.Administrator.StringResources.SR.SROrAlternatives("Payment Notification (Transaction Manager)", "Payment Notification (Collecting Manager)") };
            foreach (string propertyName in propertyNames)
            {
                // Both sides have spaces removed and are lowercased before comparing, so a null
                // serviceName throws.
                if (serviceName.Replace(" ", "").ToLower().Equals(propertyName.Replace(" ", "").ToLower()))
                {
                    return propertyName;
                }
            }

            // An unmatched name gives an empty string.
            return "";
        }

        public static int ServiceDisplayOrder(string serviceName)
        {
            int order = 0;
            // An entry's position in this list is its display order: Updater is 0, ip200 is 2,
            // Dial-Thru Management is 5, and the seventeen entries cover orders 0 to 16.
            string[] propertyNames = new string[] { "Updater", "Taskmanager", "ip200", "File2DB", "E-mail", "Dial-Thru Management", "Dial-Thru Logging 1", "Dial-Thru Logging 2", ElteLix.Administrator.StringResources.SR.SROrAlternatives("Payment Notification (Transaction Manager)", "Payment Notification (Collecting Manager)"),
                "Dial-Thru Transaction Log (Quad-RJ11-1)", "Dial-Thru Transaction Log (Quad-RJ11-2)", "Dial-Thru Transaction Log (Quad-RJ11-3)", "Dial-Thru Transaction Log (Quad-RJ11-4)", "Dial-Thru Token Log 1", "Dial-Thru Token Log 2", "Dial-Thru Token Log 3", "Dial-Thru Token Log 4" };
            foreach (string propertyName in propertyNames)
            {
                if (serviceName.Replace(" ", "").ToLower().Equals(propertyName.Replace(" ", "").ToLower()))
                {
                    return order;
                }
                order++;
            }

            // An unmatched name gets Int32.MaxValue, so by DisplayOrder it sorts after every
            // listed service.
            return Int32.MaxValue;
        }
        #endregion
    }
}
