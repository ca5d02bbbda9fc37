/*
 * Insert form for grants: after the base constructor picks a charging model, GrantApplied and
 * EnforceGrantLimit both set the grant type to cost_center_grant.
 */
using System.Collections.Generic;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
  [AdministratorHelpTopic(41200)]
  [SRDisplayName("CostCenter.Grant.Insert.DisplayName")]
  public class GrantCreate : CostCenterCreate
  {
    #region Construction

    public GrantCreate()
      : this(null)
    {}

    public GrantCreate(IEnumerable<DataObject> selectedObjects)
      : base(selectedObjects)
    {
      base.GrantApplied = (short)GrantTypeEnum.cost_center_grant;
      base.EnforceGrantLimit = true;
    }


    #endregion

   
  }
}
