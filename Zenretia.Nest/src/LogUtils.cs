using System.Diagnostics;

namespace Zenretia.Nest
{
    /// <summary>The program's log, written to the trace listeners.</summary>
    internal static class LogUtils
    {
        public static void Log(string message, string category) => Trace.WriteLine(message, category);

        public static void Error(string message, string category) => Trace.TraceError($"{category}: {message}");
    }
}
