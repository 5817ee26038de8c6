using System;

namespace Zenretia.Login
{
    /// <summary>Where the login server is.</summary>
    internal static class ConstValue
    {
        /// <summary>Off: the test server's fixed address is never called.</summary>
        public const bool APP_TEST_MODE = false;

        /// <summary>The login server's address: the ZENRETIA_LOGIN_SERVER setting, else the local stand-in's (stubs/LoginServer).</summary>
        public static readonly string BASE_ADDRESS = Environment.GetEnvironmentVariable("ZENRETIA_LOGIN_SERVER") ?? "http://127.0.0.1:5080";
    }
}
