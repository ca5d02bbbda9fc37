using System;
using System.Data;
using Xunit;

namespace ElteLix.Uniprint.BaseComClient.Tests
{
    public class SearchCriteriaTests
    {
        [Fact]
        public void TotalQuery_ReadsTheRowsOfTheNamedTableThatMeetEveryCriterion()
        {
            ServerTestFixture.Server.ToString();
            string name = "Role " + Guid.NewGuid().ToString("N");
            using (var db = new PSComDBClient("DBgeneral"))
            {
                db.ExecuteNonQuery("INSERT INTO Role (Name, Flags) VALUES (@p0, 1)", name);
                db.ExecuteNonQuery("INSERT INTO Role (Name, Flags) VALUES (@p0, 2)", name);
            }
            var table = new DataTable { TableName = "Evritro..Role" };

            DataTable byValue = table.TotalQuery("Name", new SearchCriteriaCollection(new[] { name }));
            Assert.Equal(2, byValue.Rows.Count);

            var criteria = new SearchCriteriaCollection(new SearchCriteriaCollection(
                new SearchCriteria("Name", name, MatchTypes.Exact), new SearchCriteria("Flags", 2, MatchTypes.Exact)));
            DataTable byColumns = table.TotalQuery("Name", criteria);
            Assert.Equal(1, byColumns.Rows.Count);
            Assert.Equal(2L, Convert.ToInt64(byColumns.Rows[0]["Flags"]));

            Assert.Equal(0, table.TotalQuery("Name", new SearchCriteriaCollection(new[] { name + "x" })).Rows.Count);
        }
    }
}
