using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElteLix.Com;
using Xunit;

namespace ElteLix.Uniprint.BaseComClient.Tests
{
    /// <summary>
    /// The record calls the console's data views make, answered by the server stand-in's database.
    /// </summary>
    public class RecordCallTests
    {
        private static PSComDBClient Client()
        {
            ServerTestFixture.Server.ToString();
            return new PSComDBClient("DBgeneral");
        }

        private static string Unique(string name)
        {
            return name + " " + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void QueryBuilder_FiltersByColumnIndexOrNameAndSortsByColumns()
        {
            using (var db = Client())
            {
                int prompt = Convert.ToInt32(db.ExecuteScalar("INSERT INTO Prompts (Name, Class, Prompt) VALUES (@p0, 'b', 'x'); SELECT last_insert_rowid()", Unique("Prompt")));
                db.ExecuteNonQuery("INSERT INTO PlaceholdersForPrompt (PromptId, Position, Length, Kind) VALUES (@p0, 9, 1, 0), (@p0, 3, 2, 0), (@p1, 1, 1, 0)", prompt, prompt + 1000);

                db.SQLBuilderSelect(PSComDBClient.Table.PlaceholdersForPrompt);
                db.SQLBuilderAddFilter(1, prompt);
                db.SQLBuilderAddSort(2);
                DataTable placeholders = db.SQLBuilderGetData().Tables[0];
                Assert.Equal(new[] { 3, 9 }, placeholders.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[2])));

                db.SQLBuilderSelect(PSComDBClient.Table.Prompts);
                db.SQLBuilderAddField(2, "PromptLocalization");
                db.SQLBuilderAddFilter(PSComDBClient.Enum.Context.PromptId, prompt);
                Assert.Equal("x", db.SQLBuilderGetData().Tables[0].Rows.Cast<DataRow>().Single()["Prompt"]);

                db.SQLBuilderAddField(0, "NoSuchField");
                Assert.Throws<PSComTableException>(() => db.SQLBuilderGetData());
            }
        }

        [Fact]
        public void UserBalances_AreCreditedUpToTheLimitSetAndReadThroughTheUsersProcedure()
        {
            using (var db = Client())
            {
                string name = Unique("user");
                int user = Convert.ToInt32(db.ExecuteScalar("INSERT INTO Users (PRI_Username) VALUES (@p0); SELECT last_insert_rowid()", name));
                int purse = Convert.ToInt32(db.ExecuteScalar("INSERT INTO Purse (PUR_UserId, PUR_Label, PUR_Balance) VALUES (@p0, 2, 500); SELECT last_insert_rowid()", user));

                db.User_CreditBalance(user, 300, 0, purse);
                db.User_CreditBalance(user, 300, 1000, purse);
                db.User_SetOfflineLimit(new[] { user }, 250);
                Assert.Throws<PSComServerException>(() => db.User_SetBalance(user + 1, 0, purse));

                DataTable read = new DataTable();
                using (IDbCommand command = db.OpenCommand())
                using (IDbTransaction transaction = command.Connection.BeginTransaction())
                {
                    command.CommandText = "dbo.sp_get_users";
                    command.CommandParameters().Set("@whereClause", "PRI_Username = '" + name + "'");
                    Assert.True(command.ExecuteWithReader(transaction, reader => { read.Load(reader); return true; }));
                }
                Assert.Equal(10.0, Convert.ToDouble(read.Rows[0]["PurseLabel2"]));
                Assert.Equal(250, Convert.ToInt32(db.ExecuteScalar("SELECT PUR_OfflineLimit FROM Purse WHERE PUR_ID = @p0", purse)));

                ServerTestFixture.Server.Print.GetUser(name).Balance = 0;
                SoftwareCache.UpdateUserCache(db);
                Assert.Equal(10.0, ServerTestFixture.Server.Print.GetUser(name).Balance, 6);
            }
        }

        [Fact]
        public void Connection_FillsATemporaryTableInBulkAndRunsTheProcedureOnIt()
        {
            using (var db = Client())
            {
                int id = 900000 + new Random().Next(99999);
                PSComDBConnection connection = db.GetConnection();
                connection.Execute("CREATE TABLE #PrintGroupUpdatePrinterInsert (PrinterId int, PrinterName nchar(64));", CommandType.Text);
                DataTable table = connection.GetDataTable("SELECT * FROM #PrintGroupUpdatePrinterInsert", CommandType.Text);
                table.Rows.Add(id, "Laser");
                connection.BulkCopyDataTable("#PrintGroupUpdatePrinterInsert", new[] { "PrinterId", "PrinterName" }, table);
                connection.Execute("EXEC proc_PrintGroupUpdatePrinterInsert 0", CommandType.Text);
                Assert.Equal(1, Convert.ToInt32(connection.GetDataRow("SELECT ISNULL(SUM(Inserted), 0) FROM #PrintGroupUpdatePrinterInsert", CommandType.Text)[0]));
                connection.Execute("DROP TABLE #PrintGroupUpdatePrinterInsert", CommandType.Text);
                Assert.Equal("Laser", db.ExecuteScalar("SELECT PrinterName FROM Printer WHERE PrinterId = @p0", id));
            }
        }

        [Fact]
        public void QueueLists_CarryTheFilteredNamesAndPageThroughTheDataLog()
        {
            using (var db = Client())
            {
                int group = Convert.ToInt32(db.ExecuteScalar("INSERT INTO PrintGroup (Name) VALUES (@p0); SELECT last_insert_rowid()", Unique("Group")));
                int queue = Convert.ToInt32(db.ExecuteScalar("INSERT INTO Queue (name, print_group_id) VALUES (@p0, @p1); SELECT last_insert_rowid()", Unique("Queue"), group));
                string device = Unique("device");
                db.ExecuteNonQuery("INSERT INTO QueueDataLog (queue_id, device_name, pages) VALUES (@p0, @p1, 1), (@p0, @p1, 2), (@p0, @p1, 3)", queue, device);

                DataRow plain = db.QueueLoadAll().Tables[0].Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["id"]) == queue);
                Assert.True(plain.IsNull("PrintGroupName"));
                using (new PSComDBClient.DBGuidFilter(PSComDBClient.DBGuidFilterType.PrintGroup))
                    Assert.False(db.QueueLoadAll().Tables[0].Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["id"]) == queue).IsNull("PrintGroupName"));

                var pages = new List<int>();
                for (int after = 0; ; )
                {
                    DataTable page = db.GetQueueDataLogList(0, 2, 0, device, after).Tables[0];
                    if (page.Rows.Count == 0)
                        break;
                    pages.AddRange(page.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["pages"])));
                    after = Convert.ToInt32(page.Rows[page.Rows.Count - 1]["id"]);
                }
                Assert.Equal(new[] { 1, 2, 3 }, pages);
                Assert.Equal(queue, Convert.ToInt32(db.LoadQueueList("id", 0, 1, 0, null, queue).Tables[0].Rows[0]["id"]));
            }
        }

        [Fact]
        public void CostCenter_GoesThroughItsProceduresAndItsUsersGrantsAreReset()
        {
            using (var db = Client())
            {
                Func<object, PSComDBParameter> value = v => new PSComDBParameter(null, v);
                string name = Unique("Centre");
                DataRow created = db.Execute("CostCenter::Insert(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12)",
                    value(null), value(3), value(name), value("first"), value(1), value(null), value(null), value(null), value(null), value(true), value(5.0), value(null), value(0)).Data.Rows[0];
                int id = Convert.ToInt32(created["cost_centers.id"]);
                Assert.Single(((DataTable)db.Execute("[CostCenter::Select](@p0)", "cost_centers.name = '" + name + "'")).Rows);

                DataRow updated = db.Execute("CostCenter::Update(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14)", id, 3, null, name, "second",
                    1, null, null, null, null, 1, 5.0, null, "", created["cost_centers.time_stamp"]).Data.Rows[0];
                Assert.Equal("second", updated["cost_centers.description"]);

                db.ExecuteNonQuery("INSERT INTO cost_center_users (cost_center_id, user_id, quota, usage) VALUES (@p0, 1, 2, 3), (@p0, 2, 2, 0)", id);
                using (db.DescribeCall("UPSGrantReset"))
                {
                    db.SetSpParam(0, id);
                    db.SetSpParam(1, true);
                    db.SetSpParam(7, 10.0);
                    db.SetSpParam(8, true);
                    db.ExecuteProcForDataTable("UPSGrantReset");
                }
                db.SetSpParam(0, id);
                using (DataSet selected = db.ExecuteProcForDataSet(new DataTable { Columns = { "id" }, Rows = { { "1" }, { "2" } } }, "UPSGrantResetUsersSelected"))
                    Assert.Equal(new[] { 10.0, 2.0 }, selected.Tables[0].Rows.Cast<PSComDBRow>().OrderBy(r => r["id"]).Select(r => Convert.ToDouble(r["quota"])));

                db.Execute("CostCenter::Delete(@p0)", id);
                Assert.Equal(0, ((DataTable)db.Execute("CostCenter::Refresh(@p0)", id)).Rows.Count);
            }
        }

        [Fact]
        public void ReleaseStations_AreInsertedAndReadWithTheStationColumnsFirstAndTheConfigurationNumbersAsDecimals()
        {
            using (var db = Client())
            {
                string name = Unique("PC");
                int pc = Convert.ToInt32(db.ExecuteScalar("[dbo].[PCEvritroStationInsert]", new PSComDBParameter("@Name", name),
                    new PSComDBParameter("@Description", null), new PSComDBParameter("@OperationType", 2), new PSComDBParameter("@DefaultOperationType", 1),
                    new PSComDBParameter("@ExternalName", "ext"), new PSComDBParameter("@Bank.Id", 7), new PSComDBParameter("@PrintServer.Id", null),
                    new PSComDBParameter("@SignupServer.Id", null), new PSComDBParameter("@Accounting", false),
                    new PSComDBParameter("@AutoTrack", false), new PSComDBParameter("@SendToViewer", false)));
                db.ExecuteNonQuery("INSERT INTO mfd_to_station (mfd_id, station_id) VALUES (4, @p0), (9, @p0)", pc);

                DataRow station = db.GetDataTable("[dbo].[PSSCMEvritroStationsGet]", new PSComDBParameter("@Id", pc)).Rows.Cast<DataRow>().Single();
                Assert.Equal(13, station.Table.Columns.Count);
                Assert.Equal(new object[] { pc, name, "", 7 }, station.ItemArray.Take(4));
                Assert.Equal(new object[] { 2, 1, "ext" }, station.ItemArray.Skip(7).Take(3));
                Assert.Equal(new[] { "4", "9" }, ((string)station[12]).Split('\n').OrderBy(s => s));
                Assert.Contains(db.GetDataTable("[dbo].[PSSCMEvritroStationsGet]", new PSComDBParameter("@Id", -1)).Rows.Cast<DataRow>(), r => (int)r[0] == pc);

                string edi = Unique("EDI");
                int config = Convert.ToInt32(db.ExecuteScalar("[dbo].[ETSTcpipConfigInsert]", new PSComDBParameter("@Name", edi),
                    new PSComDBParameter("@TerminalType80", 0x80), new PSComDBParameter("@Udf2", ""), new PSComDBParameter("@Attributes", "0")));
                db.ExecuteNonQuery("[dbo].[UpdateStationConfig]", new PSComDBParameter("@Id", config), new PSComDBParameter("@Udf2", "/IdleTimeOut=5"),
                    new PSComDBParameter("@Attributes", "3"));

                DataTable configs;
                db.GetETSTcpipConfigs(out configs, DayOfWeek.Sunday, DayOfWeek.Sunday);
                DataRow row = configs.Rows.Cast<DataRow>().Single(r => r.Field<string>("TcpipConfigName") == edi);
                Assert.Equal(new object[] { config, edi, "" }, row.ItemArray.Take(3));
                Assert.Equal(config, row.Field<decimal>("TcpipConfigID"));
                Assert.Equal(128m, row.Field<decimal>("TerminalType80"));
                Assert.Equal("/IdleTimeOut=5", row["Udf2"]);
                Assert.Equal("3", row["Attributes"]);
            }
        }
    }
}
