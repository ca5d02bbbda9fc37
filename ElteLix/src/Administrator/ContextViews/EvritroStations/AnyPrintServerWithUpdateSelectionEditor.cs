/*
 * Chooses a release station's print server from all print servers, the list built with the database-plugin
 * and configuration service names as its privileges argument (as RunningPrintServerWithUpdateSelectionEditor
 * does for the running ones).
 */
namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    using ElteLix.Administrator.ContextViews.Servers;
    using ElteLix.Administrator.ContextViews.UITypeEditors;

    internal class AnyPrintServerWithUpdateSelectionEditor : PrintServerSelectionEditor
    {
        public AnyPrintServerWithUpdateSelectionEditor()
            : base(typeof(PrintServerSelectionControl), new PrintServerSelectionList(new[] { Server.DatabasePluginService, Server.ConfigurationService }))
        {
        }
    }
}
