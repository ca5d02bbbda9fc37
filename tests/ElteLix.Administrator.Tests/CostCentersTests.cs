using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.CostCenters;
using ElteLix.Administrator.ContextViews.TypeConverters;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class CostCentersTests
    {
        private static DataRow Row(string name)
        {
            return CostCenter.Populate(AdminGlobal.DBClient, "1 = 1").Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["cost_centers.name"] == name);
        }

        [Fact]
        public void NewCostCenter_StoresTheChargingModelAndRootCategoryPickedInItsLists_AndShowsThemByName()
        {
            var list = ConsoleTestFixture.LogOn();
            var model = new ChargingModelCreate { Name = "ModelT" };
            ConsoleTestFixture.Act(list, DatabaseAction.Create, model);
            DataObject.Cache.RepopulateList(typeof(ChargingModel));
            var category = new CategoryCreate { Name = "CatT" };
            JobCostEditorsTests.PropertyGridSide.Edit(category, "ChargingModel", control => JobCostEditorsTests.PropertyGridSide.Click(control, "ModelT"));
            ConsoleTestFixture.Act(list, DatabaseAction.Create, category);
            DataObject.Cache.RepopulateList(typeof(Category));
            var created = new CostCenterCreate { Name = "CCT" };

            JobCostEditorsTests.PropertyGridSide.Edit(created, "CostCenterChargingModel", control => JobCostEditorsTests.PropertyGridSide.Click(control, "ModelT"));
            JobCostEditorsTests.PropertyGridSide.Edit(created, "Category", control => JobCostEditorsTests.PropertyGridSide.Click(control, "CatT"));
            ConsoleTestFixture.Act(list, DatabaseAction.Create, created);

            var listed = new CostCenter(Row("CCT"));
            Assert.Equal(model.Id, listed.ChargingModel.Id);
            Assert.Equal(category.Id, listed.Category.Id);
            Assert.Equal("ModelT", new ListBoxItemTypeConverter<ChargingModel>().Format(null, listed.ChargingModel, null));
            Assert.Equal("CatT", new ListBoxItemTypeConverter<Category>().Format(null, listed.Category, null));
        }

        [Fact]
        public void CostCenter_IsCreatedListedUpdatedAndDeletedThroughTheGridsActions()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<DataObject>();
            var created = (CostCenter)System.Activator.CreateInstance(new CostCenter().CreateDataObjectType);
            created.Name = "Physics";

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);
            var listed = new CostCenter(Row("Physics"));
            Assert.Equal(created.Id, listed.Id);

            listed.Name = "Chemistry";
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Update, AdminGlobal.DBClient, null, listed);
            listed.Name = null;
            DataObjectGrid.dataObjectAction(list, DatabaseAction.Refresh, AdminGlobal.DBClient, null, listed);
            Assert.Equal("Chemistry", listed.Name);

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Delete, AdminGlobal.DBClient, null, listed);
            Assert.Null(Row("Chemistry"));
        }
    }
}
