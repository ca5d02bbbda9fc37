/*
 * A user group (table USERGROUP): the group a user belongs to, the groups a computer group admits and
 * the groups a device's access times name. Its cost-centre constraints are those its users inherit.
 */
namespace ElteLix.Administrator.ContextViews.Groups
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using ElteLix.Administrator.ContextViews.ComputerGroups;
    using ElteLix.Administrator.ContextViews.CostCenters;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Uniprint.BaseComClient;
    using DataObject = ElteLix.Administrator.ContextViews.DataObject;

    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    [Security.ResourceDefinition(ReferenceType = "Context:User Groups")]
    public class Group : DataObject, IDatabaseRefreshAction, IDatabaseCreateAction, IDatabaseUpdateAction, IDatabaseDeleteAction, IListBoxItem, IFindObjectWithDataRow, ILicensable
    {
        private const string SelectSql = "SELECT USERGROUP, NAME FROM USERGROUP";

        public Group() : this(null)
        {
        }

        public Group(DataRow dataRow) : base(dataRow)
        {
        }

        public override void Populate(DataRow dataRow)
        {
            base.Populate(dataRow);
            if (dataRow != null)
            {
                this.Id = (int)dataRow["USERGROUP"];
                this.Name = dataRow["NAME"] as string;
            }
        }

        [Browsable(false)]
        public int Id { get; set; }

        [Browsable(false)]
        public int? DataObjectID
        {
            get { return this.Id; }
        }

        private string name;

        /// <summary>The group's name; a change made in the view is saved through Update.</summary>
        [SRCategory("Group.Category.General")]
        [SRDisplayName("Group.Name.DisplayName")]
        public string Name
        {
            get { return this.name; }
            set { SetProperty("Name", ref this.name, value); }
        }

        [Browsable(false)]
        public ConstraintIdOf<ConstraintCostCenter<Users.AvailableUserTraits>, ConstraintCostCenter<Users.SelectedUserTraits>> CostCenterConstraints { get; set; }

        string IListBoxItem.ListBoxDisplayName
        {
            get { return this.Name; }
        }

        public override string ToString()
        {
            return this.Name;
        }

        public IEnumerable<int> LimitIDs()
        {
            return new[] { this.Id };
        }

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return dr => (int)dr["USERGROUP"] == this.Id;
        }

        public static DataTable Populate(PSComDBClient dbClient)
        {
            return dbClient.GetDataTable(SelectSql);
        }

        public void Refresh(PSComDBClient dbClient)
        {
            DataTable groups = dbClient.GetDataTable(SelectSql + " WHERE USERGROUP = @p0", this.Id);
            if (groups.Rows.Count > 0)
            {
                this.Populate(groups.Rows[0]);
            }
        }

        /// <summary>The group view's insert, edit and delete.</summary>
        public void Create(PSComDBClient dbClient)
        {
            dbClient.ExecuteNonQuery("INSERT INTO USERGROUP (NAME) VALUES (@p0)", this.Name);
            this.Id = (int)dbClient.LastIdentity;
        }

        public void Update(PSComDBClient dbClient)
        {
            dbClient.ExecuteNonQuery("UPDATE USERGROUP SET NAME = @p0 WHERE USERGROUP = @p1", this.Name, this.Id);
        }

        public void Delete(PSComDBClient dbClient)
        {
            dbClient.ExecuteNonQuery("DELETE FROM USERGROUP WHERE USERGROUP = @p0", this.Id);
        }

        /// <summary>
        /// The user group a computer group's permission row names.
        /// </summary>
        public static Group FindByComputerGroup(ComputerGroup computerGroup, int userGroupId)
        {
            DataTable groups = AdminGlobal.DBClient.GetDataTable(SelectSql + " WHERE USERGROUP = @p0", userGroupId);
            return groups.Rows.Count > 0 ? new Group(groups.Rows[0]) : new Group { Id = userGroupId };
        }
    }
}
