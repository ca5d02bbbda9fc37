/*
 * Represents one import profile as an editable data object whose fields follow the database row.
 * Most property setters store the value and also write it into the row through SetValue. The
 * parameterless constructor first runs the row constructor with a null row, then sets new-profile
 * defaults and registers grid custom properties. Refresh fetches the row by Id, calls Populate,
 * and then resolves the charging model from the id that Populate stored. Update writes each unit
 * and each of its per-category details first, then sends the profile with the collected rate ids
 * and re-reads the timestamp.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    using ElteLix.Administrator;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.CostCenters;
    using ElteLix.Administrator.ContextViews.Printers;
    using ElteLix.Administrator.ContextViews.TypeConverters;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Com;
    using ElteLix.Uniprint.BaseComClient;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing.Design;
    using System.Linq;
    using System.Runtime.CompilerServices;

    [ResourceDefinition(ReferenceType="Context:Import Profiles"), SRDisplayName("ImportProfile.Insert.DisplayName"), RefreshDataObjectPolicy(DisableCascadeRefresh=true)]
    public partial class ImportProfile : DataObject, IDatabaseRefreshAction, IDatabaseDeleteAction, IDatabaseUpdateAction, ICreateDataObject, IFindObjectWithDataRow, IListBoxItemPredication, IDuplicateDataObjectCheck, IExpandedStateRetainable
    {
        /// <summary>
        /// Raw charging model id taken from the row, kept apart from _chargingModel so Refresh can
        /// resolve the object after Populate has cleared it; 0 means no model, and Refresh skips
        /// the lookup then.
        /// </summary>
        private int DBChargingModelId;
        private int _id;
        /// <summary>
        /// Row version passed to the update action and replaced with the database value after each
        /// update.
        /// </summary>
        private byte[] _timestamp;
        private ChargingModel _chargingModel;
        private string _name;
        private ImportUnitCollection units;
        /// <summary>
        /// Expanded grid paths, held only for IExpandedStateRetainable; null until the view stores
        /// some.
        /// </summary>
        private IList<string[]> gridViewExpandedPaths = null;
        private bool overwriteRates;
        private bool incremental;
        private ProfileDetail generalDetailTemplate;

        /// <summary>
        /// The row constructor has already run with a null row at this point, so the units, flags
        /// and InitProfileTypeAndId are set twice; the values set here are the ones that stay.
        /// </summary>
        public ImportProfile() : this(null)
        {
            this.Id = 0;
            this.Units = new ImportUnitCollection();
            this.Incremental = true;
            this.OverwriteRates = false;
            // Template with the shared settings (writable, general category, yes/no converter,
            // boolean list editor) for the four properties built from it below; the template
            // itself is never added.
            DataObjectCustomProperty property1 = new DataObjectCustomProperty();
            property1.WriteMode = true;
            property1.Category = SR.GetString("ImportExport.General.DisplayName");
            property1.ConverterType = typeof(YesNoTypeConverter);
            property1.EditorType = typeof(EnumListBoxEditor<bool>);
            DataObjectCustomProperty property = new DataObjectCustomProperty(property1);
            property.PropertyName = "Incremental";
            property.DisplayName = SR.GetString("ImportProfile.Incremental.DisplayName");
            DataObjectCustomProperty property2 = new DataObjectCustomProperty(property1);
            property2.PropertyName = "OverwriteRates";
            property2.DisplayName = SR.GetString("ImportProfile.OverwriteRates.DisplayName");
            DataObjectCustomProperty property3 = new DataObjectCustomProperty(property1);
            property3.PropertyName = "Units";
            property3.DisplayName = SR.GetString("ImportProfile.Units.DisplayName");
            DataObjectCustomProperty property4 = new DataObjectCustomProperty(property1);
            property4.PropertyName = "GeneralDetailTemplate";
            property4.DisplayName = SR.GetString("ImportProfile.GeneralDetailTemplate.DisplayName");
            base.CustomProperties.Add(property);
            base.CustomProperties.Add(property2);
            base.CustomProperties.Add(property3);
            base.CustomProperties.Add(property4);
            // The template starts for the default unit, and InitProfileTypeAndId runs only after
            // every field above is set.
            this.GeneralDetailTemplate = new ProfileDetail(Unit.Default);
            this.InitProfileTypeAndId();
        }

        /// <summary>
        /// Sets the unit list through the field rather than the Units property, and marks the
        /// object read-only.
        /// </summary>
        public ImportProfile(DataRow dataRow) : base(dataRow)
        {
            this.units = new ImportUnitCollection();
            base.IsReadOnly = true;
            this.Incremental = true;
            this.OverwriteRates = false;
            this.InitProfileTypeAndId();
        }

        /// <summary>
        /// Copies one profile row into the object. The charging model object is cleared and only
        /// its raw id is kept, which Refresh resolves afterwards. The unit list is replaced with an
        /// empty one each time, so units held before are dropped.
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
            this.DBChargingModelId = 0;
            this.Id = Convert.ToInt32(dataRow["ImportProfileId"]);
            this.Timestamp = (byte[]) dataRow["Timestamp"];
            this.ChargingModel = null;
            // Must follow the ChargingModel = null line, because that setter resets
            // DBChargingModelId to 0; in the other order the id read here would be lost.
            this.DBChargingModelId = dataRow["ChargingModelId"].GetDataRowValue<int>();
            this.Name = dataRow["ImportProfileName"].ToString();
            this.Incremental = Convert.ToBoolean(dataRow["Incremental"]);
            this.OverwriteRates = Convert.ToBoolean(dataRow["OverwriteRates"]);
            // The general template is read from the same row as the profile columns.
            this.GeneralDetailTemplate = new ProfileDetail(dataRow, Unit.Default);
            this.Units = new ImportUnitCollection();
        }

        [Browsable(false)]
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
                // Also writes the ImportProfileId column, the same column GetObjectMatchFunction
                // compares against.
                base.SetValue("ImportProfileId", value);
            }
        }

        [MergableProperty(false), DataObjectGridColumn(FormatProvider=typeof(ListBoxItemTypeConverter<ChargingModel>)), TypeConverter(typeof(NullListBoxItemTypeConverter<ChargingModel>)), Editor(typeof(ListBoxEditor<ChargingModel>), typeof(UITypeEditor)), SRCategory("ImportExport.General.DisplayName"), PropertySortOrder(2)]
        public ChargingModel ChargingModel
        {
            get
            {
                return this._chargingModel;
            }
            set
            {
                // Keeps DBChargingModelId in step with the object: for example, a model with Id 7
                // gives 7, and null gives 0.
                this._chargingModel = value;
                ChargingModel chargingModelTemp = value;
                this.DBChargingModelId = (chargingModelTemp == null) ? 0 : chargingModelTemp.Id;
                base.SetValue("ImportProfile", chargingModelTemp);
            }
        }

        [SRCategory("ImportExport.General.DisplayName"), MergableProperty(false), DataObjectEntry(Length=0x20), PropertySortOrder(1), DataObjectGridColumn]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                // Surrounding spaces are removed before storing, so "  Main  " is kept as "Main";
                // null stays null.
                if (value != null)
                {
                    value = value.Trim();
                }
                this._name = value;
                base.SetValue("ImportProfileName", value);
            }
        }

        [SRCategory("ImportExport.General.DisplayName"), DefaultValue(true), MergableProperty(false), PropertySortOrder(4), TypeConverter(typeof(YesNoTypeConverter)), Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        public bool Incremental
        {
            get
            {
                return this.incremental;
            }
            set
            {
                this.incremental = value;
                base.SetValue("Incremental", value);
            }
        }

        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor)), SRCategory("ImportExport.General.DisplayName"), MergableProperty(false), DefaultValue(false), PropertySortOrder(5), TypeConverter(typeof(YesNoTypeConverter))]
        public bool OverwriteRates
        {
            get
            {
                return this.overwriteRates;
            }
            set
            {
                this.overwriteRates = value;
                base.SetValue("OverwriteRates", value);
            }
        }

        [Editor(typeof(NullEditor), typeof(UITypeEditor)), SRCategory("ImportExport.General.DisplayName"), MergableProperty(false), TypeConverter(typeof(DataObjectCollectionConverter<ImportUnit>)), PropertySortOrder(6)]
        public ImportUnitCollection Units
        {
            get
            {
                return this.units;
            }
            set
            {
                // Stored only in the field; unlike the scalar properties, no row value is written.
                this.units = value;
            }
        }

        [SRCategory("ImportExport.General.DisplayName"), PropertySortOrder(7)]
        public ProfileDetail GeneralDetailTemplate
        {
            get
            {
                return this.generalDetailTemplate;
            }
            // Private, so only the constructors and Populate replace the template.
            private set
            {
                this.generalDetailTemplate = value;
            }
        }

        public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            // Returns an empty message for every property and reason.
            return new DataObject.InformationMessage();
        }

        /// <summary>
        /// A deleted profile never reports an error. Otherwise the only error is a null, empty or
        /// whitespace-only name.
        /// </summary>
        public override bool HasErrorCondition()
        {
            if (this.IsDeleted)
            {
                return false;
            }
            return ((this.Name == null) || (this.Name.Trim().Length == 0));
        }

        /// <summary>
        /// Id 0, as set by the parameterless constructor, fetches with the range 0..0; any other Id
        /// fetches the range Id..Id. With no rows the fields keep their values, but the charging
        /// model lookup still runs on the current DBChargingModelId.
        /// </summary>
        public void Refresh(PSComDBClient dbClient)
        {
            PSComTable table;
            if (this.Id == 0)
            {
                table = dbClient.FetchTableResource("import profile data", 0, 0);
            }
            else
            {
                table = dbClient.FetchTableResource("import profile data", this.Id, this.Id);
            }
            if (table.Rows.Count > 0)
            {
                this.Populate(table.Rows[0]);
            }
            if (this.DBChargingModelId != 0)
            {
                // Takes the first loaded ChargingModel whose Id equals the stored id.
                this.ChargingModel = DataObject.First<ChargingModel>(c => c.Id == this.DBChargingModelId);
            }
        }

        /// <summary>
        /// Fetches the same resource and range that Refresh uses for Id 0 and returns the first
        /// table.
        /// </summary>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            return dbClient.FetchTableResource("import profile data", 0, 0).Tables[0];
        }

        /// <summary>
        /// The delegate reads this.Id when it runs, not when it is created, so a later Id change
        /// affects the match.
        /// </summary>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return delegate (DataRow dr) {
                return Convert.ToInt32(dr["ImportProfileId"]) == this.Id;
            };
        }

        /// <summary>
        /// Sends the profile Id in both range slots. IsDeleted is set only after PerformAction
        /// returns, and once set it makes HasErrorCondition report no error.
        /// </summary>
        void IDatabaseDeleteAction.Delete(PSComDBClient dbClient)
        {
            dbClient.PerformAction("import profile delete", "", 0, this.Id, this.Id, "", "", "", "", 0, 0f, 0f, "", 0, "", "", "", "", 0, 0);
            this.IsDeleted = true;
        }

        /// <summary>
        /// Children are saved before the profile: each unit is updated, then each of its
        /// per-category details, and the details' ImportRateId values are joined with ", ". For
        /// example, rate ids 4 and 9 give "4, 9"; with no details the string stays empty.
        /// parametersString and bulkTableData are sent empty.
        /// </summary>
        void IDatabaseUpdateAction.Update(PSComDBClient dbClient)
        {
            string parametersString = "";
            string dataString = "";
            string bulkTableData = "";
            for (int i = 0; i < this.Units.Count; i++)
            {
                this.Units[i].Update(dbClient);
                for (int j = 0; j < this.Units[i].PerCategoryDetails.Count; j++)
                {
                    this.Units[i].PerCategoryDetails[j].Update(dbClient);
                    if (dataString.Length > 0)
                    {
                        dataString = dataString + ", ";
                    }
                    dataString = dataString + this.Units[i].PerCategoryDetails[j].ImportRateId.ToString();
                }
            }

            // In the concatenated argument a null charging model adds nothing, and the booleans
            // are written as True or False.
            dbClient.PerformAction("import profile update", parametersString, this.Id, 0, 0, this.Timestamp, this.Name, null, string.Concat(new object[] { "", this.ChargingModel == null ? (int?)null : this.ChargingModel.Id, "", this.Incremental, "", this.OverwriteRates, "", 2, dataString, "", 0, true }), bulkTableData);
            // Re-reads the row so the stored Timestamp matches the value the database now holds
            // after the update.
            this.Timestamp = (byte[]) dbClient.FetchTableResource("import profile data", this.Id, this.Id).Rows[0]["Timestamp"].Value;
        }

        Type ICreateDataObject.CreateDataObjectType
        {
            get
            {
                // New profiles are created as ImportProfileCreate, the subclass that implements
                // the insert action.
                return typeof(ImportProfileCreate);
            }
        }

        /// <summary>
        /// Filters only ChargingModel lists or lists of a subclass: for any other list type it
        /// returns null. For those lists it sets the filter description and keeps every non-null
        /// entry.
        /// </summary>
        Func<object, bool> IListBoxItemPredication.ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
        {
            Type c = typeof(ChargingModel);
            if ((listType != c) && !listType.IsSubclassOf(c))
            {
                return null;
            }
            filterDescription = SR.GetString("Printers.ListBoxFilter.Description");
            return source => source != null;
        }

        void IDuplicateDataObjectCheck.IsDuplicateDataObject()
        {
            // Only ImportProfileCreate objects from the population are compared, because the
            // as-cast skips other types. A different Id with a name equal apart from case counts
            // as a duplicate, for example "Main" with Id 3 against "MAIN" with Id 5.
            if (ObjectPopulation.Instance.GetList(typeof(ImportProfileCreate)).Cast<DataObject>().Any(delegate (DataObject obj) {
                ImportProfileCreate create = obj as ImportProfileCreate;
                return (((create != null) && (create.Id != this.Id)) && string.Equals(create.Name, this.Name, StringComparison.OrdinalIgnoreCase));
            }))
            {
                throw new DuplicateDataObjectException();
            }
        }

        IList<string[]> IExpandedStateRetainable.GetExpandedPaths()
        {
            // Returns whatever the view last stored, or null if it has stored nothing.
            return this.gridViewExpandedPaths;
        }

        void IExpandedStateRetainable.SetExpandedPaths(IList<string[]> paths)
        {
            this.gridViewExpandedPaths = paths;
        }
    }
}
