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
            // a port bound without listening: a connection is refused, and nothing else can take the port meanwhile
            using (var closed = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp))
            {
                closed.Bind(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0));
                ServerTestFixture.PointRegistryAt(((System.Net.IPEndPoint)closed.LocalEndPoint).Port);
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
}
