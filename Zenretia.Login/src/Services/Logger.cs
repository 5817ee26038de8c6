using System.Diagnostics;

namespace Zenretia.Login.Services
{
    /// <summary>The login module's log, written to the trace listeners.</summary>
    internal static class Logger
    {
        public static void Debug(string message, string category) => System.Diagnostics.Debug.WriteLine(message, category);

        public static void Info(string message, string category = "") => Trace.WriteLine(message, category);

        public static void Error(string message, string category) => Trace.TraceError($"{category}: {message}");
    }
}
