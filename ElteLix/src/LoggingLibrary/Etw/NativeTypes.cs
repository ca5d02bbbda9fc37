/*
 * Declares managed mirrors of Event Tracing for Windows structures and callback signatures so that
 * trace data can cross to and from native code. EVENT_RECORD and EVENT_TRACE each describe one
 * event, in the newer and the older layout, and reach managed code by reference through the two
 * record callback delegates. ControlCallback receives a WNODE_HEADER as a raw pointer, which is
 * why it is unsafe. Structs without an explicit layout are sequential by default, so field order
 * and types must match the native definitions exactly.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace ElteLix.LoggingLibrary.Etw
{
    [SuppressUnmanagedCodeSecurity]
    internal unsafe delegate uint ControlCallback(WMIDPREQUESTCODE requestCode, IntPtr requestContext, IntPtr reserved, WNODE_HEADER* data);

    [Serializable]
    internal struct EVENT_RECORD
    {
        public EVENT_HEADER EventHeader;
        public EVENT_RECORD.ETW_BUFFER_CONTEXT BufferContext;
        public ushort ExtendedDataCount;
        public ushort UserDataLength;
        public IntPtr ExtendedData;
        public IntPtr UserData;
        public IntPtr UserContext;

        /// <summary>
        /// Explicit offsets make ProcessorIndex overlay the two bytes of ProcessorNumber and
        /// Alignment, so either view reads the same memory; LoggerId follows at offset 2.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct ETW_BUFFER_CONTEXT
        {
            [FieldOffset(0)]
            public byte ProcessorNumber;
            [FieldOffset(1)]
            public byte Alignment;
            [FieldOffset(0)]
            public ushort ProcessorIndex;
            [FieldOffset(2)]
            public ushort LoggerId;
        }
    }

    [Serializable]
    internal struct EVENT_TRACE
    {
        public EVENT_TRACE_HEADER EventHeader;
        public uint InstanceId;
        public uint ParentInstanceId;
        public Guid ParentGuid;
        public IntPtr MofData;
        public uint MofLength;
        public uint ClientContext;
    }

    /// <summary>
    /// CharSet.Auto selects Unicode on current Windows, so each ByValTStr string is an inline fixed
    /// buffer of SizeConst characters, and a longer value is truncated when marshalled.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct EVENT_TRACE_RECORD
    {
        public int dwSize;
        public int dwVersion;
        public uint EventID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string EventName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string ProcessName;
        public uint Keywords;
        public Guid ActivityID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string ProviderName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string CallerContext;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string FormattedMessage;
    }

    internal struct MOF_EVENT_TRACE_RECORD
    {
        public EVENT_TRACE_HEADER Header;
        public MOF_FIELD MofField;
    }

    internal struct MOF_FIELD
    {
        internal ulong Data;
        internal uint Length;
        internal uint Type;
    }

    [SuppressUnmanagedCodeSecurity]
    internal delegate void PEVENT_RECORD_CALLBACK([In] ref EVENT_RECORD eventRecord);

    [SuppressUnmanagedCodeSecurity]
    internal delegate void PEVENT_TRACE_CALLBACK([In] ref EVENT_TRACE eventRecord);

    [Serializable]
    internal struct WNODE_HEADER
    {
        public uint BufferSize;
        public uint ProviderId;
        public ulong HistoricalContext;
        public ulong TimeStamp;
        public Guid Guid;
        public uint CientContext;
        public uint Flags;
    }
}
