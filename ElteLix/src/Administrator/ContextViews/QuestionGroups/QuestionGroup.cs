using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Security.Permissions;
using System.Drawing.Design;
using ElteLix.Administrator.ContextViews.CostCenters;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.Printers;
using ElteLix.Administrator.ContextViews.Users;
using ElteLix.Administrator;
using ElteLix.Uniprint.BaseComClient;
using Microsoft.ManagementConsole.Advanced;

namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    /// <summary> QuestionGroup object. </summary>
    [ResourceDefinition(ReferenceType = "Context:Popup Questions")]
    [DebuggerDisplay("QuestionGroup: name={_name}")]
    [RefreshDataObjectPolicy(DisableCascadeRefresh=true)]
    public partial class QuestionGroup : DataObject, 
        IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction,
        IListBoxItem, IFindObjectWithDataRow, IComparable, ICreateDataObject, IListBoxItemPredication, IDuplicateDataObjectCheck
    {
        Byte[] _timestamp;
        Int32 _id;
        String _name;

        Boolean _allowLastAnswers;

        Boolean _singleClick;

        Boolean _skipDMSConfirm;

        Boolean _hideShortcuts;

        Boolean _hideHistory;

        Boolean _mandatoryCostCenters;

        ChargingModel _chargingModel;

        List<IListBoxItem> _orderedQuestions;

        // Need to store this one separately to reliably implement GetChangedProperties
        protected Int32? DBChargingModelID;

        /// <summary>
        /// Store this one separately to reliably implement GetChangedProperties
        /// Only contains the child questions, which our local list does not.
        /// </summary>
        protected IEnumerable<Int32> DBOrderedQuestionIDs;


        // We are working off a DataRow because it was read from the database so we need to materialize that here

        /// <summary>Constructor. </summary>
        public QuestionGroup()
            : this(null)
        {
        }

        /// <summary>Constructor. </summary>
        public QuestionGroup(DataRow dataRow)
            : base(dataRow)
        {
            // Properties that should not appear by default.
            SetAttributes(GetType().GetProperty("AllowLastAnswers"), false, true, false); // false is for enabled

            SetAttributes(GetType().GetProperty("ChargingModel"), false, true, false); // false is for enabled
            SetAttributes(GetType().GetProperty("OrderedQuestions"), false, true, false); // false is for enabled
            SetAttributes(GetType().GetProperty("SingleClick"), false, true, false); // false is for enabled
            SetAttributes(GetType().GetProperty("SkipDMSConfirm"), false, true, false); // false is for enabled
            SetAttributes(GetType().GetProperty("HideShortcuts"), false, true, false); // false is for enabled
            SetAttributes(GetType().GetProperty("HideHistory"), false, true, false); // false is for enabled
            SetAttributes(GetType().GetProperty("MandatoryCostCenters"), false, true, false); // false is for enabled

    }

        /// <summary>
        /// Populate a QuestionGroup object from a database data row
        /// </summary>
        /// <param name="dataRow"></param>
        public override void Populate(DataRow dataRow)
        {
            _timestamp = dataRow.Field<byte[]>("timestamp");
            _id = dataRow.Field<int>("id");
            _name = dataRow.Field<string>("name");

            DBChargingModelID = dataRow.Field<Int32?>("charge_model_id");
            _chargingModel = (DBChargingModelID == null) ? null : DataObject.Cache.FindObject<ChargingModel>(new UniquenessConstraint("Id", DBChargingModelID));

            // Our local copy of question order is the orderd union
            // of the questions loaded from the override of FetchInternalCollection
            // and the ordered questions returned from the stored procedure
            _orderedQuestions = MixedListBoxEditor<IListBoxItem>.Fetch(
                dataRow.Field<string>("ordered_questions"), GetListBoxItemsForEditor)
                    .Union(FetchInternalCollection<Question>())
                    .ToList<IListBoxItem>();

            // Question group's specific information.

            if (dataRow.Table.Columns.Contains("ordered_question_ids")) //support release 0, variant 1
            {
                DBOrderedQuestionIDs = (dataRow["ordered_question_ids"] as string).Split(',').Select(s => Int32.Parse(s)).ToList<Int32>();
            }

            // We have stored this value in the database as 0 for false 1 for true
            _allowLastAnswers = dataRow.Field<int>("gq_allow_last_answers") == 0 ? false : true;
            
            _singleClick = dataRow.Field<bool>("single_click");

            _skipDMSConfirm = dataRow.Field<bool>("skip_dms_confirm");

            _hideShortcuts = dataRow.Field<bool>("hide_shortcuts");

            _hideHistory = dataRow.Field<bool>("hide_history");

            _mandatoryCostCenters = dataRow.Field<bool>("mandatory_cost_centers");

            SetupBrowsableProperties();
        }

        private void SetupBrowsableProperties()
        {
            // This is a bit tricky, since the duplicated Language property as well as properties from this inherited class
            // can be available to us on this class depending on whether the configuration module is RemoteV2 or UP7.
            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(typeof(QuestionGroup)))
            {
                if (prop.Name == "Duplicated")
                    continue;

                SetAttributes(
                    // Provide a value to all so the menu appear/disappear appropriately in PropertyGridView.cs:OnSelectedObjectsChanged
                    prop, IsNonRecursivePropertyEditable(prop.Name),
                    prop.Name == "ChargingModel"
                        || prop.Name == "OrderedQuestions");
            }
        }

        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Call this just to set dirty flag
            UpdateDirtyStatus();
        }

        /// <summary>
        /// Concurrency stamp. This will prevent problems of concurrent updates of the same object from multiple threads.
        /// </summary>
        [Browsable(false)]
        public Byte[] Timestamp
        {
            get
            {
                return _timestamp;
            }

            set
            {
                _timestamp = value;
            }
        }

        [Browsable(false)]
        public Int32 Id
        {
            get
            {
                return _id;
            }
            
            set
            {
                _id = value;
            }
        }

        ///<summary> Name. </summary>
        [SRCategory("QuestionGroup.Category.General")]
        [DataObjectEntry(Length = 30)]
        [PropertySortOrder( 1 )]
        [MergableProperty(false)]
        [DataObjectGridColumn]
        public String Name
        {
            get
            {
                return _name;
            }

            set
            {
                NamePropertyChanging(value);
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Determine whether this QuestionGroup represents the charging model. We need to know to disallow editing.
        /// </summary>
        [Browsable(false)]
        public Boolean IsChargingModelGroup
        {
            get
            {
                return Id == 3 || Name == "CHARGING MODEL";
            }
        }

        /// <summary>Simple label in a listbox will just contain the QuestionGroup name.</summary>
        public String ListBoxDisplayName
        {
            get
            {
                return Name;
            }
        }

        /// <summary>The group's name: the list converter's text for a question's group.</summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>What makes a QuestionGroup unique.</summary>
        [Browsable(false)]
        public override string DuplicatePropertyValue
        {
            get
            {
                return _name;
            }
        }

        ///<summary> The associated charging model. </summary>
        [MergableProperty(false)]
        [Editor(typeof(NullListBoxEditor<ChargingModel>), typeof(UITypeEditor))]
        [TypeConverter(typeof(NullListBoxItemTypeConverter<ChargingModel>))]
        [SRCategory("QuestionGroup.Category.General")]
        [PropertySortOrder(2)]
        public ChargingModel ChargingModel
        {
            get
            {
                return _chargingModel;
            }

            set
            {
                // Note that because the ListBox editor deals with ListBoxItems, if you remove
                // the ChargingModel other wise it will sneak in as a hidden/collapsed item.
                string alteredItem = "OrderedQuestions";
                ChangingProperty(alteredItem, value);

                // If the ChargingModel is not being deleted then we need to change the
                // ordered question list display in the listbox.
                if (value != null)
                {
                    // Get the right questiongroup.
                    QuestionGroup dvQuestionGroup = GetDataObjectViewRoot().ChargingModelQuestionGroup;

                    // Just add the charging model. NOTE - be aware that the changed
                    // question list will affect what we consider to be the *official* question order.
                    // Eg. When moving the list item around we will consider the entire list of items, including
                    // those greyed because they are hidden.
                    dvQuestionGroup.OrderedQuestions = new List<IListBoxItem> { value };
                }

                _chargingModel = value;

                // If we have changed something then dirty our flag
                if (alteredItem != "")
                {
                    IsDirty = true;
                    // Let observers know we altered this.
                    NotifyPropertyChanged(alteredItem);
                }
            }
        }

        ///<summary> The listbox item questions' enumeration. </summary>
        [MergableProperty(false)]
        [PropertySortOrder( 3 )]
        [TypeConverter(typeof(OrderedListBoxItemTypeConverter<Question>))]
        [Editor(typeof(PriorityEditor), typeof(UITypeEditor))]
        [SRCategory("QuestionGroup.Category.General")]
        public List<IListBoxItem> OrderedQuestions
        {
            get
            {
                // Make sure all the child questions are in the list of ordered
                // questions.
                _orderedQuestions =  
                    (_orderedQuestions ?? new List<IListBoxItem>()).Union(FetchInternalCollection<Question>()).ToList<IListBoxItem>();
                
                return _orderedQuestions;
            }

            set
            {
                ChangingProperty("OrderedQuestions", value);

                //Real set method for this property updates the estimated sort order value
                _orderedQuestions = value ?? new List<IListBoxItem>();

                //We have to adjust the order value here
                RefreshOrderedQuestions();
            }
        }

        // 0/false: no last answers
        // 1/true: last answers works as a default
        ///<summary> Enabled. </summary>
        [MergableProperty(false)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [SRCategory("QuestionGroup.Category.General")]
        [PropertySortOrder( 4 )]
        public Boolean AllowLastAnswers
        {
            get
            {
                return _allowLastAnswers;
            }

            set
            {
                ChangingProperty("AllowLastAnswers", value);
                _allowLastAnswers = value;
                NotifyPropertyChanged("AllowLastAnswers");
            }
        }

        ///<summary> The listbox item questions. </summary>
        [MergableProperty(false)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [SRCategory("QuestionGroup.Category.General")]
        [PropertySortOrder( 5 )]
        public Boolean SingleClick
        {
            get
            {
                return _singleClick;
            }

            set
            {
                ChangingProperty("SingleClick", value);
                _singleClick = value;
                NotifyPropertyChanged("SingleClick");
            }
        }


        ///<summary> The listbox item questions. </summary>
        [MergableProperty(false)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [SRCategory("QuestionGroup.Category.General")]
        [PropertySortOrder( 6 )]
        public Boolean SkipDMSConfirm
        {
            get
            {
                return _skipDMSConfirm;
            }

            set
            {
                ChangingProperty("SkipDMSConfirm", value);
                _skipDMSConfirm = value;
                NotifyPropertyChanged("SkipDMSConfirm");
            }
        }

        ///<summary> The listbox item questions. </summary>
        [MergableProperty(false)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [SRCategory("QuestionGroup.Category.General")]
        [PropertySortOrder( 7 ) ]
        public Boolean HideShortcuts
        {
            get
            {
                return _hideShortcuts;
            }

            set
            {
                ChangingProperty("HideShortcuts", value);
                _hideShortcuts = value;
                NotifyPropertyChanged("HideShortcuts");
            }
        }

        ///<summary> The listbox item questions. </summary>
        [MergableProperty(false)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [SRCategory("QuestionGroup.Category.General")]
        [PropertySortOrder( 8 )]
        public Boolean HideHistory
        {
            get
            {
                return _hideHistory;
            }

            set
            {
                ChangingProperty("HideHistory", value);
                _hideHistory = value;
                NotifyPropertyChanged("HideHistory");
            }
        }

        ///<summary> The listbox item questions. </summary>
        [MergableProperty(false)]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [SRCategory("QuestionGroup.Category.General")]
        [PropertySortOrder( 9 )]
        public Boolean MandatoryCostCenters
        {
            get
            {
                return _mandatoryCostCenters;
            }

            set
            {
                ChangingProperty("MandatoryCostCenters", value);
                _mandatoryCostCenters = value;
                NotifyPropertyChanged("MandatoryCostCenters");
            }
        }

        #region DataObject overrides

        /// <summary>Used to get information messages for this property.</summary>
        /// <param name="propertyName">The property we are checking.</param>
        /// <param name="reason">The reason for this information message.</param>
        /// <returns>Information message to use.</returns>
        public override DataObject.InformationMessage GetInformationMessage(String propertyName, InformationReason reason)
        {
            return base.GetInformationMessage(propertyName, reason);
        }

        #endregion
        
        #region IDatabase...Action Interface methods (used in create, refresh, update and delete)

        /// <summary>Refresh this instance from the database.</summary>
        public void Refresh(PSComDBClient dbClient)
        {
            // Call the database to refresh this object.
            DataTable result = null;

            try
            {
                // Call the database to refresh this object.
                result = dbClient.QuestionGroupSelect(_id);

                // means that it was deleted
                if (result == null || result.Rows.Count == 0)
                {
                    return;
                }

                Populate(result.Rows[0]);
            }
            catch (SqlException exception)
            {
                throw new Exception(SR.GetString(GetType(), "ERROR_REFRESHING"), exception);
            }
        }


        /// <summary>Update this instance in the database.</summary>
        public void Update(PSComDBClient dbClient)
        {
            if (_id != 0)
            {
                try
                {
                    DataTable result = dbClient.QuestionGroupModify(
                            _id,
                            _name, 
                            _chargingModel == null ? null : (Int32?)_chargingModel.Id,
                            OrderedQuestions.OfType<Question>().Select(q => q.Id).ToArray<Int32>(),
                            AllowLastAnswers,
                            SingleClick,
                            SkipDMSConfirm,
                            HideShortcuts,
                            HideHistory,
                            MandatoryCostCenters
                            );

                    if (result == null || result.Rows.Count == 0)
                    {
                        throw new Exception(SR.GetString(typeof(PSComDBClient), "ERROR_NO_DATA_RETURNED"));
                    }

                    Populate(result.Rows[0]);
                }
                catch (SqlException exception)
                {
                    throw new Exception(SR.GetString(GetType(), "ERROR_SAVING_CHANGES", Name), exception);
                }
            }
        }

        /// <summary>Delete this QuestionGroup.</summary>
        public void Delete(PSComDBClient dbClient)
        {
            // This might not work if there are non null references to this QuestionGroup.
            // Otherwise, we just delete this list of questions.
            try
            {
                dbClient.QuestionGroupDelete(_id);
            }
            catch (SqlException exception)
            {
                throw new Exception(SR.GetString(GetType(), "ERROR_DELETING", Name), exception);
            }
        }

        #endregion

        #region IPopulateList Members

        /// <summary> Populate the list of groups with the passed database client.</summary>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            // Calls the PSCOMDLL to refresh this object from the server database.
            return dbClient.QuestionGroupListSelect();
        }

        /// <summary> Return match for this instance.</summary>
        public Func<DataRow, Boolean> GetObjectMatchFunction()
        {
            return r => r.Field<Int32>("id") == _id;
        }
        #endregion

        #region IComparable implementation
        /// <summary>Comparison of QuestionGroups. This implementation
        /// breaks the QuestionGroup into ChargingModel and everything else
        /// sorted by name.</summary>
        /// <param name="obj">object to compare</param>
        /// <returns>-1, 0 or 1 as per contract of CompareTo</returns>
        public int CompareTo(object obj)
        {
            QuestionGroup q = obj as QuestionGroup;

            /// Handle a few specific cases explicitly.
            if (q == null)
                return -1;
            else if (IsChargingModelGroup)
                return q.IsChargingModelGroup ? 0 : 1;
            else if (q.IsChargingModelGroup)
                return -1;
            else // Both must be non-ChargingModel QuestionGroups.
                return _name.CompareTo(q._name);
        }
        #endregion

        #region IDataUniqueCheck Members

        public void IsDuplicateDataObject()
        {
            if ((Id == 0) && (GetDataObjectView().HasMatchingDuplicateProperty(this)))
            {
                String propertyKey = DuplicatePropertyKeyName.GetString(this);
                throw new DuplicateDataObjectException(
                    DuplicateErrorDialog.DecodeProhibitionAddMessage(propertyKey, this.DuplicatePropertyName));
            }
        }


        /// <summary>
        /// Two QuestionGroups are equal when their names are equal.
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>Whether both represent the same group</returns>
        public override Boolean Equals(object obj)
        {
            // Return default behavior for equals if our object is null or compare the types are
            // not the same as one another.
            if ((obj == null) || !GetType().Equals(obj.GetType()))
            {
                return base.Equals(obj);
            }

            // Determine if another object exists now we perform matching operations
            QuestionGroup testObj = (QuestionGroup)obj;

            // Return whether their names are equal
            return testObj._name.Equals(_name);
        }

        /// <summary>Hash code consistent with Equals.</summary>
        public override int GetHashCode()
        {
            return (_name == null) ? 0 : _name.GetHashCode();
        }
        #endregion

        #region Internal functions

        /// <summary>
        /// Determine whether this group contains a question of the given type.
        /// </summary>
        /// <param name="questionType">The question type to look for</param>
        /// <returns>true if such a question exists</returns>
        internal Boolean ContainsQuestionOfType(QuestionType questionType)
        {
            return OrderedQuestions.OfType<Question>().Any(q => q.Type == questionType);
        }
    
        #endregion

        /// <summary>The type used to create a new QuestionGroup.</summary>
        public Type CreateDataObjectType
        {
            get
            {
                return typeof(QuestionGroupCreate);
            }
        }

        /// <summary> This method is used to provide a filtered list for editing purpose </summary>
        /// <param name="context">This contains the property grid references</param>
        /// <param name="listType">The type of list being edited</param>
        /// <returns>A filtering collection</returns>
        public Func<Object, Boolean> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref String filterDescription)
        {
            List<QuestionGroup> items = ((BindingList<QuestionGroup>)DataObjectViewRoot.ServerDataObjectCache.FetchAll(typeof(QuestionGroup))).ToList();

            items.Remove(this);

            // Filter out the obvious
            items.RemoveAll(q => q.IsChargingModelGroup);

            return l => items.Contains(l as QuestionGroup);
        }
    }
}
