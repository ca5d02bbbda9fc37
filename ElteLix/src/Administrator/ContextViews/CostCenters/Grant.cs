/*
 * A cost center variant whose create form is GrantCreate rather than CostCenterCreate.
 */
using System;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.CostCenters {
  [Serializable]
  [System.Diagnostics.DebuggerDisplay("Grant: name={_name}")]
  public class Grant : CostCenter {

    public Grant()
      : base() {
    }
 
    public override Type CreateDataObjectType {
      get { return typeof(GrantCreate); }
    }
    
 
  }
}
