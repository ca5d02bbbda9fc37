/*
 * Kinds of import or export profile unit, numbered by position from ExportProfile at 0.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public enum Unit
    {
        ExportProfile,
        CostCenter,
        CC_Constraints,
        Group_Constraints,
        User_Constraints,
        ImportProfile,
        None,
        Default,
    }
}
