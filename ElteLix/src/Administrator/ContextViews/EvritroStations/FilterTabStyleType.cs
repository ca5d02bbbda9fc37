/*
 * Filter tab styles for a station job list, numbered by position from None at 0 to JobName at 2.
 */
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    public enum FilterTabStyleType
    {
        [SRDescription("FilterTabStyleType.None.Description")]
        None,

        [SRDescription("FilterTabStyleType.Owner.Description")]
        Owner,
        [SRDescription("FilterTabStyleType.JobName.Description")]
        JobName

    }
}
