/*
 * Interop definitions for service failure actions. The sequentially laid out struct holds a reset
 * period, Auto-charset string pointers, an action count and a raw array pointer; the enum holds
 * the action codes.
 */
namespace ElteLix.Library
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct SERVICE_FAILURE_ACTIONS
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint dwResetPeriod;
        [MarshalAs(UnmanagedType.LPTStr)]
        public String lpRebootMsg;
        [MarshalAs(UnmanagedType.LPTStr)]
        public String lpCommand;
        [MarshalAs(UnmanagedType.U4)]
        public uint cActions;
        /// <summary>
        /// The marshaller does not manage this pointer, so the caller allocates and frees the array
        /// of cActions entries it points to.
        /// </summary>
        public IntPtr lpsaActions;
    }

    internal enum SC_ACTION_TYPE : uint
    {
        SC_ACTION_NONE = 0,
        SC_ACTION_RESTART = 1,
        SC_ACTION_REBOOT = 2,
        SC_ACTION_RUN_COMMAND = 3
    }
}
