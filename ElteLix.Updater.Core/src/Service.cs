namespace ElteLix.Updater.Core {
    using ElteLix.Updater.Core.Install;
    using System;
    using System.Collections.Generic;
    using System.Configuration.Install;
    using System.Linq;
    using System.ServiceProcess;
    using System.Threading;
    
    
    /// <summary>Utility functions to interact with services on the local machine.</summary>
    public static class Service {
        
        private static System.Lazy<List<MSClusterLib.ClusResource>> m_ClusteredServices = new Lazy<List<MSClusterLib.ClusResource>>(FindClusteredServices);
        
        /// <summary>Gets service by name</summary>
        /// <param name="serviceName">Name of the service. </param>
        /// <returns>The service controller instance</returns>
        /// <exception cref="ArgumentNullException">serviceName</exception>
        public static ServiceController GetServiceByName(string serviceName) {
            return new ServiceController(serviceName);
        }
        
        /// <summary>Gets a service's status by name</summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <returns>The service status</returns>
        /// <exception cref="ArgumentNullException">serviceName</exception>
        public static ServiceControllerStatus GetServiceStatusByName(string serviceName) {
            using (var service = Service.GetServiceByName(serviceName)) {
                return service.Status;
            }
        }
        
        /// <summary>Determines whether the service is installed</summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <returns>
        /// true is the service is found, false otherwise
        /// </returns>
        public static bool IsServiceInstalled(string serviceName) {
            try {
                Service.GetServiceStatusByName(serviceName);
                return true;
            }
            catch (InvalidOperationException ) {
            }
            return false;
        }
        
        /// <summary>Gets the name of the process used to host a service.</summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <returns>The process execution path</returns>
        /// <exception cref="ArgumentNullException">serviceName</exception>
        /// <exception cref="InvalidOperationException">
        /// Failed to find service record for ' + serviceName + '
        /// or
        /// Failed to locate registry entry for service ' + serviceName + '
        /// </exception>
        public static string GetProcessNameOfService(string serviceName) {
            var matchingService = ServiceController.GetServices().FirstOrDefault((s => (string.Compare(s.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase) == 0)));
            if ((matchingService == null)) {
                throw new InvalidOperationException(string.Format("Failed to find service record for \'{0}\'", serviceName));
            }
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(("SYSTEM\\CurrentControlSet\\Services\\" + serviceName))) {
                if ((key == null)) {
                    throw new InvalidOperationException(string.Format("Failed to locate registry entry for service \'{0}\'", serviceName));
                }
                var imagePath = ((string)(key.GetValue("ImagePath")));
                if (imagePath.StartsWith("\"")) {
                    var closingQuote = imagePath.IndexOf('"', 1);
                    if ((closingQuote > 0)) {
                        imagePath = imagePath.Substring(1, (closingQuote - 1));
                    }
                }
                return Environment.ExpandEnvironmentVariables(imagePath.Trim(new char[] {
                                '"'}));
            }
        }
        
        /// <summary>
        /// Attempts to start a service a number of times if its status does not report
        /// back as `Running` state.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="retries">The number of times to retry before failing.</param>
        /// <param name="timeout">The interval to wait whilst retrying.</param>
        /// <param name="dependentServicesToStart">The list of dependent services that were stopped.</param>
        /// <param name="installContext">The install context used for logging.</param>
        /// <returns>
        /// true if the service was started by this call, false if it was already running.</returns>
        public static bool RobustStart(string serviceName, int retries, TimeSpan timeout, IList<string> dependentServicesToStart, InstallContext installContext) {
            if ((Service.IsServiceInstalled(serviceName) == false)) {
                throw new ArgumentException(string.Format("Service \'{0}\' not found", serviceName));
            }
            using (var service = Service.GetServiceByName(serviceName)) {
                return service.RobustStart(retries, timeout, dependentServicesToStart, installContext);
            }
        }
        
        /// <summary>
        /// Attempts to start a service a number of times if its status does not report
        /// back as `Running` state.
        /// </summary>
        /// <param name="service">The service controller.</param>
        /// <param name="retries">The number of times to retry before failing.</param>
        /// <param name="timeout">The interval to wait whilst retrying.</param>
        /// <param name="dependentServicesToStart">The list of dependent services that were stopped.</param>
        /// <param name="installContext">The install context used for logging.</param>
        /// <returns>
        /// true if the service was started by this call, false if it was already running.</returns>
        public static bool RobustStart(this ServiceController service, int retries, TimeSpan timeout, IList<string> dependentServicesToStart, InstallContext installContext) {
            var retry = 0;
            var started = false;
            if ((service.Status == ServiceControllerStatus.StartPending)) {
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                service.Refresh();
            }
            var clusteredService = Service.ClusteredResourceForService(service);
            while (((service.Status != ServiceControllerStatus.Running) 
                        && (retry < retries))) {
                try {
                    if ((clusteredService != null)) {
                        installContext.LogFormattedMessage("Bringing the \'{0}\' clustered resource online.", clusteredService.Name);
                        clusteredService.Online(30);
                    }
                    else {
                        installContext.LogFormattedMessage("Starting the \'{0}\' service.", service.ServiceName);
                        service.Start();
                    }
                    service.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 1, 0));
                    started = true;
                }
                catch  {
                    installContext.LogFormattedMessage("Failed to start the \'{0}\' service on try {1}, sleeping then retrying.", service.ServiceName, (retry + 1));
                    Thread.Sleep(timeout);
                }
                retry = (retry + 1);
                service.Refresh();
            }
            if ((service.Status != ServiceControllerStatus.Running)) {
                throw new Exception(string.Format("Service \'{0}\' cannot be started", service.ServiceName));
            }
            installContext.LogFormattedMessage("The \'{0}\' service is running.", service.ServiceName);
            if (((dependentServicesToStart == null) 
                        || (dependentServicesToStart.Count <= 0))) {
                return started;
            }
            installContext.LogFormattedMessage("Starting dependent services...");
            foreach (var dependent in dependentServicesToStart.Reverse()) {
                Service.RobustStart(dependent, retries, timeout, null, installContext);
            }
            installContext.LogFormattedMessage("Started dependent services.");
            return started;
        }
        
        /// <summary>
        /// Attempts to stop a service a number of times if its status does not report
        /// back as `Stopped` state.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="retries">The number of times to retry before failing.</param>
        /// <param name="timeout">The interval to wait whilst retrying.</param>
        /// <param name="dependentServicesStopped">The list of dependent services that were stopped.</param>
        /// <param name="installContext">The install context used for logging.</param>
        /// <returns>
        /// true if the service was stopped by this call, false if it was already stopped.</returns>
        public static bool RobustStop(string serviceName, int retries, TimeSpan timeout, List<string> dependentServicesStopped, InstallContext installContext) {
            if ((Service.IsServiceInstalled(serviceName) == false)) {
                throw new ArgumentException(string.Format("Service \'{0}\' not found", serviceName));
            }
            using (var service = Service.GetServiceByName(serviceName)) {
                return service.RobustStop(retries, timeout, dependentServicesStopped, installContext);
            }
        }
        
        /// <summary>
        /// Attempts to stop a service a number of times if its status does not report
        /// back as `Stopped` state.
        /// </summary>
        /// <param name="service">The service controller.</param>
        /// <param name="retries">The number of times to retry before failing.</param>
        /// <param name="timeout">The interval to wait whilst retrying.</param>
        /// <param name="dependentServicesStopped">The list of dependent services that were stopped.</param>
        /// <param name="installContext">The install context used for logging.</param>
        /// <returns>
        /// true if the service was stopped by this call, false if it was already stopped.</returns>
        public static bool RobustStop(this ServiceController service, int retries, TimeSpan timeout, List<string> dependentServicesStopped, InstallContext installContext) {
            var retry = 0;
            var stopped = false;
            if ((service.Status == ServiceControllerStatus.StopPending)) {
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                service.Refresh();
            }
            if ((dependentServicesStopped != null)) {
                dependentServicesStopped.Clear();
                installContext.LogFormattedMessage("Stopping dependent services...");
                dependentServicesStopped.AddRange(service.DependentServices.Where((dependent => Service.RobustStop(dependent.ServiceName, retries, timeout, null, installContext))).Select((dependent => dependent.ServiceName)));
                installContext.LogFormattedMessage("Stopped dependent services.");
            }
            var clusteredService = Service.ClusteredResourceForService(service);
            while (((service.Status != ServiceControllerStatus.Stopped) 
                        && (retry < retries))) {
                try {
                    if ((clusteredService != null)) {
                        installContext.LogFormattedMessage("Taking the \'{0}\' clustered resource offline.", clusteredService.Name);
                        clusteredService.Offline(30);
                    }
                    else {
                        installContext.LogFormattedMessage("Stopping the \'{0}\' service.", service.ServiceName);
                        service.Stop();
                    }
                    service.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 1, 0));
                    stopped = true;
                }
                catch  {
                    installContext.LogFormattedMessage("Failed to stop the \'{0}\' service on try {1}, sleeping then retrying.", service.ServiceName, (retry + 1));
                    Thread.Sleep(timeout);
                }
                retry = (retry + 1);
                service.Refresh();
            }
            if ((service.Status != ServiceControllerStatus.Stopped)) {
                throw new Exception(string.Format("Service \'{0}\' cannot be stopped", service.ServiceName));
            }
            installContext.LogFormattedMessage("The \'{0}\' service has been stopped.", service.ServiceName);
            return stopped;
        }
        
        /// <summary>
        /// See whether we are running in a clustered service environment and
        /// find a matching clustered service for the current servic being stopped
        /// or started using the installer.
        /// </summary>
        /// <param name="service">The service controller.</param>
        /// <returns>The clustered service or null if none found.</returns>
        private static MSClusterLib.ClusResource ClusteredResourceForService(ServiceController service) {
            return m_ClusteredServices.Value.Where(delegate (MSClusterLib.ClusResource svc) {
                    return Equals(svc.PrivateProperties["ServiceName"].Value, service.ServiceName);
                }).FirstOrDefault();
        }
        
        /// <summary>
        /// Attempts to find any services modelled as clusterable by the windows service cluster
        /// (if installed).
        /// </summary>
        /// <returns>A list of discovered services, empty if none are found or the cluster cannot be queried.</returns>
        private static List<MSClusterLib.ClusResource> FindClusteredServices() {
            var clusteredServices = new List<MSClusterLib.ClusResource>();
            try {
                var app = new MSClusterLib.ClusApplication();
                var cluster = app.OpenCluster("");
                if ((cluster != null)) {
                    foreach (MSClusterLib.ClusResGroup group in cluster.ResourceGroups) {
                        foreach (MSClusterLib.ClusResource resource in group.Resources) {
                            if ((resource.Type.Name == "Generic Service")) {
                                clusteredServices.Add(resource);
                            }
                        }
                    }
                }
            }
            catch (Exception ) {
                clusteredServices.Clear();
            }
            return clusteredServices;
        }
    }
}
