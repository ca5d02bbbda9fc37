/*
 * The context the station objects read: the lists the station editor offers (servers, banks, access times),
 * whether several stations are edited at once, and the administrator's access to a resource.
 */
using System.ComponentModel;
using ElteLix.Administrator.ContextViews.AccessTimes;
using ElteLix.Administrator.ContextViews.Banks;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.Security
{
    /// <summary>Levels of access to a resource, from none to access to protected settings.</summary>
    public enum ResourceAccessLevels
    {
        None,
        ReadOnly,
        ReadWrite,
        Protected
    }
}

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    internal static class Config
    {
        public static readonly ConfigContext Context = new ConfigContext();
    }

    internal class ConfigContext
    {
        private readonly StationLists lists = new StationLists();
        private readonly AdministratorAccess administratorContext = new AdministratorAccess();

        /// <summary>Set while the editor holds more than one station.</summary>
        public bool MultiStationsSelected { get; set; }

        public StationLists SMSAPI { get { return this.lists; } }

        public AdministratorAccess AdministratorContext { get { return this.administratorContext; } }
    }

    /// <summary>The objects a station refers to, from the data object cache.</summary>
    internal class StationLists
    {
        public IBindingList ListOfServers { get { return BindingListCache.Cache.Populate(typeof(Server)); } }

        public IBindingList ListOfBanks { get { return BindingListCache.Cache.Populate(typeof(Bank)); } }

        public IBindingList ListOfAccessTimes { get { return BindingListCache.Cache.Populate(typeof(AccessTime)); } }

        /// <summary>Reloads the stations, after a change that the server refused.</summary>
        public void RefreshContextView()
        {
            BindingListCache.Cache.RefreshList(typeof(EvritroStation), true, null);
        }
    }

    internal class AdministratorAccess
    {
        /// <summary>The access the signed-on administrator has (all, unless restricted).</summary>
        public ResourceAccessLevels AccessLevel { get; set; } = ResourceAccessLevels.Protected;

        /// <summary>Whether the administrator has the level of access to a resource that requires the given level.</summary>
        public bool IsAccessAllowed(ResourceAccessLevels level, ResourceAccessLevels required)
        {
            return level <= this.AccessLevel && required <= this.AccessLevel;
        }
    }

    public partial class EvritroStation
    {
        /// <summary>The access a user needs to see the station.</summary>
        [Browsable(false)]
        public ResourceAccessLevels RequiredResourceAccess { get; set; }

        /// <summary>Whether the administrator lacks the level of access to the station.</summary>
        public bool AccessDenied(ResourceAccessLevels level)
        {
            return !Config.Context.AdministratorContext.IsAccessAllowed(level, this.RequiredResourceAccess);
        }
    }
}
