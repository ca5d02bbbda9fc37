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

        private static void Set(Control wizard, string name, string text)
        {
            wizard.Controls.Find(name, true).Single().Text = text;
        }

        [Fact]
        public void Scratch()
        {
            ConsoleTestFixture.Start();
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            DataObjectGrid.dataObjectAction(new System.ComponentModel.BindingList<ContextViews.DataObject>(), DatabaseAction.Create, AdminGlobal.DBClient, null, new JobCostMethodCreate { Name = "Wizard jcm" });
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Drivers (Name, SupportsDirectPrint, SupportsVistaDriver, ModelName, Server) VALUES (@p0, 1, 1, @p1, @p2)", "Wizard driver", "Wizard model", AdminGlobal.ServerName);
            Console.WriteLine("servers " + string.Join(",", BindingListCache.Cache.Populate<ContextViews.Servers.Server>(true).Select(x => x.Name)));
            var jcms = BindingListCache.Cache.Populate<JobCostMethod>(true);
            Console.WriteLine("jcm " + jcms.Count + " edited " + string.Join(",", jcms.Select(j => j.EditedType)));
            var type = typeof(WizardPage).Assembly.GetType("ElteLix.Administrator.Wizards.DeviceConfigurationAssistant.DeviceConfigurationAssistant");
            var wizard = (WizardWorkFlowForm)Activator.CreateInstance(type, true);
            wizard.Show();
            Console.WriteLine("page " + wizard.ActivePage.GetType().Name);
            Set(wizard, "textBoxDeviceName", "Wizard device");
            Set(wizard, "textBoxNetworkAddress", "10.0.0.9");
            Next(wizard);
            ((RadioButton)wizard.Controls.Find("directPrint", true).Single()).Checked = true;
            Console.WriteLine("after radio page " + wizard.ActivePage.GetType().Name);
            Next(wizard); Next(wizard);
            Console.WriteLine("page " + wizard.ActivePage.GetType().Name);
            Console.WriteLine(string.Join(",", wizard.ActivePage.Controls.Cast<Control>().Select(c => c.Name + ":" + c.GetType().Name)));
            foreach (var n in new[] { "comboBoxServer", "comboBoxDriver" }) { var cb = (ComboBox)wizard.ActivePage.Controls.Find(n, true).Single(); Console.WriteLine(n + " items " + cb.Items.Count); if (cb.Items.Count > 0) cb.SelectedIndex = 0; }
            Set(wizard.ActivePage, "textBoxQueueName", "WizQueue");
            ((ComboBox)wizard.ActivePage.Controls.Find("comboBoxServer", true).Single()).SelectedIndex = 0;
            Next(wizard); Console.WriteLine("page " + wizard.ActivePage.GetType().Name + " err " + wizard.ActivePage.ErrorText);
            foreach (var n in new[] { "comboBoxServer", "comboBoxStationType" }) { var cb = (ComboBox)wizard.ActivePage.Controls.Find(n, true).Single(); Console.WriteLine(n + " items " + cb.Items.Count); if (cb.Items.Count > 0) cb.SelectedIndex = 0; }
            Set(wizard.ActivePage, "textBoxName", "WizStation");
            for (int i = 0; i < 3; i++)
            {
                Next(wizard);
                Console.WriteLine("page " + wizard.ActivePage.GetType().Name + " err " + wizard.ActivePage.ErrorText);
            }
        }
    }
}
