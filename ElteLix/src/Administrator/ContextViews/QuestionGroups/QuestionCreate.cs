namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.Security.Permissions;
    using Microsoft.ManagementConsole;
    using Microsoft.ManagementConsole.Advanced;
    using ElteLix.Administrator;
    using ElteLix.Administrator.ContextViews.CostCenters;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary> Encapsulation of action to make a new QuestionGroup. </summary>
    [DebuggerDisplay("QuestionCreate: name={_name}")]
    [SRDisplayName("Question.Insert.DisplayName")]
    [ResourcePermissions(SecurityAction.Demand, ReferenceType = "Context:Popup Questions", Name = null, Privileges = "Update,Read")]
    [AdministratorHelpTopic(10060)]
    class QuestionCreate : Question, IDatabaseCreateAction, IPropertyGridOnPropertyChanged
    {
        public QuestionCreate()
        {
        }

        ///<summary> Constructor. </summary>
        public QuestionCreate(IEnumerable<DataObject> selectedObjects)
            : base()
        {
            // If there is one selected object it is probably the parent.
            if (selectedObjects.Count() > 0)
            {
                DataObject selectedObject = selectedObjects.First();

                if (selectedObject is QuestionGroup)
                {
                    QuestionGroup parentObject = (QuestionGroup)selectedObject;

                    // Only children of basic questions.
                    if (parentObject.ContainsQuestionOfType(QuestionType.Basic))
                    {
                        QuestionGroup = selectedObject as QuestionGroup;
                    }
                }

                if (selectedObject is Question)
                {
                    Question parentQuestion = (Question)selectedObject;
                    if (parentQuestion.QuestionGroup.ContainsQuestionOfType(QuestionType.Basic))
                    {
                        QuestionGroup = (selectedObject as Question).QuestionGroup;
                    }
                }

                // If we don't have a parent question group, default to the general question set.
                if (QuestionGroup == null)
                {
                    BindingList<QuestionGroup> questionGroups = DataObjectViewRoot.ServerDataObjectCache.FetchAll(typeof(QuestionGroup)) as BindingList<QuestionGroup>;
                    QuestionGroup = questionGroups.FirstOrDefault(qg =>  qg.Name == QuestionGroup.DefaultQuestionGroupName);
                }
            }
        }

        /// <summary>
        /// Overridden OnPopertyChanged event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Call this just to set dirty flag
            UpdateDirtyStatus();
        }

        /// <summary>
        /// Create this new QuestionGroup.
        /// </summary>
        public void Create(PSComDBClient dbClient)
        {
            try
            {
                // Get the maximum order value for the target QuestionGroup.
                Tuple<Int32, Int32> limits = QuestionGroup.FetchMinMaxOrderValues(dbClient);

                Int32 orderValue = (limits.Item2 == 0) ? 1 : limits.Item2 + 1;

                // Insert a basic Question into the database.
                Question create = new Question(
                                    null,
                                    QuestionGroup,
                                    Name,
                                    Printer,
                                    QuestionType.Basic,
                                    Enabled,
                                    AllowMultipleResponses,
                                    OrderedAnswers,
                                    null,
                                    null,
                                    null,
                                    orderValue
                                    );

                DataTable result = dbClient.QuestionInsert(
                                            create.QuestionGroup.Id,
                                            create.Name,
                                            (create.Printer == null) ? null : (Int32?)create.Printer.Id,
                                            PSComDBConstants.QUESTION_TYPE_BASIC,
                                            create.Enabled,
                                            create.AllowMultipleResponses,
                                            create.OrderedAnswers,
                                            null,
                                            null,
                                            null,
                                            null,
                                            create.OrderValue);

                if (result != null && result.Rows.Count > 0)
                {
                    this.Populate(result.Rows[0]);
                }
                else
                {
                    throw new Exception(SR.GetString(GetType(), "ERROR_NO_DATA_RETURNED"));
                }

                List<IListBoxItem> translatedQuestions =
                    Question.TranslateSystemQuestions(
                        CreateDataObjectType,
                        dbClient,
                        false);

                // Insert new version for each language not represented in the created translations.
                UserDefineableQuestionGroup.FetchConfiguredLanguages()
                    .Except(
                        translatedQuestions.Select(
                            q => (q as Question).Language.Language))
                    .ForEach(q =>
                                {
                                    Question c = new Question(
                                        null,
                                        QuestionGroup,
                                        Name,
                                        Printer,
                                        QuestionType.Basic,
                                        Enabled,
                                        AllowMultipleResponses,
                                        OrderedAnswers,
                                        null,
                                        null,
                                        null,
                                        orderValue,
                                        q);

                                    DataTable t = dbClient.QuestionInsert(
                                        c.QuestionGroup.Id,
                                        c.Name,
                                        (c.Printer == null) ? null : (Int32?)c.Printer.Id,
                                        PSComDBConstants.QUESTION_TYPE_BASIC,
                                        c.Enabled,
                                        c.AllowMultipleResponses,
                                        c.OrderedAnswers,
                                        null,
                                        null,
                                        null,
                                        null,
                                        c.OrderValue,
                                        c.Language.Language);
                                });
            }
            catch (Exception ex)
            {
                throw new Exception(SR.GetString(GetType(), "ERROR_CREATING", Name), ex);
            }
        }

        public List<string> PropertyGridOnPropertyChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            List<string> errors = new List<string>();

            Question question = UserDefineableQuestionGroup.FetchQuestionForForm(FormLayouts.QuestionOrder);

            if (OrderValue > Int32.MaxValue)
            {
                errors.Add(SR.GetString(typeof(Question), "ORDERVALUE_TOO_HIGH_TO_USE",
                    question.Name, Int32.MaxValue.ToString()));
            }
            if (OrderValue < Int32.MinValue)
            {
                errors.Add(SR.GetString(typeof(Question), "ORDERVALUE_TOO_LOW_TO_USE",
                    question.Name, Int32.MinValue.ToString()));
            }

            return errors;
        }

        /// <summary></summary>
        public override string SRRootName
        {
            get
            {
                return "QuestionCreate";
            }
        }
    }
}
