using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using ElteLix.Administrator.Controls.Wizard;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class WizardTests
    {
        private static void Next(WizardWorkFlowForm wizard)
        {
            typeof(WizardWorkFlowForm).GetMethod("Next", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, null);
        }

        [Fact]
        public void Scratch()
        {
            ConsoleTestFixture.Start();
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            DataObjectGrid.dataObjectAction(new System.ComponentModel.BindingList<ContextViews.DataObject>(), DatabaseAction.Create, AdminGlobal.DBClient, null, new JobCostMethodCreate { Name = "Wizard jcm" });
            var jcms = BindingListCache.Cache.Populate<JobCostMethod>(true);
            Console.WriteLine("jcm " + jcms.Count + " edited " + string.Join(",", jcms.Select(j => j.EditedType)));
            var type = typeof(WizardPage).Assembly.GetType("ElteLix.Administrator.Wizards.DeviceConfigurationAssistant.DeviceConfigurationAssistant");
            var wizard = (WizardWorkFlowForm)Activator.CreateInstance(type, true);
            wizard.Show();
            Console.WriteLine("page " + wizard.ActivePage.GetType().Name);
        }
    }
}
