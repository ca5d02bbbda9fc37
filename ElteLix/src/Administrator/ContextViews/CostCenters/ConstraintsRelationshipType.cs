using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>
    /// This enum exists primarily to describe different kinds of relationships when it is only possible to distinguish 
    /// between a relationship based on either direction, but not both. For example, a UserCostCenters relationship is seen to 
    /// be a strictly inverse relationship of the CostCenterUserGroups relationship (not both).
    /// </summary>
    public enum ConstraintsRelationshipType
    {
        /// <summary>
        /// A relationship which is a forwards relationship between an original cost center and denoting child cost centers as constraints.
        /// </summary>
        CostCenterChildCostCenters = 0x1, 
        /// <summary>
        /// A relationship which is a forwards relationship between an original cost center and specifying that origin must have at least
        /// one of its parents in the list of constraints.
        /// </summary>
        CostCenterParentCostCenters = 0x2,
        /// <summary>
        /// A relationship which is a forwards relationship between an original cost center and specifying that the origin must have at least
        /// one of the users in the list as constraints.
        /// </summary>
        CostCenterUsers = 0x3,
        /// <summary>
        /// A relationship which is a backwards relationship between a list of original cost centers and specifying that at least one 
        /// of the original cost centers must be available to a particular user.
        /// </summary>
        UserCostCenters = 0x4,
        /// <summary>
        /// A relationship which is a forwards relationship between an original cost center and specifying that the origin must have at least
        /// membership to one of the user groups as constraints.
        /// </summary>
        CostCenterUserGroups = 0x5,
        /// <summary>
        /// A relationship which is a backwards relationship between a list of original cost centers and specifying that at least one 
        /// of the original cost centers must be available to a particular user via membership of a user group.
        /// </summary>
        UserGroupCostCenters = 0x6,

        /// <summary>
        /// The direction of a constraint list as its traits see it: none, from parent to child, from child to
        /// parent, between peers, the selected side, or exclusive of the others.
        /// </summary>
        Unrelated = 0x0,
        Parent_To_Child = 0x10,
        Child_To_Parent = 0x11,
        Peer = 0x12,
        Selected = 0x13,
        Exclusive = 0x14
    }

    public interface IConstraintCostCenter
    {
        string ChargingModel { get; }
    }

    public interface IConstraintTraits
    {        
        ConstraintsRelationshipType RelationshipType();
        bool IsAvailable();
        ResourceIdGetFlags ResourceIdGetFlags { get; }
    }

    /// <summary>Which resource objects a constraint list asks for: those not in its temporary table (available),
    /// those in it (selected), and whether the context object's own resource is one of them.</summary>
    [System.Flags]
    public enum ResourceIdGetFlags
    {
        Available = 0x1,
        Selected = 0x2,
        ContextObjectResource = 0x4
    }

    /// <summary>The list view a constraint list of the traits is shown in: one a relationship type.</summary>
    public class ViewTraits<T> where T : IConstraintTraits, new()
    {
        public int ListViewId
        {
            get { return (int)new T().RelationshipType(); }
        }
    }
}
