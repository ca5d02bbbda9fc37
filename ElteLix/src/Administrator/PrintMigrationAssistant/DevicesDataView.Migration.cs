namespace ElteLix.Administrator.ContextViews.Devices
{
    partial class DevicesDataView
    {
        partial void AddPrintMigrationAction()
        {
            TaskPadMenuItems.Add(PrintMigrationAssistant.MigrationAssistant.BuildContextViewMenuItem(this, RefreshRecordsNoThrow, null));
        }
    }
}
