using System.Linq;

using ElteLix.Administrator.ContextViews.PrinterDrivers;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ConfigurationAssistant
{
    /// <summary>
    /// Checks a name proposed for a queue of a print server: the rules of Queue.Name (1 to 32 ASCII characters), no
    /// other queue of the server with that name, and a printing licence when devices are counted.
    /// </summary>
    public class QueueNameValidator
    {
        private readonly Server printServer;
        private int devicesToCount;

        public QueueNameValidator(Server printServer)
        {
            this.printServer = printServer;
        }

        /// <summary>Counts a device (one with a driver) that the queues take a printing licence for.</summary>
        public void AddLicensesToCountFromDevice(PrinterDriver driver)
        {
            if (driver != null)
                devicesToCount++;
        }

        /// <summary>Why the name cannot be used, or null when it can.</summary>
        public string Validate(string proposed)
        {
            if (string.IsNullOrEmpty(proposed) || proposed.Length > 32 || proposed.Any(c => c > 127))
                return SR.GetString("QueueNameValidator.InvalidName");
            if (QueueCollection.GetAllQueues(null).FindByServer(printServer == null ? null : printServer.Name).Exists(q => Strings.EqualIgnoreCase(q.Name, proposed)))
                return SR.GetString("QueueNameValidator.NameInUse");
            if (devicesToCount > 0 && !AdminGlobal.IsPrintingLicenced())
                return SR.GetString("QueueNameValidator.NotLicenced");
            return null;
        }
    }
}
