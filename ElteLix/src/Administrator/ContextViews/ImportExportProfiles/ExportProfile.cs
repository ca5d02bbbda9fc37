/*
 * Represents an export profile as edited in a property grid and stored through database commands.
 * Populate fills the general fields from one row of the export-profiles table. Refresh reloads all
 * rows and re-populates from the row whose Id matches. Update writes the fields back, and
 * ExportProfileCreate first inserts a row to obtain a new Id, then calls Update. GeneralDetail and
 * PerCategoryDetails are combined into INI text by GetIniString. Grid events keep Target and
 * ChargingModel consistent, and a duplicate check can clear Name after asking the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using ElteLix.Administrator.ContextViews.CostCenters;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using System.Windows.Forms;
using ElteLix.Com;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    [SRDisplayName("ExportProfile.Insert.DisplayName"),
    RefreshDataObjectPolicy(DisableCascadeRefresh = true),
    ResourceDefinition(ReferenceType = "Context:Export Profiles")]
    public partial class ExportProfile : DataObject, IUnitProfile, IDatabaseRefreshAction, IDatabaseDeleteAction, IDatabaseUpdateAction,
                                 ICreateDataObject, IFindObjectWithDataRow, IListBoxItemPredication, IDuplicateDataObjectCheck,
                                 IExpandedStateRetainable, IPropertyGridOnPropertyChanged
    {
        /// <summary>
        /// Chains to the DataRow constructor with a null row, which registers the converter
        /// attributes. It then gives the profile empty details: an IniParser of empty text, a
        /// general ProfileDetail built from empty text and an empty per-category collection.
        /// </summary>
        public ExportProfile()
            : this(null)
        {
            IniParser = new IniParser(string.Empty);
            GeneralDetail = new ProfileDetail(this, string.Empty);
            PerCategoryDetails = new PerCategoryDetailCollection();

            // Attaches converter attributes at run time to the descriptors of PerCategoryDetails
            // and GeneralDetail: the per-item collection converter for the former,
            // ExpandableObjectConverter for the latter.
            TypeDescriptor.AddAttributes(Property.GetPropertyDescriptor<ExportProfile>(e => e.PerCategoryDetails), new TypeConverterAttribute(typeof(DataObjectCollectionConverter<ProfilePerCategory>)));
            TypeDescriptor.AddAttributes(Property.GetPropertyDescriptor<ExportProfile>(e => e.GeneralDetail), new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
        }

        /// <summary>
        /// This constructor sets no IniParser, GeneralDetail or PerCategoryDetails; only the
        /// parameterless one creates them.
        /// </summary>
        public ExportProfile(DataRow dataRow)
            : base(dataRow)
        {
            TypeDescriptor.AddAttributes(Property.GetPropertyDescriptor<ExportProfile>(e => e.PerCategoryDetails), new TypeConverterAttribute(typeof(DataObjectCollectionConverter<ProfilePerCategory>)));
            TypeDescriptor.AddAttributes(Property.GetPropertyDescriptor<ExportProfile>(e => e.GeneralDetail), new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
        }

        public override void Populate(DataRow dataRow)
        {
            // Id, Timestamp and Name are direct casts, so each throws if its column holds DBNull
            // or a value of another type.
            Id = (int)dataRow[ExportProfilesMetaFields.Id];
            Timestamp = (byte[])dataRow[ExportProfilesMetaFields.Timestamp];
            Name = (string)dataRow[ExportProfilesMetaFields.Name];
            // ChargingModel becomes the first loaded ChargingModel whose Id equals the row's
            // charging-model id, read through GetPropertyValue with the row passed in an anonymous
            // object.
            ChargingModel = GetPropertyValue(() => DataObject.First<ChargingModel>(c => c.Id == (int)dataRow[ExportProfilesMetaFields.ChargingModelId]), new
            {
                dataRow
            });
            ActiveCostCenterOnly = dataRow["ACTIVECOSTCENTERONLY"].GetDataRowValue<bool>();
            ResetStatistics = dataRow["RESETSTATISTICS"].GetDataRowValue<bool>();
            // The stored integer is cast to NumberTarget without checking that it names a defined
            // member.
            Target = (NumberTarget)dataRow["TARGET"].GetDataRowValue<int>();
        }

        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of the WinPrint-server-path flag on any ProfileDetail copies the general
            // detail's value to every per-category detail and stops there, skipping base handling.
            // If the sender is a per-category detail, its new value is overwritten by the general
            // one.
            if (sender is ProfileDetail && e.PropertyName == Property.Name<ProfileDetail>(pf => pf.NewDropProfileUsesWinPrintServerPath))
            {
                PerCategoryDetails.Select(pp => pp.ProfileDetail).ForEach(p => p.NewDropProfileUsesWinPrintServerPath = GeneralDetail.NewDropProfileUsesWinPrintServerPath);
                return;
            }
            base.OnPropertyChanged(sender, e);
        }

        [Browsable(false)]
        public IniParser IniParser { get; private set; }

        [Browsable(false)]
        public Unit Unit { get { return Unit.ExportProfile; } }

        [Browsable(false)]
        public byte[] Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        [Browsable(false)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [DataObjectGridColumn]
        [SRCategory("ImportExport.General.DisplayName"), PropertySortOrder(1), MergableProperty(false)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Chosen from a list box whose entries are filtered by ListBoxItemPredication below. The
        /// value is null after Target is set to AnyChargingModel.
        /// </summary>
        [SRCategory("ImportExport.General.DisplayName"), 
        DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<ChargingModel>)), PropertySortOrder(2),
        TypeConverterAttribute(typeof(NullListBoxItemTypeConverter<ChargingModel>)),
        Editor(typeof(ListBoxEditor<ChargingModel>), typeof(UITypeEditor))]
        [MergableProperty(false)]
        public ChargingModel ChargingModel
        {
            get { return _chargingModel; }
            set { _chargingModel = value; }
        }

        [SRCategory("ImportExport.General.DisplayName"),
        Editor(typeof(EnumListBoxEditor<Boolean>), typeof(UITypeEditor)),
        PropertySortOrder(4),
        MergableProperty(false),
        TypeConverter(typeof(YesNoTypeConverter)),
        DefaultValue(true)]
        public bool ActiveCostCenterOnly { get; set; }

        [SRCategory("ImportExport.General.DisplayName"),
            PropertySortOrder(5),
            MergableProperty(false),
            Editor(typeof(EnumListBoxEditor<Boolean>), typeof(UITypeEditor)),
            TypeConverter(typeof(YesNoTypeConverter)),
            DefaultValue(false)]
        public bool ResetStatistics { get; set; }

        [SRCategory("ImportExport.General.DisplayName"),
         Editor(typeof(EnumListBoxEditor<NumberTarget>), typeof(UITypeEditor)),
         TypeConverter(typeof(EnumDescriptionConverter)),
         MergableProperty(false),
         PropertySortOrder(6),
         DefaultValue(NumberTarget.Single)]
        public NumberTarget Target
        {
            get { return _target; }
            set { _target = value; }
        }

        [SRCategory("ImportExport.General.DisplayName"),
        MergableProperty(false),
        PropertySortOrder(7)]
        public ProfileDetail GeneralDetail { get; set; }

        [SRCategory("ImportExport.General.DisplayName"),
        TypeConverter(typeof(DataObjectCollectionConverter<ProfilePerCategory>)),
        Editor(typeof(NullEditor), typeof(UITypeEditor)),
        PropertySortOrder(8),
        MergableProperty(false)]
        public PerCategoryDetailCollection PerCategoryDetails { get; set; }

        /// <summary>
        /// Loads the whole table and keeps the row matching this Id. If no row matches, for example
        /// after another session deleted it, DataObjectRefreshException is thrown before any field
        /// changes.
        /// </summary>
        public void Refresh(PSComDBClient dbClient)
        {
            DataTable dataTable = Populate(dbClient);
            DataRow dataRow = dataTable.Rows.Cast<DataRow>().FirstOrDefault(GetObjectMatchFunction());
            if (dataRow == null)
            {
                throw new DataObjectRefreshException();
            }
            Populate(dataRow);
        }

        public static DataTable Populate(PSComDBClient dbClient)
        {
            PSComTable result = dbClient.Execute(DataObjectDataSources.ExportProfilesGetAll);
            // Only the first table of the command's result is used.
            return result.Tables[0];
        }

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            // Uses object Equals on the column value. It matches only when that value is an int
            // equal to Id; a long holding the same number would not match.
            return (dr) => dr[ExportProfilesMetaFields.Id].Equals(Id);
        }

        void IDatabaseDeleteAction.Delete(PSComDBClient dbClient)
        {
            // Deletes by Id alone; Timestamp is not sent.
            dbClient.Execute(DataObjectDataSources.ExportProfilesDelete, Id);
        }

        void IDatabaseUpdateAction.Update(PSComDBClient dbClient)
        {
            ChargingModel chargingModelTemp = ChargingModel;
            // Passes, in this order, Id, Name, the charging-model id, the two flags and Target as
            // an int. ChargingModel can be null, so its Id is read through GetPropertyValue with
            // the current model passed in an anonymous object rather than read directly.
            dbClient.Execute(DataObjectDataSources.ExportProfilesUpdate, Id, Name, this.GetPropertyValue(()=>this.ChargingModel.Id, new
                {
                    chargingModelTemp 
                }), ActiveCostCenterOnly, ResetStatistics, (int)Target);
        }

        string IUnitProfile.GetIniString()
        {
            // Builds a Category-to-ProfileDetail map using CategoryComparer. Two entries for the
            // same category make ToDictionary throw ArgumentException. The general detail then
            // produces the INI text from that map.
            Dictionary<Category, PerUnitProfile> perCategoryProfile = PerCategoryDetails.ToDictionary(p => p.GetObject<Category>(), p => (PerUnitProfile)p.GetObject<ProfileDetail>(), CategoryComparer.Instance);
            return GeneralDetail.GetIniString((perCategoryProfile));
        }

        Type ICreateDataObject.CreateDataObjectType
        {
            // New profiles are created as ExportProfileCreate, whose Create inserts a row and then
            // runs Update.
            get { return typeof(ExportProfileCreate); }
        }

        Func<object, bool> IListBoxItemPredication.ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
        {
            // Only the ChargingModel list is filtered. For any other list type the method returns
            // null.
            if (listType == typeof(ChargingModel))
            {
                ChargingModel chargingModelTemp = ChargingModel;

                // The filter is chosen from DBChargingModelId, not from the currently selected
                // model. PerPage and Undefined allow every model; all other types, including
                // values not listed, fall through to NoneChargingModelFilter.
                switch (GetPropertyValue(() => (ChargingModel.ChargingModelTypes)DBChargingModelId, new
                {
                    chargingModelTemp
                }))
                {
                    case ChargingModel.ChargingModelTypes.PerPage:
                    case ChargingModel.ChargingModelTypes.Undefined:
                        filterDescription = null;
                        return (object source) => { return true; };
                    case ChargingModel.ChargingModelTypes.PerJob:
                    case ChargingModel.ChargingModelTypes.NoCharging:
                    case ChargingModel.ChargingModelTypes.PerMinute:
                    case ChargingModel.ChargingModelTypes.PerMeeting:
                    case ChargingModel.ChargingModelTypes.PerStream:
                        break;
                }
                filterDescription = null;
                return NoneChargingModelFilter;
            }

            return null;
        }

        /// <summary>
        /// Return true if any of the category with its associate profile has the error condition.
        /// </summary>
        public override bool HasErrorCondition()
        {
            // The general detail is checked, but its return value is not used; the result comes
            // from the final call below.
            GeneralDetail.HasErrorCondition();
            foreach (ProfilePerCategory profile in PerCategoryDetails)
            {
                // Each per-category detail with an error sets the same error message on
                // PerCategoryDetails, so several failing details still produce one message.
                if (profile.GetObject<ProfileDetail>().HasErrorCondition())
                {
                    SetPropertyError(Property.Name<ExportProfile>(p => p.PerCategoryDetails), SR.GetString("PerCategoryDetailsError.Body"));
                }
            }
            return HasErrorCondition(r => r == 0);
        }

        public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            DataObject.InformationMessage infoMsg = null;
            // Warns before ChargingModel changes only while the current model is NoCharging. A
            // null model gives no message.
            if (propertyName != null && propertyName.Equals("ChargingModel"))
            {
                if (reason == InformationReason.BeforeChange &&
                    ChargingModel != null && ChargingModel.Id ==
                    (int)ChargingModel.ChargingModelTypes.NoCharging)
                {
                    infoMsg = new DataObject.InformationMessage
                    {
                        Message =
                            SR.GetString("Text.Change.ChargingModel"),
                        Title =
                            SR.GetString("Caption.Change.ChargingModel"),
                        Buttons = MessageBoxButtons.OK,
                        Icon = MessageBoxIcon.Information,
                        DefaultButton = MessageBoxDefaultButton.Button1,
                        Options = MessageBoxOptions.DefaultDesktopOnly,
                        HelpFilePath = "",
                        HelpKeyword = "",
                        HelpNavigator = HelpNavigator.TableOfContents
                    };
                }
            }

            // Any change of Name is preceded by a message. The two branches test different names,
            // so at most one message is built, and every other property gets null.
            if (propertyName != null && propertyName.Equals("Name"))
            {
                if (reason == InformationReason.BeforeChange)
                {
                    infoMsg = new DataObject.InformationMessage
                    {
                        Message = SR.GetString("Text.Change.Name"),
                        Title = SR.GetString("Caption.Change.Name"),
                        Buttons = MessageBoxButtons.OK,
                        Icon = MessageBoxIcon.Information,
                        DefaultButton = MessageBoxDefaultButton.Button1,
                        Options = MessageBoxOptions.DefaultDesktopOnly,
                        HelpFilePath = "",
                        HelpKeyword = "",
                        HelpNavigator = HelpNavigator.TableOfContents
                    };
                }
            }

            return infoMsg;
        }

        void IDuplicateDataObjectCheck.IsDuplicateDataObject()
        {
            // The profile counts as a duplicate when a per-category entry is the well-known
            // cost-centers-type category and one of that category's cost centers has the same
            // Target and the same charging-model Id. A null ChargingModel never matches.
            if (PerCategoryDetails.Select(each => each.GetObject<Category>()).Where(
                r => IsUnitTypeCategory(r)).ToList().Any(
              q => q.CostCenters.Any(r => (r.Target == Target && ChargingModel != null && r.ChargingModel.Id == ChargingModel.Id))))
            {
                string title = SR.GetString("ExportProfile.DuplicateProfile.ReplaceCurrent.Title", Name);
                string message = SR.GetString("ExportProfile.DuplicateProfile.ReplaceCurrent.Message", Target);
                // No is the default button. Answering No empties Name, while Yes leaves the
                // profile as it is.
                DialogResult result = MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.No)
                {
                    Name = string.Empty;
                }
            }
        }

        private bool IsUnitTypeCategory(Category category)
        {
            // True only for the category whose Id equals the CostCentersTypeUnD well-known type.
            return category.Id == (int)CostCenters.CostCenter.WELLKNOWNTYPE.CostCentersTypeUnD ? true : false;
        }

        IList<string[]> IExpandedStateRetainable.GetExpandedPaths()
        {
            // Returns the stored list by reference. It is null until SetExpandedPaths has been
            // called.
            return gridViewExpandedPaths;
        }

        void IExpandedStateRetainable.SetExpandedPaths(IList<string[]> paths)
        {
            gridViewExpandedPaths = paths;
        }

        private bool NoneChargingModelFilter(object source)
        {
            // When DBChargingModelId is NoCharging or above, only models whose Id is NoCharging or
            // above pass. Otherwise every model is rejected, and each call also deactivates every
            // per-category detail and clears ChargingModel.
            if (DBChargingModelId >= (int)ChargingModel.ChargingModelTypes.NoCharging)
            {
                ChargingModel charingModel = (ChargingModel)source;
                return charingModel.Id >=
                       (int)ChargingModel.ChargingModelTypes.NoCharging;
            }
            else
            {
                PerCategoryDetails.Select(pp => pp.ProfileDetail).ForEach(
                        p => p.IsActive = false);
                this.ChargingModel = null;
                return false;
            }
        }

        List<string> IPropertyGridOnPropertyChanged.PropertyGridOnPropertyChanged(object sender, PropertyValueChangedEventArgs e)
        {
            List<string> refreshProperties = new List<string>();
            GridItem item = e.ChangedItem;
            // Reacts only when Target changes with both an old and a new value. The returned names
            // tell the caller which properties to refresh.
            if (item.PropertyDescriptor.Name == "Target" &&
                e.OldValue != null && e.ChangedItem.Value != null)
            {
                Target = (NumberTarget)e.ChangedItem.Value;
                // AnyChargingModel clears the model. Any other target gets a DefaultChargingModel
                // when no model is set or the model is NoCharging, so a target other than
                // AnyChargingModel never keeps a null model.
                if (Target == NumberTarget.AnyChargingModel)
                {   
                    ChargingModel = null;
                    refreshProperties.Add("ChargingModel");
                }
                else
                {
                    if (ChargingModel == null || ChargingModel.Id == (int)Administrator.ContextViews.CostCenters.ChargingModel.ChargingModelTypes.NoCharging)
                    {
                        ChargingModel = new DefaultChargingModel();
                        refreshProperties.Add("ChargingModel");
                    }
                }
                if (e.OldValue != null && e.ChangedItem.Value != null)
                {
                    // Single gets the single-action default text and returns early. Every other
                    // target gets the batch-action default. In both cases the same resource text
                    // becomes the window-title suffix and the general detail's name and
                    // description.
                    if ((e.ChangedItem.Value as NumberTarget?).Value == NumberTarget.Single)
                    {
                        ParentView.WindowTitle = string.Concat(
                                 SR.GetString("ExportProfiles.Node.DisplayName"),
                                 " - ", SR.GetString("ExportProfile.SaveDialog.Default.NewSingleActionProfile"));
                        GeneralDetail.Name = SR.GetString("ExportProfile.SaveDialog.Default.NewSingleActionProfile");
                        GeneralDetail.Description = SR.GetString("ExportProfile.SaveDialog.Default.NewSingleActionProfile");
                        return refreshProperties;
                    }
                    ParentView.WindowTitle = string.Concat(
                             SR.GetString("ExportProfiles.Node.DisplayName"),
                            " - ", SR.GetString("ExportProfile.SaveDialog.Default.NewBatchActionProfile"));
                    GeneralDetail.Name = SR.GetString("ExportProfile.SaveDialog.Default.NewBatchActionProfile");
                    GeneralDetail.Description = SR.GetString("ExportProfile.SaveDialog.Default.NewBatchActionProfile");
                }
            }
            return refreshProperties;
        }

        private IList<string[]> gridViewExpandedPaths;
        /// <summary>
        /// Read by ListBoxItemPredication and NoneChargingModelFilter to decide which charging
        /// models the list offers.
        /// </summary>
        private int DBChargingModelId;
        private int _id;
        private byte[] _timestamp;
        private string _name;
        private ChargingModel _chargingModel;
        private NumberTarget _target;
    }

    [SRDisplayName("ExportProfile.Insert.DisplayName"),
    CreateResourcePermission(System.Security.Permissions.SecurityAction.Demand, ReferenceType = "Context:Export Profiles")]
    public class ExportProfileCreate : ExportProfile, IDatabaseCreateAction
    {
        public ExportProfileCreate()
        {
        }
        
        #region Database Actions
        void IDatabaseCreateAction.Create(PSComDBClient dbClient)
        {
            // The insert returns the new id in the first cell of the first table. Id has to be set
            // before Update, which sends Id as its first value.
            PSComTable result = dbClient.Execute(DataObjectDataSources.ExportProfilesInsert);
            Id = (int)result.Tables[0].Rows[0][0];
            // the insert makes the row; the values given in the insert form are written to it
            ((IDatabaseUpdateAction)this).Update(dbClient);
        }
        #endregion

        public override string SRRootName
        {
            get
            {
                // String resources for this type come from the export-profiles root.
                return StringResources.ExportProfiles.RootName;
            }
        }
    }
}
