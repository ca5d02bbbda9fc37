using System;
using System.Runtime.CompilerServices;

namespace ElteLix.Administrator.ContextViews.Queues
{
    public partial class Queue
    {
        /// <summary>Whether the queue's printer device can be reached: Unknown when it has none.</summary>
        [System.ComponentModel.Browsable(false)]
        public PrinterDevices.PrinterConnectionState ConnectionStatus
        {
            get { return PrintDevice == null ? PrinterDevices.PrinterConnectionState.Unknown : PrintDevice.ConnectionState; }
        }

        /// <summary>Two stored queues of the same id are the same queue (the print-group editor joins its lists by it).</summary>
        public override bool Equals(object obj)
        {
            return Id == 0 ? ReferenceEquals(this, obj) : obj is Queue && Id == ((Queue)obj).Id;
        }

        public override int GetHashCode()
        {
            return Id == 0 ? base.GetHashCode() : Id;
        }

        /// <summary>Whether every queue of the list can reach its printer device.</summary>
        public static bool AreAllQueuesRunning(System.Collections.Generic.IEnumerable<UITypeEditors.IListBoxItem> queues)
        {
            return System.Linq.Enumerable.All(System.Linq.Enumerable.OfType<Queue>(queues), queue => queue.ConnectionStatus == PrinterDevices.PrinterConnectionState.Available);
        }

        /// <summary>
        /// Restores the queue's Windows printer object on the server, as the overview's restore does for a printer:
        /// detaches it from its port, attaches it again to the spooler's port and sets its driver and description.
        /// </summary>
        public void RestoreWindowsPrinterObject()
        {
            ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient = AdminGlobal.DBClient;
            dbClient.SpoolerDetachDevice(Name);
            dbClient.SpoolerAttachDevice(Id, Name, "winspool", "LPT7");
            dbClient.SpoolerSetPrinterLevel1(Name, Name, null, Driver == null ? null : Driver.Name, null,
                PrintServer == null ? null : PrintServer.Name, null, null, QueueDescription, null);
        }

        /// <summary>A stored or assigned value as the property's type; null and DBNull read as the default.</summary>
        private static T ConvertPropertyValue<T>(object value)
        {
            if (value is T)
            {
                return (T)value;
            }
            if (value == null || value is DBNull)
            {
                return default(T);
            }
            return (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>Stores a property's new value and tells the listeners when it changed.</summary>
        private void SetPropertyValue<T>(T value, ref T field, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
            {
                return;
            }
            T oldValue = field;
            field = value;
            OnPropertyChanged(propertyName, oldValue, value);
        }
    }

    public static class QueueListItemExtensions
    {
        /// <summary>
        /// The queue of a print server, from the console's queue list (read again when asked); a blank queue when the
        /// server has none.
        /// </summary>
        public static UITypeEditors.IListBoxItem Queues(this UITypeEditors.IListBoxItem server, bool repopulate)
        {
            return System.Linq.Enumerable.FirstOrDefault(BindingListCache.Cache.Populate<Queue>(repopulate), queue => queue.Server == server) ?? new Queue();
        }
    }
}
