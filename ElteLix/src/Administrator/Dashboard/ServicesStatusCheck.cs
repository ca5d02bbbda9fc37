using System;
using System.Data;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Alerts;
using ElteLix.Administrator.Controls;
using ElteLix.Library.Utility;
using ElteLix.Uniprint.BaseComClient;
using System.Net.NetworkInformation;
using System.Messaging;
using ElteLix.Administrator.Administration;


namespace ElteLix.Administrator.Dashboard
{
    class ServicesStatusCheck : SystemStatusCheck
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ServicesStatusCheck()
            : base()
        {
        }

        /// <summary>
        /// Initialize the UI control
        /// </summary>
        public override void Initialize()
        {
            this.Refresh();
            this.AllServers.AllServerStatusChanged += new EventHandler(Server_AllServerStatusChanged);
        }

        /// <summary>
        /// Refresh the UI
        /// </summary>
        public override void Refresh()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Refresh));
            }
            else
            {
                // Refresh the status of the control.
                this.UpdateStatus();
            }
        }

        private void Server_AllServerStatusChanged(object sender, EventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// Returns the string status
        /// </summary>
        /// <returns>string</returns>
        public override string Status()
        {
            return this.Text;
        }

        /// <summary>
        /// Returns the string to show as a message in the tooltip
        /// </summary>
        /// <returns>string</returns>
        public override string TooltipText()
        {
            return "";
        }
    }
}
