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
                Assert.DoesNotContain(db.ExecuteDataTable(PSComSO.Constants.PSQLFTABLE[PSComSO.Constants.PSQLFTABLEID.DBFT_ADMIN_CMMODEL_GET], (short)db.ClientID, 1).Rows.Cast<DataRow>(),
                                      r => (int)r["ChargingModelID"] == modelId);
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
