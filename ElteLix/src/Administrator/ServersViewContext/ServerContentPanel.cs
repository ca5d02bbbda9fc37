/*
 * Represents one server as a stack of sub-panels. It creates its own Server object, loads it, and
 * adds a details section followed by one panel for each service the loaded server reports. Each
 * sub-panel receives this panel in its constructor and reaches the shared Server through it.
 * Events from the Server drive refreshes: PropertyChanged recomputes the height, OnServicesLoaded
 * redraws the service panels, and OnEdiServicesStatusChanged redraws the EDI panels and drops the
 * sign-up section if the service has gone. UpdateServices and UpdateDisplay are the entry points
 * for outside callers. Both walk the children through EnumEcoControlsDelegate and dispatch on each
 * child's type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ElteLix.Administrator.ContextViews.Admins;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Controls;
using static ElteLix.Administrator.Resources;
using ElteLix.Library.Configuration;
using ElteLix.Shared.Library;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ServersViewContext
{
    [ToolboxItem(false)]
    partial class ServerContentPanel : CollapsablePanel
    {
        /// <summary>
        /// Null until AddServerDetail creates it; the ServerName and ServerID properties
        /// dereference it without a check.
        /// </summary>
        Server server;
        private object updateLock = new object();//custom lock object
        /// <summary>
        /// Docks at the top with automatic sizing off, so the height is set only by FixPanelHeight.
        /// </summary>
        void InitControl()
        {
            this.Dock = DockStyle.Top;
            this.AutoSize = false;
            this.AutoFit = false;
            this.server = null;

            AddServerDetail();
        }

        object UpdateLockObject
        {
            get { lock (updateLock) { return updateLock; } }
            set { lock (updateLock) { updateLock = value; } }
        }

        public Server Server { get { return server; } }
        public string ServerName { get { return server.ServerName; } }
        public Int32 ServerID { get { return server.ServerId; } }

        /// <summary>
        /// Finishes any pending edit when the Server supports IEditableObject. In the code shown it
        /// returns true on every path, including when no server exists;
        /// ServerServicesControl.ValidateChildren stops only on a false result.
        /// </summary>
        public bool UpdateDatabase()
        {

            if (this.server == null) return true;
            if (this.server is IEditableObject)
            {
                ((IEditableObject)this.server).EndEdit();
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.server != null)
                {
                    // Removing through a new delegate works because delegates compare equal when
                    // they have the same target and method.
                    this.server.PropertyChanged -= new PropertyChangedEventHandler(server_PropertyChanged);
                    this.server.OnServicesLoaded -= new EventHandler(server_OnServicesLoaded);
                    this.server.OnEdiServicesStatusChanged -= new EventHandler(server_OnEdiServicesStatusChanged);
                    this.server = null;
                }
            }

            base.Dispose(disposing);

        }

        /// <summary>
        /// Builds the whole panel. The details section is added first. The Server is then created,
        /// subscribed and loaded, so events raised during LoadDirect already reach the handlers,
        /// and the Has… flags are read only after loading.
        /// </summary>
        void AddServerDetail()
        {
            ServerDetailContext serverDetail = new ServerDetailContext(this);
            serverDetail.Dock = DockStyle.Top;
            // A fixed height that matches the designer size of ServerDetailContext.
            serverDetail.Height = 150;
            ExpandablePanel serverDetailPanel = new ExpandablePanel(Resources.ObjectNames.ServerPanelServerDetails, false);
            serverDetailPanel.Expand();
            serverDetailPanel.AutoFit = false;
            serverDetailPanel.Dock = DockStyle.Top;
            serverDetailPanel.AutoScroll = true;
            serverDetailPanel.Controls.Add(serverDetail);
            this.Controls.Add(serverDetailPanel);

            this.server = new Server();
            this.server.PropertyChanged += new PropertyChangedEventHandler(server_PropertyChanged);
            this.server.OnServicesLoaded += new EventHandler(server_OnServicesLoaded);
            this.server.OnEdiServicesStatusChanged += server_OnEdiServicesStatusChanged;
            this.server.LoadDirect();

            if (this.server.HasMasterService)
            {
                MasterServicePanel masterServicePanel = new MasterServicePanel(this);
                masterServicePanel.Dock = DockStyle.Top;
                masterServicePanel.AutoSize = true;
                this.Controls.Add(masterServicePanel);
            }

            // The sign-up panel is first added here and then added to the expandable wrapper. In
            // WinForms, adding a control to a second parent removes it from the first, so it ends
            // up only inside the wrapper.
            if (this.server.HasPrintSignupService)
            {
                SignupServicePanel signupServicePanel = new SignupServicePanel(this);
                signupServicePanel.Dock = DockStyle.Top;
                signupServicePanel.AutoSize = true;
                this.Controls.Add(signupServicePanel);
                // This title is later used by the event handlers to find this wrapper among the
                // children.
                ExpandablePanel signupServiceExpandablePanel = new ExpandablePanel(Resources.ObjectNames.ServerPanelSignUpService, false);
                signupServiceExpandablePanel.Expand();
                signupServiceExpandablePanel.Dock = DockStyle.Top;
                signupServiceExpandablePanel.AutoSize = true;
                signupServiceExpandablePanel.Controls.Add(signupServicePanel);
                this.Controls.Add(signupServiceExpandablePanel);
                signupServiceExpandablePanel.Expand();
            }

            if (this.server.HasPrintManagerService)
            {
                PrintManagerServicePanel printManagerServicePanel = new PrintManagerServicePanel(this);
                printManagerServicePanel.Dock = DockStyle.Top;
                printManagerServicePanel.AutoSize = true;
                this.Controls.Add(printManagerServicePanel);
            }

            if (this.server.HasMonitorService)
            {
                MonitorServicePanel monitorServicePanel = new MonitorServicePanel(this);
                monitorServicePanel.Dock = DockStyle.Top;
                monitorServicePanel.AutoSize = true;
                this.Controls.Add(monitorServicePanel);
            }

            if (this.server.HasCaptureService)
            {
                CaptureServicePanel captureServicePanel = new CaptureServicePanel(this);
                captureServicePanel.Dock = DockStyle.Top;
                captureServicePanel.AutoSize = true;
                this.Controls.Add(captureServicePanel);
            };

            if (this.server.HasEdiService)
            {
                // The same move-into-wrapper pattern as the sign-up section; the EDI panel is
                // drawn once before the wrapper is expanded.
                EdiServicePanel ediServicePanel = new EdiServicePanel(this);
                ediServicePanel.Dock = DockStyle.Top;
                ediServicePanel.AutoSize = true;
                this.Controls.Add(ediServicePanel);

                ExpandablePanel ediTestsExpandablePanel = new ExpandablePanel(Resources.ObjectNames.ServerPanelEdiOptionalTests, true);
                ediServicePanel.UpdateDisplay();
                ediTestsExpandablePanel.Expand();
                ediTestsExpandablePanel.Dock = DockStyle.Top;
                ediTestsExpandablePanel.AutoSize = true;
                ediTestsExpandablePanel.Controls.Add(ediServicePanel);

                // Each panel built here adds its own handler to this static event. The handler
                // expands or collapses the EDI test section to follow the global flag, then
                // redraws and repaints the EDI panel.
                EventHandler showOptionalTestsHandler = (sender, e) =>
                {
                    if (ServerServicesControl.ShowOptionalTests)
                    {
                        ediTestsExpandablePanel.Expand();
                    }
                    else
                    {
                        ediTestsExpandablePanel.Collapse();
                    }
                    ediServicePanel.UpdateDisplay();
                    ediServicePanel.Refresh();
                };
                ServerServicesControl.ShowOptionalTestsChanged += showOptionalTestsHandler;
                this.Disposed += (s, args) => ServerServicesControl.ShowOptionalTestsChanged -= showOptionalTestsHandler;

                this.Controls.Add(ediTestsExpandablePanel);
            };

            if (this.server.HasCoporateAdminService)
            {
                CorporateAdministratorServicePanel capanel = new CorporateAdministratorServicePanel(this);
                capanel.Dock = DockStyle.Top;
                capanel.AutoSize = true;
                this.Controls.Add(capanel);
            }
        }

        /// <summary>
        /// Refreshes every known panel type. For a sign-up panel it runs the whole
        /// server_OnServicesLoaded pass instead, so panels that pass also reaches are drawn a
        /// second time.
        /// </summary>
        public void UpdateServices()
        {
            foreach (Control serverDetailPanel in this.Controls)
            {
                EnumEcoControlsDelegate(serverDetailPanel, ecg =>
                {
                    if (ecg is ServerDetailContext)
                    {
                        (ecg as ServerDetailContext).UpdateDisplay();
                    }
                    else if (ecg is MasterServicePanel)
                    {
                        (ecg as MasterServicePanel).UpdateDisplay();
                    }
                    else if (ecg is SignupServicePanel)
                    {
                        server_OnServicesLoaded(this, new EventArgs());
                    }
                    else if (ecg is PrintManagerServicePanel)
                    {
                        (ecg as PrintManagerServicePanel).UpdateDisplay();
                    }
                    else if (ecg is MonitorServicePanel)
                    {
                        (ecg as MonitorServicePanel).UpdateDisplay();
                    }
                    else if (ecg is CaptureServicePanel)
                    {
                        (ecg as CaptureServicePanel).UpdateDisplay();
                    }
                    else if (ecg is EdiServicePanel)
                    {
                        (ecg as EdiServicePanel).UpdateDisplay();
                    }
                    else if (ecg is CorporateAdministratorServicePanel)
                    {
                        (ecg as CorporateAdministratorServicePanel).UpdateDisplay();
                    }
                });
            }
        }

        /// <summary>
        /// Adds 20 to the height of each control the enumerator passes and uses the sum as this
        /// panel's height. For example, controls 150 and 100 high give 170 + 120 = 290.
        /// </summary>
        private void FixPanelHeight()
        {
            int height = 0;
            foreach (Control serverDetailPanel in this.Controls)
            {
                EnumEcoControlsDelegate(serverDetailPanel, ecg => height += (ecg.Height + 20));
            }
            this.Height = height;
        }

        /// <summary>
        /// Any property change on the Server only triggers a height recalculation; the contents are
        /// not redrawn here.
        /// </summary>
        void server_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FixPanelHeight();
        }


        /// <summary>
        /// Unlike UpdateServices, this skips the details section, calls UpdateServices on the
        /// sign-up panel directly, and recomputes the height at the end.
        /// </summary>
        public void UpdateDisplay()
        {
            foreach (Control serverDetailPanel in this.Controls)
            {
                EnumEcoControlsDelegate(serverDetailPanel, ecg =>
                {
                    if (ecg is MasterServicePanel)
                    {
                        (ecg as MasterServicePanel).UpdateDisplay();
                    }
                    else if (ecg is SignupServicePanel)
                    {
                        (ecg as SignupServicePanel).UpdateServices();
                    }
                    else if (ecg is PrintManagerServicePanel)
                    {
                        (ecg as PrintManagerServicePanel).UpdateDisplay();
                    }
                    else if (ecg is MonitorServicePanel)
                    {
                        (ecg as MonitorServicePanel).UpdateDisplay();
                    }
                    else if (ecg is CaptureServicePanel)
                    {
                        (ecg as CaptureServicePanel).UpdateDisplay();
                    }
                    else if (ecg is EdiServicePanel)
                    {
                        (ecg as EdiServicePanel).UpdateDisplay();
                    }
                    else if (ecg is CorporateAdministratorServicePanel)
                    {
                        (ecg as CorporateAdministratorServicePanel).UpdateDisplay();
                    }
                });
            }
            FixPanelHeight();
        }

        /// <summary>
        /// Redraws the details, master, sign-up, print manager, monitor and capture panels. EDI and
        /// corporate-admin panels are not touched here.
        /// </summary>
        private void server_OnServicesLoaded(object sender, EventArgs e)
        {
            bool isSignupExpanded = false;
            foreach (Control serverDetailPanel in this.Controls)
            {
                EnumEcoControlsDelegate(serverDetailPanel, ecg =>
                {
                    if (ecg is SignupServicePanel)
                    {
                        (ecg as SignupServicePanel).UpdateServices();
                    }
                    else if (ecg is ServerDetailContext)
                    {
                        (ecg as ServerDetailContext).UpdateDisplay();
                    }
                    else if (ecg is MasterServicePanel)
                    {
                        (ecg as MasterServicePanel).UpdateDisplay();
                    }
                    else if (ecg is PrintManagerServicePanel)
                    {
                        (ecg as PrintManagerServicePanel).UpdateDisplay();
                    }
                    else if (ecg is MonitorServicePanel)
                    {
                        (ecg as MonitorServicePanel).UpdateDisplay();
                    }
                    else if (ecg is CaptureServicePanel)
                    {
                        (ecg as CaptureServicePanel).UpdateDisplay();
                    }
                });
                // The sign-up wrapper is recognised by its title, so that title string must stay
                // unique among the children.
                if (serverDetailPanel is ExpandablePanel && (serverDetailPanel as ExpandablePanel).Title == Resources.ObjectNames.ServerPanelSignUpService)
                {
                    isSignupExpanded = (serverDetailPanel as ExpandablePanel).Expanded;
                    if ((this.server.HasPrintSignupService) && isSignupExpanded)
                    {
                        // Only when the server still has the sign-up service and its wrapper is
                        // expanded is the wrapper expanded again.
                        if (serverDetailPanel.Parent != this) this.Controls.Add(serverDetailPanel);
                        (serverDetailPanel as ExpandablePanel).Expand();
                    }
                }
            }
            // Parent must be set by the time this handler runs, because Parent.Refresh is called
            // without a null check.
            if ((this.server.HasPrintSignupService) && isSignupExpanded)//Since the Expand() methods only occur when the signup panel gets added, explictly Refresh if it hasnt.
            {
                this.Parent.Refresh();
            }
        }

        /// <summary>
        /// Redraws the EDI panels and removes the sign-up wrapper when the server no longer reports
        /// that service. Layout is suspended for the whole walk, and the finally block restores it
        /// even if a redraw throws.
        /// </summary>
        private void server_OnEdiServicesStatusChanged(object sender, EventArgs e)
        {
            bool wasSignupExpanded = false;

            this.SuspendLayout();
            try
            {
                foreach (Control serverDetailPanel in this.Controls.Cast<Control>().ToList())
                {
                    EnumEcoControlsDelegate(serverDetailPanel, ecg =>
                    {
                        if (ecg is EdiServicePanel)
                        {
                            (ecg as EdiServicePanel).UpdateDisplay();
                        }
                    });
                    if (serverDetailPanel is ExpandablePanel && (serverDetailPanel as ExpandablePanel).Title == Resources.ObjectNames.ServerPanelSignUpService)
                    {
                        // The expanded state is recorded before any removal, so the finally block
                        // can still decide whether the parent needs a repaint.
                        wasSignupExpanded = (serverDetailPanel as ExpandablePanel).Expanded;
                        if (!this.server.HasPrintSignupService)
                        {
                            this.Controls.Remove(serverDetailPanel);
                        }
                    }
                }
                this.Refresh();
            }
            finally
            {
                // Layout resumes before the height is recomputed, so FixPanelHeight reads the
                // heights after layout.
                this.ResumeLayout();
                this.FixPanelHeight();
                if ((this.server.HasPrintSignupService) && wasSignupExpanded)//Since the re-Expand() method only occurs when the signup panel gets Removed , explictly Refresh.
                {
                    this.Parent.Refresh();
                }
            }
        }

    }
}
