/*
 * Adds a user's grant quota and usage to the user constraint row so that both can be shown and
 * edited in the grant's selected-user list. The static Populate builds on the base user table by
 * adding Quota and Usage columns and filling them from UPSGrantResetUsersSelected for the context
 * object, matched by user id. The instance Populate then reads those columns into GrantQuota,
 * which may be empty, and GrantUsage. GetAllProperties places the two grant properties ahead of
 * the inherited ones. UpdateTempTable writes the row back through General_Update and keeps the
 * timestamp the procedure returns.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.Devices;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    public partial class ConstraintUserGrantSelected : ConstraintUser<SelectedUserTraits>
    {
        public ConstraintUserGrantSelected() { }

        /// <summary>
        /// Forwards to ConstraintUser; the grant values are read in Populate.
        /// </summary>
        public ConstraintUserGrantSelected(DataRow dataRow, int contextObjectId, int tempTableId)
            : base(dataRow, contextObjectId, tempTableId) { }

        /// <summary>
        /// Populates the instance from a DataRow.
        /// </summary>
        /// <param name="dataRow"></param>
        public override void Populate(System.Data.DataRow dataRow)
        {
            // The user fields are filled first; only the two grant values are added here.
            base.Populate(dataRow);

            this.ApplyBulkChanges(obj =>
            {
                // The 'as string' test is null both for DBNull and for a missing value, so such a
                // row gets a null GrantQuota rather than zero.
                obj.GrantQuota = dataRow["quota"] as string == null
                    ? (double?)null
                    : ((string)dataRow["quota"]).ToDouble();
                obj.GrantUsage = ((string)dataRow["usage"]).ToDouble();
            });
        }

        protected override bool HasPropertyMandatoryValue(string propertyName)
        {
            // GrantQuota may be left empty, so it is never mandatory; every other property defers
            // to the base rule.
            return propertyName != "GrantQuota" && base.HasPropertyMandatoryValue(propertyName);
        }

        /// <summary>
        /// Returns a DataTable containing all Constraints in a given temp table.
        /// </summary>
        /// <param name="dbClient"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public new static System.Data.DataTable Populate(PSComDBClient dbClient, ConstraintId key, string whereFilter)
        {
            // The user rows come from the base query with the same key and filter; the grant
            // columns are then added to that same table.
            var table = ConstraintUser<SelectedUserTraits>.Populate(dbClient, key, whereFilter);

            // The new columns are named Quota and Usage, yet the lookups below and in Populate use
            // lowercase names; DataTable finds them because column lookup falls back to a
            // case-insensitive match.
            table.Columns.Add("Quota", typeof(string));
            table.Columns.Add("Usage", typeof(string));

            // The grant values come from a separate client on the report procedures connection,
            // keyed only by the context object id.
            using (var spDbClient = new PSComDBClient("DBReportProcs"))
            {
                spDbClient.SetSpParam(0, key.ContextObjectId);

                using (var dataSet = spDbClient.ExecuteProcForDataSet(table, "UPSGrantResetUsersSelected"))
                {
                    var results = dataSet.Tables[0];
                    foreach (PSComDBRow row in results.Rows)
                    {
                        // Each procedure row is matched to a table row by id through a linear
                        // search; a procedure row with no matching user is skipped.
                        var searchRow = table.Rows
                            .Cast<DataRow>()
                            .FirstOrDefault(r => (int)r["id"] == (int)row["id"]);
                        if (searchRow == null)
                            continue;

                        searchRow["quota"] = row["quota"];
                        searchRow["usage"] = row["usage"];
                    }
                }
            }

            return table;
        }

        #region Listview columns

        private double? _grantQuota;
        [TypeConverter(typeof(NullableCurrencyConverter))]
        [DataObjectGridColumn(FormatProvider = typeof(NullableCurrencyConverter), AllowFilter = false)]
        [PropertySortOrder(2)]
        public double? GrantQuota
        {
            get { return _grantQuota; }
            set { SetProperty("GrantQuota", ref _grantQuota, value); }
        }

        private double _grantUsage;
        [DataObjectGridColumn(FormatProvider = typeof(CurrencyConverter), AllowFilter = false)]
        [PropertySortOrder(3)]
        [TypeConverter(typeof(CurrencyConverter))]
        public double GrantUsage
        {
            get { return _grantUsage; }
            set { SetProperty("GrantUsage", ref _grantUsage, value); }
        }

        public override PropertyDescriptorCollection GetAllProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection baseProperties = base.GetAllProperties(attributes);
            // The array holds two more slots than the base collection: GrantQuota goes in slot 0,
            // GrantUsage in slot 1, and the base descriptors are copied in from slot 2, so the
            // grant columns come first. A slot stays empty when no descriptor is created for it.
            var properties = new PropertyDescriptor[baseProperties.Count +2];
            var newProperties = this.CreateDynamicPropertyDescriptors("GrantQuota", this.GrantQuota);
            if (newProperties != null)
                properties[0] = newProperties;
            newProperties = this.CreateDynamicPropertyDescriptors("GrantUsage", this.GrantUsage);
            if (newProperties != null)
                properties[1] = newProperties;
            baseProperties.CopyTo(properties, 2);

            return new PropertyDescriptorCollection(properties);
        }

        #endregion

        /// <summary>
        /// Parameters are positional, so their order must match General_Update's parameter list.
        /// Slot 18 carries the current timestamp in and is read back into Metadata after the call,
        /// and slot 19 fixes the resource kind as User.
        /// </summary>
        public void UpdateTempTable()
        {
            using (PSComDBClient dbClient = new PSComDBClient("DBgeneral"))
            {
                dbClient.SetSpParam(0, this.Archived);
                dbClient.SetSpParam(1, this.BillingOption.ToString());
                dbClient.SetSpParam(2, this.Comment);
                dbClient.SetSpParam(3, this.CostCenter);
                dbClient.SetSpParam(4, this.Custom1);
                dbClient.SetSpParam(5, this.Custom2);
                dbClient.SetSpParam(6, this.Email);
                dbClient.SetSpParam(7, this.Group);
                dbClient.SetSpParam(8, this.IsGroup);
                dbClient.SetSpParam(9, (System.Nullable<int>)this.ContextObjectId);
                dbClient.SetSpParam(10, this.Id);
                dbClient.SetSpParam(11, this.LogonId);
                dbClient.SetSpParam(12, this.MiddleInitial);
                dbClient.SetSpParam(13, this.FirstNames);
                dbClient.SetSpParam(14, this.LastName);
                dbClient.SetSpParam(15, this.Password);
                dbClient.SetSpParam(16, this.Parent);
                dbClient.SetSpParam(17, this.Rate);
                dbClient.SetSpParam(18, (System.Nullable<int>)this.Metadata[Resources.mdTimestampKey]);
                dbClient.SetSpParam(19, "User");
                dbClient.SetSpParam(20, this.TempTableId);
                dbClient.SetSpParam(21, this.CardId);
                // CardType is parsed by name into CardTypes; a name that is not in that enum
                // throws before the procedure runs.
                dbClient.SetSpParam(22, (System.Nullable<int>)Enum.Parse(typeof(CardTypes), this.CardType));
                dbClient.SetSpParam(23, this.Alias);
                dbClient.SetSpParam(24, Visible);

                dbClient.ExecuteProc("General_Update");
                dbClient.GetSpParam<System.Nullable<int>>(18, this.Metadata, Resources.mdTimestampKey);
            }
        }
    }

}
