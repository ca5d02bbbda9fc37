using System.Net;
using System.Net.Sockets;
using Xunit;

namespace ElteLix.Uniprint.BaseComClient.Tests
{
    /// <summary>
    /// The server's connectivity check of a device and the spooler's printer properties.
    /// </summary>
    public class DeviceCallTests
    {
        private static PSComDBClient Client()
        {
            ServerTestFixture.Server.ToString();
            return new PSComDBClient("DBgeneral");
        }

        [Fact]
        public void DeviceGetIPStatus_ReadyWhenTheDeviceListensElseNoConnection()
        {
            var device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            int port = ((IPEndPoint)device.LocalEndpoint).Port;
            using (var db = Client())
            {
                string address;
                System.Xml.Linq.XElement state;
                Assert.Equal(IFDRConfigurationClient5.PrinterStatus.Ready, db.DeviceGetIPStatus(7, "127.0.0.1", port, 1, out address, out state));
                Assert.Equal("127.0.0.1", address);
                device.Stop();
                Assert.Equal(IFDRConfigurationClient5.PrinterStatus.NoConnection, db.DeviceGetIPStatus(7, "127.0.0.1", port, 1, out address, out state));
            }
        }

        [Fact]
        public void Spooler_AttachesAPrinterToItsPortAndSetsItsProperties()
        {
            using (var db = Client())
            using (var print = new PSComPClient("Test"))
            {
                Assert.False(db.SpoolerDetachDevice("Spooled printer"));
                Assert.True(db.SpoolerAttachDevice(3, "Spooled printer", "winspool", "LPT7"));
                Assert.True(db.SpoolerSetPrinterLevel1("Spooled printer", "Spooled printer", null, "Driver A", null, null, "Hall", null, "A comment", null));
                var printer = (System.Data.DataTable)print.GetPrinterInfo("Spooled printer");
                Assert.Equal("LPT7", printer.Rows[0]["port_name"]);
                Assert.Equal("Driver A", printer.Rows[0]["driver_name"]);
                Assert.True(db.SpoolerDetachDevice("Spooled printer"));
                Assert.Equal(string.Empty, ((System.Data.DataTable)print.GetPrinterInfo("Spooled printer")).Rows[0]["port_name"]);
            }
        }
    }
}
