using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;

namespace ElteLix.LoggingLibrary.Etw
{
    public unsafe class EtwNativeTraceProvider
    {
        private Boolean _disposed;

        private Guid _provider;

        private RegistrationTraceSafeHandle _registrationTraceHandle;

        private UInt64 _sessionHandle = EtwNativeMethods.InvalidHandle;

        private ControlCallback _controlCallback;

        private EventEntryLevel _level;

        private EventEntryKeywords _keywords;

        public EtwNativeTraceProvider(Guid provider)
        {
            _provider = provider;
            Register(provider, ControlCallback);
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                DisableEvents();

                if (_registrationTraceHandle != null)
                {
                    _registrationTraceHandle.Dispose();
                    _registrationTraceHandle = null;
                }

                _disposed = true;
            }
        }

        public void StartTrace()
        {
            Register(_provider, ControlCallback);
        }

        public void StopTrace()
        {
            DisableEvents();

            if (_registrationTraceHandle != null)
            {
                _registrationTraceHandle.Dispose();
                _registrationTraceHandle = null;
            }
        }

        public EventEntryLevel Level
        {
            get
            {
                return _level;
            }
            private set
            {
                _level = value;
            }
        }

        public EventEntryKeywords Keywords
        {
            get
            {
                return _keywords;
            }
            private set
            {
                _keywords = value;
            }
        }

        public Boolean IsEnabled(EventEntryLevel eventLevel, EventEntryKeywords eventKeywords)
        {
            return (_sessionHandle != EtwNativeMethods.InvalidHandle && eventLevel <= Level && (eventKeywords == EventEntryKeywords.None || (eventKeywords & Keywords) != 0));
        }

        public void WriteTraceEvent(Guid providerId, String providerName, UInt32 eventId, String eventName, EventEntryLevel eventLevel, EventEntryKeywords eventKeywords, String message)
        {
            if (IsEnabled(eventLevel, eventKeywords))
            {
                var bytes = (message == null) ? 0 : System.Text.Encoding.Unicode.GetByteCount(message);
                var headerSize = Marshal.SizeOf(typeof(EventTraceHeader));
                var size = headerSize + (UInt32)bytes + 12; // +12 for message length meta data (short (2) + long (4) + long (4) + short (2) to round up
                var allocationHandle = Marshal.AllocHGlobal((IntPtr)size);

                var eventHeader = new EventTraceHeader();

                // provider details
                eventHeader.Flags = (EtwNativeMethods.EVENT_HEADER_FLAG_64_BIT_HEADER | EtwNativeMethods.EVENT_HEADER_FLAG_PROCESSOR_INDEX);
                eventHeader.ProviderId = providerId;

                // generic event details
                eventHeader.Class.Type = 0;
                eventHeader.Class.Level = (Byte)eventLevel;
                eventHeader.Class.Version = 0;

                eventHeader.Size = (UInt16)size;
                eventHeader.ThreadId = (UInt32)AppDomain.GetCurrentThreadId();

                eventHeader.ProcessorTime = (UInt64)DateTime.UtcNow.ToFileTimeUtc();

                // try to populate all context values
                var wnode = new WNODE_HEADER();

                wnode.Flags = (EtwNativeMethods.WNODE_FLAG_TRACED_GUID | EtwNativeMethods.WNODE_FLAG_USE_MOF_PTR);
                wnode.HistoricalContext = _sessionHandle;
                wnode.Guid = providerId;

                eventHeader.KernelTime = (UInt32)Environment.TickCount;
                eventHeader.WnodeHeader = wnode;

                // write the event
                Marshal.StructureToPtr(eventHeader, allocationHandle, false);
                var status = EtwNativeMethods.TraceEvent(_sessionHandle, allocationHandle);
                Marshal.FreeHGlobal(allocationHandle);
            }
        }

        private void Register(Guid provider, ControlCallback controlCallback)
        {
            TRACE_GUID_REGISTRATION guidRegistration;
            var status = 0;

            // create the trace registration structure marshalled in native format
            guidRegistration = TRACE_GUID_REGISTRATION.Create(provider);
            ulong registrationHandle;

            _controlCallback = controlCallback;

            // call the API function to do the work
            status = (Int32)EtwNativeMethods.RegisterTraceGuids(_controlCallback, null, ref provider, 1, ref guidRegistration, null, null, out registrationHandle);

            switch (status)
            {
                case 0:
                    _registrationTraceHandle = new RegistrationTraceSafeHandle(registrationHandle);
                    _disposed = false;
                    break;
            }

            // free the memory allocated for the structure
            guidRegistration.Dispose();
        }

        private UInt32 ControlCallback(WMIDPREQUESTCODE requestCode, IntPtr requestContext, IntPtr reserved, WNODE_HEADER* data)
        {
            switch (requestCode)
            {
                // enable tracing
                case WMIDPREQUESTCODE.EnableEvents:
                    _sessionHandle = EtwNativeMethods.GetTraceLoggerHandle(data);
                    EnableEvents(_sessionHandle);
                    break;
                // disable tracing
                case WMIDPREQUESTCODE.DisableEvents:
                    DisableEvents();
                    break;
            }
            return (EtwNativeMethods.ERROR_SUCCESS);
        }

        private void EnableEvents(UInt64 sessionHandle)
        {
            if (sessionHandle != EtwNativeMethods.InvalidHandle)
            {
                Level = EventEntryLevel.Verbose;
                Keywords = EventEntryKeywords.None;
            }
        }

        private void DisableEvents()
        {
            Keywords = EventEntryKeywords.None;
            Level = EventEntryLevel.None;
            _sessionHandle = EtwNativeMethods.InvalidHandle;
        }

        private sealed class RegistrationTraceSafeHandle : SafeHandle
        {
            private readonly UInt64 _registrationTraceHandle;

            public RegistrationTraceSafeHandle(UInt64 registrationTraceHandle) : base(IntPtr.Zero, true)
            {
                _registrationTraceHandle = registrationTraceHandle;
            }

            public override Boolean IsInvalid
            {
                [ReliabilityContract(Consistency.MayCorruptInstance, Cer.MayFail)]
                get
                {
                    return (UInt64)handle.ToInt64() == EtwNativeMethods.InvalidHandle;
                }
            }

            public UInt64 SessionHandle
            {
                [ReliabilityContract(Consistency.MayCorruptInstance, Cer.MayFail)]
                get
                {
                    return (UInt64)handle.ToInt64();
                }
            }

            [ReliabilityContract(Consistency.MayCorruptInstance, Cer.MayFail)]
            protected override Boolean ReleaseHandle()
            {
                handle = (IntPtr)(Int64)_registrationTraceHandle;
                return EtwNativeMethods.UnregisterTraceGuids(_registrationTraceHandle) == EtwNativeMethods.ERROR_SUCCESS;
            }
        }
    }
}
