using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    public partial class MigrationAssistant
    {
        private static readonly NameCache cacheByPrintGroup = new NameCache();
        private static readonly NameCache cacheByQueueName = new NameCache();
        private static readonly NameCache cacheByPrinterDevice = new NameCache();
        private static readonly NameCache cacheControlledDeviceByName = new NameCache();
        private static readonly NameCache cacheReleaseStationByName = new NameCache();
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
