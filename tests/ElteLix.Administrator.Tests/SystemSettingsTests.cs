using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.SystemSettings;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class SystemSettingsTests
    {
        private static string Stored(string category, string name)
        {
            return AdminGlobal.DBClient.ExecuteDataTable("SELECT PSC_VALUE FROM PCSETTINGS WHERE PSC_CATEGORY = @p0 AND PSC_NAME = @p1", category, name)
                .Rows.Cast<DataRow>().Select(r => r[0] as string).SingleOrDefault();
        }

        /// <summary>The Printing page stores its edits through the release settings, which read them back on the next reload.</summary>
        [Fact]
        public void ReleaseSetting_IsStoredAndReloaded()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            SecureReleaseConfigurationProperties settings = SecureReleaseConfigurationProperties.Instance;

            settings.FreeReprintTag = "FREE";
            Assert.Equal("FREE", Stored("UPRELEASE", "SR_FREEREPRINTTAG"));

            AdminGlobal.DBClient.ExecuteDataTable("UPDATE PCSETTINGS SET PSC_VALUE = @p0 WHERE PSC_CATEGORY = 'UPRELEASE' AND PSC_NAME = 'SR_FREEREPRINTTAG'", "AGAIN");
            settings.ReloadData();
            Assert.Equal("AGAIN", settings.FreeReprintTag);
        }

        /// <summary>The Mobile Print and PayPal pages read their properties through the connection; the schema ships their defaults.</summary>
        [Fact]
        public void SystemProperty_IsWrittenAndReadThroughTheConnection()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var connection = new SystemPropertiesConnection();
            Assert.Equal("1", connection.SysProperty("MobilePrintDefaultCopies"));

            connection.SetSysProperty("MobilePrintDefaultCopies", 2);
            try
            {
                Assert.Equal("2", connection.SysProperty("MobilePrintDefaultCopies"));
            }
            finally
            {
                connection.SetSysProperty("MobilePrintDefaultCopies", 1);
            }
        }
    }
}
