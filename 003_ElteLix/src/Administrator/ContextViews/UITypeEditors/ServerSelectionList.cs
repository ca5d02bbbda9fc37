using System.Collections;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Sites;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ServerOperations;
using PSServer = ElteLix.Administrator.ContextViews.Servers.Server;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// Enable control over selectable ServiceControllerStates and permitted Privileges. 
    /// </summary>
    public class ServerSelectionList
    {
        #region Fields

        private string serviceName;
        private string[] privileges;

        #endregion Fields

        #region Constructors

        public ServerSelectionList(string serviceName, string[] privileges)
        {
            this.serviceName = serviceName;
            this.privileges = privileges;
        }

        #endregion Constructors

        #region Properties

        public string[] Privileges
        {
            get { return privileges; }
            set { privileges = value; }
        }


        public string ServiceName
        {
            get { return serviceName; }
            private set { serviceName = value; }
        }

        #endregion Properties

        #region Methods

        public virtual IList ServerList()
        {
            List<PSServer> result = new List<PSServer>();
            foreach (EvritroSite site in ServerEnumerator.EvritroSiteList(new DataManager()).Sites)
                foreach (PSServer server in ServerEnumerator.EvritroSiteServerList(new DataManager(), site.SiteID).Servers)
                    if (ServerManagement.IsManageable(server, Constants.EvritroPrintSpoolerService) == true)
                        result.Add(server);
            return result;
        }

        public virtual bool CanSelectServer(PSServer server)
        {
            return CanSelectPrivileges(server);
        }

        /// <summary>
        /// Defines server selection based on privilege status
        /// </summary>
        private bool CanSelectPrivileges(PSServer server)
        {
            ServerProperties properties = server.ServiceProperties.Find(ServiceName, false) as ServerProperties;
            if (properties != null && server.Manage == PSServer.ManageServerEnum.Yes && properties.Status.State != ServiceControllerStatus.Running)
            {
                Servers.Server servServerData = new Servers.Server(new DataManager(), server.ObjectGuid);
                List<string> privys = PSDataObjectCollectionBase.GetIntersectListOfStrings(PSDataObjectCollectionBase.GetListOfStrings(servServerData.GetPermissionNames().VirtualObjectPermissionNames), PSDataObjectCollectionBase.GetListOfStrings(Privileges));
                return (privys.Count == this.privileges.Length);
            }
            return false;
        }

        #endregion Methods
    }
}
