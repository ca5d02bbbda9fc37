/*
 * Cost center status codes; Locked sits at 255, apart from Archived at 0 and Active at 1.
 */
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    public enum CC_Status
    {
        [SRDescription("Archived")]
        Archived = 0,
        Active = 1,
        Locked = 255
    }
}
