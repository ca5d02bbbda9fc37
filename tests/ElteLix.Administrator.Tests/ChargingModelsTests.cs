using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.CostCenters;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class ChargingModelsTests
    {
        [Fact]
        public void ChargingModel_IsCreatedFromTheCostCenterViewsListWithoutJoiningIt()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var list = new BindingList<CostCenter>();
            var created = (ChargingModel)System.Activator.CreateInstance(new ChargingModel().CreateDataObjectType);
            created.Name = "Tariff A2";

            DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, AdminGlobal.DBClient, null, created);

            Assert.Empty(list);
            Assert.Contains(ChargingModel.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>(), r => r.ItemArray.Contains("Tariff A2"));
        }
    }
}
