
/*
 * Traits types that plug into Constraint<T>. Each Available type returns Parent_To_Child with
 * IsAvailable true, and each Selected type returns Child_To_Parent with false.
 * ConstraintCostCenter and ConstraintGroup turn IsAvailable into 1 or 0 for their select
 * procedures, and ResourceIdGetFlags follows the same flag. The four Available types behave alike,
 * as do the four Selected types; as separate types they give Constraint<T> separate static traits
 * fields.
 */
namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>
    /// Used as T for the available side, so ResourceIdGetFlags here always evaluates to Available.
    /// </summary>
    public class AvailableParentTraits : IConstraintTraits
    {
        public AvailableParentTraits() { }
        public ConstraintsRelationshipType RelationshipType() { return ConstraintsRelationshipType.Parent_To_Child; }
        public bool IsAvailable() { return true; }
        /// <summary>
        /// The flag is derived from IsAvailable rather than written out, so changing IsAvailable
        /// also changes the flag.
        /// </summary>
        public ResourceIdGetFlags ResourceIdGetFlags { get { return IsAvailable() ? ResourceIdGetFlags.Available : ResourceIdGetFlags.Selected; } }
    }

    /// <summary>
    /// The reverse of AvailableParentTraits: Child_To_Parent, not available, and flag Selected.
    /// </summary>
    public class SelectedParentTraits : IConstraintTraits
    {
        public SelectedParentTraits() { }
        public ConstraintsRelationshipType RelationshipType() { return ConstraintsRelationshipType.Child_To_Parent; }
        public bool IsAvailable() { return false; }
        public ResourceIdGetFlags ResourceIdGetFlags { get { return IsAvailable() ? ResourceIdGetFlags.Available : ResourceIdGetFlags.Selected; } }
    }

    public class AvailableChildTraits : IConstraintTraits
    {
        public AvailableChildTraits() { }
        public ConstraintsRelationshipType RelationshipType() { return ConstraintsRelationshipType.Parent_To_Child; }
        public bool IsAvailable() { return true; }
        public ResourceIdGetFlags ResourceIdGetFlags { get { return IsAvailable() ? ResourceIdGetFlags.Available : ResourceIdGetFlags.Selected; } }
    }

    public class SelectedChildTraits : IConstraintTraits
    {
        public SelectedChildTraits() { }
        public ConstraintsRelationshipType RelationshipType() { return ConstraintsRelationshipType.Child_To_Parent; }
        public bool IsAvailable() { return false; }
        public ResourceIdGetFlags ResourceIdGetFlags { get { return IsAvailable() ? ResourceIdGetFlags.Available : ResourceIdGetFlags.Selected; } }
    }

    /// <summary>
    /// Same values as AvailableParentTraits, but a distinct type, so user constraints get their own
    /// static traits in Constraint&lt;T&gt;.
    /// </summary>
    public class AvailableUserTraits : IConstraintTraits
    {
        public AvailableUserTraits() { }
        public ConstraintsRelationshipType RelationshipType() { return ConstraintsRelationshipType.Parent_To_Child; }
        public bool IsAvailable() { return true; }
        public ResourceIdGetFlags ResourceIdGetFlags { get { return IsAvailable() ? ResourceIdGetFlags.Available : ResourceIdGetFlags.Selected; } }
    }

    public class SelectedUserTraits : IConstraintTraits
    {
        public SelectedUserTraits() { }
        public ConstraintsRelationshipType RelationshipType() { return ConstraintsRelationshipType.Child_To_Parent; }
        public bool IsAvailable() { return false; }
        public ResourceIdGetFlags ResourceIdGetFlags { get { return IsAvailable() ? ResourceIdGetFlags.Available : ResourceIdGetFlags.Selected; } }
    }

    public class AvailableUserGroupTraits : IConstraintTraits
    {
        public AvailableUserGroupTraits() { }
        public ConstraintsRelationshipType RelationshipType() { return ConstraintsRelationshipType.Parent_To_Child; }
        public bool IsAvailable() { return true; }
        public ResourceIdGetFlags ResourceIdGetFlags { get { return IsAvailable() ? ResourceIdGetFlags.Available : ResourceIdGetFlags.Selected; } }
    }

    /// <summary>
    /// Same values as SelectedUserTraits, but a distinct type, so user group constraints keep their
    /// own static traits.
    /// </summary>
    public class SelectedUserGroupTraits : IConstraintTraits
    {
        public SelectedUserGroupTraits() { }
        public ConstraintsRelationshipType RelationshipType() { return ConstraintsRelationshipType.Child_To_Parent; }
        public bool IsAvailable() { return false; }
        public ResourceIdGetFlags ResourceIdGetFlags { get { return IsAvailable() ? ResourceIdGetFlags.Available : ResourceIdGetFlags.Selected; } }
    }
}
