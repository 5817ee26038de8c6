using System.Net.Http;

namespace Zenretia.Login
{
    /// <summary>Hands out HttpClients that share one message handler.</summary>
    internal static class HttpMessageHandlerProvider
    {
        private static readonly SocketsHttpHandler Handler = new();

        public static HttpClient GetMessageHandler() => new(Handler, disposeHandler: false);
    }
}
