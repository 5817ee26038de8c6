using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

namespace Zenretia.Login.Tests;

/// <summary>Starts the login server's stand-in (stubs/LoginServer) on a free loopback port and points the program's setting at it.</summary>
public sealed class LoginServerFixture : IDisposable
{
    private readonly Process _server;

    public LoginServerFixture()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var address = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
        listener.Stop();

        var dll = typeof(LoginServerFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "LoginServer").Value!;
        _server = Process.Start(new ProcessStartInfo("dotnet", [dll, "--urls", address]) { RedirectStandardOutput = true })!;
        _server.OutputDataReceived += (_, _) => { };
        _server.BeginOutputReadLine();
        WaitUntilListening(address);

        Environment.SetEnvironmentVariable("ZENRETIA_LOGIN_SERVER", address);
    }

    private static void WaitUntilListening(string address)
    {
        using var client = new HttpClient();
        for (var deadline = DateTime.Now.AddSeconds(30); ; Thread.Sleep(100))
        {
            try
            {
                client.GetAsync(address + "/version").Result.EnsureSuccessStatusCode();
                return;
            }
            catch (Exception) when (DateTime.Now < deadline)
            {
            }
        }
    }

    public void Dispose()
    {
        _server.Kill();
        _server.Dispose();
    }
}

[CollectionDefinition(nameof(LoginServerFixture))]
public class LoginServerCollection : ICollectionFixture<LoginServerFixture>
{
}
