using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.CostCenters;
using ElteLix.Administrator.ContextViews.TypeConverters;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using ElteLix.Administrator.ContextViews.Printers;
using DevExpress.XtraGrid.Views.Base;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    /// <summary>
    /// 
    ///   DataObjectView is designed to be inherited from by a control that will be responsible for displaying a single
    ///   type of data. In this case it materializes question objects from te database and displays them in a simple list.
    ///   This class also provides a section of code up near the top for easy configuration of its 
    ///   available action list. See the various DataObjectView* view classes for examples.
    /// 
    /// </summary>
    partial class QuestionDataView : DataObjectView
    {
        ContextViewMenuItem createQuestionAction;
        ContextViewMenuItem createQuestionGroupAction;
        ContextViewMenuItem translateSystemQuestionsAction;


        /// <summary>Constructor. </summary>
        public QuestionDataView()
            : base(typeof(Question))
        {
            // the view lists the question groups too (their group rows) and creates them
            DataObject.SetMainContextView(typeof(QuestionGroup), this);
        }

        /// <summary>
        /// AddInsertAction is called once the object has been initialized (i.e. a call to Initialize) 
        /// to add a CreateAction object to this object's ActionsList.
        /// </summary>
        public override void AddInsertAction()
        {
            // Create a new dialog box instance.
            ContextDialogBoxControl dialogBox = new ContextDialogBoxControl(new QuestionCreate(SelectedObjects));

            // Output to the user a FormLayout() dialog box UI.
            createQuestionAction = 
                new ContextViewMenuItem(dialogBox.SRTitle, ElteLix.Administrator.Resources.GetImage("new_16x16"), OnCreateQuestion);

            // Add the Insert Action to the drop-down list of ALL task pad actions on this page.
            // Note: if this statement is removed, the Action will not appear on the toolbar.
            ActionsPaneCollection.Add(createQuestionAction);

            // Add the Insert Action to a task pad list - this statement associates the newly added
            // Action object above with a specific task pad. If this association is not made, the 
            // Action will not be added to any task pad.
            taskpadItemGroups[3].SubItems.Add(createQuestionAction);

            // Add the Insert Action to a toolbar - this statement associates the newly added Action
            // object above with a specific toolbar item.
            toolbarActionsList.Add(createQuestionAction);
        }

        /// <summary>
        /// AddActions
        /// </summary> 
        public override void AddActions()
        {
            // Create the new QuestionGroup Action.
            ContextDialogBoxControl newQuestionGroupDialogBox = new ContextDialogBoxControl(new QuestionGroupCreate());

            // Output to the user a FormLayout() dialog box UI.
            createQuestionGroupAction =
                new ContextViewMenuItem(newQuestionGroupDialogBox.SRTitle, ElteLix.Administrator.Resources.GetImage("newGroup_16x16"), OnCreateQuestionGroup);

            // Add the QuestionGroup Action to the drop-down list of ALL task pad actions on this page.
            ActionsPaneCollection.Add(createQuestionGroupAction);

            // Add the QuestionGroup Action to a task pad list.
            taskpadItemGroups[3].SubItems.Add(createQuestionGroupAction);

            // Add the response and client actions to the toolbar if this is running in the server config scope.
            if (Scope.ServerConfiguration.Equals(ScopeNodeProperties.Tag))
            {
                // Add the QuestionGroup Action to a toolbar.
                toolbarActionsList.Add(createQuestionGroupAction);

                translateSystemQuestionsAction =
                    new ContextViewMenuItem("Translate", ElteLix.Administrator.Resources.GetImage("translate_16x16"), OnTranslateSystemQuestion);
                toolbarActionsList.Add(translateSystemQuestionsAction);
            }

            // Now add the generic ones.
            base.AddActions();
        }

        /// <summary>Initializing the DataView. </summary>
        public override void Initialize(FormView parentSelectionFormView)
        {
            this.ConfigCommand = ConfigurationFileCommand.CLQuestion;

            // Title of tab
            this.QTitle = SR.GetString(typeof(QuestionDataView), "TAB_QUESTIONS");

            if (Grid.GridView != null)
            {
                Grid.GridView.CustomColumnSort += new CustomColumnSortEventHandler(GridView_CustomColumnSort);
            }

            base.Initialize(parentSelectionFormView);
        }

        /// <summary>Return total record count.</summary>
        /// <returns>count of total records.</returns>
        public override Int32 TotalRecordCount()
        {
            if (SearchText == null || SearchText.Trim() == String.Empty)
            {
                return DataObjects.Count;
            }
            else
            {
                return DataObjects.Cast<Question>().Count(question => question.Name.Contains(SearchText)); 
            }
        }

        /// <summary>Return filtered record count.</summary>
        /// <returns>count of non-filtered records.</returns>
        public override Int32 FilteredRecordCount()
        { 
            // Return the number of objects in the DataSource collection that pass filtering.
            return DataObjects.OfType<Question>().Count(question => question.Name.Contains(SearchText));
        }

        void GridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.Name == "colOrderValue")
            {
                long? v1 = e.Value1 as long?;
                long? v2 = e.Value2 as long?;
                if (v1.HasValue && v2.HasValue)
                {
                    e.Result = v1.Value.CompareTo(v2.Value);
                }
                else if (e.Value1 != null)
                {
                    e.Result = 1;
                }
                else if (e.Value2 != null)
                {
                    e.Result = -1;
                }
                else
                {
                    e.Result = 0;
                }
                e.Handled = true;
            }
        }

        /// <summary>
        ///   This method is invoked when the
        ///   a Question Insert() action is chosen.
        /// </summary>
        private void OnCreateQuestion(object sender, EventArgs e)
        {
            dialogBox = new ContextDialogBoxControl(new QuestionCreate(SelectedObjects));

            // Call our base method to handle the rest of the ops
            OnCreateItem(sender, e);
        }

        /// <summary>
        ///   This method is invoked when the
        ///   a Question Group Insert() action is chosen.
        /// </summary>
        private void OnCreateQuestionGroup(object sender, EventArgs e)
        {
            dialogBox = new ContextDialogBoxControl(new QuestionGroupCreate());

            // Call our base method to handle the rest of the ops
            OnCreateItem(sender, e);
        }

        private void OnTranslateSystemQuestion(object sender, EventArgs e)
        {
            ContextViewStdMsgBoxResults result =
                WindowsForm.SetContextViewMessageBox(
                        SR.GetString(GetType(), "MESSAGE_TRANSLATE_QUESTIONS"),
                        SR.GetString(GetType(), "MESSAGE_TRANSLATE_QUESTIONS_TITLE"),
                        ContextViewStdMsgBoxButtons.YesNo,
                        ContextViewStdMsgBoxIcons.Question);

            if (result == ContextViewStdMsgBoxResults.Yes)
            {
                WaitDialog waitDialog = new WaitDialog(
                    delegate(object stateObject)
                    {
                        List<Exception> failures = new List<Exception>();
                        String Language = String.Empty;

                        try
                        {
                            ExecuteServerDBAction(delegate(PSComDBClient dbClient)
                            {
                                List<IListBoxItem> translatedQuestions =
                                    Question.TranslateSystemQuestions(
                                        CreateDataObjectType,
                                        dbClient,
                                        true);

                                DataObjects.Cast<Question>()
                                    .Where(q => translatedQuestions.Contains(q))
                                    .ForEach(
                                        delegate(Question q)
                                        {
                                            if (q.IsDuplicateDataObject(dbClient))
                                            {
                                                DuplicateErrorDialog.DeleteDuplicate(q, dbClient);
                                            }
                                            Language = q.Language.Language;
                                        });

                                //Remove old system question
                                DataObjects.Cast<Question>()
                                    .Where(q =>
                                    {
                                            return ((int)q.Type == 52 && !Question.ValidSystemQuestions.Contains(q.Name));
                                    }).ForEach(
                                        delegate(Question q)
                                        {
                                            if (q.IsDuplicateDataObject(dbClient))
                                            {
                                                DuplicateErrorDialog.DeleteDuplicate(q, dbClient);
                                            }
                                            q.Delete(dbClient);
                                            Language = q.Language.Language;
                                        });
                            });
                        }
                        catch (Exception exception)
                        {
                            failures.Add(exception);
                        }

                        // If anything happened return a failure list.
                        if (failures.Count > 0)
                        {
                            throw new Exception(SR.GetString(GetType(), "MESSAGE_TRANSLATE_SYSTEM_QUESTIONS_FAILURE", Language));
                        }

                        return null;
                    },
                    QTitle,
                    SR.GetString(GetType(), "MESSAGE_TRANSLATE_SYSTEM_QUESTIONS_WAIT"),
                    true,
                    new TimeSpan(0, 0, 1));

                waitDialog.ShowWaitDialog(this);

                RefreshRecordsNoThrow();

                System.Windows.Forms.MessageBox.Show(SR.GetString(GetType(), "MESSAGE_TRANSLATE_SYSTEM_QUESTIONS_SUCCESS"));
            }
        }

        /// <summary> UpdateActions() method, makes sure that SQL related code is done only once per task' load</summary>
        public override void UpdateActions()
        {
            // Calling base will remove the delete option on all from config selection,
            // we need to re add this after the base call if we need it.
            base.UpdateActions();

            bool canCreate;
            if (ScopeNodeProperties.Tag == null || OperatingLicense == null)
            {
                canCreate = false;
            }
            else
            {
                switch ((Scope)ScopeNodeProperties.Tag)
                {
                    case Scope.Server:
                    case Scope.Client:
                        canCreate = false;
                        break;
                    case Scope.ClientConfiguration:
                    case Scope.ClickCharge:
                        canCreate = OperatingLicense.CanCreateQuestions(true);
                        break;
                    case Scope.ServerConfiguration:
                        canCreate = OperatingLicense.CanCreateQuestions(false);
                        break;
                    default:
                    case Scope.AllTasks:
                    case Scope.AddHardware:
                    case Scope.Explorer:
                    case Scope.Refresh:
                    case Scope.Help:
                        canCreate = false;
                        break;
                }
            }

            createQuestionAction.Visible = canCreate;
            createQuestionGroupAction.Visible = canCreate;
            if (translateSystemQuestionsAction != null)
            {
                translateSystemQuestionsAction.Visible = canCreate;
            }

            // We don't need differentiation here since the ContextView.DatabaseDataSource
            // object has already managed to build the selected object structures.
            if (SelectedObjects == null ||
                SelectedObjects.Count() == 0 ||
                OperatingLicense == null ||
                (SelectedDataObject != null 
                    && SelectedDataObject.GetType() == typeof(QuestionGroup) 
                    && ((QuestionGroup)SelectedDataObject).IsChargingModelGroup))
            {
                if (toolbarActionsList.Contains(DeleteAction) == false)
                {
                    toolbarActionsList.Add(DeleteAction);
                }
                ActionsPaneCollection.Add(DeleteAction);
            }
        }

        /// <summary>
        /// If the selected object(s) contains a QuestionGroup object type,
        /// the selected object type will be doctored so that the user cannot delete
        /// the QuestionGroup object itself.
        /// This is because QuestionGroup objects have all the questions underneath them as child datarows.
        /// All we care about are the user-defined question, modifying response database IDs.
        /// </summary>
        protected override object[] RationalizeSelectedObjectsForDeletion(object[] selectedObjects)
        {
            // Reject QuestionGroup objects.
            return base.RationalizeSelectedObjectsForDeletion(
                selectedObjects
                        .Where(
                            o => 
                                (o is Question) && 
                                ((Question)o).QuestionGroup != QuestionGroup.ForUnauthenticatedAccount &&
                                ((Question)o).QuestionGroup != QuestionGroup.PaymentsForUnauthenticatedUsers)
                        .ToArray()

                        // Reject questions where selected items would result in a question 
                        // with no matching user-defined question. i.e. we cannot remove a 
                        // system question variant if one of our question groups does not contain
                        // a translated user-defined question.
                        .Where(q =>
                            DataObjectViewRoot.ServerDataObjectCache.Count<Question>(cq => cq.Name == ((Question)q).Name) > ((Question)q).QuestionGroup.OrderedQuestions.OfType<Question>().Count(question => question.Name == ((Question)q).Name))

                        //Must cast into Question Object[] to ensure method override works
                        .Select(q => q as object)
                        .ToArray()
            );
        }

        /// <summary> DeleteSelected() override, delete all</summary>
        protected override bool DeleteSelectedObjects()
        {
            // Get the list of questions to delete.
            Question[] deleteItems =
                RationalizeSelectedObjectsForDeletion(SelectedObjects.Cast<object>().ToArray())                
                        .Cast<Question>().ToArray();

            string itemDescription;
            if (deleteItems.Length == 1)
            {
                itemDescription = "'" + deleteItems[0].Name + "'";
            }
            else if (deleteItems.Length > 1)
            {
                itemDescription = "'" + deleteItems[0].Name + "' " + SR.GetString(GetType(), "MESSAGE_AND_OTHERS");
            }
            else
            {
                itemDescription = "'" + QTitle + "'";
            }
            
            ContextViewStdMsgBoxButtons buttoncombination = ContextViewStdMsgBoxButtons.YesNo;
            ContextViewStdMsgBoxIcons messageicon = ContextViewStdMsgBoxIcons.Question;
            string messagetitle = SR.GetString(GetType(), "MESSAGE_TITLE_CONFIRM_DELETE");
            ContextViewStdMsgBoxResults results = WindowsForm.SetContextViewMessageBox(SR.GetString(GetType(), "MESSAGE_CONFIRM_DELETE", itemDescription), messagetitle, buttoncombination, messageicon);            
                
            if (results == ContextViewStdMsgBoxResults.Yes)
            {
                List<Exception> failures = new List<Exception>();
                WaitDialog waitDialog = null;

                waitDialog = new WaitDialog(
                        delegate(object stateObject)
                        {
                            // Delete each selected question, collecting any failure.
                            try
                            {
                                ExecuteServerDBAction(delegate(PSComDBClient dbClient)
                                {
                                    foreach (Question deleteItem in deleteItems)
                                    {
                                        deleteItem.Delete(dbClient);
                                    }
                                });
                            }
                            catch (Exception exception)
                            {
                                failures.Add(exception);
                            }

                            // If anything happened return a failure list.
                            if (failures.Count > 0)
                            {
                                throw new Exception(
                                        failures.Aggregate(
                                                failures[0].Message,
                                                (total, next) => total + "\r\n" + next.Message));
                            }

                            return null; // Return Value (not used currently).
                        },
                        QTitle,
                        SR.GetString(GetType(), "MESSAGE_WAIT_DELETING", itemDescription),
                        false,
                        new TimeSpan(0, 0, 1));

                waitDialog.ShowWaitDialog(this);

                // Now we have deleted the data, refresh the data list view.
                RefreshRecordsNoThrow();

                // If we have any failures they will show as a list.
                if (failures.Count > 0)
                {
                    string errorMessage = SR.GetString(
                        "MESSAGE_DEVICE_DELETED_FAILURES",
                        failures.Aggregate(
                            failures[0].Message,
                            (total, next) => total + "\r\n" + next.Message));

                    WindowsForm.SetContextViewMessageBox(
                        errorMessage,
                        messagetitle,
                        buttoncombination,
                        ContextViewStdMsgBoxIcons.Error);

                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false; // we didn't delete anything
        }
    }
}
