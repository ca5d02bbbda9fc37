using System.ComponentModel;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class UniprintGlobalSettingsTests
    {
        /// <summary>The settings object is internal to the console: reached as its view's grid reaches it, by its descriptors.</summary>
        private static readonly System.Type SettingsType = typeof(AdminGlobal).Assembly.GetType("ElteLix.Administrator.ContextViews.UniprintGlobalSettings.UniprintGlobalSettings");

        private static object Settings
        {
            get { return SettingsType.GetField("Instance").GetValue(null); }
        }

        private static void Set(string property, object value)
        {
            TypeDescriptor.GetProperties(Settings)[property].SetValue(Settings, value);
        }

        private static void Run(string action)
        {
            AdminGlobal.dbConnectionManager.RunAction(dbClient =>
            {
                try { SettingsType.GetMethod(action).Invoke(Settings, new object[] { dbClient }); }
                catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
            });
        }

        private static System.Data.DataRow Stored()
        {
            return AdminGlobal.DBClient.ExecuteDataTable("SELECT PpeNotification, PcostThreshold FROM UniprintGlobalSettings").Rows[0];
        }

        /// <summary>The settings view writes each change of its grid through Update and shows what Refresh reads back.</summary>
        [Fact]
        public void GlobalSettings_AreSavedAndReadBack()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            try
            {
                Set("CostAcceptance", true);
                Set("CostThreshold", 3.0);
                Run("Update");
                Assert.Equal(2, System.Convert.ToInt32(Stored()["PpeNotification"]));
                Assert.Equal(3, System.Convert.ToInt32(Stored()["PcostThreshold"]));

                Set("CostThreshold", 0.0);
                Run("Refresh");
                Assert.Equal(3.0, TypeDescriptor.GetProperties(Settings)["CostThreshold"].GetValue(Settings));
            }
            finally
            {
                Set("CostAcceptance", false);
                Set("CostThreshold", 0.0);
                Run("Update");
            }
        }
    }
}
