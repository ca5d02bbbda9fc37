using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElteLix.Administrator;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.PrintMigrationAssistant;
using ElteLix.Administrator.Tests;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Uniprint.BaseComClient.Tests;
using Microsoft.ManagementConsole;
using Xunit;

namespace MmcHost.Tests
{
    /// <summary>The console as start-console.sh runs it: the snap-in started in the MMC host stand-in against the server stand-in.</summary>
    public class HostTests
    {
        /// <summary>Runs the window's messages until the condition holds.</summary>
        private static void Until(Func<bool> condition)
        {
            DateTime deadline = DateTime.Now.AddSeconds(60);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static T Find<T>(Control control) where T : Control
        {
            return control as T ?? control.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
        }

        private static TreeNode Node(ConsoleWindow window, string text)
        {
            return window.Tree.Nodes[0].Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);
        }

        /// <summary>Starts the console on a thread of its own, as the host's Main does, signs in as the seeded administrator and runs the test's part.</summary>
        private static void InConsole(Action<ConsoleWindow> signedIn)
        {
            Exception failure = null;
            var ui = new Thread(() =>
            {
                try
                {
                    ServerTestFixture.Server.ToString();
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    // the snap-in reports the platforms it does not know in a dialog, which the test closes when it appears
                    using (new DialogAnswer(DialogResult.OK))
                    {
                        SnapInBase snapIn = Program.StartSnapIn(typeof(AdminSnapIn).Assembly.Location, typeof(AdminSnapIn).FullName);
                        using (var window = new ConsoleWindow(snapIn))
                        {
                            window.Show();
                            Until(() => Find<LogonControl>(window.ResultPane) != null);
                            Assert.Equal(AdminGlobal.ProductName, window.Tree.Nodes.Cast<TreeNode>().Single().Text);

                            LogonControl logon = Find<LogonControl>(window.ResultPane);
                            logon.Controls.Find("LogonID", true).Single().Text = "admin";
                            logon.Controls.Find("Password", true).Single().Text = "admin";
                            ((Button)logon.Controls.Find("LogonButton", true).Single()).PerformClick();
                            Until(() => Node(window, "Access Times") != null);

                            signedIn(window);
                            window.Close();
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            if (failure != null)
                throw new Exception("console test failed", failure);
        }

        /// <summary>
        /// The snap-in starts with its sign-in page; signing in as the seeded administrator fills the tree, whose nodes
        /// open their views. The signed-in console reads the features of the licence the server refuses as off, and
        /// records what the administrator does in the server's system log under the administrator's name; a snap-in's
        /// exception from a key in one of its dialogs is reported and the console goes on. (One start a test run: the
        /// snap-in's statics stay with the process.)
        /// </summary>
        [Fact]
        public void Console_SignsInThroughItsPage_ShowsNoLicensedNode_OpensAView_ReadsTheRefusedLicence_RecordsTheAdministratorsActions_AndSurvivesASnapInsException()
        {
            InConsole(window =>
            {
                var shown = window.Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Tag).ToList();
                Assert.Contains(shown, node => node is UsersParentNode);
                Assert.DoesNotContain(shown, node => node is PrintingNode);

                window.Tree.SelectedNode = Node(window, "Access Times");
                Until(() => Find<DataObjectViewBase>(window.ResultPane) != null);
                Assert.False(AdminGlobal.IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureScripts, false));

                AdminGlobal.RecordActionEvent("Print Jobs", "delete job", "host test");
                System.Data.DataRow row = AdminGlobal.DBClient.ExecuteDataTable("SELECT Category, UserId FROM SystemLog WHERE SubType = 'host test'").Rows.Cast<System.Data.DataRow>().Single();
                Assert.Equal(new object[] { "Print Jobs", "admin" }, row.ItemArray);

                // Escape on the print migration assistant's preview (licensed: built here, behind the licence) with a queue
                // that has no driver: the snap-in's exception is reported, as MMC does, and the dialog and the console go on.
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                System.Reflection.MethodInfo post = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                    .First(m => m.Name == "PostMessage" && m.GetParameters()[0].ParameterType == typeof(IntPtr));
                Type message = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
                using (var assistant = new MigrationAssistant())
                {
                    assistant.ShowDialog(window); // the console's answer takes a dialog once
                    var setup = (ConfigurationSetup)typeof(MigrationAssistant).GetField("configurationSetup", flags).GetValue(assistant);
                    ((ConfigurationAssistantDataObject)setup.DataObject).SelectedQueues = new System.Collections.Generic.List<QueueObject> { new QueueObject() };
                    PropertySheet preview = ((PropertySheetSelector)typeof(ConfigurationSetup).GetField("propertySheetSelectorBuildConfigurationPreview", flags).GetValue(setup)).PropertySheet;
                    preview.Open();
                    // the key queued for the dialog's loop, which takes it first; the error's message is answered, and the dialog closed
                    post.Invoke(null, new object[] { preview.AssistantPopupControl.Handle, Enum.ToObject(message, 0x100), (IntPtr)(int)Keys.Escape, IntPtr.Zero });
                    using (var close = new System.Windows.Forms.Timer { Interval = 500 })
                    {
                        close.Tick += (sender, e) => assistant.Close();
                        close.Start();
                        assistant.ShowDialog(window);
                    }
                    Assert.True(preview.IsClosed);
                }
                Assert.True(window.Enabled);
            });
        }
    }
}
