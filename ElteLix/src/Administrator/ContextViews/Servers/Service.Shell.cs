using System;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.Servers
{
    /// <summary>The service's poll, its place in the console and the id that stands for all services of a server.</summary>
    public partial class Service
    {
        /// <summary>The service id that sets a value for every service of the server.</summary>
        public const int AllServicesId = 0;

        /// <summary>The nodes under the service in the console: the server's services.</summary>
        [Browsable(false)]
        public System.Collections.IEnumerable ChildNodes { get { return Server == null ? new[] { this } : Server.ChildNodes; } }

        /// <summary>True when the service runs on another machine than the console's.</summary>
        [Browsable(false)]
        public bool IsRemote { get { return Server != null && !string.Equals(Server.Name, Environment.MachineName, StringComparison.OrdinalIgnoreCase); } }

        /// <summary>Checks the service's status now; true when it runs.</summary>
        public bool ServicePollMethod()
        {
            CheckStatus(null);
            return Status == ServerStatusEnum.Running;
        }
    }
}
