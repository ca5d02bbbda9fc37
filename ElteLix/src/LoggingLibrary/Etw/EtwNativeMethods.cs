using System;
using System.Runtime.InteropServices;
using System.Security;

namespace ElteLix.LoggingLibrary.Etw
{
    [SuppressUnmanagedCodeSecurity]
    internal static class EtwNativeMethods
    {
        public const Int32 ErrorNotFound = 2;
        public const Int32 ErrorUnreadable = 1392;

        public const UInt32 TraceModeRealTime = 256;
        public const UInt32 TraceModeEventRecord = 268435456;

        public const UInt16 EVENT_HEADER_FLAG_32_BIT_HEADER = 32;
        public const UInt16 EVENT_HEADER_FLAG_64_BIT_HEADER = 64;
        public const UInt16 EVENT_HEADER_FLAG_PROCESSOR_INDEX = 512;

        public const UInt32 WNODE_FLAG_TRACED_GUID = 131072;
        public const UInt32 WNODE_FLAG_USE_MOF_PTR = 1048576;

		public const Int32 EVENT_TRACE_CONTROL_QUERY = 0;
        public const Int32 EVENT_TRACE_CONTROL_STOP = 1;
        public const Int32 EVENT_TRACE_CONTROL_UPDATE = 2;
        public const Int32 EVENT_TRACE_CONTROL_FLUSH = 3;

        internal const Int32 ERROR_SUCCESS = 0;
        internal const Int32 ERROR_INVALID_PARAMETER = 87;
        public static readonly UInt64 InvalidHandle = (Environment.OSVersion.Version >= new Version(6, 1, 7600, 0)) ? uint.MaxValue : 0;

        [DllImport("Advapi32.dll", EntryPoint = "StartTraceW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern UInt32 StartTrace(out UInt32 sessionHandle, string sessionName, ref EventTraceProperties properties);

        [DllImport("Advapi32.dll", EntryPoint = "QueryTraceW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern Int32 QueryTrace(UInt64 sessionHandle, String sessionName, ref EventTraceProperties eventTraceProperties);

        [DllImport("Advapi32.dll", EntryPoint = "OpenTraceW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern UInt64 OpenTrace(ref EVENT_TRACE_LOGFILE logfile);

        [DllImport("Advapi32.dll", ExactSpelling = true)]
        public static extern Int32 ProcessTrace([MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 1)] UInt64[] HandleArray, UInt32 HandleCount, IntPtr StartTime, IntPtr EndTime);

        [DllImport("Advapi32.dll", ExactSpelling = true)]
        public static extern Int32 CloseTrace(UInt64 traceHandle);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern Int32 StopTrace(UInt64 sessionHandle, String sessionName, out EventTraceProperties properties);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern Int32 EnableTrace(UInt32 enable, UInt32 enableFlag, UInt32 enableLevel, ref Guid controlGuid, UInt64 traceHandle);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode)]
        internal static extern Int32 ControlTrace(UInt64 sessionHandle, String sessionName, ref EventTraceProperties eventTraceProperties, UInt32 controlCode);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode)]
        internal unsafe static extern UInt32 RegisterTraceGuids(ControlCallback controlCallback, void* context, ref Guid providerGuid, Int32 tracekGuidCount, ref TRACE_GUID_REGISTRATION traceGuidRegistraton, string mofImagePath, string mofResourceName, out UInt64 registrationHandle);

        /// <param name="registrationHandle">Must not be invalid.</param>
        [DllImport("Advapi32.dll")]
        internal static extern UInt32 UnregisterTraceGuids(UInt64 registrationHandle);

        [DllImport("Advapi32.dll")]
        internal static extern Int32 GetTraceEnableFlags(UInt64 traceHandle);

        [DllImport("Advapi32.dll")]
        internal static extern Byte GetTraceEnableLevel(UInt64 traceHandle);

        [DllImport("Advapi32.dll")]
        internal unsafe static extern UInt64 GetTraceLoggerHandle(WNODE_HEADER* data);

        [DllImport("Advapi32.dll", SetLastError = true)]
        internal static extern UInt32 TraceEvent(UInt64 traceHandle, IntPtr header);
    }
}
