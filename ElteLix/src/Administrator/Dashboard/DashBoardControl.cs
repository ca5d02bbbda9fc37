using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace ElteLix.Administrator.Dashboard
{
    /// <summary>The dashboard's view: its control shows the system status, the graphs and the news feed.</summary>
    public class DashBoardFormView : FormView
    {
        private DashBoardControl dashBoardControl;

        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);
            dashBoardControl = (DashBoardControl)Control;
            ContextViewRefresh.Refresh += RefreshActionHandler;
        }

        protected override void OnShutdown(SyncStatus status)
        {
            ContextViewRefresh.Refresh -= RefreshActionHandler;
            base.OnShutdown(status);
        }

        /// <summary>The node's Refresh verb, handed on through ContextViewRefresh, runs the checks again.</summary>
        private void RefreshActionHandler(ScopeNode scopeNode, AsyncStatus status)
        {
            if (scopeNode == ScopeNode)
                dashBoardControl.RefreshStatus();
        }

        protected override void OnShow()
        {
            base.OnShow();
            dashBoardControl.RefreshStatus();
        }
    }

    /// <summary>The dashboard: system status at the top, the graph selection and graphs, then the news feed.</summary>
    public class DashBoardControl : BaseUserControl, IFormViewControl
    {
        private readonly SystemStatus systemStatus = new SystemStatus();
        private readonly GraphSelectionPanel graphSelectionPanel = new GraphSelectionPanel();
        private readonly Graphs graphs = new Graphs();
        private readonly RSSViewer rssViewer = new RSSViewer();

        public DashBoardControl()
        {
            Dock = DockStyle.Fill;
            systemStatus.Dock = DockStyle.Top;
            systemStatus.Height = 130;
            graphSelectionPanel.Dock = DockStyle.Top;
            graphSelectionPanel.Visible = true;
            graphs.Dock = DockStyle.Top;
            rssViewer.Dock = DockStyle.Fill;
            graphSelectionPanel.graphSelected = graphs.graphSelected;
            graphs.graphAdded = graphSelectionPanel.AddGraphToList;
            Controls.Add(rssViewer);
            Controls.Add(graphs);
            Controls.Add(graphSelectionPanel);
            Controls.Add(systemStatus);
            graphSelectionPanel.AddGraphToList("Documents");
        }

        void IFormViewControl.Initialize(FormView view)
        {
        }

        /// <summary>Refreshes the status checks and the graphs.</summary>
        public void RefreshStatus()
        {
            systemStatus.OnRefresh();
            graphs.GraphDataCollection();
        }
    }
}
