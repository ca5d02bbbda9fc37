/*
 * Supplies fixed display hints for the list of available users: RelationshipType always answers
 * Exclusive and IsAvailable always answers true. The class keeps no state, so every instance and
 * every call give the same answers, and it needs no setup beyond construction.
 */
using ElteLix.Administrator.ContextViews.CostCenters;
using ElteLix.Administrator.StringResources;


namespace ElteLix.Administrator.ContextViews.Users {
  /// <summary>
  /// This class is used to specify the display hints that are used when the list of available users is shown
  /// to the administrator
  /// </summary>
  public class AvailableUserTraits : IConstraintTraits {
    /// <summary>
    /// Constructs a new instance
    /// </summary>
    public AvailableUserTraits() {
    }

    /// <summary>
    /// Returns the relationship type between this trait editor and the rest of the dialog
    /// </summary>
    public ConstraintsRelationshipType RelationshipType() {
      // Constant; the answer does not depend on which users are listed or selected.
      return ConstraintsRelationshipType.Exclusive;
    }

    /// <summary>
    /// Returns a boolean value indicating whether this trait editor or the dialog should be initially enabled for input
    /// </summary>
    public bool IsAvailable() {
      return true;
    }

    public ResourceIdGetFlags ResourceIdGetFlags {
      get { return ResourceIdGetFlags.Available; }
    }
  }
}
