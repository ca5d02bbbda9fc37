using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.Groups;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    public class ConstraintGroup<T>
       : Constraint<T>
    #region Where
        where T
            : IConstraintTraits, new()
    #endregion Where
    {
        private int _maximumUseTimePerDay;
        [DataObjectGridColumn(
            HideByDefault = true,
            FormatProvider = typeof(ReservationTypeConverter))]
        public int MaximumUseTimePerDay
        {
            get { return _maximumUseTimePerDay; }
            set { SetProperty(ref _maximumUseTimePerDay, value); }
        }
        private int _maximumReservationsPerDay;
        [DataObjectGridColumn(
            HideByDefault = true,
            FormatProvider = typeof(ReservationTypeConverter))]
        public int MaximumReservationsPerDay
        {
            get { return _maximumReservationsPerDay; }
            set { SetProperty(ref _maximumReservationsPerDay, value); }
        }

        private string _name;
        [DataObjectGridColumn]
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public ConstraintGroup()
        {
        }
        public ConstraintGroup(DataRow dataRow, int contextObjectId, int tempTableId)
            : base(dataRow, contextObjectId, tempTableId)
        {
        }
        
        /// <summary>
        /// Populate Constructor - Used with the Bulk Cache to quickly set the properties of objects
        /// </summary>
        /// <param name="dataRow">The row containing the group fields loaded from the database</param>
        public override void Populate(DataRow dataRow)
        {
            base.Populate(dataRow);
            this.ApplyBulkChanges(obj =>
            {
                obj.Id = (int)dataRow["groupId"];
                obj.Name = (string)dataRow["groups.name"];
                obj.MaximumReservationsPerDay = (int)dataRow["groups.constraints.maximumReservationsPerDay"];
                obj.MaximumUseTimePerDay = (int)dataRow["groups.constraints.maximumUseTimePerDay"];
            });
        }
        public override string SRRootName
        {
            get
            {
                return "GroupConstraint";
            }
        }

        /// <summary>
        /// Get the group constraints (specified by "constraingId") for the specified groupId
        /// </summary>
        /// <param name="dbClient">An open DBClient instance.</param>
        /// <param name="key">The constraint key holding the parent id and the temporary table id.</param>
        /// <param name="whereFilter">Optional where filter that is applied to the resultant dataset.</param>
        /// <returns>A Dataset containing all the group constraints, or null</returns>
        public static DataTable Populate(PSComDBClient dbClient, ConstraintId key, string whereFilter)
        {
            EnsureTempTableIsPopulated(dbClient, key);

            #region Database
            DataTable resultsTable = ConstraintHelper.SelectGroupNESConstraintsStoredProcedure(
                dbClient,
                key.TempTableId,
                Traits.IsAvailable() ? 1 : 0).AsDataTable();

            #endregion Database

            if (resultsTable != null && !string.IsNullOrEmpty(whereFilter))
            {
                resultsTable.DefaultView.RowFilter = whereFilter;
                resultsTable = resultsTable.DefaultView.ToTable();
            }

            return resultsTable;
        }
    }
}
