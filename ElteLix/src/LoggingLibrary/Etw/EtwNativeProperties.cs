using System;
using System.Runtime.InteropServices;
using System.Security;

namespace ElteLix.LoggingLibrary.Etw
{
    /// <summary>
    /// Native structures
    /// </summary>
    internal struct TRACE_GUID_REGISTRATION
    {
        internal IntPtr Guid;               // pointer to the GUID value
        internal unsafe void* RegHandle;    // pointer to the registration handle

        // Marshall a stucture to native memory
        public static TRACE_GUID_REGISTRATION Create(Guid guid)
        {
            var guidRegistration = new TRACE_GUID_REGISTRATION();
            var guidSize = Marshal.SizeOf(typeof(Guid));
            var allocationHandle = Marshal.AllocHGlobal((IntPtr)(guidSize));
            var doUnsafeWork = false;

            try
            {
                doUnsafeWork = true;
            }
            finally
            {
                if (doUnsafeWork)
                {
                    guidRegistration.Guid = allocationHandle;
                    Marshal.StructureToPtr(guid, guidRegistration.Guid, false);
                }
            }
            return (guidRegistration);
        }

        public void Dispose()
        {
            Marshal.FreeHGlobal(Guid);
        }
    }

    /// <summary>
    /// A .NET representable copy of the EVENT_TRACE_PROPERTIES structure.
    /// </summary>
    [SerializableAttribute]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct EventTraceProperties
    {
        /// <summary>
        /// The maximum size of a path parameter.
        /// </summary>
        private const Int32 MaxPath = 260;

        private EVENT_TRACE_PROPERTIES eventTraceProperties;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxPath)]
        private String LogFileNameBuffer;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxPath)]
        private String LoggerNameBuffer;

        public EventTraceProperties(Boolean initialize = true)
        {
            eventTraceProperties= new EVENT_TRACE_PROPERTIES();
            LogFileNameBuffer = null;
            LoggerNameBuffer = null;

            if (initialize)
            {
                eventTraceProperties.Wnode.BufferSize = (UInt32)Marshal.SizeOf(typeof(EventTraceProperties));
                eventTraceProperties.Wnode.Flags = EtwNativeMethods.WNODE_FLAG_TRACED_GUID;
                eventTraceProperties.LoggerNameOffset = (UInt32)Marshal.OffsetOf(typeof(EventTraceProperties), "LoggerNameBuffer");
            }
        }

        public EventTraceProperties(Guid guid, String loggerName, Boolean initialize = true) : this(initialize)
        {
            eventTraceProperties.Wnode.Guid = guid;
            LoggerNameBuffer = loggerName;
        }

        public void SetParameters(UInt32 logFileMode, UInt32 bufferSize, UInt32 minBuffers, UInt32 maxBuffers, UInt32 flushTimerSeconds)
        {
            eventTraceProperties.LogFileMode = logFileMode;
            eventTraceProperties.BufferSize = bufferSize;
            eventTraceProperties.MinimumBuffers = minBuffers;
            eventTraceProperties.MaximumBuffers = maxBuffers;
            eventTraceProperties.FlushTimer = flushTimerSeconds;
        }
    }
}
