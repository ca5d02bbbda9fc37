using System;
using System.Data;
using System.Linq;
using ElteLix.Com;
using Xunit;

namespace ElteLix.Uniprint.BaseComClient.Tests
{
    /// <summary>
    /// One conversation of each client kind through the server stand-in, the clients configured from the registry.
    /// </summary>
    public class ClientConversationTests
    {
        private static string Unique(string name)
        {
            return name + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        [Fact]
        public void PrintClient_CreatesAPrinterAndListsItWithItsComment()
        {
            var server = ServerTestFixture.Server;
            string name = Unique("P");
            using (var client = new PSComPClient("tests"))
            {
                Assert.True(client.CreatePrinter("Laser", name, "Driver A", "LPT1:", "", "first\tfloor\\2"));
                Assert.False(client.CreatePrinter("Laser", name, "Driver A", "LPT1:", "", "again"));

                DataTable printers = client.PrinterList();
                DataRow row = printers.Rows.Cast<DataRow>().Single(r => (string)r["printer_name"] == name);
                Assert.Equal("first\tfloor\\2", row["comment"]);
            }
        }

        [Fact]
        public void PrintClient_MovesAndDeletesAJobOnlyWithItsPassword()
        {
            var server = ServerTestFixture.Server;
            string queue = Unique("Q");
            var job = server.Print.AddJob(queue, "alice", "Report", "P1", "Group1", 3, "secret");
            using (var client = new PSComPClient("tests"))
            {
                DataTable jobs = client.ListJobsQueue(queue);
                Assert.Equal(job.Id.ToString(), jobs.Rows.Cast<DataRow>().Single()["job_id"]);

                Assert.Throws<PSComServerException>(() => client.DeleteJob(job.Id, "wrong", 1));
                client.MoveQueuedPrintJobTo((int)job.Id, "Group2", "secret");
                Assert.Equal("Group2", ((DataTable)client.ListJobsQueue(queue)).Rows[0]["print_group"]);
                client.DeleteJob(job.Id, "secret", 1);

                Assert.Equal(0, ((DataTable)client.ListJobsQueue(queue)).Rows.Count);
            }
        }

        [Fact]
        public void PrintClient_ReleasesQueuedJobsToAPrinter()
        {
            var server = ServerTestFixture.Server;
            string queue = Unique("Q");
            var job = server.Print.AddJob(queue, "alice", "Report", "P1", "Group1", 3, "secret");
            using (var client = new PSComPClient("tests"))
            {
                client.PrintPrintJobs(new[] { (int)job.Id }, "P2");

                DataRow row = ((DataTable)client.ListJobsQueue(queue)).Rows.Cast<DataRow>().Single();
                Assert.Equal("P2", row["printer"]);
                Assert.Equal("Printed", row["status"]);
                Assert.Throws<PSComServerException>(() => client.PrintPrintJobs(new[] { (int)job.Id + 1000 }, "P2"));
            }
        }

        [Fact]
        public void DatabaseClient_SavesAJobsSpoolDataToAFile()
        {
            var server = ServerTestFixture.Server;
            var job = server.Print.AddJob(Unique("Q"), "alice", "Report", "P1", "Group1", 1);
            job.Data = new byte[] { 27, 69, 0, 255 };
            string file = System.IO.Path.GetTempFileName();
            using (var db = new PSComDBClient("tests"))
                db.SpoolDataToFile(file, "P1", (int)job.Id, "alice");
            Assert.Equal(job.Data, System.IO.File.ReadAllBytes(file));
            System.IO.File.Delete(file);
        }

        [Fact]
        public void AccountsClient_CreditsABalanceAndRefusesAnUncoveredTransfer()
        {
            ServerTestFixture.Server.ToString();
            string user = Unique("bob");
            using (var client = new PSComAccountsClient("tests"))
            {
                client.UserBalanceCredit(user, "", "cashier", 5.0, 0);
                DataTable balance = client.UserBalanceGet(user);
                Assert.Equal(5.0, Convert.ToDouble(balance.Rows[0]["balance"]), 6);

                Exception ex = Assert.ThrowsAny<Exception>(() => client.TransferFunds(Unique("carol"), user, 10.0));
                Assert.StartsWith("TransferFunds:", ex.Message);
            }
        }

        [Fact]
        public void ReservationClient_SchedulesAReservationAndRefusesAClash()
        {
            ServerTestFixture.Server.ToString();
            string user = Unique("dave");
            DateTime start = DateTime.Today.AddDays(1).AddHours(10);
            using (var client = new PSComSUClient("tests"))
            {
                PSComDecodePacket made = client.MakeScheduledReservation(user, 7, 2, 60, 0, start, 0, "PC1", 0);
                Assert.NotEqual("0", made.equatedResponse()[0]);

                DataTable scheduled = client.ListUserScheduledReservations(user);
                Assert.Equal(start.ToString("yyyy-MM-dd HH:mm:ss"), scheduled.Rows.Cast<DataRow>().Single()["start_time"]);

                PSComDecodePacket clash = client.MakeScheduledReservation(Unique("x"), 7, 2, 30, 0, start.AddMinutes(30), 0, "PC1", 0);
                Assert.Equal("0", clash.equatedResponse()[0]);
            }
        }

        [Fact]
        public void ServiceClient_FindsTheServiceConnectionAndRunsTheClientThroughItsPool()
        {
            var server = ServerTestFixture.Server;
            string name = Unique("S");
            PSServiceClient.ApplicationName = "tests";

            PSServiceClient.Execute<PSComPClient>(client => client.CreatePrinter("Laser", name, "D", "LPT1:", "", ""));
            DataTable printers = PSServiceClient.Execute<PSComPClient, DataTable>(client => client.GetPrinterInfo(name));

            Assert.Equal(name, printers.Rows[0]["printer_name"]);
            Assert.Equal(server.Port, PSServiceClient.GetConnection<PSComPClient>().Port);
        }
    }
}
