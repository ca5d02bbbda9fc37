namespace ElteLix.Library
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using ElteLix.Shared.Library;

    /// <summary>
    ///     Provides information about a printer driver.
    /// </summary>
    public sealed class DriverInformation
    {
        /// <summary>
        ///     Name of the configuration file from the driver.
        /// </summary>
        private string configFile;

        /// <summary>
        ///     Name of the dll used for printer inforamtion from the driver.
        /// </summary>
        private string dataFile;

        /// <summary>
        ///     Name of the default print processor datatype to use.
        /// </summary>
        private string defaultDataType;

        /// <summary>
        ///     List of dependent files.
        /// </summary>
        private IList<string> dependentFiles;

        /// <summary>
        ///     Path to the driver files.
        /// </summary>
        private string driverPath;

        /// <summary>
        ///     Name of the architecture environment for which the drivers are
        ///     supported.
        /// </summary>
        private string environment;

        /// <summary>
        ///     Help file from the driver.
        /// </summary>
        private string helpFile;

        /// <summary>
        ///     Name of the main monitor associated with the driver.
        /// </summary>
        private string monitorName;

        /// <summary>
        ///     Name of the printer driver.
        /// </summary>
        private string name;

        /// <summary>
        ///     Initializes a new instance of the DriverInformation class.
        /// </summary>
        /// <param name="driverInfoBuffer">PInvoke driver information.</param>
        internal DriverInformation(SafeLocalAllocHandle driverInfoBuffer)
        {
            bool success = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                driverInfoBuffer.DangerousAddRef(ref success);

                this.Initialise(
                    (NativeMethods.DRIVER_INFO_3)
                        Marshal.PtrToStructure(driverInfoBuffer.DangerousGetHandle(),
                            typeof(NativeMethods.DRIVER_INFO_3)));
            }
            finally
            {
                if (success)
                {
                    driverInfoBuffer.DangerousRelease();
                }
            }
            if (!success)
            {
                throw new PSException(PSMessages.EK_Server_InternalCommsError);
            }
        }

        /// <summary>
        ///     Gets the config file of the printer driver.
        /// </summary>
        public string ConfigFile
        {
            get { return this.configFile; }
        }

        /// <summary>
        ///     Gets the data file of the printer driver.
        /// </summary>
        public string DataFile
        {
            get { return this.dataFile; }
        }

        /// <summary>
        ///     Gets the default data type of the printer driver.
        /// </summary>
        public string DefaultDataType
        {
            get { return this.defaultDataType; }
        }

        /// <summary>
        ///     Gets a readonly list of files required by the driver.
        /// </summary>
        public ReadOnlyCollection<string> DependentFiles
        {
            get { return new ReadOnlyCollection<string>(this.dependentFiles); }
        }

        /// <summary>
        ///     Gets main driver path for the version files.
        /// </summary>
        public string DriverPath
        {
            get { return this.driverPath; }
        }

        /// <summary>
        ///     Gets the architecture environment of the driver.
        /// </summary>
        public string Environment
        {
            get { return this.environment; }
        }

        /// <summary>
        ///     Gets information about the driver.
        /// </summary>
        public FileVersionInfo VersionInfo
        {
            get
            {
                return FileVersionInfo.GetVersionInfo(this.driverPath);
            }
        }

        /// <summary>
        ///     Gets the help file of the printer driver.
        /// </summary>
        public string HelpFile
        {
            get { return this.helpFile; }
        }

        /// <summary>
        ///     Gets the monitor name for the driver.
        /// </summary>
        public string MonitorName
        {
            get { return this.monitorName; }
        }

        /// <summary>
        ///     Gets name of the driver.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        ///     Initialise this object from the driverInfo structure obtained via PInvoke.
        /// </summary>
        /// <param name="driverInfo">Structure returned by PInvoke.</param>
        private void Initialise(NativeMethods.DRIVER_INFO_3 driverInfo)
        {
            this.name = driverInfo.pName;
            this.environment = driverInfo.pEnvironment;
            this.driverPath = driverInfo.pDriverPath;
            this.dataFile = driverInfo.pDataFile;
            this.configFile = driverInfo.pConfigFile;
            this.helpFile = driverInfo.pHelpFile;
            this.dependentFiles = driverInfo.pDependentFiles.SplitString('\0', true);
            this.defaultDataType = driverInfo.pDefaultDataType;
            this.monitorName = driverInfo.pMonitorName;
        }
    }
}
