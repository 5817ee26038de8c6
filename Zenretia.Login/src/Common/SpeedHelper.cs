using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Zenretia.Login.Common
{
    internal static class SpeedHelper
    {
        private static readonly ConditionalWeakTable<object, Stopwatch> Watches = new();

        /// <summary>Average speed of a download since its first report, e.g. "12.5Mbps".</summary>
        public static string GetDownloadSpeedInMbps(object download, long bytesRead)
        {
            var seconds = Watches.GetValue(download, _ => Stopwatch.StartNew()).Elapsed.TotalSeconds;
            return seconds > 0 ? $"{bytesRead * 8 / 1e6 / seconds:0.0}Mbps" : string.Empty;
        }
    }
}
