using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElteLix.Com;
using Xunit;

namespace ElteLix.Uniprint.BaseComClient.Tests
{
    /// <summary>
    /// PSComDBClient's calls answered by the server stand-in's database.
    /// </summary>
    public class DatabaseCallTests
    {
        private static PSComDBClient Client()
        {
            ServerTestFixture.Server.ToString();
            return new PSComDBClient("DBgeneral");
        }

        [Fact]
        public void StoredProcedures_CreateReadUpdateDeleteAnAccessTime()
        {
            using (var db = Client())
            {
                string name = "Hours " + Guid.NewGuid().ToString("N");
                Dictionary<string, object> created = db.CallStoredProcedure("PSAccessTimeCreate", new object[]
                {
                    db.SPInput("PSSECURCTL", "admin"), db.SPInput("Name", name), db.SPInput("TimeTable", 1, db.IntType),
                    db.SPInput("TimeTableDay", 2, db.IntType), db.SPInput("TimeTableStart", 480, db.IntType),
                    db.SPInput("TimeTableEnd", 1020, db.IntType), db.SPOutput("AccessTimeId")
                });
                int id = Convert.ToInt32(created["AccessTimeId"]);

                DataTable read = db.GetTable("PSACCESSTIME", "Name,TimeTableStart", string.Format("AccessTimeId = {0}", id));
                Assert.Equal(name, read.Rows[0]["Name"]);
                Assert.Equal(480, read.Rows[0]["TimeTableStart"]);

                PSComDBParameter oldName = db.SPOutput("OldName");
                db.CallStoredProcedure("PSAccessTimeModify", new object[]
                {
                    db.SPInput("AccessTimeId", id, db.IntType), db.SPInput("PSSECURCTL", "admin"), db.SPInput("Name", name + "!"),
                    db.SPInput("TimeTable", 1, db.IntType), db.SPInput("TimeTableDay", 3, db.IntType),
                    db.SPInput("TimeTableStart", 540, db.IntType), db.SPInput("TimeTableEnd", 1020, db.IntType), oldName
                });
                Assert.Equal(name, oldName.Value);
                Assert.Equal(name + "!", db.ExecuteScalar("select Name from PSACCESSTIME where AccessTimeId = @p0", id));

                Assert.Equal(1, db.Execute(new object[] { "delete from ", "PSACCESSTIME", " where AccessTimeId = ", id }));
                Assert.Empty(db.ExecuteSingleColumnQuery<int>("select AccessTimeId from PSACCESSTIME where AccessTimeId = " + id));
            }
        }

        [Fact]
        public void DescribedCall_PassesParametersByPositionAndReadsOutputs()
        {
            using (var db = Client())
            {
                int? id;
                using (db.DescribeCall("CCustomModuleInsert"))
                {
                    for (int i = 0; i <= 20; i++)
                        db.SetSpParam(i, 0);
                    db.SetSpParam(11, "Watermark");
                    db.SetSpParam(16, "wm64.dll");
                    db.ExecuteProc();
                    db.GetSpParam(22, out id);
                }
                DataTable row = db.ExecuteDataTable("select name, x64_filename, timestamp from CUSTOMMODULETABLE where id = @p0", id);
                Assert.Equal("wm64.dll", row.Rows[0]["x64_filename"]);
                Assert.Equal(8, ((byte[])row.Rows[0]["timestamp"]).Length);

                var metadata = new Dictionary<string, object>();
                using (db.DescribeCall("CCustomModuleUpdate"))
                {
                    object[] values = { 0, 0, id, "Watermark 2", "", 0, 0, "wm64.dll", 0, "", 0, 1 };
                    for (int i = 0; i < values.Length; i++)
                        db.SetSpParam(i, values[i]);
                    db.ExecuteProc();
                    db.GetSpParam<int?>(23, metadata, "timestamp");
                }
                Assert.Equal(2, metadata["timestamp"]);

                using (db.DescribeCall("CCustomModuleDelete"))
                {
                    db.SetSpParam(0, 0);
                    db.SetSpParam(1, id);
                    db.ExecuteProc();
                }
                Assert.Equal(0, ((DataTable)db.Execute("select * from CUSTOMMODULETABLE where id = @p0", id)).Rows.Count);
            }
        }

        [Fact]
        public void NamedParametersAndTheServersIdentity_SaveAReleaseStation()
        {
            using (var db = Client())
            {
                int rows = db.Execute("[dbo].[ReleaseStationUpdate]", new PSComDBParameter("@Id", 0), new PSComDBParameter("@Station.Id", 12),
                                      new PSComDBParameter("@Bank.Id", null), new PSComDBParameter("@ManagementZone.Id", 3));
                int id = (int)db.GetData("SELECT @@IDENTITY");

                DataTable station = db.Execute("[dbo].[ReleaseStationSelect]").Tables[0];
                DataRow row = station.Rows.Cast<DataRow>().Single(r => (int)r["Id"] == id);
                Assert.Equal(1, rows);
                Assert.Equal(12, row["Station.Id"]);
                Assert.Equal(DBNull.Value, row["Bank.Id"]);

                db.Execute("[dbo].[ReleaseStationDelete]", new PSComDBParameter("@Id", id));
                Assert.Equal(0, db.ExecuteDtQuery("select top 1 Id from ReleaseStation where Id = " + id).Rows.Count);
            }
        }

        [Fact]
        public void Computer_IsCreatedReadUpdatedAndDeletedOnlyWithItsCurrentTimestamp()
        {
            using (var db = Client())
            {
                string name = "PC-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                DataTable created = db.ComputerCreate(1, 2, name, "Front desk", "", 3, true, "Windows", "10", null);
                int id = Convert.ToInt32(created.Rows[0]["Id"]);

                DataRow read = db.ComputerGet(id);
                Assert.Equal("Front desk", read["displayName"]);
                Assert.Equal(true, read["active"]);
                byte[] stamp = (byte[])read["timestamp"];

                db.ComputerUpdate(id, stamp, name, "Back office", "", 1, 2, 3, false, "Windows", "11", null);
                DataRow updated = db.ComputerGet(id);
                Assert.Equal("Back office", updated["displayName"]);
                Assert.Equal(false, updated["active"]);

                var stale = Assert.Throws<PSComServerException>(() => db.ComputerDelete(id, stamp));
                Assert.Contains("changed or deleted by another user", stale.Message);
                db.ComputerDelete(id, (byte[])updated["timestamp"]);
                Assert.DoesNotContain(((DataTable)db.ComputerGet(null)).Rows.Cast<DataRow>(), r => (string)r["name"] == name);
            }
        }

        [Fact]
        public void QuestionGroup_IsCreatedReadUpdatedAndDeleted()
        {
            using (var db = Client())
            {
                string name = "Group " + Guid.NewGuid().ToString("N");
                DataTable created = db.QuestionGroupInsert(name, null, new List<int>(), true, false, false, true, false, false);
                int id = created.Rows[0].Field<int>("id");
                Assert.True(created.Rows[0].Field<bool>("hide_shortcuts"));
                Assert.Null(created.Rows[0].Field<int?>("charge_model_id"));

                DataTable modified = db.QuestionGroupModify(id, name, 4, new[] { 7, 9 }, false, true, false, true, false, true);
                Assert.Equal("7,9", modified.Rows[0]["ordered_questions"]);
                Assert.Equal(4, db.QuestionGroupSelect(id).Rows[0].Field<int?>("charge_model_id"));
                Assert.Contains(db.QuestionGroupListSelect().Rows.Cast<DataRow>(), r => r.Field<int>("id") == id);

                db.QuestionGroupDelete(id);
                Assert.Equal(0, db.QuestionGroupSelect(id).Rows.Count);
            }
        }

        [Fact]
        public void CostDiscountQuery_DeletesTheRateBreakItsFilterFinds()
        {
            int id = new Random().Next(1000, int.MaxValue);
            using (var db = Client())
                db.Execute("insert into CostDiscount (CostDiscountID, Name, UnitRangeStart, Rate) values (@p0, 'Bulk', 0, 0.1), (@p0, 'Bulk', 100, 0.08)", id);

            using (var principal = new PSComPrincipal("admin"))
            using (var client = new PSComCostDiscountClient(principal))
            {
                using (PSComCostDiscount discount = client.Fetch())
                using (PSComTableQuery query = discount.CreateQuery())
                {
                    query.Filter = CostDiscount.CostDiscountID + "=" + PS.FormatPSComValue(id) + " AND " + CostDiscount.UnitRangeStart + "=" + PS.FormatPSComValue(100);
                    Assert.Equal(1, query.Count);
                    ((PSComCostDiscountRecord)query.Records[0]).DeleteRecords();
                }
                DataTable left = client.Execute("select UnitRangeStart from CostDiscount where CostDiscountID = @p0", id);
                Assert.Equal(new object[] { 0 }, left.Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
            }
        }

        [Fact]
        public void CategoryAndChargingModel_GoThroughTheNamedProceduresWithTheirRowVersions()
        {
            using (var db = Client())
            {
                int modelId = 0;
                string model = "Model " + Guid.NewGuid().ToString("N");
                Assert.True(db.ExecuteNonQueryWErrData(PSComSO.Constants.PSQLSP[PSComSO.Constants.PSQLSPID.DBSP_CHARGINGMODEL_CREATE], (short)db.ClientID, ref modelId, model) >= 0);
                Assert.NotEqual(0, modelId);

                int categoryId = 0;
                Assert.True(db.ExecuteNonQueryWErrData(PSComSO.Constants.PSQLSP[PSComSO.Constants.PSQLSPID.DBSP_CATEGORY_CREATE], (short)db.ClientID, ref categoryId, "Dept", modelId, "Standard", 1, 0, true) >= 0);
                Assert.Equal(0, (int)db.ExecuteScalar(PSComSO.Constants.PSQLSP[PSComSO.Constants.PSQLSPID.DBSP_COSTCENTERNODE_UPDATECHARGEMODEL], categoryId, modelId, "Reduced"));

                DataTable categories = db.ExecuteDataTable(PSComSO.Constants.PSQLFTABLE[PSComSO.Constants.PSQLFTABLEID.DBFT_ADMIN_CATEGORY_GET], (short)db.ClientID, (int)PSComSO.Foras.ObjectStatus.OS_EXIST);
                DataRow category = categories.Rows.Cast<DataRow>().Single(r => (int)r["ChargeID"] == categoryId);
                Assert.Equal("Reduced", category["RTE_Rate"]);

                string update = PSComSO.Constants.PSQLSP[PSComSO.Constants.PSQLSPID.DBSP_CATEGORY_UPDATE];
                byte[] stamp = (byte[])category["Timestamp"];
                Assert.True(db.ExecuteNonQueryWErrData(update, (short)db.ClientID, stamp, categoryId, "Dept 2", modelId, "Standard", 0, 0, 0) >= 0);
                Assert.True(db.ExecuteNonQueryWErrData(update, (short)db.ClientID, stamp, categoryId, "Dept 3", modelId, "Standard", 0, 0, 0) < 0);
                Assert.Contains("changed or deleted", db.LastError);

                DataTable models = db.ExecuteDataTable(PSComSO.Constants.PSQLFTABLE[PSComSO.Constants.PSQLFTABLEID.DBFT_ADMIN_CMMODEL_GET], (short)db.ClientID, (int)PSComSO.Foras.ObjectStatus.OS_EXIST);
                DataRow modelRow = models.Rows.Cast<DataRow>().Single(r => (int)r["ChargingModelID"] == modelId);
                Assert.True(db.ExecuteNonQueryWErrData(PSComSO.Constants.PSQLSP[PSComSO.Constants.PSQLSPID.DBSP_CHARGINGMODEL_DELETE], (short)db.ClientID, (byte[])modelRow["Timestamp"], modelId) >= 0);
                Assert.DoesNotContain(((DataTable)db.ExecuteDataTable(PSComSO.Constants.PSQLFTABLE[PSComSO.Constants.PSQLFTABLEID.DBFT_ADMIN_CMMODEL_GET], (short)db.ClientID, 1)).Rows.Cast<DataRow>(),
                                      r => (int)r["ChargingModelID"] == modelId);
            }
        }

        private class Expression
        {
            public int Id { get; set; }
            public byte[] Timestamp { get; set; }
            public int OrderBy { get; set; }
            public string Match { get; set; }
            public string PreMatch { get; set; }
            public string PostMatch { get; set; }
        }

        [Fact]
        public void RegularExpressions_AreRenumberedOnInsertAndChangedOnlyAtTheirRowVersion()
        {
            using (var db = Client())
            {
                string tag = Guid.NewGuid().ToString("N");
                var first = new Expression { OrderBy = 1, Match = "a" + tag };
                db.RegularExpressionRenumber(first);
                db.RegularExpressionCreate(first);
                var second = new Expression { OrderBy = 1, Match = "b" + tag };
                db.RegularExpressionRenumber(second);
                db.RegularExpressionCreate(second);

                Func<List<DataRow>> mine = () => ((DataTable)db.RegularExpressionGetAll()).Rows.Cast<DataRow>()
                    .Where(r => ((string)r[RegularExpressionData.MatchColumnName]).EndsWith(tag)).ToList();
                Assert.Equal(new[] { "b" + tag, "a" + tag }, mine().Select(r => (string)r[RegularExpressionData.MatchColumnName]));

                DataRow row = mine()[0];
                var read = new Expression { Id = (int)row["Id"], Timestamp = (byte[])row["Timestamp"], OrderBy = 5, Match = "c" + tag };
                db.RegularExpressionUpdate(read);
                Assert.Throws<PSComServerException>(() => db.RegularExpressionDelete(read));
                Assert.Equal("c" + tag, mine().Last()[RegularExpressionData.MatchColumnName]);
            }
        }

        private enum ProcedureEnum
        {
            proc_PrintGroup
        }

        [Fact]
        public void PrintGroup_GoesThroughTheProceduresItsEnumNames()
        {
            using (var db = Client())
            {
                string name = "Floor " + Guid.NewGuid().ToString("N");
                db.Create(ProcedureEnum.proc_PrintGroup, new object[] { name, "Second floor", 1, null, null, "3#4", 7, 0, 0, "", "" });
                DataRow group = ((DataTable)db.Read(ProcedureEnum.proc_PrintGroup)).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == name);
                int id = (int)group["PrintGroupID"];
                Assert.Equal("3#4", db.Read(ProcedureEnum.proc_PrintGroup, id).FirstRow()["Printers"]);

                DataTable updated = db.Update(ProcedureEnum.proc_PrintGroup, new object[]
                    { group["LastChange"], name, "", 1, 30, null, "", "7#8#9", 0, 0, "", "", id, 0 });
                Assert.Equal(3, updated.Rows[0]["AffectedQueueCount"]);
                Assert.Throws<PSComServerException>(() => db.Update(ProcedureEnum.proc_PrintGroup, new object[]
                    { group["LastChange"], name, "", 1, 30, null, "", "", 0, 0, "", "", id, 0 }));

                db.Delete(ProcedureEnum.proc_PrintGroup, id);
                Assert.Null(db.Read(ProcedureEnum.proc_PrintGroup, id).FirstRow());
            }
        }

        private class ServerRow
        {
            public int Id { get; set; }
            public byte[] Timestamp { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public int Status { get; set; }
        }

        [Fact]
        public void Servers_ListTheStandInAndTheAlertsItRaised()
        {
            using (var db = Client())
            {
                DataRow self = ((DataTable)db.GetAllServers()).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == System.Environment.MachineName);
                var server = new ServerRow { Id = (int)self["Id"] };
                db.GetServer(server);
                Assert.Equal(1, server.Status);

                server.Description = "Print server";
                DataTable saved = db.UpdateServer(server);
                saved.Rows.Cast<DataRow>().Single();
                Assert.Equal("Print server", saved.Rows[0]["Description"]);

                string user = Guid.NewGuid().ToString("N");
                using (var printClient = new PSComPClient("tests"))
                    printClient.RaiseAlert(2, 1042, "Out of paper", user, "print", "Tray 1");
                DataTable report = db.ReadSQLAlertsReport("WHERE a.username = '" + user + "' AND " + db.SQLFragmentInDateRange("a.time", DateTime.UtcNow.AddHours(-1), null));
                DataRow alert = report.Rows.Cast<DataRow>().Single();
                Assert.Equal(System.Environment.MachineName, alert["ServerName"]);
                Assert.Equal("Out of paper", alert["Message"]);
                Assert.Equal(0, ((DataTable)db.ReadSQLAlertsReport("WHERE a.username = '" + user + "' AND " + db.SQLFragmentInDateRange("a.time", null, DateTime.UtcNow.AddHours(-1)))).Rows.Count);
            }
        }

        [Fact]
        public void UserTransactions_AreCountedDatedAndArchived()
        {
            using (var db = Client())
            {
                int user = new Random().Next(1000, int.MaxValue);
                db.Execute("insert into Transactions (TRN_USRID, TRN_TYPID, TRN_DATE, TRN_AMOUNT) values (@p0, 1, @p1, 1.5), (@p0, 2, @p2, 0.5)",
                           user, new DateTime(2024, 1, 5), new DateTime(2024, 3, 9));
                string filter = string.Format("TRN_USRID={0}", user);

                int count;
                db.GetTransactionCount_Fetched(filter + " AND (TRN_TYPID IN (2))", out count);
                Assert.Equal(1, count);
                DateTime first, last;
                db.TransactionArchive_DateRange_Fetch(filter, true, out first, out last);
                Assert.Equal(new DateTime(2024, 1, 5), first);
                Assert.Equal(new DateTime(2024, 3, 9), last);

                db.Transaction_User_Archive(filter);
                db.GetTransactionCount_Fetched(filter, out count);
                Assert.Equal(0, count);
                Assert.Equal(2, ((DataTable)db.Execute("select * from TransactionArchive where TRN_USRID = @p0", user)).Rows.Count);
            }
        }

        private static List<System.Data.SqlClient.SqlParameter> GroupParameters(string name, bool canExtend)
        {
            return new List<System.Data.SqlClient.SqlParameter>
            {
                new System.Data.SqlClient.SqlParameter("@COMPUTERGROUP", name), new System.Data.SqlClient.SqlParameter("@BRANCH", DBNull.Value),
                new System.Data.SqlClient.SqlParameter("@ALLOWSTANDALONE", true), new System.Data.SqlClient.SqlParameter("@CANEXTEND", canExtend),
                new System.Data.SqlClient.SqlParameter("@RESERVATIONTYPE", 2), new System.Data.SqlClient.SqlParameter("@POWEROFF", 30),
                new System.Data.SqlClient.SqlParameter("@REBOOTONLOGOFF", false), new System.Data.SqlClient.SqlParameter("@EXPRESSRESERVATION", false),
                new System.Data.SqlClient.SqlParameter("@SHOWEXPRESSINFO", false), new System.Data.SqlClient.SqlParameter("@SHOWLIBRARIANLOGON", false)
            };
        }

        [Fact]
        public void ComputerGroup_IsSavedWithAdoParametersAndDeletedWithItsRelations()
        {
            using (var db = Client())
            {
                string name = "Lab " + Guid.NewGuid().ToString("N");
                var create = GroupParameters(name, false);
                create.Add(new System.Data.SqlClient.SqlParameter("@OUTPUT_ID", SqlDbType.Int) { Direction = ParameterDirection.Output });
                int? rows;
                db.ExecuteStoredProcedure("INSFULLCOMPUTERGROUP", create, out rows);
                int id = db.GetOutPutParameterValue<int>("@OUTPUT_ID");
                Assert.Equal(id, create.Last().Value);

                DataRow group = db.DemandDataTable(string.Format("SELECT * FROM COMPUTERGROUPS WHERE ID = {0}", id), "COMPUTERGROUPS").Rows[0];
                Assert.True(group.Field<bool>("ALLOWSTANDALONE"));
                Assert.Null(group.Field<int?>("BRANCH"));

                var update = GroupParameters(name, true);
                update.Add(new System.Data.SqlClient.SqlParameter("@ID", id));
                update.Add(new System.Data.SqlClient.SqlParameter("@TIMESTAMP", group["TIMESTAMP"]));
                db.ExecuteStoredProcedure("UPDFULLCOMPUTERGROUP", update);
                Assert.Throws<PSComServerException>(() => db.ExecuteStoredProcedure("UPDFULLCOMPUTERGROUP", update));

                db.Execute("insert into RELCOMPUTERGROUPSTOUSERGROUPS (COMPUTERGROUPID, USERGROUPID) values (@p0, 5)", id);
                db.DeleteCompleteRecord(new[] { "COMPUTERGROUPS", "RELCOMPUTERGROUPSTOUSERGROUPS", "PROMPTVALUES", "RELCOMPUTERGROUPSTODISCOUNTS" }, id.ToString());
                Assert.Equal(0, Convert.ToInt32(db.ExecuteScalar("select count(*) from RELCOMPUTERGROUPSTOUSERGROUPS where COMPUTERGROUPID = @p0", id)));
                Assert.Equal(0, db.DemandDataTable(string.Format("SELECT * FROM COMPUTERGROUPS WHERE ID = {0}", id)).Rows.Count);
            }
        }

        [Fact]
        public void RemoveServer_ReportsItsResultAndMessageInTheOutputs()
        {
            using (var db = Client())
            {
                string name = "Server " + Guid.NewGuid().ToString("N");
                db.Execute("insert into Server (Name) values (@p0)", name);
                int id = Convert.ToInt32(db.ExecuteScalar("select Id from Server where Name = @p0", name));
                for (int attempt = 0; attempt < 2; attempt++)
                {
                    List<PSComDBParameter> outputs = PSParameterArray.Output(PSParameterFactory.Output("@vbEncrypted", SqlDbType.VarBinary),
                        PSParameterFactory.Output("@nResult", SqlDbType.SmallInt), PSParameterFactory.Output("@szMessage", SqlDbType.VarChar));
                    db.ExecuteNonQuery("PSRemoveServer", PSParameterArray.Input("@dwServerID", id, "@szPassword", "pw", "@szSalt", "salt"), outputs);
                    Assert.Equal(attempt, Convert.ToInt32(outputs[1].Value));
                    Assert.Equal(attempt == 0 ? string.Empty : "No server " + id, outputs[2].Value);
                }
            }
        }

        [Fact]
        public void QueryTable_ReadsRowsUntilTheCallbackStopsAndANullRowWhenThereAreNone()
        {
            using (var db = Client())
            using (var connection = new PSComDBConnection(db))
            {
                connection.Open();
                var names = new List<object>();
                PSComTable query = new PSComTable(connection, null);
                query.InitQueryColumns("s.Name");
                query.Command.CommandType = CommandType.Text;
                query.Command.CommandText = "select Name from ServiceType union all select 'a' union all select 'b' union all select 'c' order by 1";
                query.ReadAll(reader => { names.Add(reader["Name"]); return names.Count < 2; });
                Assert.Equal(2, names.Count);

                query.Command.CommandText = "select Name from ServiceType where 1 = 0";
                query.ReadAll(reader => { names.Add(reader["Name"]); return true; });
                Assert.Equal(DBNull.Value, names[2]);
            }
        }

        [Fact]
        public void FailingCalls_ThrowTheServersMessageOrReturnMinusOne()
        {
            using (var db = Client())
            {
                var ex = Assert.Throws<PSComServerException>(() => db.ExecuteNonQuery("select * from NoSuchTable"));
                Assert.Contains("NoSuchTable", ex.Message);
                Assert.Equal(ex.Message, db.LastError);

                Assert.Equal(-1, db.ExecuteNonQueryWErrData("insert into PSACCESSTIME (Name) values (null)"));
                Assert.NotEmpty(db.LastError);

                using (db.DescribeCall("NoSuchProcedure"))
                    Assert.Throws<PSComServerException>(() => db.ExecuteProc());
            }
        }
    }
}
