using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    /// <summary>The station lists the release-station node shows: the cached PC and EDI stations.</summary>
    internal static class RdStationNode
    {
        public static IBindingList PCStationList
        {
            get { return BindingListCache.Cache.Populate(typeof(PCEvritroStation)); }
        }

        public static IBindingList EDIStationList
        {
            get { return BindingListCache.Cache.Populate(typeof(EDIEvritroStation)); }
        }
    }
}
