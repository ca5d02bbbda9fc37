using ElteLix.Uniprint.BaseComClient.Tests;
using System.ComponentModel;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.DiscountRates;
using ElteLix.Com;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class ErrorPathTests
    {
        [Fact]
        public void DataObjectAction_ServerNotListening_ThrowsAndLeavesTheListAlone()
        {
            ConsoleTestFixture.Start();
            ServerTestFixture.PointRegistryAt(ServerTestFixture.FreePort());
            try
            {
                var list = new BindingList<DataObject>();
                AdminGlobal.dbConnectionManager.RunAction(client =>
                    Assert.ThrowsAny<PSComConnectionException>(() =>
                        DataObjectGrid.dataObjectAction(list, DatabaseAction.Create, client, null, new DiscountRateCreate { Name = "Unreached" })));
                Assert.Empty(list);
            }
            finally
            {
                ConsoleTestFixture.Start();
            }
        }
    }
}
