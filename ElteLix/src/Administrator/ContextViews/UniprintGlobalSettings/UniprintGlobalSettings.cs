using System;
using System.ComponentModel;
using System.Data;
using ElteLix.Administrator.ConnectionPool;
using ElteLix.Database;
using ElteLix.Database.DBOperations;
using ElteLix.Administrator.ContextViews.DataObjects;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.Controls;
using ElteLix.Shared;
using ElteLix.Shared.Library;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Uniprint.Logging;

namespace ElteLix.Administrator.ContextViews.UniprintGlobalSettings
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    class UniprintGlobalSettings : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction
    {
        public static readonly UniprintGlobalSettings Instance = new UniprintGlobalSettings();

        [Browsable(false)]
        public Byte[] Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        [Browsable(false)]
        public Int32 ReapTime
        {
            get { return _reapTime; }
            set { _reapTime = value; }
        }

        [TypeConverterAttribute(typeof(PositiveCurrencyConverter))]
        public Double CostThreshold
        {
            get { return _costThreshold; }
            set { _costThreshold = value; }
        }

        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        [Flags]
        private enum Notifications
        {
            CostInformation = 0x01,
            CostAcceptance = 0x02,
            OnlyColour = 0x04
        }

        public Boolean CostInformation
        {
            get
            {
                return _costInformation;
            }
            set
            {
                _costInformation = value;
            }
        }

        public Boolean CostAcceptance
        {
            get
            {
                return _costAcceptance;
            }
            set
            {
                _costAcceptance = value;
            }
        }

        public Boolean ColourOnly
        {
            get
            {
                return _colourOnly;
            }
            set
            {
                _colourOnly = value;
            }
        }

        public override void Populate(DataRow dataRow)
        {
            _costThreshold = dataRow.Field<Int32>("PcostThreshold");

            Int32 settings = dataRow.Field<Int32>("PpeNotification");
            _costInformation = (settings & (Int32)Notifications.CostInformation) != 0;
            _costAcceptance = (settings & (Int32)Notifications.CostAcceptance) != 0;
            _colourOnly = (settings & (Int32)Notifications.OnlyColour) != 0;
            _storedNotification = settings;
            _storedCostThreshold = _costThreshold;
        }
        private UniprintGlobalSettings()
        {
            try
            {
                AdminGlobal.dbConnectionManager.RunAction(dbClient => RetrieveFromDatabase(dbClient));
            }
            catch (Exception e)
            {
                PSLog.ExceptionHandler(e);
                if (!(e is PSException || e.InnerException is PSException ||
                    (e.InnerException != null &&
                    e.InnerException.InnerException is PSException)))
                {
                    throw;
                }

            }
        }

        public void Refresh(PSComDBClient dbClient)
        {
            RetrieveFromDatabase(dbClient);
        }

        public void Update(PSComDBClient dbClient)
        {
            DataRow dataRow = DB.NewDataRow<DBTable>();
            dataRow[DBColumn.PpeNotification] =
                (_costInformation ? (Int32)Notifications.CostInformation : 0) |
                (_costAcceptance ? (Int32)Notifications.CostAcceptance : 0) |
                (_colourOnly ? (Int32)Notifications.OnlyColour : 0);
            dataRow[DBColumn.PcostThreshold] = _costThreshold;

            Boolean modified = false;

            // changes highlighting
            modified = ToggleModified((Int32)dataRow[DBColumn.PpeNotification] != (Int32)Instance.ToDataRow()[DBColumn.PpeNotification], DBColumn.PpeNotification) || modified;

            modified = ToggleModified((Int32)dataRow[DBColumn.PcostThreshold] != (Int32)Instance.ToDataRow()[DBColumn.PcostThreshold], DBColumn.PcostThreshold) || modified;


            CheckObjectIsOk();

            Commit(dbClient);

        }
        private void RetrieveFromDatabase(PSComDBClient dbClient)
        {
            DataTable dataTable = dbClient.ExecuteDataTable("SELECT Timestamp, PpeNotification, PcostThreshold FROM " + DBTable.TableName_);
            if (dataTable.Rows.Count > 0)
            {
                _timestamp = dataTable.Rows[0]["Timestamp"] as Byte[];
                Populate(dataTable.Rows[0]);
            }
        }

        /// <summary>The stored values of the settings as a row of the settings table.</summary>
        public DataRow ToDataRow()
        {
            DataRow dataRow = DB.NewDataRow<DBTable>();
            dataRow[DBColumn.PpeNotification] = _storedNotification;
            dataRow[DBColumn.PcostThreshold] = _storedCostThreshold;
            return dataRow;
        }

        private Boolean ToggleModified(Boolean modified, String columnName)
        {
            if (modified)
            {
                _modifiedColumns.Add(columnName);
            }
            else
            {
                _modifiedColumns.Remove(columnName);
            }
            return modified;
        }

        private void CheckObjectIsOk()
        {
            if (_costThreshold < 0)
            {
                throw new ArgumentOutOfRangeException("CostThreshold");
            }
        }

        private void Commit(PSComDBClient dbClient)
        {
            if (_modifiedColumns.Count == 0)
            {
                return;
            }
            Int32 notification = (_costInformation ? (Int32)Notifications.CostInformation : 0) | (_costAcceptance ? (Int32)Notifications.CostAcceptance : 0) | (_colourOnly ? (Int32)Notifications.OnlyColour : 0);
            dbClient.ExecuteNonQuery("UPDATE " + DBTable.TableName_ + " SET PpeNotification = @p0, PcostThreshold = @p1", notification, (Int32)_costThreshold);
            _modifiedColumns.Clear();
            RetrieveFromDatabase(dbClient);
        }

        private readonly System.Collections.Generic.HashSet<String> _modifiedColumns = new System.Collections.Generic.HashSet<String>();
        private Int32 _storedNotification;
        private Double _storedCostThreshold;
        private Byte[] _timestamp;
        private int _reapTime;
        private Double _costThreshold;
        private Boolean _costInformation;
        private Boolean _costAcceptance;
        private Boolean _colourOnly;
    }
}
