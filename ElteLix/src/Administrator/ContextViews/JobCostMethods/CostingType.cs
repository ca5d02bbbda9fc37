/*
 * How a job cost method prices jobs, by attributes or by area, numbered by position with
 * AttributeCosting at 0; each has a localized display name.
 */
using ElteLix.Administrator.Library;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.Library;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    public enum CostingType
    {
        [SRDescription("JobCostMethod.CostingType.AttributeCosting.DisplayName")]
        AttributeCosting,
        [SRDescription("JobCostMethod.CostingType.AreaCosting.DisplayName")]
        AreaCosting,
    }
}
