namespace ElteLix.Administrator.ContextViews.Groups
{
    using ElteLix.Administrator.ContextViews.CostCenters;
    using System;

    public class AvailableGroupTraits : IConstraintTraits
    {
        public bool IsAvailable()
        {
            return this.RelationshipType().Equals(ConstraintsRelationshipType.Peer);
        }

        public ConstraintsRelationshipType RelationshipType()
        {
            return ConstraintsRelationshipType.Peer;
        }

        public ResourceIdGetFlags ResourceIdGetFlags
        {
            get { return ResourceIdGetFlags.Available; }
        }
    }
}
