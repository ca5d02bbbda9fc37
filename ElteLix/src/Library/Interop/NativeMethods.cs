// Win32 declarations (kernel32, advapi32, winspool.drv) that the Library's printer, service,
// junction point and PC information classes call. They work on Windows only.
namespace ElteLix.Library
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Security;
    using Microsoft.Win32.SafeHandles;

    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        /// <summary>
        /// The default service control manager handle, opened for connecting.
        /// </summary>
        internal static IntPtr HANDLE_SCM = OpenSCManager(null, null, SC_MANAGER.CONNECT);

        [Flags]
        internal enum CreateFileAccess : uint
        {
            ListDirectory = 0x1,
            GenericWrite = 0x40000000,
            Read = 0x80000000,
        }

        [Flags]
        internal enum CreateFileShare : uint
        {
            None = 0,
        }

        internal enum CreateFileMode : uint
        {
            OpenExisting = 3,
        }

        [Flags]
        internal enum CreateFileFlags : uint
        {
            OpenReparsePoint = 0x00200000,
            BackupSemantics = 0x02000000,
        }

        internal enum ControlCode : uint
        {
            SetReparsePoint = 0x000900A4,
            GetReparsePoint = 0x000900A8,
            DeleteReparsePoint = 0x000900AC,
        }

        [Flags]
        internal enum OpenPrinterAccessMask : int
        {
            PRINTER_ACCESS_ADMINISTER = 0x4,
        }

        [Flags]
        internal enum PrinterListFlags : int
        {
            PRINTER_ENUM_DEFAULT = 0x1,
            PRINTER_ENUM_LOCAL = 0x2,
        }

        internal enum SetPrinterCommandValues : int
        {
            None = 0,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal class PrinterDefaults
        {
            public IntPtr Datatype;
            public IntPtr DevMode;
            public OpenPrinterAccessMask DesiredAccess;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct PRINTER_INFO_2
        {
            public string pServerName;
            public string pPrinterName;
            public string pShareName;
            public string pPortName;
            public string pDriverName;
            public string pComment;
            public string pLocation;
            public IntPtr pDevMode;
            public string pSeparatorFile;
            public string pPrintProcessor;
            public string pDatatype;
            public string pParameters;
            public IntPtr pSecurityDescriptor;
            public int Attributes;
            public int Priority;
            public int DefaultPriority;
            public int StartTime;
            public int UntilTime;
            public int Status;
            public int cJobs;
            public int AveragePPM;

            public static PRINTER_INFO_2 Initialized
            {
                get { return new PRINTER_INFO_2(); }
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct DRIVER_INFO_3
        {
            public int cVersion;
            public string pName;
            public string pEnvironment;
            public string pDriverPath;
            public string pDataFile;
            public string pConfigFile;
            public string pHelpFile;
            public string pDependentFiles;
            public string pMonitorName;
            public string pDefaultDataType;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct OSVERSIONINFOEX
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public short wServicePackMajor;
            public short wServicePackMinor;
            public short wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern SafeLocalAllocHandle LocalAlloc(int uFlags, uint uBytes);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern SafeLocalAllocHandle LocalAlloc(int uFlags, IntPtr uBytes);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern IntPtr LocalFree(IntPtr hMem);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern SafeFileHandle CreateFile(string lpFileName, CreateFileAccess dwDesiredAccess, CreateFileShare dwShareMode,
            IntPtr lpSecurityAttributes, CreateFileMode dwCreationDisposition, CreateFileFlags dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool DeviceIoControl(SafeFileHandle hDevice, ControlCode dwIoControlCode, IntPtr lpInBuffer, uint nInBufferSize,
            IntPtr lpOutBuffer, uint nOutBufferSize, out int lpBytesReturned, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool IsWow64Process(IntPtr hProcess, out bool wow64Process);

        [DllImport("user32.dll")]
        internal static extern int GetSystemMetrics(int nIndex);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "OpenPrinterW")]
        internal static extern bool OpenPrinter(string pPrinterName, out SafePrinterHandle phPrinter, PrinterDefaults pDefault);

        [DllImport("winspool.drv", SetLastError = true)]
        internal static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "EnumPrintersW")]
        internal static extern bool EnumPrinters(PrinterListFlags flags, string name, int level, IntPtr pPrinterEnum, uint cbBuf,
            out uint pcbNeeded, out uint pcReturned);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetPrinterW")]
        internal static extern bool GetPrinter(SafePrinterHandle hPrinter, int level, IntPtr pPrinter, uint cbBuf, out uint pcbNeeded);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "SetPrinterW")]
        internal static extern bool SetPrinter(IntPtr hPrinter, int level, ref PRINTER_INFO_2 pPrinter, SetPrinterCommandValues command);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetPrinterDriverW")]
        internal static extern bool GetPrinterDriver(SafePrinterHandle hPrinter, string pEnvironment, int level, IntPtr pDriverInfo,
            uint cbBuf, out uint pcbNeeded);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "OpenSCManagerW")]
        internal static extern IntPtr OpenSCManager(string machineName, string databaseName, SC_MANAGER desiredAccess);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "OpenServiceW")]
        internal static extern IntPtr OpenService(IntPtr hSCManager, string serviceName, SERVICE desiredAccess);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "CreateServiceW")]
        internal static extern IntPtr CreateService(IntPtr hSCManager, string serviceName, string displayName, SERVICE desiredAccess,
            ServiceType serviceType, ServiceStartType startType, ServiceErrorControl errorControl, string binaryPathName,
            string loadOrderGroup, int tagId, string dependencies, string serviceStartName, string password);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool DeleteService(IntPtr hService);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool CloseServiceHandle(IntPtr hSCObject);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "QueryServiceConfigW")]
        internal static extern bool QueryServiceConfig(IntPtr hService, IntPtr lpServiceConfig, uint cbBufSize, out uint pcbBytesNeeded);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "QueryServiceConfig2W")]
        internal static extern int QueryServiceConfig2(IntPtr hService, int infoLevel, IntPtr buffer, uint cbBufSize, out uint pcbBytesNeeded);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "ChangeServiceConfig2W")]
        internal static extern bool ChangeServiceConfig2(IntPtr hService, SERVICE_CONFIG_INFO_LEVEL infoLevel, IntPtr info);

        /// <summary>
        /// Throws the last Win32 error when a native call returned false.
        /// </summary>
        internal static void ThrowLastErrorIfFalse(this bool result, params int[] expectedErrors)
        {
            if (!result)
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }

    /// <summary>
    /// Printer data calls by printer name: each opens the printer and reads or writes a value of a key.
    /// </summary>
    internal static class PrinterNativeMethods
    {
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetPrinterDataExW")]
        private static extern uint GetPrinterDataEx(SafePrinterHandle hPrinter, string keyName, string valueName, out uint type,
            byte[] data, uint size, out uint needed);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetPrinterDataExW")]
        private static extern uint GetPrinterDataEx(SafePrinterHandle hPrinter, string keyName, string valueName, out uint type,
            IntPtr data, uint size, out uint needed);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "SetPrinterDataExW")]
        private static extern uint SetPrinterDataEx(SafePrinterHandle hPrinter, string keyName, string valueName, uint type, IntPtr data, int size);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "SetPrinterDataExW")]
        private static extern uint SetPrinterDataEx(SafePrinterHandle hPrinter, string keyName, string valueName, uint type, ref int data, int size);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "SetPrinterDataExW")]
        private static extern uint SetPrinterDataEx(SafePrinterHandle hPrinter, string keyName, string valueName, uint type, ushort[] data, int size);

        internal static uint GetPrinterData(string printerName, string keyName, string valueName, out uint type, byte[] data, uint size, out uint needed)
        {
            using (SafePrinterHandle printer = PrinterInformation.OpenPrinter(printerName))
                return GetPrinterDataEx(printer, keyName, valueName, out type, data, size, out needed);
        }

        internal static uint GetPrinterData(string printerName, string keyName, string valueName, out uint type, IntPtr data, uint size, out uint needed)
        {
            using (SafePrinterHandle printer = PrinterInformation.OpenPrinter(printerName))
                return GetPrinterDataEx(printer, keyName, valueName, out type, data, size, out needed);
        }

        internal static uint SetPrinterData(string printerName, string keyName, string valueName, uint type, IntPtr data, int size)
        {
            using (SafePrinterHandle printer = PrinterInformation.OpenPrinter(printerName))
                return SetPrinterDataEx(printer, keyName, valueName, type, data, size);
        }

        internal static uint SetPrinterData(string printerName, string keyName, string valueName, uint type, ref int data, int size)
        {
            using (SafePrinterHandle printer = PrinterInformation.OpenPrinter(printerName))
                return SetPrinterDataEx(printer, keyName, valueName, type, ref data, size);
        }

        internal static uint SetPrinterData(string printerName, string keyName, string valueName, uint type, ushort[] data, int size)
        {
            using (SafePrinterHandle printer = PrinterInformation.OpenPrinter(printerName))
                return SetPrinterDataEx(printer, keyName, valueName, type, data, size);
        }
    }

    internal static class ERRORS
    {
        internal const int ERROR_FILE_NOT_FOUND = 2;
        internal const int ERROR_ACCESS_DENIED = 5;
        internal const int ERROR_INVALID_HANDLE = 6;
        internal const int ERROR_INVALID_PARAMETER = 87;
        internal const int ERROR_INSUFFICIENT_BUFFER = 122;
        internal const int ERROR_INVALID_NAME = 123;
        internal const int ERROR_NO_TRANSLATION_AVAILABLE = 1113;
        internal const int RPC_S_SERVER_UNAVAILABLE = 1722;
    }

    [Flags]
    internal enum SC_MANAGER : uint
    {
        NO_ACCESS = 0x0,
        CONNECT = 0x1,
        CREATE_SERVICE = 0x2,
    }

    [Flags]
    internal enum SERVICE : uint
    {
        QUERY_STATUS = 0x4,
        ALL_ACCESS = 0xF01FF,
    }

    internal enum SERVICE_CONFIG_INFO_LEVEL : int
    {
        SERVICE_CONFIG_FAILURE_ACTIONS = 2,
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct SC_ACTION
    {
        public int Type;
        public int Delay;

        public SC_ACTION(int type, int delay)
        {
            this.Type = type;
            this.Delay = delay;
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct QUERY_SERVICE_CONFIG
    {
        public int dwServiceType;
        public int dwStartType;
        public int dwErrorControl;
        public string lpBinaryPathName;
        public string lpLoadOrderGroup;
        public int dwTagId;
        public string lpDependencies;
        public string lpServiceStartName;
        public string lpDisplayName;
    }
}
