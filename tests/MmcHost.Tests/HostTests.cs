using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElteLix.Administrator;
using ElteLix.Administrator.ContextViews;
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
        /// records what the administrator does in the server's system log under the administrator's name. (One start a
        /// test run: the snap-in's statics stay with the process.)
        /// </summary>
        [Fact]
        public void Console_SignsInThroughItsPage_ShowsNoLicensedNode_OpensAView_ReadsTheRefusedLicence_AndRecordsTheAdministratorsActions()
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
            });
        }
    }
}
