namespace ElteLix.Library
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Text;
    using ElteLix.SecureRelease.Contracts;

    /// <summary>
    /// Class providing operations on a local printer.
    /// </summary>
    public partial class PrinterInformation : IDisposable
    {
        /// <summary>
        /// Determines the level of driver information to fetch.
        /// </summary>
        private const int DriverInformationLevel = 3;

        /// <summary>
        /// Determines the level of printer information to fetch.
        /// </summary>
        private const int PrinterInformationLevel = 2;

        /// <summary>
        /// Port names associated with this printer.
        /// </summary>
        private List<string> portNames;

        /// <summary>
        /// PInvoke structure containing the information.
        /// </summary>
        private NativeMethods.PRINTER_INFO_2 printerInfo;

        /// <summary>
        /// A handle to a PRINTER_INFO_2 structure that was fetched from the print server.
        /// </summary>
        private SafeLocalAllocHandle printerInfoBuffer;

        /// <summary>
        /// Initializes a new instance of the PrinterInformation class.
        /// </summary>
        public PrinterInformation()
        {
            this.printerInfo = new NativeMethods.PRINTER_INFO_2();
        }

        /// <summary>
        /// Initializes a new instance of the PrinterInformation class.
        /// </summary>
        /// <param name="printerInfo">PInvoke printer information.</param>
        internal PrinterInformation(NativeMethods.PRINTER_INFO_2 printerInfo)
        {
            this.printerInfo = printerInfo;
            this.printerInfo.pDevMode = IntPtr.Zero;
            this.printerInfo.pSecurityDescriptor = IntPtr.Zero;
        }

        /// <summary>
        /// Initializes a new instance of the PrinterInformation class.
        /// </summary>
        /// <param name="printerInfoBuffer">PInvoke printer information.</param>
        internal PrinterInformation(SafeLocalAllocHandle printerInfoBuffer)
        {
            this.printerInfoBuffer = printerInfoBuffer;
            bool success = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                this.printerInfoBuffer.DangerousAddRef(ref success);

                this.printerInfo =
                    (NativeMethods.PRINTER_INFO_2)
                    Marshal.PtrToStructure(
                        this.printerInfoBuffer.DangerousGetHandle(),
                        typeof(NativeMethods.PRINTER_INFO_2));
            }
            finally
            {
                if (success)
                {
                    this.printerInfoBuffer.DangerousRelease();
                }
            }

            if (!success)
            {
                throw new Shared.Library.PSException(
                    PSMessages.TXM_Common_General_General);
            }
        }

        /// <summary>
        /// Disposes of the printer information object, as well as the underlying buffer where
        /// applicable.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the printer information, optionally deallocating resources from the disposing
        /// process.
        /// </summary>
        /// <param name="disposing">True to dispose of resources from the disposing process.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && this.printerInfoBuffer != null)
            {
                this.printerInfoBuffer.Dispose();
                this.printerInfo = NativeMethods.PRINTER_INFO_2.Initialized;
            }
        }

        /// <summary>
        /// Queries driver information for the Printer.
        /// </summary>
        /// <returns>Driver information class instance.</returns>
        public DriverInformation GetDriverInformation()
        {
            using (SafePrinterHandle safeHandle = OpenPrinter(this.PrinterName))
            {
                return PrinterInformation.GetDriverInformation(safeHandle);
            }
        }

        /// <summary>
        /// Queries driver information for a named printer.
        /// </summary>
        /// <param name="printerName">Name of the printer to query the driver for.</param>
        /// <returns>Driver information class instance.</returns>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public static DriverInformation GetDriverInformation(string printerName)
        {
            using (SafePrinterHandle safeHandle = OpenPrinter(printerName))
            {
                return PrinterInformation.GetDriverInformation(safeHandle);
            }
        }

        /// <summary>
        /// Gets the port names associated with this printer.
        /// </summary>
        /// <returns>PortNames associated with printer.</returns>
        private IList<string> GetPortNames()
        {
            return this.printerInfo.pPortName.SplitString(',', true);
        }

        /// <summary>
        /// Gets a printer information structure from a printer name.
        /// </summary>
        /// <param name="printerName">Name of the printer to open.</param>
        /// <returns>Printer Information instance.</returns>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public static PrinterInformation GetPrinterInformation(string printerName)
        {
            using (SafePrinterHandle safeHandle = PrinterInformation.OpenPrinter(printerName))
            {
                uint needed;
                NativeMethods.GetPrinter(safeHandle, PrinterInformationLevel, IntPtr.Zero, 0, out needed);
                if (needed == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                SafeLocalAllocHandle buffer = SafeLocalAllocHandle.Allocate((int)needed);
                if (!NativeMethods.GetPrinter(safeHandle, PrinterInformationLevel, buffer.DangerousGetHandle(), needed, out needed))
                {
                    int error = Marshal.GetLastWin32Error();
                    buffer.Dispose();
                    throw new Win32Exception(error);
                }

                return new PrinterInformation(buffer);
            }
        }

        /// <summary>
        /// Checks if a printer information object is valid.
        /// </summary>
        /// <param name="printerName">Name fo the printer.</param>
        /// <returns>True if the printer exists.</returns>
        public static bool IsValidPrinter(string printerName)
        {
            SafePrinterHandle safeHandle;
            int lastError;
            bool isValid = PrinterInformation.OpenPrinterInternal(
                printerName, NativeMethods.OpenPrinterAccessMask.PRINTER_ACCESS_ADMINISTER,
                out safeHandle, out lastError);
            if (safeHandle != null)
            {
                safeHandle.Dispose();
            }

            return isValid;
        }

        /// <summary>
        /// Lists all of the local printers on the computer.
        /// </summary>
        /// <returns>Collection of printer information.</returns>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public static ICollection<PrinterInformation> ListLocalPrinterInformation()
        {
            NativeMethods.PrinterListFlags dwFlags =
                NativeMethods.PrinterListFlags.PRINTER_ENUM_DEFAULT | NativeMethods.PrinterListFlags.PRINTER_ENUM_LOCAL;
            SafeLocalAllocHandle pPrinterEnum;

            uint pcbNeeded;
            uint pcReturned = 0;

            bool funcReturn = NativeMethods.EnumPrinters(
                dwFlags, null, PrinterInformationLevel, IntPtr.Zero, 0, out pcbNeeded, out pcReturned);

            int lastError = Marshal.GetLastWin32Error();
            if (lastError == ERRORS.ERROR_NO_TRANSLATION_AVAILABLE ||
                lastError == ERRORS.RPC_S_SERVER_UNAVAILABLE ||
                lastError == ERRORS.ERROR_INVALID_NAME)
            {
                return null;
            }

            // If we didn't get the insufficient buffer message, we have failed.
            if ((!funcReturn) && ((uint)lastError != ERRORS.ERROR_INSUFFICIENT_BUFFER))
            {
                throw new InvalidOperationException(
                    "Unable to fetch printer enumeration information.", new Win32Exception(lastError));
            }

            // Get a buffer to retain the information
            pPrinterEnum = NativeMethods.LocalAlloc(0, new IntPtr(pcbNeeded));
            funcReturn = NativeMethods.EnumPrinters(dwFlags, null, PrinterInformationLevel, pPrinterEnum.DangerousGetHandle(),
                pcbNeeded, out pcbNeeded, out pcReturned);
            lastError = Marshal.GetLastWin32Error();
            if (!funcReturn)
            {
                pPrinterEnum.Dispose();
                throw new InvalidOperationException(
                    "Unable to fetch printer enumeration information.", new Win32Exception(lastError));
            }

            // The buffer holds an array of PRINTER_INFO_2 structures; marshal each one in turn.
            List<PrinterInformation> returnValue = new List<PrinterInformation>((int)pcReturned);
            for (int n = 0; n < pcReturned; n++)
            {
                IntPtr buffer =
                    pPrinterEnum.DangerousGetHandle() + (n * Marshal.SizeOf(typeof(NativeMethods.PRINTER_INFO_2)));

                PrinterInformation printerInfo = new PrinterInformation(
                    (NativeMethods.PRINTER_INFO_2)Marshal.PtrToStructure(buffer, typeof(NativeMethods.PRINTER_INFO_2)));

                printerInfo.printerInfo.pDevMode = IntPtr.Zero;
                printerInfo.printerInfo.pSecurityDescriptor = IntPtr.Zero;

                returnValue.Add(printerInfo);
            }

            pPrinterEnum.Dispose();
            return returnValue;
        }

        /// <summary>
        /// Opens a printer as the administrator priviliedged user.
        /// </summary>
        /// <param name="printerName">Printer name to open.</param>
        /// <returns>Handle to the printer.</returns>
        internal static SafePrinterHandle OpenPrinter(string printerName)
        {
            return PrinterInformation.OpenPrinter(printerName, NativeMethods.OpenPrinterAccessMask.PRINTER_ACCESS_ADMINISTER);
        }

        /// <summary>
        /// Opens a printer as the administrator priviliedged user.
        /// </summary>
        /// <param name="printerName">Printer name to open.</param>
        /// <param name="desiredAccess">Desired access rights.</param>
        /// <returns>Handle to the printer.</returns>
        internal static SafePrinterHandle OpenPrinter(
            string printerName, NativeMethods.OpenPrinterAccessMask desiredAccess)
        {
            SafePrinterHandle returnValue;
            int lastError;
            if (!PrinterInformation.OpenPrinterInternal(printerName, desiredAccess, out returnValue, out lastError))
            {
                Exception exception = new Win32Exception(lastError);
                throw new DBConcurrencyException(
                    "Unable to open printer, possibly because the printer has been deleted. "
                    + exception.Message, exception);
            }

            return returnValue;
        }

        /// <summary>
        /// Opens a printer with the requested access rights.
        /// </summary>
        /// <param name="printerName">Name fo the printer.</param>
        /// <param name="desiredAccess">Access rights.</param>
        /// <param name="safeHandle">Filled with handle containing printer information.</param>
        /// <param name="lastError">Filled with the last error if the call fails.</param>
        /// <returns>True if the operation succeeded.</returns>
        private static bool OpenPrinterInternal(
            string printerName, NativeMethods.OpenPrinterAccessMask desiredAccess,
            out SafePrinterHandle safeHandle, out int lastError)
        {
            safeHandle = null;
            NativeMethods.PrinterDefaults defaults = new NativeMethods.PrinterDefaults();
            defaults.DesiredAccess = desiredAccess;

            bool success = NativeMethods.OpenPrinter(printerName, out safeHandle, defaults);
            if (!success)
            {
                lastError = Marshal.GetLastWin32Error();
                return false;
            }

            success = false;
            try
            {
                safeHandle.DangerousAddRef(ref success);
                lastError = 0;
                return true;
            }
            finally
            {
                if (success)
                {
                    safeHandle.DangerousRelease();
                }
                else
                {
                    safeHandle.Dispose();
                }
            }
        }

        /// <summary>
        /// Saves the printer information to the print server.
        /// </summary>
        public void Save()
        {
            PrinterInformation.SetPrinterInformation(this.PrinterName, this);
        }

        /// <summary>
        /// Generates port names for the printer.
        /// </summary>
        private void SetPortNames()
        {
            if (this.InternalPortNames.Count > 0)
            {
                StringBuilder buffer = new StringBuilder();
                foreach (string portName in this.InternalPortNames)
                {
                    if (buffer.Length > 0)
                    {
                        buffer.Append(",");
                    }

                    buffer.Append(portName);
                }

                this.PortName = buffer.ToString();
            }
            else
            {
                this.PortName = null;
            }
        }

        /// <summary>
        /// Sets printer information for a named printer.
        /// </summary>
        /// <param name="printerName">Name of the printer to change information for.</param>
        /// <param name="printerInformation">Printer information to change.</param>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public static void SetPrinterInformation(string printerName, PrinterInformation printerInformation)
        {
            // Update port names less all of the ports
            printerInformation.SetPortNames();

            using (SafePrinterHandle printer = PrinterInformation.OpenPrinter(printerName))
            {
                NativeMethods.SetPrinter(printer.DangerousGetHandle(), PrinterInformation.PrinterInformationLevel,
                    ref printerInformation.printerInfo, NativeMethods.SetPrinterCommandValues.None).ThrowLastErrorIfFalse(
                        ERRORS.ERROR_ACCESS_DENIED, ERRORS.ERROR_INVALID_HANDLE);
            }
        }

        /// <summary>
        /// Gets or sets the attributes of the printer.
        /// </summary>
        public PrinterAttributes Attributes
        {
            get { return (PrinterAttributes)this.printerInfo.Attributes; }
            set { this.printerInfo.Attributes = (int)value; }
        }

        /// <summary>
        /// Gets the average print rate for the printer.
        /// </summary>
        public int AveragePagesPerMinute
        {
            get { return this.printerInfo.AveragePPM; }
        }

        /// <summary>
        /// Gets or sets the comment associated with the printer.
        /// </summary>
        public string Comment
        {
            get { return this.printerInfo.pComment; }
            set { this.printerInfo.pComment = value.Trim(); }
        }

        /// <summary>
        /// Gets or sets the data type of the print routne to be used for this printer.
        /// </summary>
        public string DataType
        {
            get { return this.printerInfo.pDatatype; }
            set { this.printerInfo.pDatatype = value.Trim(); }
        }

        /// <summary>
        /// Gets or sets the default printing priority of the Printer.
        /// </summary>
        public int DefaultPriority
        {
            get { return this.printerInfo.DefaultPriority; }
            set { this.printerInfo.DefaultPriority = value; }
        }

        /// <summary>
        /// Gets or sets the driver for the printer.
        /// </summary>
        public string DriverName
        {
            get { return this.printerInfo.pDriverName; }
            set { this.printerInfo.pDriverName = value.Trim(); }
        }

        /// <summary>
        /// Gets the number of jobs for this Printer.
        /// </summary>
        public int JobCount
        {
            get { return this.printerInfo.cJobs; }
        }

        /// <summary>
        /// Gets or sets the location of the printer.
        /// </summary>
        public string Location
        {
            get { return this.printerInfo.pLocation; }
            set { this.printerInfo.pLocation = value.Trim(); }
        }

        /// <summary>
        /// Gets or sets the printer parameters.
        /// </summary>
        public string Parameters
        {
            get { return this.printerInfo.pParameters; }
            set { this.printerInfo.pParameters = value; }
        }

        /// <summary>
        /// Gets the port names associated with this printer.
        /// </summary>
        public IList<string> PortNames
        {
            get { return this.InternalPortNames.AsReadOnly(); }
        }

        /// <summary>
        /// Gets printer name.
        /// </summary>
        public string PrinterName
        {
            get { return this.printerInfo.pPrinterName; }
        }

        /// <summary>
        /// Gets or sets the name of the print processor used with this printer.
        /// </summary>
        public string PrintProcessor
        {
            get { return this.printerInfo.pPrintProcessor; }
            set { this.printerInfo.pPrintProcessor = value.Trim(); }
        }

        /// <summary>
        /// Gets or sets the printing priority of the printer with respect to other printers that
        /// send documents to a given port.
        /// </summary>
        /// <remarks>
        /// For Windows NT/2000, if you set the priority of a printer to zero, then the priority of
        /// the printer is not changed when an application calls SetPrinter with the Level 2 printer
        /// information structure.
        /// </remarks>
        public int Priority
        {
            get { return this.printerInfo.Priority; }
            set { this.printerInfo.Priority = value; }
        }

        /// <summary>
        /// Gets or sets separator file associated with the Printer.
        /// </summary>
        public string SeparatorFileName
        {
            get { return this.printerInfo.pSeparatorFile; }
            set { this.printerInfo.pSeparatorFile = value.Trim(); }
        }

        /// <summary>
        /// Gets server name for this printer.
        /// </summary>
        public string ServerName
        {
            get { return this.printerInfo.pServerName; }
        }

        /// <summary>
        /// Gets share name for this printer.
        /// </summary>
        public string ShareName
        {
            get { return this.printerInfo.pShareName; }
        }

        /// <summary>
        /// Gets or sets the starting time for the printing system to service the printer.
        /// </summary>
        public TimeSpan StartTime
        {
            get { return new TimeSpan(0, this.printerInfo.StartTime, 0); }
            set { this.printerInfo.StartTime = (int)value.TotalMinutes; }
        }

        /// <summary>
        /// Gets the printers status.
        /// </summary>
        public PrinterStatus Status
        {
            get { return (PrinterStatus)this.printerInfo.Status; }
        }

        /// <summary>
        /// Gets or sets the ending time of the print system can service the printer.
        /// </summary>
        public TimeSpan UntilTime
        {
            get { return new TimeSpan(0, this.printerInfo.UntilTime, 0); }
            set { this.printerInfo.UntilTime = (int)value.TotalMinutes; }
        }
    }
}
