/*
 * The release stations list that ReleaseStationsNode opens: the framework's list, edit and delete over
 * ReleaseStation; Insert creates a PC release station (PCEvritroStationCreate, created under this node's permission).
 */
namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    internal class ReleaseStationDataView : DataObjectView
    {
        public ReleaseStationDataView()
            : base(typeof(ReleaseStation))
        {
        }

        public override System.Type InsertDataObjectType
        {
            get { return typeof(PCEvritroStationCreate); }
        }
    }
}
