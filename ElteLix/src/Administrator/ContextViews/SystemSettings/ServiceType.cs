/*
 * Represents one service type row, holding a name, a port and a timeout, for editing in a property
 * grid. Instances are built only from an existing DataRow, and Populate copies its columns into
 * the fields. The only database action offered is Update, which hands the whole object to
 * PSComDBClient. Public setters go through UpdateSetProperty with an expression naming the
 * property.
 */
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint;
using ElteLix.Uniprint.BaseComClient;

using System.ComponentModel;
using System.Data;
using System.Drawing.Design;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public class ServiceType : DataObject, IDatabaseUpdateAction
    {
        private int _id;
        private byte[] _timestamp;
        private string _name;
        private int _port;
        private int _timeout;
        private string _dbName;

        public ServiceType(DataRow dataRow)
            : base(dataRow)
        {
        }

        private string DBName
        {
            get { return _dbName; }
            set { _dbName = value; }
        }

        /// <summary>
        /// Browsable(false) keeps the timestamp and id out of the property grid while still holding
        /// them for the update call.
        /// </summary>
        [Browsable(false)]
        public byte[] Timestamp
        {
            get { return _timestamp; }
            set { UpdateSetProperty(ref _timestamp, value, (() => Timestamp)); }
        }

        [Browsable(false)]
        public int Id
        {
            get { return _id; }
            set { UpdateSetProperty(ref _id, value, (() => Id)); }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                UpdateSetProperty(ref _name, value, (() => Name));
            }
        }

        public int Port
        {
            get { return _port; }
            set
            {
                UpdateSetProperty(ref _port, value, (() => Port));
            }
        }

        public int Timeout
        {
            get { return _timeout; }
            set
            {
                UpdateSetProperty(ref _timeout, value, (() => Timeout));
            }
        }

        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
        }

        /// <summary>
        /// Static counterpart to the instance Populate; it returns every service type row as a
        /// table.
        /// </summary>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            return dbClient.ServiceTypeGetAll();
        }

        /// <summary>
        /// Fields are assigned directly, bypassing the setters. The direct casts mean a DBNull in
        /// any of these columns throws an InvalidCastException.
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
            _timestamp = (byte[])dataRow[ServiceTypeData.TimestampColumnName];
            _id = (int)dataRow[ServiceTypeData.IdColumnName];
            _name = (string)dataRow[ServiceTypeData.NameColumnName];
            _port = (int)dataRow[ServiceTypeData.PortColumnName];
            _timeout = (int)dataRow[ServiceTypeData.TimeoutColumnName];
        }

        /// <summary>
        /// Sends this object, including its timestamp and id, to the client's update call.
        /// </summary>
        public void Update(PSComDBClient dbClient)
        {
            dbClient.ServiceTypeUpdate(this);
        }
    }
}
