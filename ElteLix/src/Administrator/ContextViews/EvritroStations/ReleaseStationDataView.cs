/*
 * The release stations list that ReleaseStationsNode opens: the framework's list, edit, create and delete
 * over ReleaseStation.
 */
namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    internal class ReleaseStationDataView : DataObjectView
    {
        public ReleaseStationDataView()
            : base(typeof(ReleaseStation))
        {
        }
    }
}
