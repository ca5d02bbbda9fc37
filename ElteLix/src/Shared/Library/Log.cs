using System.Diagnostics;

namespace ElteLix.Shared.Library
{
    /// <summary>
    /// Writes a value to the trace listeners.
    /// </summary>
    public static class Log
    {
        public static void Write(object value)
        {
            Trace.WriteLine(value);
        }
    }
}
