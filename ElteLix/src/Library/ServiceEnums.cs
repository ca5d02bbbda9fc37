/*
 * Names the numeric codes for a service's error control, start mode and process type, following
 * the Win32 SERVICE_* constants of the same names; each enum is int-backed.
 */
namespace ElteLix.Library
{
    internal enum ServiceErrorControl : int
    {
        SERVICE_ERROR_NORMAL = 1,
    }

    internal enum ServiceStartType : int
    {
        SERVICE_BOOT_START = 0,
        SERVICE_SYSTEM_START = 1,
        SERVICE_AUTO_START = 2,
        SERVICE_DEMAND_START = 3,
        SERVICE_DISABLED = 4,
    }

    internal enum ServiceType : int
    {
        SERVICE_KERNEL_DRIVER = 1,
        SERVICE_FILE_SYSTEM_DRIVER = 2,
        SERVICE_WIN32_OWN_PROCESS = 16,
        SERVICE_WIN32_SHARE_PROCESS = 32,
    }
}
