/*
 * Stand-in for the asset-management client proxies that the user batch-load wizard names: the adapter that asks
 * the directory (a domain controller) for its user groups. No directory service runs here, so the adapter
 * finds no groups; the wizard's "all groups" choice does not need it.
 */
namespace ElteLix.AssetManagement.ClientProxies
{
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>The control a data-service answer is handed back on.</summary>
    public class DataServiceControlContext
    {
        public DataServiceControlContext(ISynchronizeInvoke control)
        {
            Control = control;
        }

        public ISynchronizeInvoke Control { get; private set; }
    }

    /// <summary>Opens the channels to the data service.</summary>
    public class ClientChannelProvider
    {
    }

    /// <summary>A query for domain controller groups.</summary>
    public class DomainControllerGroupSearch
    {
        public static DomainControllerGroupSearch DomainControllerGroupsAll()
        {
            return new DomainControllerGroupSearch();
        }
    }

    /// <summary>Asks the directory for the groups a search names.</summary>
    public class DomainControllerGroupClientAdapter
    {
        public DomainControllerGroupClientAdapter(DataServiceControlContext context, ClientChannelProvider channelProvider)
        {
        }

        /// <summary>The names of the groups found: none, as no directory is reachable.</summary>
        public IEnumerable<string> GetElements(DomainControllerGroupSearch search)
        {
            return new string[0];
        }
    }
}
