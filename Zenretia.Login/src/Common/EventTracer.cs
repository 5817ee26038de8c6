using Zenretia.Login.Services;

namespace Zenretia.Login.Common
{
    internal static class EventTracer
    {
        public static void Trace(object sender, object? args, string category) => Logger.Info($"{sender.GetType().Name} {args}", category);
    }
}
