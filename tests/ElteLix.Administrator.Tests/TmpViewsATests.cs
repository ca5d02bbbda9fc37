using Xunit;
namespace ElteLix.Administrator.Tests
{
    public class TmpViewsATests
    {
        [Fact]
        public void Tmp()
        {
            ConsoleTestFixture.Start();
            if (AdminGlobal.SynchronizationContext == null)
                AdminGlobal.SynchronizationContext = new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var b = new ElteLix.Administrator.ContextViews.Branches.BranchCreate();
            b.ResetValues();
        }
    }
}
