/*
 * Steady and in-progress states for opening and closing a property sheet.
 */
namespace ElteLix.Administrator.PrintMigrationAssistant {

    public enum PropertySheetState {
        Closed,
        Closing,
        Opened,
        Opening
    }
}
