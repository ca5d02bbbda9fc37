using System;
using System.Windows.Forms;

namespace ElteLix.Administrator.ServersViewContext
{
    /// <summary>The server panel's construction, status line and the walk over its sections.</summary>
    partial class ServerContentPanel
    {
        private readonly StatusLine statusLine = new StatusLine();

        public ServerContentPanel()
        {
            InitControl();
        }

        /// <summary>Raised when the server's name or description changed.</summary>
        public event EventHandler ServerInfoChanged;

        /// <summary>The panel's status line.</summary>
        public StatusLine FrameworkControl
        {
            get { return statusLine; }
        }

        /// <summary>Tells the service panels that the server's information changed.</summary>
        public void OnServerInfoChanged()
        {
            EventHandler handler = ServerInfoChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the action on a section and, for a titled wrapper, on the controls it holds
        /// (a nested server panel walks its own sections).
        /// </summary>
        internal static void EnumEcoControlsDelegate(Control control, Action<Control> action)
        {
            action(control);
            if (control is ElteLix.Administrator.Controls.ExpandablePanel) {
                foreach (Control child in control.Controls) {
                    if (!(child is ServerContentPanel))
                        action(child);
                }
            }
        }

        /// <summary>A one-line message shown with the server panel.</summary>
        public sealed class StatusLine
        {
            public string Message { get; private set; }

            public void ShowMessage(string message)
            {
                Message = message;
            }

            public void ClearMessage()
            {
                Message = string.Empty;
            }
        }
    }

    partial class ServiceContentPanel
    {
        /// <summary>Sets the panel's caption from its service.</summary>
        private void InitComponent()
        {
            SuspendLayout();
            Name = GetType().Name;
            Dock = DockStyle.Top;
            if (service != null)
                CaptionText = service.Name;
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// A section of the server panel for one of the server's services, found by its type; it shows the
    /// service's name and status.
    /// </summary>
    class NamedServicePanel : ServiceContentPanel
    {
        private readonly Label statusLabel = new Label();

        protected NamedServicePanel(ServerContentPanel serverContentPanel, string serviceType)
            : base(FindService(serverContentPanel, serviceType), serverContentPanel)
        {
            statusLabel.AutoSize = true;
            AddContentControl(statusLabel);
            UpdateDisplay();
        }

        private static ElteLix.Administrator.ContextViews.Servers.Service FindService(ServerContentPanel panel, string serviceType)
        {
            if (panel == null || panel.Server == null || panel.Server.Services == null)
                return null;
            foreach (ElteLix.Administrator.ContextViews.Servers.Service service in panel.Server.Services) {
                if (string.Equals(service.ServiceType, serviceType, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(service.Name, serviceType, StringComparison.OrdinalIgnoreCase))
                    return service;
            }
            return null;
        }

        public override void UpdateDisplay()
        {
            if (service == null)
                return;
            CaptionText = service.Name;
            statusLabel.Text = service.Status.ToString();
        }
    }

    class MasterServicePanel : NamedServicePanel
    {
        public MasterServicePanel(ServerContentPanel panel) : base(panel, "Master") { }
    }

    class SignupServicePanel : NamedServicePanel
    {
        public SignupServicePanel(ServerContentPanel panel) : base(panel, "PrintSignup") { }

        /// <summary>Redraws the sign-up service's section.</summary>
        public void UpdateServices()
        {
            UpdateDisplay();
        }
    }

    class PrintManagerServicePanel : NamedServicePanel
    {
        public PrintManagerServicePanel(ServerContentPanel panel) : base(panel, "PrintManager") { }
    }

    class MonitorServicePanel : NamedServicePanel
    {
        public MonitorServicePanel(ServerContentPanel panel) : base(panel, "Monitor") { }
    }

    class CaptureServicePanel : NamedServicePanel
    {
        public CaptureServicePanel(ServerContentPanel panel) : base(panel, "Capture") { }
    }

    class EdiServicePanel : NamedServicePanel
    {
        public EdiServicePanel(ServerContentPanel panel) : base(panel, "Edi") { }
    }

    class CorporateAdministratorServicePanel : NamedServicePanel
    {
        public CorporateAdministratorServicePanel(ServerContentPanel panel) : base(panel, "CorporateAdmin") { }
    }

    partial class ServerDetailContext
    {
        public ServerDetailContext(ServerContentPanel serverContentPanel)
        {
            this.serverContentPanel = serverContentPanel;
            InitializeComponent();
        }
    }
}
