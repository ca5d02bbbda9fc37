/*
 * Whether a station's job list shows all jobs or only the owner's; All is 0 by position.
 */
using ElteLix.Administrator.StringResources;
namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    public enum FilterJobsByType
    {
        [SRDescription("FilterJobsByType.All.Description")]
        All,
        [SRDescription("FilterJobsByType.Owner.Description")]
        Owner
    }
}
