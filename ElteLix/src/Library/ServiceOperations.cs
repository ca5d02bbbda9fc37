using System;
using System.Globalization;
using System.Security.Permissions;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Diagnostics;
using System.Threading;
using ElteLix.Library.Properties;
using ElteLix.Shared.Library;

namespace ElteLix.Library
{
    public sealed class ServiceOperations
    {
        private ServiceOperations()
        {}

        /// <summary>
        /// Robustly start (or, rather, attempt to start) a Windows service.
        /// If the service failed to start within <paramref name="timeout"/> milliseconds then
        /// wait another <paramref name="timeout"/> milliseconds and retry. If the service does
        /// start within the amount of time specified by <paramref name="timeout"/> then return
        /// immediately. If the service is successfully started after a retry then return as well.
        /// </summary>
        public static void RobustStart(string serviceName, int retries, TimeSpan timeout)
        {
            ServiceController serviceController = new ServiceController(serviceName);

            serviceController.Refresh();

            // Attempt to start the service and retry if necessary.
            for (int i = 0; i < retries; ++i)
            {
                if (serviceController.Status != ServiceControllerStatus.Running)
                    serviceController.Start();

                try
                {
                    serviceController.WaitForStatus(ServiceControllerStatus.Running, timeout);
                    break;  // The service is running.
                }
                catch (System.ServiceProcess.TimeoutException ex)
                {
                    // The service is still not running. We will have to retry after giving the
                    // OS a little more time to process the start request.
                    if (i == retries - 1)
                        throw new PSException(string.Format(CultureInfo.CurrentCulture, SR.ServiceNotStarted, serviceName), ex);

                    serviceController.Close();
                    serviceController = new ServiceController(serviceName);
                    Thread.Sleep((int)timeout.TotalMilliseconds);
                }
            }

            serviceController.Close();
        }

        /// <summary>
        /// Robustly stop (or, rather, attempt to stop) a Windows service.
        /// If the service failed to stop within <paramref name="timeout"/> milliseconds then
        /// wait another <paramref name="timeout"/> milliseconds and retry. If the service does
        /// stop within the amount of time specified by <paramref name="timeout"/> then return
        /// immediately. If the service is successfully stopped after a retry then return as well.
        /// </summary>
        public static void RobustStop(string serviceName, int retries, TimeSpan timeout)
        {
            ServiceController serviceController = new ServiceController(serviceName);

            serviceController.Refresh();

            // Attempt to stop the service and retry if necessary.
            for (int i = 0; i < retries; ++i)
            {
                if (serviceController.CanStop)
                    serviceController.Stop();

                try
                {
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    break;  // The service is stopped.
                }
                catch (System.ServiceProcess.TimeoutException ex)
                {
                    // The service is still running. We will have to retry after giving the
                    // OS a little more time to process the stop request.
                    if (i == retries - 1)
                        throw new PSException(string.Format(CultureInfo.CurrentCulture, SR.ServiceNotStopped, serviceName), ex);

                    serviceController.Close();
                    serviceController = new ServiceController(serviceName);
                    Thread.Sleep((int)timeout.TotalMilliseconds);
                }
            }

            serviceController.Close();
        }

        /// <summary>
        /// Get the user name for the service as it was supplied when the service was installed.
        /// </summary>
        /// 
        /// <returns>
        /// The user name in the form "DOMAIN\user" or "user" if the local system account is used.
        /// </returns>
        /// 
        /// <exception cref="Win32Exception">
        /// Thrown if the service was not found or the caller does not have "AllAccess" access to the service.
        /// </exception>
        public static string GetServiceStartName(string serviceName)
        {
            // Open the service control manager without access. We will concentrate on the service instance.
            IntPtr serviceControlManagerHandle = NativeMethods.OpenSCManager(
                null,
                null,
                SC_MANAGER.NO_ACCESS);

            if (serviceControlManagerHandle == IntPtr.Zero)
                throw new Win32Exception();

            try
            {
                // Open the service instance with all access.
                IntPtr serviceInstanceHandle = NativeMethods.OpenService(
                    serviceControlManagerHandle,
                    serviceName,
                    SERVICE.ALL_ACCESS);

                if (serviceInstanceHandle == IntPtr.Zero)
                    throw new Win32Exception();

                try
                {
                    uint bytesNeeded;
                    NativeMethods.QueryServiceConfig(serviceInstanceHandle, IntPtr.Zero, 0, out bytesNeeded);

                    if (bytesNeeded == 0)
                        throw new Win32Exception();

                    using (SafeLocalAllocHandle alloc = SafeLocalAllocHandle.Allocate((int)bytesNeeded))
                    {
                        if (!NativeMethods.QueryServiceConfig(serviceInstanceHandle, alloc.DangerousGetHandle(), bytesNeeded, out bytesNeeded))
                            throw new Win32Exception();

                        QUERY_SERVICE_CONFIG serviceConfig = (QUERY_SERVICE_CONFIG)Marshal.PtrToStructure(
                            alloc.DangerousGetHandle(),
                            typeof(QUERY_SERVICE_CONFIG));

                        return serviceConfig.lpServiceStartName;
                    }
                }
                finally
                {
                    NativeMethods.CloseServiceHandle(serviceInstanceHandle);
                }
            }
            finally
            {
                NativeMethods.CloseServiceHandle(serviceControlManagerHandle);
            }
        }

        public static bool IsServiceInstalled(string serviceName)
        {
            try
            {
                ServiceController serviceController = new ServiceController(serviceName);
                ServiceControllerStatus status = serviceController.Status;
                serviceController.Close();
            }
            catch (InvalidOperationException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Install a service executable with the service control manager.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public static void InstallService(
            string servicePath,
            string serviceName,
            string serviceDisplayName,
            string serviceDepends)
        {
            // Close the default service control manager and reopen it with global write permissions.
            NativeMethods.CloseServiceHandle(NativeMethods.HANDLE_SCM);

            NativeMethods.HANDLE_SCM = NativeMethods.OpenSCManager(
                null,
                null,
                SC_MANAGER.CREATE_SERVICE);

            if (NativeMethods.HANDLE_SCM == IntPtr.Zero)
                throw new Win32Exception();

            IntPtr hService = NativeMethods.CreateService(
                NativeMethods.HANDLE_SCM,
                serviceName,
                serviceDisplayName,
                SERVICE.QUERY_STATUS,
                ServiceType.SERVICE_WIN32_OWN_PROCESS,
                ServiceStartType.SERVICE_AUTO_START,
                ServiceErrorControl.SERVICE_ERROR_NORMAL,
                servicePath,
                null,
                0,
                serviceDepends,
                null,
                null);

            // Make sure the handle is valid.
            if (hService == IntPtr.Zero)
                throw new Win32Exception();

            // We don't care if the service is running or not, but we need it to
            // release our handle.
            NativeMethods.CloseServiceHandle(hService);
        }

        /// <summary>
        /// Uninstall a service with the service control manager.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public static void UninstallService(string serviceName)
        {
            // We need all access because we are going to need to
            // query the service for its current state.
            IntPtr hService = NativeMethods.OpenService(
                NativeMethods.HANDLE_SCM,
                serviceName,
                SERVICE.ALL_ACCESS);

            if (hService == IntPtr.Zero)
                throw new Win32Exception();

            if (!NativeMethods.DeleteService(hService))
                Trace.TraceWarning("Failed to delete service {0}", serviceName);
            NativeMethods.CloseServiceHandle(hService);

        }

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public static void SetRestartOnFailure(string serviceName, uint delay)
        {
            // We need all access because we are going to need to
            // query the service for its current state.
            IntPtr hService = NativeMethods.OpenService(
                NativeMethods.HANDLE_SCM,
                serviceName,
                SERVICE.ALL_ACCESS);

            if (hService == IntPtr.Zero)
                throw new Win32Exception();

            try
            {
                SC_ACTION[] actions = new SC_ACTION[]
                {
                    new SC_ACTION((int)SC_ACTION_TYPE.SC_ACTION_RESTART, 10000)
                };

                SERVICE_FAILURE_ACTIONS failureActions = new SERVICE_FAILURE_ACTIONS();
                failureActions.dwResetPeriod = delay;
                failureActions.cActions = 1;
                // Marshal the array of structures to unmanaged code. To do so, allocate the appropriate
                // amount of memory, copy the array of structures to the allocated block of memory and
                // update the structure's reference.
                IntPtr pArray = Marshal.AllocHGlobal((int)
                    (Marshal.SizeOf(typeof(SC_ACTION)) * failureActions.cActions));

                for (int ArrayCounter = 0; ArrayCounter < failureActions.cActions; ArrayCounter++)
                {
                    Marshal.StructureToPtr(actions[ArrayCounter], new IntPtr(pArray.ToInt64() +
                        (ArrayCounter * Marshal.SizeOf(typeof(SC_ACTION)))), false);
                }
                failureActions.lpsaActions = pArray;

                // Marshal the structure to unmanaged code. To do so, allocate the appropriate amount of
                // memory, copy the structure to the allocated block of memory and update the structure's
                // reference.
                IntPtr pMem = Marshal.AllocHGlobal(Marshal.SizeOf(failureActions));
                Marshal.StructureToPtr(failureActions, pMem, false);

                if (!NativeMethods.ChangeServiceConfig2(hService, SERVICE_CONFIG_INFO_LEVEL.SERVICE_CONFIG_FAILURE_ACTIONS, pMem))
                {
                    throw new Win32Exception();
                }
                Marshal.FreeHGlobal(pMem);


                Marshal.DestroyStructure(failureActions.lpsaActions, typeof(SC_ACTION));
                Marshal.FreeHGlobal(pArray);
            }
            finally
            {
                NativeMethods.CloseServiceHandle(hService);
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public static bool HasRestartOnFailure(string serviceName)
        {
            // We need all access because we are going to need to
            // query the service for its current state.
            IntPtr hService = NativeMethods.OpenService(
                NativeMethods.HANDLE_SCM,
                serviceName,
                SERVICE.ALL_ACCESS);

            if (hService == IntPtr.Zero)
                throw new Win32Exception();

            try
            {
                uint dwByteCount = 0;
                SERVICE_FAILURE_ACTIONS failureActions = new SERVICE_FAILURE_ACTIONS();
                int brc = NativeMethods.QueryServiceConfig2(hService, (int)SERVICE_CONFIG_INFO_LEVEL.SERVICE_CONFIG_FAILURE_ACTIONS, IntPtr.Zero,dwByteCount, out dwByteCount);

                if (dwByteCount != 0)
                {
                    IntPtr hBuff = Marshal.AllocHGlobal((int)dwByteCount);
                    brc = NativeMethods.QueryServiceConfig2(hService, (int)SERVICE_CONFIG_INFO_LEVEL.SERVICE_CONFIG_FAILURE_ACTIONS, hBuff, dwByteCount, out dwByteCount);

                    if (brc != 0)
                    {
                        failureActions = (SERVICE_FAILURE_ACTIONS)Marshal.PtrToStructure(hBuff, typeof(SERVICE_FAILURE_ACTIONS));

                        IntPtr ptr = failureActions.lpsaActions;
                        int sizeofscaction = Marshal.SizeOf(typeof(SC_ACTION));
                        SC_ACTION currAction;

                        if (failureActions.cActions > 0)
                        {
                            for (int i = 0; i < failureActions.cActions; i++)
                            {
                                currAction = (SC_ACTION)Marshal.PtrToStructure(ptr, typeof(SC_ACTION));

                                if (currAction.Type == (int)SC_ACTION_TYPE.SC_ACTION_RESTART)
                                {
                                    Marshal.FreeHGlobal(hBuff);
                                    return true;
                                }

                                ptr = new IntPtr(ptr.ToInt64() + sizeofscaction);
                            }
                        }
                    }

                    Marshal.FreeHGlobal(hBuff);
                }
            }
            finally
            {
                NativeMethods.CloseServiceHandle(hService);
            }
            return false;
        }
    }
}
