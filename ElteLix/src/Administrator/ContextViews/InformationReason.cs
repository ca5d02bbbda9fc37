/*
 * Reasons an information message is raised, numbered by position from Error at 0.
 */
namespace ElteLix.Administrator.ContextViews
{
    public enum InformationReason
    {
        Error,
        Warning,
        Information,
        Question,
        None,
        Redundant,
        BecomeCurrent,
        BeforeChange,
        CannotDeleteObject,
        DisplayIndicator,
        Edit,
        EditReadOnlyProperty,
        EditUnsupportedProperty,
        Enabling,
        InsertObjectName,
        ItemExistExplanation,
        LastUsed,
        LostFocus,
        NewObject,
        OnDelete,
        PendingChanges,
        Properties,
        StatusBar,
        WidgetTooltip,
        /// <summary>
        /// These four aliases share values with Error, Warning, Information and Question, so
        /// EditRequired equals Error (0) and QuestionRequired equals Question (3).
        /// </summary>
        EditRequired = Error,
        DataCorrection = Warning,
        InformationalOnly = Information,
        QuestionRequired = Question,
    }
}
