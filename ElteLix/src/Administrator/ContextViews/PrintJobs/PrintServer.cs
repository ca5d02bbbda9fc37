/*
 * A server seen as a print server by PrintJob.Populate (the jobs of all print servers) and
 * CompareServerPriority: its state, its role, its status (start of statistics, shared queues), its
 * database client, and the lock held while its jobs are read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    public class PrintServer : Server
    {
        private readonly DateTime statisticsStart = DateTime.Now;

        [Browsable(false)]
        public ServerState State
        {
            get { return Status == ServerStatusEnum.Running ? ServerState.Online : Status == ServerStatusEnum.Paused ? ServerState.ShuttingDown : ServerState.Offline; }
        }

        /// <summary>The console's own print server is the main server; the others hold copies of its jobs.</summary>
        public new ServerType ServerType
        {
            get { return base.ServerType == PrintServerType.LocalServer ? ElteLix.Administrator.ServerType.MainServer : ElteLix.Administrator.ServerType.CACHE; }
        }

        [Browsable(false)]
        public EvritroServerStatus ServerStatus
        {
            get
            {
                return new EvritroServerStatus
                {
                    StatisticsStart = this.statisticsStart,
                    Shares = BindingListCache.Cache.Populate<Queue>().Where(q => q.PrintServer == this).Select(q => q.Name).ToList()
                };
            }
        }

        [Browsable(false)]
        public PSComDBClient DBClient { get; private set; }

        /// <summary>Whether the last read of printed jobs timed out.</summary>
        [Browsable(false)]
        public bool PrintTimeout { get; set; }

        public void ClearPrintTimeoutStatus()
        {
            PrintTimeout = false;
        }

        public void PrepareDBClient()
        {
            DBClient = PSComDBClient.GetConnectedDBClient(this);
        }
    }

    public class EvritroServerStatus
    {
        public DateTime? StatisticsStart { get; set; }

        public IEnumerable<string> Shares { get; set; }
    }

    static class BasePrintJob
    {
        /// <summary>Keeps one reader at a time on a print server's jobs.</summary>
        public sealed class ServerAccessLock : IDisposable
        {
            private readonly PrintServer server;

            public ServerAccessLock(PSComDBClient dbClient, PrintServer server)
            {
                this.server = server;
                System.Threading.Monitor.Enter(server);
            }

            public void Dispose()
            {
                System.Threading.Monitor.Exit(this.server);
            }
        }
    }
}
