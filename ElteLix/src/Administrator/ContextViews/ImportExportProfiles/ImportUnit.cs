/*
 * One unit within an import profile, edited as a nested data object. It holds the unit kind, a
 * number target, a general detail and per-category details, plus an IniParser for the unit's
 * configuration. GetIniString writes the unit's key=value settings, mixing its own values with
 * those of the owning profile; the data view turns that text into tool arguments. IsActive is
 * derived from PropertyValueDefaults rather than stored. Errors are checked only for active units,
 * and permissions and resources treat the default unit specially.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    using ElteLix.Administrator;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.CostCenters;
    using ElteLix.Administrator.ContextViews.TypeConverters;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Administrator.ToolLauncher;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing.Design;
    using System.Management.Instrumentation;
    using System.Runtime.CompilerServices;
    using System.Text;

    [ResourceDefinition(ReferenceType="Context:Import Profiles")]
    public partial class ImportUnit : DataObject, IUnitProfile, IListBoxItem
    {
        /// <summary>
        /// Owning profile, read by GetIniString, UpdatePropertyVisibilities and GetResourceObject.
        /// </summary>
        private ElteLix.Administrator.ContextViews.ImportExportProfiles.ImportProfile importProfile;
        private NumberTarget target;
        private ProfileDetail generalDetail;
        private PerCategoryDetailCollection perCategoryDetails;
        /// <summary>
        /// Starts empty; the data view parses the unit's ini text into it before each run.
        /// </summary>
        private IniParser iniParser;
        private Unit unit;
        private string unitName;
        /// <summary>
        /// id and name back the IListBoxItem members; name starts as the unit's text.
        /// </summary>
        private int id;
        private string name;

        /// <summary>An import unit of the given kind, named after it, with the general detail of its own settings (none yet).</summary>
        public ImportUnit(Unit unit)
        {
            this.unit = unit;
            this.name = unit.ToString();
            this.iniParser = new IniParser(string.Empty);
            this.perCategoryDetails = new PerCategoryDetailCollection();
            this.generalDetail = this.NewGeneralDetail();
        }

        public override void Populate(DataRow dataRow)
        {
            // Only the number target is read from the row; the other fields keep their constructor
            // values.
            this.Target = (NumberTarget) Convert.ToInt32(dataRow["NumberTargetId"]);
        }

        [TypeConverter(typeof(YesNoTypeConverter)), DefaultValue(false), PropertySortOrder(1), Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        public bool IsActive
        {
            get
            {
                // Active only when a defaults set exists and contains this unit's Units; with no
                // set the unit is inactive.
                return (this.PropertyValueDefaults != null) && this.PropertyValueDefaults.Contains(this.Units);
            }
            set
            {
                // Setting false drops the whole defaults set. Setting true installs Units only
                // when there is no set yet, so an existing set is kept. In both cases the
                // collection then gains a default unit if it has none.
                if (!value)
                {
                    this.PropertyValueDefaults = null;
                }
                else if (this.PropertyValueDefaults == null)
                {
                    this.PropertyValueDefaults = this.Units;
                }
                this.Units.EnsureOneDefaultUnit();
            }
        }

        [TypeConverter(typeof(EnumDescriptionConverter)), PropertySortOrder(2), Editor(typeof(EnumListBoxEditor<NumberTarget>), typeof(UITypeEditor)), DefaultValue(NumberTarget.Single)]
        public NumberTarget Target
        {
            get
            {
                return this.target;
            }
            set
            {
                this.target = value;
                // Also writes the target into the NumberTargetId column.
                base.SetValue("NumberTargetId", value);
            }
        }

        [PropertySortOrder(3)]
        public ProfileDetail GeneralDetail
        {
            get
            {
                return this.generalDetail;
            }
            set
            {
                this.generalDetail = value;
            }
        }

        [TypeConverter(typeof(DataObjectCollectionConverter<ProfilePerCategory>)), PropertySortOrder(4), Editor(typeof(NullEditor), typeof(UITypeEditor))]
        public PerCategoryDetailCollection PerCategoryDetails
        {
            get
            {
                return this.perCategoryDetails;
            }
            set
            {
                this.perCategoryDetails = value;
            }
        }

        [Browsable(false)]
        public IniParser IniParser
        {
            get
            {
                return this.iniParser;
            }
            private set
            {
                this.iniParser = value;
            }
        }

        [Browsable(false)]
        public Unit Unit
        {
            get
            {
                return this.unit;
            }
            private set
            {
                this.unit = value;
            }
        }

        [Browsable(false)]
        public string UnitName
        {
            get
            {
                return this.unitName;
            }
            private set
            {
                this.unitName = value;
            }
        }

        public override string ToString()
        {
            // Falls back to the "Status.Status.Null" text in brackets when DisplayText is null.
            return (this.DisplayText ?? ("[" + SR.GetString("Status.Status.Null") + "]"));
        }

        public void UpdatePropertyVisibilities()
        {
            // Registers a rule that is evaluated later, not now: PerCategoryDetails is visible
            // only when the general detail's apportionment table value is 0 or less and the
            // profile's charging model is not Flex.
            this.GetDataObjectCustomProperty("PerCategoryDetails").WhenVisible(delegate {
                if (this.GeneralDetail.ApportionmentTable.Value <= 0)
                {
                    return this.importProfile.ChargingModel.TypeChargingModel != TypeChargingModel.Flex;
                }
                return false;
            });
        }

        /// <summary>
        /// Lines come in a fixed order: unit, target, InProduction (the model type as an int, or 0
        /// with no model), the profile's two flags, OverwriteAttributes from the profile template
        /// (empty when there is none) and a constant ExportXmlDate. Then come the export flag and
        /// the general detail's settings, followed by each per-category detail's settings. For
        /// example, Incremental true is written as "Incremental=True".
        /// </summary>
        public string GetIniString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("Unit={0}{1}", this.Unit, Environment.NewLine);
            builder.AppendFormat("NumberTarget={0}{1}", this.Target, Environment.NewLine);
            builder.AppendFormat("InProduction={0}{1}", (this.importProfile.ChargingModel != null) ? ((int) this.importProfile.ChargingModel.TypeChargingModel) : 0, Environment.NewLine);
            builder.AppendFormat("Incremental={0}{1}", this.importProfile.Incremental, Environment.NewLine);
            builder.AppendFormat("OverwriteRates={0}{1}", this.importProfile.OverwriteRates, Environment.NewLine);
            builder.AppendFormat("OverwriteAttributes={0}{1}", (this.importProfile.GeneralDetailTemplate == null) ? null : (object) this.importProfile.GeneralDetailTemplate.OverwriteAttributes, Environment.NewLine);
            builder.AppendFormat("ExportXmlDate={0}{1}", 2, Environment.NewLine);
            builder.AppendFormat("ExportImportLibrary={0}{1}", this.GeneralDetail.ExportImportLibrary, Environment.NewLine);
            builder.Append(this.GeneralDetail.GetIniString());
            foreach (PerCategoryDetail detail in this.PerCategoryDetails)
            {
                builder.Append(detail.GetIniString());
            }
            return builder.ToString();
        }

        int IListBoxItem.Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        string IListBoxItem.Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        string IListBoxItem.ListBoxDisplayName
        {
            get
            {
                // The default unit lists under its DisplayText; any other unit lists under its own
                // text.
                if (this.Unit == Unit.Default)
                {
                    return this.DisplayText;
                }
                return this.Unit.ToString();
            }
        }

        /// <summary>
        /// Inactive units never report errors. An active unit reports an error on a Target property
        /// error, an error in its general detail or in any per-category detail, or a null or
        /// Unit.None unit; the checks stop at the first hit.
        /// </summary>
        public override bool HasErrorCondition()
        {
            if (this.IsActive)
            {
                if (this.GetDataObjectCustomProperty("Target").HasError)
                {
                    return true;
                }
                if (this.GeneralDetail.HasErrorCondition())
                {
                    return true;
                }
                if (System.Linq.Enumerable.Any(this.PerCategoryDetails, d => d.HasErrorCondition()))
                {
                    return true;
                }
                if ((this.Unit == null) || (this.Unit == Unit.None))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool HasPermission(string privilege)
        {
            // The default unit is checked under the resource name "DEFAULT", and any other unit
            // under its own text.
            string resourceName = (this.Unit == Unit.Default) ? "DEFAULT" : this.Unit.ToString();
            return this.GetContext().HasPrivilege(resourceName, privilege);
        }

        /// <summary>
        /// Depends on the referring ImportUnit. No referrer, or a referrer that is its profile's
        /// default unit, gives the profile resource; any other referrer gives the unit resource.
        /// </summary>
        public override ResourceObject GetResourceObject()
        {
            ImportUnit unit = this.GetReferrer() as ImportUnit;
            if (unit == null)
            {
                return ImportProfileResource.GetInstance();
            }
            if (unit == unit.importProfile.Units[Unit.Default])
            {
                return ImportProfileResource.GetInstance();
            }
            return ImportUnitResource.GetInstance();
        }
    }
}
