using System;
using System.Reflection;
using System.Runtime.InteropServices;
using ElteLix.LoggingLibrary;
using Xunit;

namespace ElteLix.Library.Tests
{
    /// <summary>
    /// 003 LoggingLibrary: the ETW session properties that StartTrace and ControlTrace read. Registering a
    /// provider and writing events call advapi32 and run on Windows only.
    /// </summary>
    public class LoggingTests
    {
        [Fact]
        public void EtwSessionProperties_CarryTheirSizeAndTheLoggerNameAtItsOffset()
        {
            var assembly = typeof(EventEntrySchema).Assembly;
            var propertiesType = assembly.GetType("ElteLix.LoggingLibrary.Etw.EventTraceProperties");
            var nativeType = assembly.GetType("ElteLix.LoggingLibrary.Etw.EVENT_TRACE_PROPERTIES");
            object properties = Activator.CreateInstance(propertiesType, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, new object[] { Guid.NewGuid(), "ElteLixSession", true }, null);

            int size = Marshal.SizeOf(propertiesType);
            IntPtr native = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(properties, native, false);

                Assert.Equal(size, Marshal.ReadInt32(native));
                int loggerNameOffset = Marshal.ReadInt32(native, (int)Marshal.OffsetOf(nativeType, "LoggerNameOffset"));
                Assert.Equal("ElteLixSession", Marshal.PtrToStringUni(native + loggerNameOffset));
                Marshal.DestroyStructure(native, propertiesType);
            }
            finally
            {
                Marshal.FreeHGlobal(native);
            }
        }
    }
}
