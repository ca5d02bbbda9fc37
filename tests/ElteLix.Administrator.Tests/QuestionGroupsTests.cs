using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.QuestionGroups;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class QuestionGroupsTests
    {
        private static DataRow GroupRow(string name)
        {
            return QuestionGroup.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["name"] == name);
        }

        /// <summary>Questions are internal to the console: made and edited as the property grid does, by their descriptors.</summary>
        private static readonly System.Type QuestionType = typeof(QuestionGroup).Assembly.GetType("ElteLix.Administrator.ContextViews.QuestionGroups.Question");

        private static DataRow QuestionRow(string name)
        {
            return AdminGlobal.DBClient.ExecuteDataTable("SELECT * FROM Question WHERE Name = @p0", name).Rows.Cast<DataRow>().SingleOrDefault();
        }

        private static DataObject ListedQuestion(string name)
        {
            return (DataObject)System.Activator.CreateInstance(QuestionType, QuestionRow(name));
        }

        private static void Set(object component, string property, object value)
        {
            TypeDescriptor.GetProperties(component)[property].SetValue(component, value);
        }

        /// <summary>A question's QuestionGroup shows the group's name (drop-down, pane and grid use the property's converter).</summary>
        [Fact]
        public void QuestionsGroupConverter_ShowsTheGroupsName()
        {
            ConsoleTestFixture.LogOn();
            var question = System.Activator.CreateInstance(QuestionType);
            var group = new QuestionGroup { Name = "Project codes" };
            Set(question, "QuestionGroup", group);
            Assert.Equal("Project codes", TypeDescriptor.GetProperties(question)["QuestionGroup"].Converter.ConvertToString(group));
        }

        /// <summary>A question made with Insert in the questions view (Context Popups) is listed in its grid at once.</summary>
        [Fact]
        public void Insert_InTheQuestionsView_ListsTheQuestionAtOnce()
        {
            ConsoleTestFixture.LogOn();
            var group = (QuestionGroup)System.Activator.CreateInstance(new QuestionGroup().CreateDataObjectType);
            group.Name = "Listed codes";
            DataObjectGrid.dataObjectAction(null, DatabaseAction.Create, AdminGlobal.DBClient, null, group);
            using (var form = new System.Windows.Forms.Form())
            using (var view = (DataObjectView)System.Activator.CreateInstance(QuestionType.Assembly.GetType("ElteLix.Administrator.ContextViews.QuestionGroups.QuestionDataView"), true))
            {
                form.Controls.Add(view);
                form.Show();
                // the console's thread is the one its windows run on
                AdminGlobal.SynchronizationContext = System.Threading.SynchronizationContext.Current;
                view.Grid.RefreshRecords(null);
                var question = (DataObject)System.Activator.CreateInstance(((ICreateDataObject)System.Activator.CreateInstance(QuestionType)).CreateDataObjectType);
                Set(question, "Name", "Q-code");
                Set(question, "QuestionGroup", new QuestionGroup(GroupRow("Listed codes")));
                using (new DialogAnswer(System.Windows.Forms.DialogResult.OK))
                    view.InsertRecord(question, System.EventArgs.Empty);

                var grid = view.Grid.GridView;
                Assert.Contains(Enumerable.Range(0, grid.RowCount).Select(grid.GetRow).OfType<DataObject>(), o => o.Id == System.Convert.ToInt32(QuestionRow("Q-code")["Id"]));
            }
        }

        [Fact]
        public void QuestionGroupAndQuestion_AreCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            // the snap-in's UI context, which the data object cache sends to (ConsoleTestFixture does not make it)
            System.Threading.SynchronizationContext before = AdminGlobal.SynchronizationContext;
            AdminGlobal.SynchronizationContext = before ?? new System.Threading.SynchronizationContext();
            try
            {
                var list = new BindingList<DataObject>();
                var group = (QuestionGroup)System.Activator.CreateInstance(new QuestionGroup().CreateDataObjectType);
                group.Name = "Project codes";
                DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, group);
                var listedGroup = new QuestionGroup(GroupRow("Project codes"));

                var question = (DataObject)System.Activator.CreateInstance(((ICreateDataObject)System.Activator.CreateInstance(QuestionType)).CreateDataObjectType);
                Set(question, "Name", "Which project?");
                Set(question, "QuestionGroup", listedGroup);
                DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, question);
                Assert.Equal(listedGroup.Id, System.Convert.ToInt32(QuestionRow("Which project?")["QuestionGroupId"]));

                var listedQuestion = ListedQuestion("Which project?");
                Set(listedQuestion, "Name", "Which course?");
                DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listedQuestion);
                Assert.NotNull(QuestionRow("Which course?"));
                listedGroup.Name = "Course codes";
                DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listedGroup);
                Assert.Null(GroupRow("Project codes"));

                DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listedQuestion);
                DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listedGroup);
                Assert.Null(QuestionRow("Which course?"));
                Assert.Null(GroupRow("Course codes"));
            }
            finally
            {
                AdminGlobal.SynchronizationContext = before;
            }
        }
    }
}
