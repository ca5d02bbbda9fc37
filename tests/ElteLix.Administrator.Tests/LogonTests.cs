using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class LogonTests
    {
        [Fact]
        public void AdministratorLogon_AcceptsTheSeededAdminAndRefusesAWrongPassword()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            Assert.Equal(Services.LogonResult.Failed, AdminGlobal.LogonServices.Logon("admin", "wrong", true, false));
        }
    }
}
