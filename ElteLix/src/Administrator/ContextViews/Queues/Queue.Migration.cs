using System;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews.Queues
{
    /// <summary>What a queue the print migration assistant makes is for.</summary>
    public enum QueueUsageType
    {
        NORMAL,
        DIRECT
    }

    /// <summary>The print migration assistant's settings of a queue.</summary>
    public class QueueOptions
    {
        public QueueUsageType QueueUsageType { get; set; }
    }

    public partial class Queue
    {
        private readonly QueueOptions options = new QueueOptions();

        [Browsable(false)]
        public QueueOptions Options
        {
            get { return options; }
        }

        /// <summary>Whether a Windows printer object is made for the queue as well.</summary>
        [Browsable(false)]
        public bool MakeWindowsPrinter { get; set; }

        /// <summary>The queue's print server: its PrintServer, else the server of the name its row gives, of those already read.</summary>
        [Browsable(false)]
        public Server Server
        {
            get { return PrintServer ?? DataObjectCache.Singleton.EnumerableDataRecords<Server>(server => server.Name == DBPrintServerName).FirstOrDefault(); }
        }

        /// <summary>The queue's name under its print server.</summary>
        [Browsable(false)]
        public string LongName
        {
            get { return PrintServer == null ? Name : PrintServer.Name + "\\" + Name; }
        }

        /// <summary>
        /// Adds the queue's row when it has none yet, else writes its values. A new queue that makes a Windows printer
        /// has the print server make the printer of the queue's name on the spooler's port (where a device's test page goes).
        /// </summary>
        public void Save()
        {
            if (Id == 0 && MakeWindowsPrinter)
                using (var client = new ElteLix.Uniprint.BaseComClient.PSComPClient("Administrator"))
                    client.CreatePrinter(PrinterDevices.PrinterDevice.Queue, Name, Driver == null ? string.Empty : Driver.Name, "LPT7", string.Empty, QueueDescription ?? string.Empty);
            if (Id == 0)
            {
                Id = Convert.ToInt32(AdminGlobal.DBClient.ExecuteScalar("INSERT INTO Queue (name, description, server_id, print_group_id) VALUES (@p0, @p1, @p2, @p3); SELECT last_insert_rowid();",
                    Name, QueueDescription ?? string.Empty, PrintServer == null ? (object)DBNull.Value : PrintServer.Id, PrintGroup == null ? (object)DBNull.Value : PrintGroup.Id));
                if (MakeWindowsPrinter) // the printer made is the queue's device, which keeps its driver
                    AdminGlobal.DBClient.ExecuteNonQuery("UPDATE Queue SET printer_device_id = (SELECT Id FROM PrinterDevice WHERE Name = @p0) WHERE id = @p1", Name, Id);
            }
            else
                Update(AdminGlobal.DBClient);
        }
    }

    /// <summary>A queue being created: the type the create permission of queues is checked on.</summary>
    [CreateResourcePermission(System.Security.Permissions.SecurityAction.Demand, ReferenceType = "Context:Queues")]
    public class QueueCreate : Queue
    {
    }
}
