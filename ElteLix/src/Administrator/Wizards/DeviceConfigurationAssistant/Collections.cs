// The lists the device configuration assistant's pages choose from. Each is read from the console's
// list cache (BindingListCache), which loads a list once and keeps it; the context names the
// console session the lists belong to.
namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    using System.Collections.Generic;

    public class JobCostMethodCollection : List<JobCostMethod>
    {
        public static JobCostMethodCollection GetJobCostMethods(object context)
        {
            JobCostMethodCollection list = new JobCostMethodCollection();
            list.AddRange(BindingListCache.Cache.Populate<JobCostMethod>(false));
            return list;
        }
    }
}

namespace ElteLix.Administrator.ContextViews.Queues
{
    using System;
    using System.Collections.Generic;

    public class QueueCollection : List<Queue>, IDisposable
    {
        public static QueueCollection GetAllQueues(object context)
        {
            QueueCollection list = new QueueCollection();
            list.AddRange(BindingListCache.Cache.Populate<Queue>(false));
            return list;
        }

        /// <summary>Lets go of the queues read.</summary>
        public void Dispose()
        {
            this.Clear();
        }

        /// <summary>The queues of the print server of that name (ignoring case).</summary>
        public QueueCollection FindByServer(string serverName)
        {
            QueueCollection list = new QueueCollection();
            list.AddRange(this.FindAll(q => q.PrintServer != null && string.Equals(q.PrintServer.Name, serverName, StringComparison.OrdinalIgnoreCase)));
            return list;
        }
    }
}

namespace ElteLix.Administrator.ContextViews.PrinterDrivers
{
    using System.Collections.Generic;

    public class PrinterDriverCollection : List<PrinterDriver>
    {
        public static PrinterDriverCollection GetPrinterDrivers(object context)
        {
            PrinterDriverCollection list = new PrinterDriverCollection();
            list.AddRange(BindingListCache.Cache.Populate<PrinterDriver>(false));
            return list;
        }
    }
}

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    using System.Collections.Generic;

    public class PrintGroupCollection : List<PrintGroup>
    {
        public static PrintGroupCollection GetAllPrintGroups(object context)
        {
            PrintGroupCollection list = new PrintGroupCollection();
            list.AddRange(BindingListCache.Cache.Populate<PrintGroup>(false));
            return list;
        }
    }
}

namespace ElteLix.Administrator.ContextViews.Banks
{
    using System.Collections.Generic;

    public class BankCollection : List<Bank>
    {
        public static BankCollection GetAllBanks(object context)
        {
            BankCollection list = new BankCollection();
            list.AddRange(BindingListCache.Cache.Populate<Bank>(false));
            return list;
        }
    }
}

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    using System.Collections.Generic;
    using System.Linq;

    public class ReleaseStationCollection : List<ReleaseStation>
    {
        public static ReleaseStationCollection GetAllReleaseStations(object context)
        {
            ReleaseStationCollection list = new ReleaseStationCollection();
            list.AddRange(BindingListCache.Cache.Populate<ReleaseStation>(false));
            return list;
        }
    }

    /// <summary>A terminal type that release stations of a print server use.</summary>
    public class ReleaseStationModelCode
    {
        public string ModelCode { get; set; }

        public string Name { get; set; }

        public string Server { get; set; }
    }

    public class ReleaseStationModelCodeCollection : List<ReleaseStationModelCode>
    {
        /// <summary>The terminal types of the release stations there are, once per print server.</summary>
        public static ReleaseStationModelCodeCollection GetReleaseStationModelCodes(object context)
        {
            ReleaseStationModelCodeCollection list = new ReleaseStationModelCodeCollection();
            foreach (ReleaseStation station in ReleaseStationCollection.GetAllReleaseStations(context).Where(s => !string.IsNullOrEmpty(s.TerminalType)))
            {
                string server = (station.Station != null && station.Station.PrintServer != null) ? station.Station.PrintServer.Name : null;
                if (!list.Exists(mc => mc.ModelCode == station.TerminalType && mc.Server == server))
                    list.Add(new ReleaseStationModelCode { ModelCode = station.TerminalType, Name = station.TerminalType, Server = server });
            }
            foreach (Servers.Server printServer in BindingListCache.Cache.Populate<Servers.Server>(false))
                foreach (XmlTerminalType type in TerminalTypeDataSource.GetFilteredTerminalTypes(null))
                    if (!list.Exists(mc => mc.ModelCode == type.Name && mc.Server == printServer.Name))
                        list.Add(new ReleaseStationModelCode { ModelCode = type.Name, Name = type.Name, Server = printServer.Name });
            return list;
        }
    }
}
