using System;
using System.Security.Cryptography;
using Zenretia.Login.Models;

namespace Zenretia.Login.Services;

public partial class ZenretiaLoginService
{
    static ZenretiaLoginService()
    {
        retrySeconds = [5, 10, 30, 60];
        defaultRetryDelay = TimeSpan.FromSeconds(5);
        maxRetryDelay = TimeSpan.FromSeconds(60);
    }

    private ZenretiaUpdateService? _updateService;
    public ZenretiaUpdateService UpdateService => _updateService ??= new ZenretiaUpdateService(this);

    /// <summary>Whether the server has given this program a session.</summary>
    public bool IsAuthenticated => !string.IsNullOrEmpty(ServerAddress);

    /// <summary>1 for Korean, else 0.</summary>
    public int LanguageId => LCID == 1042 ? 1 : 0;

    /// <summary>Logs in (<see cref="Run"/>); true once logged in.</summary>
    public bool Login(bool useSessionLogin, string? sessionID, string? md_id) => !Run(useSessionLogin, sessionID, md_id);

    /// <summary>Starts the session's watch once the main window is shown.</summary>
    public void StartSession() => AfterLogin();

    /// <summary>Releases the add-on and logs out; whether a session was open.</summary>
    public bool OnSessionEnding()
    {
        var wasOpen = IsAuthenticated;
        ReleaseAddon();
        Logout();
        return wasOpen;
    }

    /// <summary>Switches the session to the given licence.</summary>
    public ResultCode IsCheckedNecessaryValue(LincenseData license, bool force) => SetLicense(license.LicenseID, force);

    /// <summary>Decrypts a kept credential, with or without <see cref="ProtectedPrefix"/>; one that no longer decrypts is empty.</summary>
    public static string Unprotect(string stored, string key)
    {
        try
        {
            return CredentialCipher.Decrypt(IsProtected(stored) ? stored[ProtectedPrefix.Length..] : stored, key);
        }
        catch (Exception e) when (e is FormatException or CryptographicException or ArgumentException)
        {
            return string.Empty;
        }
    }

    /// <summary>Sends a login; while the server answers 503 with a short Retry-After, sends it again, up to <see cref="RetryLimitMilliseconds"/> of waiting.</summary>
    private LoginRes ExecuteWithRetry(Func<LoginRes> call, string username)
    {
        int waited = 0;
        while (true)
        {
            try
            {
                return call();
            }
            catch (Exception e)
            {
                var delay = GetRetryDelay(e);
                int milliseconds = (int)(delay?.TotalMilliseconds ?? 0);
                if (delay == null || waited + milliseconds > RetryLimitMilliseconds) throw;
                Logger.Info($"{username} retry {milliseconds}", Zenretia.Login.Properties.Resources.Communication);
                RetrySleeper(milliseconds);
                waited += milliseconds;
            }
        }
    }
}
