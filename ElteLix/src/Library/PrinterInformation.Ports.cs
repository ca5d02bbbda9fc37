namespace ElteLix.Library
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using ElteLix.SecureRelease.Contracts;

    /// <summary>
    /// Port names and driver information of a printer.
    /// </summary>
    public partial class PrinterInformation
    {
        /// <summary>
        /// Gets the editable list of port names, read from the printer's port name on first use.
        /// </summary>
        internal List<string> InternalPortNames
        {
            get
            {
                if (this.portNames == null)
                {
                    this.portNames = new List<string>(this.GetPortNames());
                }

                return this.portNames;
            }
        }

        /// <summary>
        /// Gets or sets the comma separated port names.
        /// </summary>
        public string PortName
        {
            get { return this.printerInfo.pPortName; }
            set { this.printerInfo.pPortName = value; }
        }

        /// <summary>
        /// Queries the level 3 driver information of an open printer.
        /// </summary>
        internal static DriverInformation GetDriverInformation(SafePrinterHandle safeHandle)
        {
            uint needed;
            NativeMethods.GetPrinterDriver(safeHandle, null, DriverInformationLevel, IntPtr.Zero, 0, out needed);
            if (needed == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            SafeLocalAllocHandle buffer = SafeLocalAllocHandle.Allocate((int)needed);
            if (!NativeMethods.GetPrinterDriver(safeHandle, null, DriverInformationLevel, buffer.DangerousGetHandle(), needed, out needed))
            {
                int error = Marshal.GetLastWin32Error();
                buffer.Dispose();
                throw new Win32Exception(error);
            }

            using (buffer)
            {
                return new DriverInformation(buffer);
            }
        }
    }
}

namespace ElteLix.SecureRelease.Contracts
{
    using System;

    /// <summary>
    /// The Win32 PRINTER_STATUS_* flags of a printer.
    /// </summary>
    [Flags]
    public enum PrinterStatus
    {
        Ready = 0x0,
        Paused = 0x1,
        Error = 0x2,
        PendingDeletion = 0x4,
        PaperJam = 0x8,
        PaperOut = 0x10,
        ManualFeed = 0x20,
        PaperProblem = 0x40,
        Offline = 0x80,
        IOActive = 0x100,
        Busy = 0x200,
        Printing = 0x400,
        OutputBinFull = 0x800,
        NotAvailable = 0x1000,
        Waiting = 0x2000,
        Processing = 0x4000,
        Initializing = 0x8000,
        WarmingUp = 0x10000,
        TonerLow = 0x20000,
        NoToner = 0x40000,
        PagePunt = 0x80000,
        UserIntervention = 0x100000,
        OutOfMemory = 0x200000,
        DoorOpen = 0x400000,
        ServerUnknown = 0x800000,
        PowerSave = 0x1000000,
    }
}
