/*
 * The devices' transaction log (the server's QueueDataLog rows) as the device archive writes it.
 */
namespace ElteLix.Administrator.ContextViews.Devices
{
    internal static class DeviceLog
    {
        public static ArchiveColumnFormat[] GetArchiveColumns()
        {
            return new ArchiveColumnFormat[]
            {
                new ArchiveColumnFormat("id", ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, "id"),
                new ArchiveColumnFormat("queue_id", ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, "queue_id"),
                new ArchiveColumnFormat("device_name", ArchiveColumnFormat.Type.String, ArchiveColumnFormat.Alignment.Left, "device_name"),
                new ArchiveColumnFormat("pages", ArchiveColumnFormat.Type.Number, ArchiveColumnFormat.Alignment.Left, "pages"),
                new ArchiveColumnFormat("logged", ArchiveColumnFormat.Type.String, ArchiveColumnFormat.Alignment.Left, "logged")
            };
        }
    }
}
