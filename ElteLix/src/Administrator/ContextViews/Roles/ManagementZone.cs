/*
 * Maps one row of the managed-printer zone table to an editable object that can refresh, update
 * and delete itself through a database client. A null row stands for the default zone, with Id 0
 * and the name "Default Zone", and Refresh falls back to that whenever Id is not positive or no
 * row is found. The static Populate lists every zone, and CreateDataObjectType ties new zones to
 * ManagementZoneCreate.
 */
namespace ElteLix.Administrator.ContextViews.Roles
{
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Administrator.ModelLinkage;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Uniprint.BaseComClient;
    using System;
    using System.ComponentModel;
    using System.Data;

    [ResourceDefinition(ReferenceType = "Privileges:Management Zone")]
    [RefreshDataObjectPolicy(DisableCascadeRefresh=true)]
    public partial class ManagementZone : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction,
        ICreateDataObject, IFindObjectWithDataRow, IListBoxItem
    {
        private int _id;
        private string _name;
        public const string DefaultZoneName = "Default Zone";

        public ManagementZone() : this(null)
        {
        }

        /// <summary>
        /// Registers Name for change tracking and revalidation, so edits to it are seen by the data
        /// object framework.
        /// </summary>
        public ManagementZone(DataRow dataRow) : base(dataRow)
        {
            base.PropertyGetterRequiresChangeTracker.Add(base.OsqlPropertyGetterRequiresChangeTracker("Name", false));
            base.PropertySetterCausesRevalidation.Add(base.OsqlPropertySetterCausesRevalidation("Name", false));
        }

        public override void Populate(DataRow dataRow)
        {
            // A null row resets the object to the default zone instead of failing.
            if (dataRow == null)
            {
                this.Id = 0;
                this.Name = "Default Zone";
                this.RootKey = this.ThreadKey = null;
            }
            else
            {
                // Reads the "id" and "name" columns by name and keeps the row, so a table without
                // those columns fails here.
                this.Id = Convert.ToInt32(dataRow["id"]);
                this.Name = Convert.ToString(dataRow["name"]);
                this.RootKey = this.ThreadKey = this.Id;
                base.DataRow = dataRow;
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

        [SRCategory("ManagementZone.Category.General"), PropertySortOrder(1),
        MergableProperty(false), DataObjectGridColumn, DataObjectEntry(Length=0x40)]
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

        string IListBoxItem.ListBoxDisplayName
        {
            get
            {
                return this.Name;
            }
        }

        public void Refresh(PSComDBClient dbClient)
        {
            DataRow row = null;
            // Id 0 or below skips the query, and the object is then reset to the default zone.
            if (this.Id > 0)
            {
                DataTable table = dbClient.Execute("SELECT * FROM EVRITRO!PRNTR!MANGD!ZONE WHERE id = ?",
                    AdmUtilities.CreateOsqlParameter("Id", KnownOsqlTypes.Integer, this.Id));
                if (table.Rows.Count > 0)
                {
                    row = table.Rows[0];
                }
            }
            // An id with no matching row also passes null here, so a zone deleted elsewhere turns
            // into the default zone in memory.
            this.Populate(row);
        }

        public void Update(PSComDBClient dbClient)
        {
            // The name goes in as a query parameter, while the integer Id is written into the text
            // directly.
            string text = string.Format(
                "UPDATE EVRITRO!PRNTR!MANGD!ZONE WITH PARAM (name=?) WHERE id = {0}", this.Id);
            dbClient.Execute(text,
                AdmUtilities.CreateOsqlParameter("Name", KnownOsqlTypes.VarChar, this.Name));
        }

        public void Delete(PSComDBClient dbClient)
        {
            string text = string.Format(
                "DELETE FROM EVRITRO!PRNTR!MANGD!ZONE WHERE id = {0}", this.Id);
            dbClient.Execute(text);
            this.IsCurrent = false;
        }

        /// <summary>
        /// Returns every zone row unfiltered; the empty parameter array means the query has no
        /// placeholders.
        /// </summary>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            return dbClient.Execute("SELECT * FROM EVRITRO!PRNTR!MANGD!ZONE", new System.Data.OleDb.OleDbParameter[0]);
        }

        /// <summary>Every zone the database holds.</summary>
        public static System.Collections.Generic.IList<ManagementZone> GetManagementZone()
        {
            using (PSComDBClient dbClient = Administrator.DB.GetClient())
            {
                var zones = new System.Collections.Generic.List<ManagementZone>();
                foreach (DataRow row in Populate(dbClient).Rows)
                    zones.Add(new ManagementZone(row));
                return zones;
            }
        }

        public Type CreateDataObjectType
        {
            get
            {
                return typeof(ManagementZoneCreate);
            }
        }

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            // Lets a caller find the row for this zone in a table by comparing the "id" column
            // with Id.
            return FindObjectMatch;
        }

        /// <summary>Orders zones by name.</summary>
        public int CompareTo(ManagementZone other)
        {
            return other == null ? 1 : string.Compare(this.Name, other.Name, StringComparison.CurrentCulture);
        }

        /// <summary>The zone as a resource of the privilege model.</summary>
        public ResourceObject ResourceObject()
        {
            return new ResourceObject(this.Id, this.Name, "Privileges:Management Zone", false);
        }

        /// <summary>The zone of the administrators themselves.</summary>
        public class AdminMzManagementZone : ManagementZone
        {
        }

        /// <summary>A zone of Windows (domain) objects.</summary>
        public class WinMzManagementZone : ManagementZone
        {
        }

        /// <summary>Reads every zone into the object cache again, so the zone lists show the current zones.</summary>
        public static void LoadAllOfObjects()
        {
            ObjectPopulation.Instance.RepopulateList(typeof(ManagementZone));
        }

        public override string ToString()
        {
            return this.Name;
        }

        private bool FindObjectMatch(DataRow dr)
        {
            return (Convert.ToInt32(dr["id"]) == this.Id);
        }
    }
}
