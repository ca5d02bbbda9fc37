/*
 * Shows branches through the generic data object view, passing it the Branch type.
 */
namespace ElteLix.Administrator.ContextViews.Branches {
    class BranchDataView : DataObjectView {
        public BranchDataView() 
            : base(typeof(ElteLix.Administrator.ContextViews.Branches.Branch)) 
{
        }
    }
}
