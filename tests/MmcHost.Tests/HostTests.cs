using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Xunit;
using MmcAction = Microsoft.ManagementConsole.Action;

namespace MmcHost.Tests
{
    public class HostTests
    {
        /// <summary>The host starts a snap-in, shows its tree, opens a form view and runs a view action; closing shuts the snap-in down.</summary>
        [Fact]
        public void HostShowsTreeOpensFormViewAndTriggersAction()
        {
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    RunHost();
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
            {
                throw new Exception("host test failed", failure);
            }
        }

        private static void RunHost()
        {
            SampleSnapIn.Reset();
            SnapInBase snapIn = Program.StartSnapIn(typeof(SampleSnapIn).Assembly.Location, typeof(SampleSnapIn).FullName);
            Assert.True(SampleSnapIn.Initialized);
            using (ConsoleWindow window = new ConsoleWindow(snapIn))
            {
                window.Show();
                Application.DoEvents();

                TreeNode root = window.Tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Root", root.Text);
                Assert.Equal(new[] { "Leaf" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());

                window.Tree.SelectedNode = root.Nodes[0];
                Application.DoEvents();
                SampleControl control = window.ResultPane.Controls.OfType<SampleControl>().Single();
                Assert.Same(window.ShownView, control.InitializedWith);
                Assert.Equal(1, SampleFormView.Shown);

                LinkLabel go = window.ActionsPane.Controls.OfType<LinkLabel>().Single(l => l.Text == "Go");
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(go, new object[] { new LinkLabelLinkClickedEventArgs(go.Links[0]) });
                Assert.Equal(1, SampleFormView.Triggered);

                window.Close();
                Application.DoEvents();
                Assert.True(SampleFormView.ShutDown);
                Assert.True(SampleSnapIn.ShutDown);
            }
        }
    }

    public class SampleSnapIn : SnapIn
    {
        public static bool Initialized;
        public static bool ShutDown;

        public SampleSnapIn()
        {
            RootNode = new SampleRoot();
        }

        public static void Reset()
        {
            Initialized = ShutDown = SampleFormView.ShutDown = false;
            SampleFormView.Triggered = SampleFormView.Shown = 0;
        }

        protected override void OnInitialize()
        {
            Initialized = true;
        }

        protected override void OnShutdown(AsyncStatus status)
        {
            ShutDown = true;
        }
    }

    public class SampleRoot : ScopeNode
    {
        public SampleRoot()
        {
            DisplayName = "Root";
        }

        protected override void OnExpand(AsyncStatus status)
        {
            Children.Add(new SampleLeaf());
        }
    }

    public class SampleLeaf : ScopeNode
    {
        public SampleLeaf() : base(true)
        {
            DisplayName = "Leaf";
            FormViewDescription description = new FormViewDescription(typeof(SampleControl));
            description.DisplayName = "Form";
            description.ViewType = typeof(SampleFormView);
            ViewDescriptions.Add(description);
        }
    }

    public class SampleFormView : FormView
    {
        public static int Triggered;
        public static int Shown;
        public static bool ShutDown;

        protected override void OnInitialize(AsyncStatus status)
        {
            MmcAction go = new MmcAction("Go", "Runs the sample action");
            go.Triggered += (sender, e) => Triggered++;
            ActionsPaneItems.Add(go);
        }

        protected override void OnShow()
        {
            Shown++;
        }

        protected override void OnShutdown(SyncStatus status)
        {
            ShutDown = true;
        }
    }

    public class SampleControl : UserControl, IFormViewControl
    {
        public FormView InitializedWith;

        public void Initialize(FormView view)
        {
            InitializedWith = view;
        }
    }
}
