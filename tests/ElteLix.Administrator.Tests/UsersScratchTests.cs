using System.ComponentModel;
using ElteLix.Administrator.ContextViews.Users;
using Xunit;
namespace ElteLix.Administrator.Tests
{
    public class UsersScratchTests
    {
        [Fact]
        public void Scratch()
        {
            ConsoleTestFixture.Start();
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            string bad = "";
            var u = new UserCreate();
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(u))
            {
                try { pd.GetValue(u); pd.Converter.ConvertToString(pd.GetValue(u)); } catch (System.Exception e) { bad += pd.Name + ": " + e + "\n"; }
            }
            foreach (User x in ElteLix.Administrator.ContextViews.BindingListCache.Cache.Populate<User>()) bad += "[" + x.LogonId + "/" + x.LastName + "/" + x.Active + "]";
            Assert.Equal("", bad);
        }
    }
}
