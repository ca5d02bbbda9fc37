/*
 * Where a cost centre's grant comes from: none, the user's own, or the cost centre's.
 */
namespace ElteLix.Administrator.ContextViews.CostCenters
{
    public enum GrantTypeEnum : short
    {
        no_grant = 0,
        user_grant = 1,
        cost_center_grant = 2
    }
}
