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

        /// <summary>The PayPal page shows the system properties the server holds, as its reload reads them.</summary>
        [Fact]
        public void PayPalPage_ShowsTheStoredSystemPropertiesOnReload()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            string stored = Stored("SYSTEM", "PayPalBusinessEmail");
            AdminGlobal.DBClient.ExecuteDataTable("UPDATE PCSETTINGS SET PSC_VALUE = 'payments@example.org' WHERE PSC_CATEGORY = 'SYSTEM' AND PSC_NAME = 'PayPalBusinessEmail'");
            try
            {
                using (var form = new System.Windows.Forms.Form())
                using (var page = new SysPropPayPal())
                {
                    form.Controls.Add(page);
                    form.Show();
                    page.Reload();
                    Assert.Equal("payments@example.org", page.Controls.Find("BusinessAccount", true).Single().Text);
                }
            }
            finally
            {
                AdminGlobal.DBClient.ExecuteDataTable("UPDATE PCSETTINGS SET PSC_VALUE = @p0 WHERE PSC_CATEGORY = 'SYSTEM' AND PSC_NAME = 'PayPalBusinessEmail'", stored);
            }
        }

        /// <summary>Ticking document upload on the Mobile Print page stores the upload setting, and only it.</summary>
        [Fact]
        public void MobilePrintPage_DocumentUploadTicked_IsStored()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            string upload = Stored("SYSTEM", "MobilePrintEnableDocumentUpload"), finishing = Stored("SYSTEM", "MobilePrintAllowUserFinishingOptions");
            AdminGlobal.DBClient.ExecuteDataTable("UPDATE PCSETTINGS SET PSC_VALUE = 'False' WHERE PSC_CATEGORY = 'SYSTEM' AND PSC_NAME = 'MobilePrintEnableDocumentUpload'");
            try
            {
                using (var form = new System.Windows.Forms.Form())
                using (var page = new SysPropMobilePrint())
                {
                    form.Controls.Add(page);
                    form.Show();
                    page.Reload();
                    ((System.Windows.Forms.CheckBox)typeof(SysPropMobilePrint).GetField("AllowDocumentUpload",
                        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page)).Checked = true;
                    Assert.Equal(new[] { "True", finishing }, new[] { Stored("SYSTEM", "MobilePrintEnableDocumentUpload"), Stored("SYSTEM", "MobilePrintAllowUserFinishingOptions") });
                }
            }
            finally
            {
                AdminGlobal.DBClient.ExecuteDataTable("UPDATE PCSETTINGS SET PSC_VALUE = @p0 WHERE PSC_CATEGORY = 'SYSTEM' AND PSC_NAME = 'MobilePrintEnableDocumentUpload'", upload);
            }
        }
    }
}
