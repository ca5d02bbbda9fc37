using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class ConstraintCostCenter<T>
        : Constraint<T>, IGroupRowObject, IConstraintCostCenter
    #region Where
        where T
            : IConstraintTraits, new()
    #endregion Where
    {
        private string _chargingModel;
        [PropertySortOrder(1)]
        [DataObjectGridColumn(GroupByOrder = 0)]
        public string ChargingModel
        {
            get { return _chargingModel; }
            set { SetProperty(ref _chargingModel, value); }
        }

        #region Backwards Compatibility for Sorting by Category, ChargingModel
        // Backwards compatibility with only passing in CategoryName and Name
        private string DBCategoryName;
        // with GetCostCenterContraintsList. 
        private string DBCategoryChargingModelName;
        #endregion

        private Category _category;
        [PropertySortOrder(2)]
        [DataObjectGridColumn(GroupByOrder = 1,
            FormatProvider = typeof(ListBoxItemTypeConverter<Category>))]
        public Category Category
        {
            get
            {
                #region Backwards Compat. Deadlock Fix
                // If DBCategoryName passed in request resultset that contains these fields
                // when _category is null
                // Should populdate Category field
                if (_category == null && (DBCategoryChargingModelName.IsSet() && DBCategoryName.IsSet()))
                {
                    Category categoryTemp =
                        Category.Categories.FirstOrDefault(category => category.Name == DBCategoryName &&
                            category.ChargingModel.Name == DBCategoryChargingModelName);
                    this.ApplyBulkChanges(obj => obj.Category = categoryTemp);

                }
                #endregion
                return _category;
            }
            set
            {
                if (value != null)
                {
                    DBCategoryName = value.Name;
                    DBCategoryChargingModelName = value.ChargingModel != null ? value.ChargingModel.Name : "";
                }
                else
                {
                    DBCategoryName = "";
                    DBCategoryChargingModelName = "";
                }

                SetProperty(ref _category, value);
            }
        }

        private string _name;
        [DataObjectGridColumn(DbColumnName = "cost_centers.name")]
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        private string _description;
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "cost_centers.description")]
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        private CC_Status _active;
        [System.ComponentModel.Editor(
            typeof(EnumListBoxEditor<CC_Status>),
            typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(System.ComponentModel.EnumConverter))]
        [DataObjectGridColumn(
            DbColumnName = "cost_centers.active",
            FormatProvider = typeof(EnumValueFormatter),
            GridColumnType = typeof(EnumAsIntegerGridColumn),
            AllowCheckedFilter = false)]
        public CC_Status Active
        {
            get { return _active; }
            set { SetProperty(ref _active, value); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConstraintCostCenter()
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public ConstraintCostCenter(DataRow dataRow, int contextObjectId, int tempTableId)
            : base(dataRow, contextObjectId, tempTableId)
        {
        }

        /// <summary>
        /// Populate Constructor - Used with the Bulk Cache to quickly set the properties of objects
        /// </summary>
        /// <param name="dataRow">The row containing the CostCentre fields loaded from the database</param>
        public override void Populate(DataRow dataRow)
        {
            this.ApplyBulkChanges(obj =>
            {
                obj.Id = dataRow.Field<int>("costCentreId");
                obj.ChargingModel = dataRow.Field<string>("cost_centers.chargingModel");
                obj.Name = dataRow.Field<string>("cost_centers.name");
                obj.Description = dataRow.Field<string>("cost_centers.description");
                obj.Active = (CC_Status)System.Convert.ToUInt16(dataRow["cost_centers.active"]);

                // Backwards compat. deadlock fix (see also get {} for _category):
                obj.DBCategoryName = dataRow.Field<string>("categories.name");
                obj.DBCategoryChargingModelName = dataRow.Field<string>("cost_centers.chargingModel");

                obj._category = null;
            });
        }
        
        public override string SRRootName
        {
            get
            {
                return "CostCenterConstraint";
            }
        }
        /// <summary>
        /// Get the costCentre constraints (specified by "constaintId") for the specified costCentreId
        /// </summary>
        /// <param name="dbClient">An open DBClient instance.</param>
        /// <param name="key">The constraint key holding the parent id and the temporary table id.</param>
        /// <param name="whereFilter">Optional where filter that is applied to the resultant dataset.</param>
        /// <returns>A Dataset containing all the costCentre constraints, or null</returns>
        public static DataTable Populate(PSComDBClient dbClient, ConstraintId key, string whereFilter)
        {
            EnsureTempTableIsPopulated(dbClient, key);

            #region Database
            DataTable resultsTable = CostCenterConstraintsHelper.SelectCostCenterConstraints(
                dbClient, 
                key.TempTableId,
                Traits.IsAvailable() ? 1 : 0,
                (int)Traits.RelationshipType(),
                key.ContextObjectId,
                1,
                whereFilter).AsDataTable();
            #endregion Database

            return resultsTable;
        }

        /// <summary> 
        /// </summary> 
        /// <returns> 
        /// Returns the category or charging model object this row is grouped under.
        /// </returns> 
        public DataObject GroupRowObject(object groupObjectValue)
        {
            // Return the category or charging model object, otherwise null
            return groupObjectValue is Category || groupObjectValue is ChargingModel ? groupObjectValue as DataObject : null;
        }

        /// <summary> 
        /// See Interface definition
        /// </summary>
        public bool IsGroupEmpty(object groupObject)
        {
            // For category or charging model objects in the CostCenter Context View;
            return false;
        }

        /// <summary>
        /// Not used.
        /// </summary>
        /// <returns>true if the parent cost center has an error</returns>
        public bool ParentHasErrorCondition()
        {
            return false;
        }
    }
}
