namespace ElteLix.Administrator.ContextViews.Groups
{
    using ElteLix.Administrator.ContextViews.CostCenters;
    using System;

    public class SelectedGroupTraits : IConstraintTraits
    {
        public bool IsAvailable()
        {
            return this.RelationshipType().Equals(ConstraintsRelationshipType.Selected);
        }

        public ConstraintsRelationshipType RelationshipType()
        {
            return ConstraintsRelationshipType.Selected;
        }

        public ResourceIdGetFlags ResourceIdGetFlags
        {
            get { return ResourceIdGetFlags.Selected; }
        }
    }
}
