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

        public ServerSelectionList(string serviceName)
            : this(serviceName, new string[0])
        {
        }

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
            // The servers the console manages (the server list read at log on).
            return new List<PSServer>(ServerHelper.ServerList());
        }

        public virtual bool CanSelectServer(PSServer server)
        {
            return CanSelectPrivileges(server);
        }

        /// <summary>
        /// Defines server selection based on privilege status: the server hosts the service, the service is not
        /// running, and the administrator holds every privilege in Privileges on the server.
        /// </summary>
        private bool CanSelectPrivileges(PSServer server)
        {
            if (server.HasService(ServiceName) && PSServer.GetServerServiceStatus(server, ServiceName) != ServerStatusEnum.Running)
                return server.HasAllPermission(privileges ?? new string[0]);
            return false;
        }

        #endregion Methods
    }
}
