namespace ElteLix.Library
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using Microsoft.Win32;

    /// <summary>
    ///     Gathers information about the operating system being run.
    /// </summary>
    public static class PCInfo
    {
        /// <summary>
        ///     Win32s platform identifier -- unmanaged platform constant.
        /// </summary>
        private const int VER_PLATFORM_WIN32s = 0;

        /// <summary>
        ///     Windows 95/98/ME platform identifier -- unmanaged platform constant.
        /// </summary>
        private const int VER_PLATFORM_WIN32_WINDOWS = 1;

        /// <summary>
        ///     Windows NT platform identifier -- unmanaged platform constant.
        /// </summary>
        private const int VER_PLATFORM_WIN32_NT = 2;

        /// <summary>
        ///     Workstation product type.
        /// </summary>
        private const int VER_NT_WORKSTATION = 1;

        /// <summary>
        ///     Domain controller product type.
        /// </summary>
        private const int VER_NT_DOMAIN_CONTROLLER = 2;

        /// <summary>
        ///     Server product type.
        /// </summary>
        private const int VER_NT_SERVER = 3;

        /// <summary>
        ///     System metric identifying a Windows Server 2003 R2 build.
        /// </summary>
        private const int SM_SERVERR2 = 89;

        /// <summary>
        ///     Server NT flag.
        /// </summary>
        private const uint VER_SERVER_NT = 0x80000000;

        /// <summary>
        ///     Workstation NT flag.
        /// </summary>
        private const uint VER_WORKSTATION_NT = 0x40000000;

        /// <summary>
        ///     Small Business suite flag.
        /// </summary>
        private const int VER_SUITE_SMALLBUSINESS = 1;

        /// <summary>
        ///     Enterprise suite flag.
        /// </summary>
        private const int VER_SUITE_ENTERPRISE = 2;

        /// <summary>
        ///     BackOffice suite flag.
        /// </summary>
        private const int VER_SUITE_BACKOFFICE = 4;

        /// <summary>
        ///     Communications suite flag.
        /// </summary>
        private const int VER_SUITE_COMMUNICATIONS = 8;

        /// <summary>
        ///     Terminal Services suite flag.
        /// </summary>
        private const int VER_SUITE_TERMINAL = 16;

        /// <summary>
        ///     Restricted Small Business suite flag.
        /// </summary>
        private const int VER_SUITE_SMALLBUSINESS_RESTRICTED = 32;

        /// <summary>
        ///     Embedded NT suite flag.
        /// </summary>
        private const int VER_SUITE_EMBEDDEDNT = 64;

        /// <summary>
        ///     Datacenter suite flag.
        /// </summary>
        private const int VER_SUITE_DATACENTER = 128;

        /// <summary>
        ///     Single user Terminal Services suite flag.
        /// </summary>
        private const int VER_SUITE_SINGLEUSERTS = 256;

        /// <summary>
        ///     Home edition suite flag.
        /// </summary>
        private const int VER_SUITE_PERSONAL = 512;

        /// <summary>
        ///     Web edition suite flag.
        /// </summary>
        private const int VER_SUITE_BLADE = 1024;

        /// <summary>
        ///     Embedded restricted suite flag.
        /// </summary>
        private const int VER_SUITE_EMBEDDED_RESTRICTED = 2048;

        /// <summary>
        ///     Security appliance suite flag.
        /// </summary>
        private const int VER_SUITE_SECURITY_APPLIANCE = 4096;

        /// <summary>
        ///     Storage server suite flag.
        /// </summary>
        private const int VER_SUITE_STORAGE_SERVER = 8192;

        /// <summary>
        ///     Compute cluster suite flag.
        /// </summary>
        private const int VER_SUITE_COMPUTE_SERVER = 16384;

        /// <summary>
        ///     True if the information has been retrieved.
        /// </summary>
        private static bool refreshed;

        /// <summary>
        ///     True if the process is 32-bit on a 64-bit OS.
        /// </summary>
        private static bool isProcessWow64;

        /// <summary>
        ///     Gets the platform type the OS is running on.
        /// </summary>
        private static OSPlatform PlatformType = OSPlatform.Unknown;

        /// <summary>
        ///     Sub type of the platform the OS is running on.
        /// </summary>
        private static string PlatformSubType = string.Empty;

        /// <summary>
        ///     Describes the operating system platform .
        /// </summary>
        private static string PlatformSuite = string.Empty;

        /// <summary>
        ///     Gets value determining if the current process is a
        ///     32-bit process running on a 64-bit OS.
        /// </summary>
        private static bool GetIsWow64Process()
        {
            return NativeMethods.IsWow64Process(Process.GetCurrentProcess().Handle, out isProcessWow64);
        }

        /// <summary>
        ///     Gets the string representation of the operating system details.
        /// </summary>
        /// <returns>Full description string.</returns>
        private static string GetMachineString()
        {
            string returnValue = string.Empty;
            if (PlatformType == OSPlatform.WinNT)
            {
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(
                    "Software\\Microsoft\\Windows NT\\CurrentVersion");

                returnValue += regKey.GetValue("ProductName") as string + "/";

                returnValue += regKey.GetValue("CurrentVersion") as string + " ";

                returnValue += regKey.GetValue("CurrentBuildNumber") as string + " ";

                returnValue += regKey.GetValue("CSDVersion") as string;

                returnValue += " (x" + (IsProcessWow64 ? "86" : (Is64BitOS() ? "64" : "86")) + ")";

                regKey.Close();
            }

            return returnValue.Trim();
        }

        /// <summary>
        ///     Determines if the Operating System is 64-bit.
        /// </summary>
        /// <returns>True if the OS is 64-bit, false otherwise.</returns>
        public static bool Is64BitOS()
        {
            if (!refreshed)
            {
                RefreshInfo();
            }

            return PlatformSubType.IndexOf("64") > -1 || (IsProcessWow64 || Environment.Is64BitOperatingSystem);
        }

        /// <summary>
        ///     Refreshes the operating system information by requerying the OS.
        /// </summary>
        private static void RefreshInfo()
        {
            GetIsWow64Process();
            try
            {
                NativeMethods.OSVERSIONINFOEX osVersionInfo = new NativeMethods.OSVERSIONINFOEX();

                osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(
                    typeof(NativeMethods.OSVERSIONINFOEX));

                if (!NativeMethods.GetVersionEx(ref osVersionInfo))
                {
                    throw new InvalidOperationException
                        ("Cannot get operating system version information");
                }

                // Platform NT/2000 thru .NET
                if (osVersionInfo.dwPlatformId == VER_PLATFORM_WIN32_NT)
                {
                    RefreshWin32NtPlatformTypeInfo(osVersionInfo);

                    RefreshNt5PlusPlatformTypeInfo(osVersionInfo);

                    if (PlatformType == OSPlatform.WinNT)
                    {
                        PlatformType = OSPlatform.Unknown;
                    }
                }
            }
            catch (Exception)
            {
                PlatformType = OSPlatform.Unknown;
            }

            refreshed = true;
        }

        /// <summary>
        ///     Refreshes information about Windows NT 5 (2000/XP) operating systems
        /// </summary>
        /// <param name="osVersionInfo">
        ///     PInvoke structure containing data about the OS version.
        /// </param>
        /// <remarks>
        ///     This method is broken out to make it easier to allow for 
        ///     future service pack changes, as well as making the refresh 
        ///     logic a little easier to read.
        /// </remarks>
        private static void RefreshNt5PlusPlatformTypeInfo(NativeMethods.OSVERSIONINFOEX osVersionInfo)
        {
            if (osVersionInfo.dwMajorVersion == 4)
            {
                PlatformType = OSPlatform.WinNT;
            }
            else if ((osVersionInfo.dwMajorVersion == 5) &&
                     (osVersionInfo.dwMinorVersion == 0))
            {
                PlatformType = OSPlatform.Win2K;
                PlatformSubType = "2000";
            }
            else if ((osVersionInfo.dwMajorVersion == 5) &&
                     (osVersionInfo.dwMinorVersion == 1))
            {
                PlatformType = OSPlatform.WinXP;
                PlatformSubType = "XP";
            }
            else if ((osVersionInfo.dwMajorVersion == 5) && (
                     (osVersionInfo.dwMinorVersion == 2) ||
                     (osVersionInfo.dwMinorVersion == 3)))
            {
                PlatformType = OSPlatform.Win2K3;
                if (NativeMethods.GetSystemMetrics(SM_SERVERR2) == 0)
                {
                    PlatformSubType = "2003 Server";
                }
                else
                {
                    PlatformSubType = "2003 Server R2";
                }
            }
            else if ((osVersionInfo.dwMajorVersion == 6) &&
                     (osVersionInfo.dwMinorVersion == 0))
            {
                PlatformType = OSPlatform.WinVista;
                PlatformSubType = "Vista";
            }
        }

        /// <summary>
        ///     Refreshes information about Windows NT operating systems
        /// </summary>
        /// <param name="osVersionInfo">
        ///     PInvoke structure containing data about the OS version.
        /// </param>
        /// <remarks>
        ///     This method is broken out to make it easier to allow for 
        ///     future service pack changes, as well as making the refresh 
        ///     logic a little easier to read.
        /// </remarks>
        private static void RefreshWin32NtPlatformTypeInfo(NativeMethods.OSVERSIONINFOEX osVersionInfo)
        {
            if ((osVersionInfo.wSuiteMask & VER_SUITE_SMALLBUSINESS) > 0)
            {
                PlatformSuite += "Small Business" +
                                 (((osVersionInfo.wSuiteMask &
                                    VER_SUITE_SMALLBUSINESS_RESTRICTED) > 0) ? " (Restricted)" : "");
            }
            if ((osVersionInfo.wSuiteMask & VER_SUITE_ENTERPRISE) > 0)
            {
                PlatformSuite += "Enterprise";
            }
            if ((osVersionInfo.wSuiteMask & VER_SUITE_TERMINAL) > 0)
            {
                PlatformSuite += "Terminal Services";
            }
            if ((osVersionInfo.wSuiteMask & VER_SUITE_DATACENTER) > 0)
            {
                PlatformSuite += "Datacenter";
            }
            if ((osVersionInfo.wSuiteMask & VER_SUITE_PERSONAL) > 0)
            {
                PlatformSuite += "Home";
            }
            if ((osVersionInfo.wSuiteMask & VER_SUITE_BLADE) > 0)
            {
                PlatformSuite += "Web";
            }
            if ((osVersionInfo.wSuiteMask & VER_SUITE_EMBEDDED_RESTRICTED) > 0)
            {
                PlatformSuite += "Embedded Restricted";
            }
            if ((osVersionInfo.wSuiteMask & VER_SUITE_SECURITY_APPLIANCE) > 0)
            {
                PlatformSuite += "Security Appliance";
            }
            if ((osVersionInfo.wSuiteMask & VER_SUITE_STORAGE_SERVER) > 0)
            {
                PlatformSuite += "Storage Server";
            }
            if ((osVersionInfo.wSuiteMask & VER_SUITE_COMPUTE_SERVER) > 0)
            {
                PlatformSuite += "Compute Cluster";
            }
        }

        /// <summary>
        ///     Gets a value determining if the current process is a
        ///     32-bit process running on a 64-bit OS.
        /// </summary>
        public static bool IsProcessWow64
        {
            get
            {
                if (!refreshed)
                {
                    RefreshInfo();
                }

                return isProcessWow64;
            }
        }

        /// <summary>
        ///     Gets the platform type the OS is running on.
        /// </summary>
        public static OSPlatform OSPlatformType
        {
            get
            {
                if (!refreshed)
                {
                    RefreshInfo();
                }

                return PlatformType;
            }
        }

        /// <summary>
        ///     Gets the platform type the OS is running on, as a string.
        /// </summary>
        public static string OSPlatformString
        {
            get
            {
                if (!refreshed)
                {
                    RefreshInfo();
                }

                return PlatformType + (string.IsNullOrWhiteSpace(PlatformSubType) ? string.Empty
                                                                                  : (" " + PlatformSubType));
            }
        }

        /// <summary>
        ///     Gets the major version of the OS.
        /// </summary>
        public static int OSMajorVersion
        {
            get
            {
                return Environment.OSVersion.Version.Major;
            }
        }

        /// <summary>
        ///     Gets the minor version of the OS.
        /// </summary>
        public static int OSMinorVersion
        {
            get
            {
                return Environment.OSVersion.Version.Minor;
            }
        }

        /// <summary>
        ///     Gets the build version of the OS.
        /// </summary>
        public static int OSBuildVersion
        {
            get
            {
                return Environment.OSVersion.Version.Build;
            }
        }

        /// <summary>
        ///     Gets the revision version of the OS.
        /// </summary>
        public static int OSRevisionVersion
        {
            get
            {
                return Environment.OSVersion.Version.Revision;
            }
        }

        /// <summary>
        ///     Gets the service pack the OS's service pack.
        /// </summary>
        public static int OSServicePack
        {
            get
            {
                string servicePack = Environment.OSVersion.ServicePack;
                int number;
                return int.TryParse(servicePack.Substring(servicePack.LastIndexOf(' ') + 1), out number) ? number : 0;
            }
        }

        /// <summary>
        ///     Types of operating system platform.
        /// </summary>
        public enum OSPlatform
        {
            /// <summary>
            ///     Unknown operating system.
            /// </summary>
            Unknown = 0,

            /// <summary>
            ///     Windows 95/98/98/ME.
            /// </summary>
            Win9X = 1,

            /// <summary>
            ///     Windows NT.
            /// </summary>
            WinNT = 2,

            /// <summary>
            ///     Windows 2000.
            /// </summary>
            Win2K = 3,

            /// <summary>
            ///     Windows XP.
            /// </summary>
            WinXP = 4,

            /// <summary>
            ///     Windows 2003.
            /// </summary>
            Win2K3 = 5,

            /// <summary>
            ///     Windows Vista.
            /// </summary>
            WinVista = 6
        }
    }
}
