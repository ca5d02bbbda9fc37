namespace ElteLix.Administrator.ContextViews.Devices
{
    using ElteLix.Administrator;
    using ElteLix.Administrator.ContextViews.Helpers;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Uniprint.BaseComClient;
    using System;
    using ElteLix.Library;
    using System.ComponentModel;
    using System.Data;

    [RefreshDataObjectPolicy(RefreshType=RefreshDataObjectType.Static, DisableCascadeRefresh=true)]
    public class JobAttribute : DataObject, IFindObjectWithDataRow, IListBoxItem
    {
        private byte[] _timestamp;
        private int _id;
        private string _name;
        private JobAttributeFlag _jobAttributeFlags;
        private JobAttributeUse _jobAttributeUses;

        public JobAttribute() : this(null)
        {
        }

        public JobAttribute(DataRow dataRow) : base(dataRow)
        {
            base.PersistenceSupported = false;
        }

        private bool FilterObjectsByDataRow(DataRow dr)
        {
            return ((this.Id <= 0) && dr.Field<int>("JobAttributeId").Equals(base.Identifier));
        }

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return new Func<DataRow, bool>(this.FilterObjectsByDataRow);
        }

        public static DataTable Populate(PSComDBClient dbClient)
        {
            DataTable result = dbClient.GetJobAttributes().Tables[0];
            result.DefaultView.Sort = "JobAttributeFlags";
            return result;
        }

        public override void Populate(DataRow dataRow)
        {
            this.Timestamp = (byte[]) dataRow["Timestamp"];
            this.Id = dataRow.Field<int>("JobAttributeId");
            this.Name = dataRow.Field<string>("DisplayName");
            this.JobAttributeFlags = (JobAttributeFlag) dataRow.Field<int>("JobAttributeFlags");
            this.JobAttributeUses = (JobAttributeUse) dataRow.Field<int>("JobAttributeUses");
        }

        public byte[] Timestamp
        {
            get
            {
                return this._timestamp;
            }
            set
            {
                this._timestamp = value;
            }
        }

        [Browsable(false)]
        public int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        [ReadOnly(true)]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        [ReadOnly(true)]
        public JobAttributeFlag JobAttributeFlags
        {
            get
            {
                return this._jobAttributeFlags;
            }
            set
            {
                this._jobAttributeFlags = value;
            }
        }

        [ReadOnly(true)]
        public JobAttributeUse JobAttributeUses
        {
            get
            {
                return this._jobAttributeUses;
            }
            set
            {
                this._jobAttributeUses = value;
            }
        }

        public string ListBoxDisplayName
        {
            get
            {
                return SR.GetString(this.JobAttributeFlags.ToDescriptionString());
            }
        }
    }
}
