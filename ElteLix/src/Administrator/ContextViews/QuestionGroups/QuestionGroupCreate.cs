namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Drawing.Design;
    using System.Linq;
    using System.Security.Permissions;
    using Microsoft.ManagementConsole.Advanced;
    using ElteLix.Administrator.ContextViews.TypeConverters;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>Encapsulation of a new QuestionGroup (a collection of Questions).</summary>
    [DebuggerDisplay("QuestionGroupCreate: name={_name}")]
    [SRDisplayName("QuestionGroup.Insert.DisplayName")]
    [CreateResourcePermission(SecurityAction.Demand, ReferenceType = "Context:Popup Questions")]
    [AdministratorHelpTopic(11060)] 
    class QuestionGroupCreate : QuestionGroup, IDatabaseCreateGroupAction, IDatabaseCreateAction, IBindingListInsertionCheck
    {
        bool addAuthenticationQuestions = false;
        private List<DataObject> createdChildren = new List<DataObject>();

        #region Constructors and Initialization

        /// <summary>Constructor</summary>
        public QuestionGroupCreate()
        {
            // Properties that should not appear by default.
            SetAttributes(this.GetType().GetProperty("AuthenticationType"), false, true, false); // false is for enabled

        }

        #endregion

        ///<summary> Check this if you want to add the authentication question to the new QuestionGroup. </summary>
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [MergableProperty(false)]
        [PropertySortOrder(5)]
        [SRCategory("QuestionGroup.Category.General")]
        public Boolean AddAuthenticationQuestions
        {
            get
            {
                return addAuthenticationQuestions;
            }

            set
            {
                ChangingProperty("AddAuthenticationQuestions", value);
                addAuthenticationQuestions = value;
                UpdateDirtyStatus();
            }
        }

        #region IDatabaseCreateAction Interface methods
        ///<summary> Create this new question group in the database. </summary>
        public void Create(PSComDBClient dbClient)
        {
            try
            {
                // Call the database to create the new question group.
                DataTable result = dbClient.QuestionGroupInsert(
                        Name,                               // String name,
                        ( ChargingModel == null ) ? null : (Int32?) ChargingModel.Id,
                        new List<Int32>(),
                        AllowLastAnswers,
                        SingleClick,
                        SkipDMSConfirm,
                        HideShortcuts,
                        HideHistory,
                        MandatoryCostCenters);

                if (result == null || result.Rows.Count == 0)
                {
                    throw new Exception(SR.GetString(typeof(PSComDBClient), "ERROR_NO_DATA_RETURNED"));
                }

                // Populate the created object in the data row.
                Populate(result.Rows[0]);
            }
            catch (SqlException exception)
            {
                throw new Exception(SR.GetString(GetType(), "ERROR_CREATING", Name), exception);
            }
        }

        #endregion

        #region Tree participation related methods

        /// <summary> Used by the generic code in DataObject to properly collect and display the hiearchy.</summary>
        public IList<DataObject> InsertedChildObjects()
        {
            return createdChildren;
        }

        #endregion

        ///<summary></summary>
        public override string SRRootName
        {
            get
            {
                return "QuestionGroupCreate";
            }
        }

        #region IBindingListInsertionCheck

        public bool CanInsertDataObject(IBindingList bindingList, DataObject item)
        {
            // Only allow one question group per name.
            if (item is QuestionGroup)
            {
                QuestionGroup authenticatedAccountQG = item as QuestionGroup;
                if (bindingList.Cast<QuestionGroup>().Any(
                    qg => { return qg.Name == authenticatedAccountQG.Name; }))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else // just insert it if it is anything else.
            {
                return true;
            }
        }

        #endregion
    }
}
