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

        /// <summary>
        /// The snap-in starts with its sign-in page; signing in as the seeded administrator fills the tree, whose nodes
        /// open their views; the licence the server refuses leaves its features unlicensed; closing shuts the snap-in down.
        /// </summary>
        [Fact]
        public void Console_SignsInThroughItsPage_FillsItsTreeAndOpensAView_WithTheRefusedLicencesFeaturesOff()
        {
            Exception failure = null;
            var ui = new Thread(() =>
            {
                try
                {
                    RunConsole();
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

        private static void RunConsole()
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

                    window.Tree.SelectedNode = Node(window, "Access Times");
                    Until(() => Find<DataObjectViewBase>(window.ResultPane) != null);

                    Assert.False(AdminGlobal.IsFeatureLicenced(PSLicence.ELicenceFeature.FeatureScripts, false));
                    window.Close();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }
    }
}
