/*
 * A named list of holiday dates (table HOLIDAYGROUP, dates in HOLIDAY), listed by HolidayGroupDataView
 * and chosen by computer groups. The dates are edited as one table through HolidayListEditor.
 */
namespace ElteLix.Administrator.ContextViews.Holidays
{
    using System;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing.Design;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Uniprint.BaseComClient;
    using DataObject = ElteLix.Administrator.ContextViews.DataObject;

    public class Constants
    {
        public const string HolidayDateColumn = "HOLIDAYDATE";
        public const string HolidayDescriptionColumn = "DESCRIPTION";
    }

    /// <summary>
    /// The holiday dates of a group, as the table HolidayListEditorControl edits.
    /// </summary>
    public class HolidayListAdapter
    {
        public HolidayListAdapter(DataTable holidays)
        {
            this.Holidays = holidays;
        }

        private DataTable holidays;

        /// <summary>Raised when the dates' editor hands the adapter the table it edited.</summary>
        public event EventHandler HolidaysChanged;

        public DataTable Holidays
        {
            get { return this.holidays; }
            set
            {
                this.holidays = value;
                if (this.HolidaysChanged != null)
                    this.HolidaysChanged(this, EventArgs.Empty);
            }
        }

        public override string ToString()
        {
            return this.Holidays.Rows.Count.ToString();
        }
    }

    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    [Security.ResourceDefinition(ReferenceType = "Context:Holidays")]
    public class HolidayGroup : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, IListBoxItem, IFindObjectWithDataRow
    {
        private const string SelectSql = "SELECT HOLIDAYGROUP, NAME, DESCRIPTION FROM HOLIDAYGROUP";

        public HolidayGroup() : this(null)
        {
        }

        public HolidayGroup(DataRow dataRow) : base(dataRow)
        {
        }

        /// <summary>A new group's dates (the insert dialog resets its values to these): none.</summary>
        public override object DefaultValue(PropertyDescriptor propertyDescriptor)
        {
            return propertyDescriptor.Name == "Holidays" ? new HolidayListAdapter(NewHolidayTable()) : base.DefaultValue(propertyDescriptor);
        }

        public override void Populate(DataRow dataRow)
        {
            base.Populate(dataRow);
            this.Id = (int)dataRow["HOLIDAYGROUP"];
            this.Name = dataRow["NAME"] as string;
            this.Description = dataRow["DESCRIPTION"] as string;
            // the group's dates are read with it, for the list and the dates' editor
            DataTable holidays = NewHolidayTable();
            holidays.Merge(AdminGlobal.DBClient.GetDataTable("SELECT HOLIDAYDATE, DESCRIPTION FROM HOLIDAY WHERE HOLIDAYGROUP = @p0", this.Id), false, MissingSchemaAction.Ignore);
            this.Holidays = new HolidayListAdapter(holidays);
        }

        [Browsable(false)]
        public int Id { get; set; }

        [PropertySortOrder(1)]
        [SRCategory("HolidayGroup.Category.General")]
        [SRDisplayName("HolidayGroup.Name.DisplayName")]
        public string Name { get; set; }

        [PropertySortOrder(2)]
        [SRCategory("HolidayGroup.Category.General")]
        [SRDisplayName("HolidayGroup.Description.DisplayName")]
        public string Description { get; set; }

        [PropertySortOrder(3)]
        [SRCategory("HolidayGroup.Category.General")]
        [SRDisplayName("HolidayGroup.Holidays.DisplayName")]
        [Editor(typeof(HolidayListEditor), typeof(UITypeEditor))]
        public HolidayListAdapter Holidays
        {
            get { return this.holidays; }
            set
            {
                this.holidays = value;
                // the editor changes the adapter's table in place (the pane sees the same adapter): the group tells of
                // the change, so that the view saves it
                if (value != null)
                    value.HolidaysChanged += (sender, e) => this.OnPropertyChanged("Holidays");
            }
        }

        private HolidayListAdapter holidays;

        string IListBoxItem.ListBoxDisplayName
        {
            get { return this.Name; }
        }

        [Browsable(false)]
        public Type CreateDataObjectType
        {
            get { return typeof(HolidayGroupCreate); }
        }

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return dr => (int)dr["HOLIDAYGROUP"] == this.Id;
        }

        public static DataTable Populate(PSComDBClient dbClient)
        {
            return dbClient.GetDataTable(SelectSql);
        }

        public void Refresh(PSComDBClient dbClient)
        {
            DataTable groups = dbClient.GetDataTable(SelectSql + " WHERE HOLIDAYGROUP = @p0", this.Id);
            if (groups.Rows.Count > 0)
            {
                this.Populate(groups.Rows[0]);
            }
        }

        public void Update(PSComDBClient dbClient)
        {
            dbClient.ExecuteNonQuery("UPDATE HOLIDAYGROUP SET NAME = @p0, DESCRIPTION = @p1 WHERE HOLIDAYGROUP = @p2", this.Name, this.Description, this.Id);
            this.UpdateHolidays(dbClient);
        }

        public void Delete(PSComDBClient dbClient)
        {
            dbClient.ExecuteNonQuery("DELETE FROM HOLIDAY WHERE HOLIDAYGROUP = @p0", this.Id);
            dbClient.ExecuteNonQuery("DELETE FROM HOLIDAYGROUP WHERE HOLIDAYGROUP = @p0", this.Id);
        }

        protected void UpdateHolidays(PSComDBClient dbClient)
        {
            dbClient.ExecuteNonQuery("DELETE FROM HOLIDAY WHERE HOLIDAYGROUP = @p0", this.Id);
            if (this.Holidays == null)
            {
                return;
            }
            foreach (DataRow holiday in this.Holidays.Holidays.Rows)
            {
                if (holiday.RowState != DataRowState.Deleted)
                {
                    dbClient.ExecuteNonQuery("INSERT INTO HOLIDAY (HOLIDAYGROUP, HOLIDAYDATE, DESCRIPTION) VALUES (@p0, @p1, @p2)",
                        this.Id, holiday[Constants.HolidayDateColumn], holiday[Constants.HolidayDescriptionColumn]);
                }
            }
        }

        private static DataTable NewHolidayTable()
        {
            DataTable holidays = new DataTable("HOLIDAY");
            holidays.Columns.Add(Constants.HolidayDateColumn, typeof(DateTime));
            holidays.Columns.Add(Constants.HolidayDescriptionColumn, typeof(string));
            return holidays;
        }
    }

    [SRDisplayName("HolidayGroup.Insert.DisplayName")]
    public class HolidayGroupCreate : HolidayGroup, IDatabaseCreateAction
    {
        public void Create(PSComDBClient dbClient)
        {
            dbClient.ExecuteNonQuery("INSERT INTO HOLIDAYGROUP (NAME, DESCRIPTION) VALUES (@p0, @p1)", this.Name, this.Description);
            this.Id = (int)dbClient.LastIdentity;
            this.UpdateHolidays(dbClient);
        }
    }
}
