using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    public partial class MigrationAssistant
    {
        // The names in use: cleared at the start of a build, each starts again from the console's objects.
        private static readonly NameCache cacheByPrintGroup = NameCache.Of<PrintGroup>(g => g.Name);
        private static readonly NameCache cacheByQueueName = NameCache.Of<Queue>(q => q.Name);
        private static readonly NameCache cacheByPrinterDevice = new NameCache();
        private static readonly NameCache cacheControlledDeviceByName = NameCache.Of<ControlledDevice>(d => d.Name);
        private static readonly NameCache cacheReleaseStationByName = NameCache.Of<ReleaseStation>(r => r.Name);
        private static readonly List<object> printGroupsFound = new List<object>();

        private static readonly DatabaseInstance instance = new DatabaseInstance();

        private static MMCMainView MainView
        {
            get { return EvritroRoot.MainView; }
        }

        /// <summary>The names of the servers whose release (Evritro) services the console knows.</summary>
        private static List<string> EvritroServices
        {
            get { return ServerHelper.ServerList().Select(s => s.Name).ToList(); }
        }

        private void ShowHelpObject(int helpTopicId)
        {
            if (AdminGlobal.showHelp != null)
                AdminGlobal.showHelp(helpTopicId.ToString());
        }
    }
}
