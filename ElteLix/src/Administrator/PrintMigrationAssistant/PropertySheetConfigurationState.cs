/*
 * Five configuration states: NotSet, Error, Warning, Ok and Ready.
 */
namespace ElteLix.Administrator.PrintMigrationAssistant {

    public enum PropertySheetConfigurationState {
        NotSet,
        Error,
        Warning,
        Ok,
        Ready
    }
}
