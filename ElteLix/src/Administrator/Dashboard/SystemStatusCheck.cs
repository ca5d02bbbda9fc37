using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.Dashboard
{
    /// <summary>
    /// One line of the dashboard's system status: a link showing a check's status, with its tool bar.
    /// </summary>
    public abstract class SystemStatusCheck : LinkLabel
    {
        private readonly ToolTip toolTip = new ToolTip();

        /// <summary>The check's tool buttons (shown when the check has something to act on).</summary>
        protected internal ToolBar toolContainer;

        protected SystemStatusCheck() : this(string.Empty)
        {
        }

        protected SystemStatusCheck(string text)
        {
            Text = text;
            AutoSize = true;
            toolContainer = new ToolBar();
            toolContainer.Visible = false;
            toolContainer.Dock = DockStyle.Right;
            toolContainer.Buttons.Add(new ToolBarButton());
            toolContainer.Buttons.Add(new ToolBarButton());
            Controls.Add(toolContainer);
        }

        /// <summary>Raised when the check's status changes.</summary>
        public event EventHandler StatusChanged;

        /// <summary>The servers whose overall status the checks follow.</summary>
        public AllServersStatus AllServers { get; } = new AllServersStatus();

        /// <summary>Null when the check is fine, false for a warning, true for a critical issue.</summary>
        public bool? Severity { get; protected set; }

        /// <summary>Prepares the check; by default it refreshes.</summary>
        public virtual void Initialize()
        {
            Refresh();
        }

        public abstract string Status();

        public abstract string TooltipText();

        /// <summary>Shows the help page of the check.</summary>
        public virtual void Resolve()
        {
            Framework.ShowHelp(Name);
        }

        // The check's own text, which a check's Status() may start from; the shown status line takes its place in Text.
        private string ownText;

        /// <summary>Shows the current status and tool tip and tells the listeners.</summary>
        protected void UpdateStatus()
        {
            if (ownText == null)
                ownText = Text;
            Text = ownText;
            Text = Status();
            toolTip.SetToolTip(this, TooltipText());
            if (StatusChanged != null)
                StatusChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>The overall status of all servers, as the Server class reports it.</summary>
    public class AllServersStatus
    {
        public event EventHandler AllServerStatusChanged
        {
            add { Server.AllServerStatusChanged += value; }
            remove { Server.AllServerStatusChanged -= value; }
        }
    }

    /// <summary>The alerts line of the dashboard: the number of alerts on the server.</summary>
    public class AlertStatusCheck : SystemStatusCheck
    {
        private int alertCount = -1;

        public AlertStatusCheck() : base(Localization.GetString("status_alerts"))
        {
        }

        public override void Refresh()
        {
            try {
                int count = 0;
                AdminGlobal.dbConnectionManager.RunAction(client => {
                    count = ElteLix.Administrator.ContextViews.Alerts.Alert.Populate(client, string.Empty).Rows.Count;
                });
                alertCount = count;
                Severity = count > 0 ? (bool?)false : null;
            } catch (Exception e) {
                ErrorLogging.Log("AlertStatusCheck => " + e.Message);
                alertCount = -1;
                Severity = true;
            }
            if (InvokeRequired)
                Invoke(new MethodInvoker(UpdateStatus));
            else
                UpdateStatus();
        }

        public override string Status()
        {
            return Localization.GetString("status_alerts") + Localization.GetString("menu_separator") +
                (alertCount < 0 ? Localization.GetString("status_information_not_available") : alertCount.ToString());
        }

        public override string TooltipText()
        {
            return alertCount > 0 ? Localization.GetString("status_alerts_message", alertCount) : string.Empty;
        }
    }

    /// <summary>Combines the severities of the dashboard's checks.</summary>
    public static class SystemStatusReport
    {
        /// <summary>The severities (true critical, false warning) of the checks beside the one that changed.</summary>
        public static SortedSet<bool> checkStatusSeverity(object sender)
        {
            SortedSet<bool> severities = new SortedSet<bool>();
            Control check = sender as Control;
            IEnumerable<Control> checks = (check != null && check.Parent != null)
                ? (IEnumerable<Control>)new List<Control>(ControlsOf(check.Parent)) : new Control[] { check };
            foreach (Control control in checks) {
                SystemStatusCheck statusCheck = control as SystemStatusCheck;
                if (statusCheck != null && statusCheck.Severity.HasValue)
                    severities.Add(statusCheck.Severity.Value);
            }
            return severities;
        }

        private static IEnumerable<Control> ControlsOf(Control parent)
        {
            foreach (Control control in parent.Controls)
                yield return control;
        }
    }

}

namespace ElteLix.Administrator
{
    using System.Drawing;

    /// <summary>Layout constants of the dashboard and pop-ups.</summary>
    public static class Definitions
    {
        public const int PanelLabelXOffset = 10;

        public static readonly Point PaddedPopupCenterPoint = new Point(20, 20);
    }
}
