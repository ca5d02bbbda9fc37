/*
 * Refreshes device online states and make and model data through the database client, either
 * synchronously through ExecuteFor or in the background through Queue. Queue appends a batch to a
 * shared list and posts a thread-pool work item; ProcessQueue lets one worker at a time drain
 * every pending batch, run it through ProcessDevices, and raise SnmpDataRefreshed with the flags
 * of what changed. Stop sets a static event that ends the drain loop, and this class never resets
 * it. Asset manager initialization is guarded separately so it runs once.
 */
using System;
using ElteLix.AssetManagement;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Threading;
using ElteLix.Communications.Extensions;
using ElteLix.Library.Utility;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Devices
{
    /// <summary>
    /// All state is static, so every caller in the process shares one queue, one worker flag and
    /// one set of subscribers.
    /// </summary>
    class SnmpDataRefresh
    {
        /// <summary>
        /// A manual reset event that this class never resets, so once Stop sets it, every later
        /// WaitOne(0) in ProcessQueue returns true.
        /// </summary>
        private static ManualResetEvent stopThread = new ManualResetEvent(false);

        private static EventHandler<SnmpDataRefreshEventArgs> snmpDataRefreshed;
        public static event EventHandler<SnmpDataRefreshEventArgs> SnmpDataRefreshed
        {
            add
            {
                snmpDataRefreshed += value;
            }
            remove
            {
                snmpDataRefreshed -= value;
            }
        }

        /// <summary>
        /// Takes effect only between batches; a batch already inside ExecuteFor runs to completion.
        /// Batches queued afterwards stay in the list, because each new worker skips the loop.
        /// </summary>
        public static void Stop()
        {
            stopThread.Set();
        }

        /// <summary>
        /// Guarded by lockObject and set only after Initialize has returned.
        /// </summary>
        private static bool AssetManagementInitialized = false;
        private static readonly object lockObject = new object();

        /// <summary>
        /// Ensure that there are never multiple concurrent executors of the queue.
        /// </summary>
        private static long processing = 0;

        /// <summary>
        /// Store a queue of enumerable devices to process.
        /// </summary>
        private static readonly IList<IEnumerable<ControlledDeviceSnmpRefresh>> deviceProcessQueue = new List<IEnumerable<ControlledDeviceSnmpRefresh>>();

       public static void Queue(ControlledDevice controlledDevice, SnmpDataRefreshType snmpDataRefreshType)
       {
           Queue(new ControlledDevice[] { controlledDevice }, snmpDataRefreshType);
       }

       /// <summary>
       /// The projection is lazy: the wrappers are created only when ProcessQueue flattens the
       /// batch on the worker thread, so the source collection is enumerated there, after this call
       /// has returned.
       /// </summary>
       public static void Queue(IEnumerable<ControlledDevice> collection, SnmpDataRefreshType snmpDataRefreshType)
       {
           IEnumerable<ControlledDeviceSnmpRefresh> refreshDeviceCollection = from device in collection
                                                                              select new ControlledDeviceSnmpRefresh(device) { SnmpDataRefreshType = snmpDataRefreshType };
           Queue(refreshDeviceCollection);
       }

       public static void Queue(IEnumerable<ControlledDeviceSnmpRefresh> collection)
       {
           // ProcessQueue makes its empty check under this same lock. A batch added here is
           // therefore either seen by that check and drained, or added after the worker cleared
           // its flag, in which case the work item posted below starts a fresh drain.
           lock (deviceProcessQueue)
               deviceProcessQueue.Add(collection);

           // One work item is posted per call. Extra items find the flag set and return at once,
           // and the running worker picks up their batches on its next pass.
           System.Threading.ThreadPool.QueueUserWorkItem(state =>
               {
                   ProcessQueue();
               });
       }

        /// <summary>
        /// Swapping 1 into processing and reading back the old value claims the worker role
        /// atomically; a second thread reads 1 and leaves.
        /// </summary>
        private static void ProcessQueue()
       {
           // Only permit one thread to be active running processes.
           if (Interlocked.Exchange(ref SnmpDataRefresh.processing, 1) != 0)
               return;

           // Polls the stop event without waiting. Each pass handles every batch queued since the
           // previous pass.
           while (!stopThread.WaitOne(0))
           {
               List<ControlledDeviceSnmpRefresh> refreshQueue;

               // take everything queued so far, in the order it was queued
               lock (SnmpDataRefresh.deviceProcessQueue)
               {
                   if (SnmpDataRefresh.deviceProcessQueue.Count == 0)
                   {
                       // Clearing the flag while the lock is still held closes the gap in which a
                       // new batch could be added after the empty check and still find the flag
                       // set, which would leave it unprocessed.
                       Interlocked.Exchange(ref SnmpDataRefresh.processing, 0);
                       return;
                   }

                   // Flattens the batches in arrival order. For example, batches [A] then [B, A]
                   // give A, B, A, and ProcessDevices then keeps only the first A.
                   refreshQueue = SnmpDataRefresh.deviceProcessQueue.SelectMany(d => d).ToList();
                   SnmpDataRefresh.deviceProcessQueue.Clear();
               }

               // Runs synchronously on this thread-pool thread, so subscribers to
               // SnmpDataRefreshed are called on it as well.
               SnmpDataRefreshType snmpDataRefreshType = ExecuteFor(refreshQueue);
               // No event is raised when nothing changed, which includes the case where every
               // request had the type None.
               if (snmpDataRefreshType != SnmpDataRefreshType.None)
               {
                   // Copying the delegate to a local first means a concurrent unsubscribe cannot
                   // null the field between the check and the call.
                   EventHandler<SnmpDataRefreshEventArgs> handler = snmpDataRefreshed;
                   if (handler != null)
                       handler(null, new SnmpDataRefreshEventArgs(snmpDataRefreshType));
               }
           }

           // Reached only after Stop. It releases the flag so a later work item can claim it,
           // although that item also exits at once.
           Interlocked.Exchange(ref SnmpDataRefresh.processing, 0);
       }

       /// <summary>Tells the listeners what a refresh changed.</summary>
       internal static void OnSnmpDataRefreshed(SnmpDataRefreshType snmpDataRefreshType)
       {
           EventHandler<SnmpDataRefreshEventArgs> handler = snmpDataRefreshed;
           if (handler != null)
               handler(null, new SnmpDataRefreshEventArgs(snmpDataRefreshType));
       }

       /// <summary>
       /// The lock blocks a second concurrent initialization. If Initialize throws out of Execute,
       /// the flag stays false and the next call tries again.
       /// </summary>
       public static void InitializeAssetManagement()
        {
            lock (lockObject)
            {
                if (!AssetManagementInitialized)
                {
                    PSComDBClient.Execute(dbClient => AssetManager.Initialize(dbClient));
                    AssetManagementInitialized = true;
                }
            }
        }

        public static SnmpDataRefreshType ExecuteFor(ControlledDevice controlledDevice, SnmpDataRefreshType snmpDataRefreshType)
        {
            return ExecuteFor(new ControlledDevice[] { controlledDevice }, snmpDataRefreshType);
        }

        /// <summary>
        /// Uses the same lazy projection as Queue, but it is enumerated at once inside
        /// ProcessDevices on the caller's thread. The flags are returned and no event is raised.
        /// </summary>
        public static SnmpDataRefreshType ExecuteFor(IEnumerable<ControlledDevice> collection, SnmpDataRefreshType snmpDataRefreshType)
        {
            var refreshDeviceCollection = from device in collection
                                          select new ControlledDeviceSnmpRefresh(device) { SnmpDataRefreshType = snmpDataRefreshType };

            return ExecuteFor(refreshDeviceCollection);
        }

        public static SnmpDataRefreshType ExecuteFor(IEnumerable<ControlledDeviceSnmpRefresh> collection)
        {
            return ProcessDevices(collection, true, true);
        }

        /// <summary>
        /// Returns a flag set: Refresh when at least one online state was matched to a requested
        /// device, Update when at least one UpdateControlledDevice call returned true, both of
        /// them, or None. The only caller passes true for both steps.
        /// </summary>
        private static SnmpDataRefreshType ProcessDevices(IEnumerable<ControlledDeviceSnmpRefresh> collection, bool refresh, bool update)
        {
            SnmpDataRefreshType updatesOccured = SnmpDataRefreshType.None;

            // Both steps run inside one database client callback. Because collection is a captured
            // variable, the filtered list assigned here is what both steps below see.
            PSComDBClient.Execute(dbClient =>
            {
                // Make sure we are working with a trustworthy collection.
                collection = (from device in collection
                              where device.SnmpDataRefreshType != SnmpDataRefreshType.None
                              group device by device.ControlledDevice.ControlledDeviceIdentifier into deviceGroup
                              select deviceGroup.First()).ToList();

                if (refresh)
                {
                    List<ControlledDevice> refreshDevices = collection
                        .Where(device => device.SnmpDataRefreshType.HasFlag(SnmpDataRefreshType.Refresh))
                        .Select(item => item.ControlledDevice)
                        .ToList();

                    if (refreshDevices.Count > 0)
                    {
                        // Joining the returned states back to the deduplicated wrappers by
                        // identifier pairs each state with at most one wrapper. A state whose
                        // identifier matches no requested device is dropped.
                        var refreshedDevices = dbClient.GetPrinterOnlineStates(refreshDevices)
                            .Join(collection,
                                  o => o.ControlledDeviceIdentifier,
                                  i => i.ControlledDevice.ControlledDeviceIdentifier,
                                  (o, i) => new { Device = i, PrinterOnlineState = o })
                            .ToList();

                        // The state is stored on the wrapper, not on the ControlledDevice. Only
                        // callers that built and kept their own wrappers can read it afterwards.
                        refreshedDevices.ForEach(obj => obj.Device.PrinterOnlineState = obj.PrinterOnlineState);

                        if (refreshedDevices.Count > 0)
                            updatesOccured |= SnmpDataRefreshType.Refresh;
                    }
                }

                if (update)
                {
                    List<ControlledDevice> updateDevices = collection
                        .Where(device => device.SnmpDataRefreshType.HasFlag(SnmpDataRefreshType.Update))
                        .Select(item => item.ControlledDevice)
                        .ToList();

                    if (updateDevices.Count > 0)
                    {
                        // Each matched make and model is written through UpdateControlledDevice
                        // one device at a time, and that call's boolean result decides whether
                        // Update is reported.
                        dbClient.GetPrinterMakeModels(updateDevices)
                            .Join(collection,
                                  o => o.ControlledDeviceIdentifier,
                                  i => i.ControlledDevice.ControlledDeviceIdentifier,
                                  (o, i) => new { Device = i, PrinterMakeModel = o })
                            .ToList()
                            .ForEach(obj =>
                            {
                                if (dbClient.UpdateControlledDevice(obj.Device.ControlledDevice, obj.PrinterMakeModel))
                                    updatesOccured |= SnmpDataRefreshType.Update;
                            });
                    }
                }
            });

            return updatesOccured;
        }

        /// <summary>
        /// Snapshots the non-null Asset of each device into a list when constructed, so later
        /// changes to the devices or to the source sequence do not show up when it is enumerated.
        /// </summary>
        private class ControlledDeviceAssetProvider : IAssetProvider
        {
            IEnumerable<IAsset> assets;

            public ControlledDeviceAssetProvider(IEnumerable<ControlledDevice> collection)
            {
                this.assets = (from device in collection
                               select device.Asset)
                     .Where(asset => asset != null)
                     .ToList();
            }

            #region IAssetProvider Members

            public IEnumerator<IAsset> GetEnumerator()
            {
                return this.assets.GetEnumerator();
            }

            #endregion

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return ((System.Collections.IEnumerable)this.assets).GetEnumerator();
            }

            #endregion
        }
    }
}
