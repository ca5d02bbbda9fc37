/*
 * Supplies fixed display hints for the list of selected users: RelationshipType always answers
 * Unrelated, unlike the Exclusive answer of AvailableUserTraits, and IsAvailable always answers
 * true. Having no state, it returns the same values on every call and needs no order of
 * initialization.
 */
using ElteLix.Administrator.ContextViews.CostCenters;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Users {
  /// <summary>
  /// This class is used to specify the display hints that are used when the list of users
  /// is entered.  A user is told what will happen if they add something to the list, and what
  /// will happen if they do not.
  /// </summary>
  public class SelectedUserTraits : IConstraintTraits {
    /// <summary>
    /// Constructs a new instance of this trait editor
    /// </summary>
    public SelectedUserTraits() {
    }

    /// <summary>
    /// Returns the type of the relationship between this trait editor and the rest of the dialog
    /// </summary>
    public ConstraintsRelationshipType RelationshipType() {
      // Constant, so the selected list's relationship does not change with its contents.
      return ConstraintsRelationshipType.Unrelated;
    }

    /// <summary>
    /// Returns a boolean value indicating whether this trait editor, or the dialog, should be initially enabled for input
    /// </summary>
    public bool IsAvailable() {
      return true;
    }

    public ResourceIdGetFlags ResourceIdGetFlags {
      get { return ResourceIdGetFlags.Selected; }
    }
  }
}
