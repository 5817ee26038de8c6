using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Refit;
using Zenretia.Common;
using Zenretia.Common.User;
using Zenretia.Login.Models;
using Zenretia.Login.Properties;
using Zenretia.Login.ViewModels;
using Zenretia.Login.Views;

namespace Zenretia.Login.Services;

/// <summary>
/// Uttuのログインサービス
/// </summary>
public partial class ZenretiaLoginService : ILoginService, ILicenseState
{
    public delegate void LoginEventHandler();

    internal enum ServerHealthLevel
    {
        Normal = 0,
        Warning = 1,
        Critical = 2,
    }

    private bool _normalLogin = true;
    public bool NormalLogin { get => _normalLogin; set => _normalLogin = value; }
    private string _id = string.Empty;
    private string _sessionKey = string.Empty;
    private readonly IZenretiaRestService _service;
    private UserRes? _user;
    private DateTime _lastUserFailure = DateTime.MinValue;
    private bool _userFailed;
    private volatile bool _licenseCheckRunning;
    private const int RetryLimitMilliseconds = 600000;

    internal static readonly int[] retrySeconds;
    internal static readonly TimeSpan defaultRetryDelay;
    internal static readonly TimeSpan maxRetryDelay;

    public LoadingView? Splash;
    public string Type = "";

    internal string ServerAddress { get; set; } = string.Empty;
    private string AddonType { get; set; } = string.Empty;
    private bool AddonRunning { get; set; }

    public bool IsInstalled { get; private set; } = false;
    public event Action<HealthAddon>? AddonHealthStateChanged;
    public event Action? Changed;
    public int LCID { get => System.Globalization.CultureInfo.CurrentCulture.LCID; }
    public bool AutoLogin
    {
        get => Settings.Default.AutoLogin;
        set
        {
            if (!NormalLogin) return;
            Settings.Default.AutoLogin = value;
            if (value)
            {
                if (!string.IsNullOrEmpty(_id))
                    Settings.Default.LoginID = CredentialCipher.Encrypt(_id, LoginData.EncryptionKey);
                if (!string.IsNullOrEmpty(_sessionKey))
                    Settings.Default.Password = CredentialCipher.Encrypt(_sessionKey, LoginData.EncryptionKey);
            }
            else
            {
                Settings.Default.LoginID = string.Empty;
                Settings.Default.Password = string.Empty;
            }
            Settings.Default.Save();
        }
    }
    /// <summary>ログインIDは自動ログイン時のみ記録する</summary>
    public string ID
    {
        get
        {
            if (!string.IsNullOrEmpty(_id))
            {
                return _id;
            }
            else if (!AutoLogin || string.IsNullOrEmpty(Settings.Default.LoginID))
            {
                return _id;
            }
            return _id = Unprotect(Settings.Default.LoginID, LoginData.EncryptionKey);
        }
        set
        {
            if (!NormalLogin) return;
            if (_id == value) return;
            _id = value;
            if (!AutoLogin)
            {
                if (!string.IsNullOrEmpty(Settings.Default.LoginID))
                {
                    Settings.Default.LoginID = string.Empty;
                    Settings.Default.Save();
                }
                return;
            }
            if (string.IsNullOrEmpty(_id)) return;
            Settings.Default.LoginID = CredentialCipher.Encrypt(_id, LoginData.EncryptionKey);
            Settings.Default.Save();
        }
    }
    /// <summary>パスワードは自動ログイン時のみ記録する</summary>
    public string Password
    {
        get
        {
            if (!string.IsNullOrEmpty(_sessionKey))
            {
                return _sessionKey;
            }
            else if (!AutoLogin || string.IsNullOrEmpty(Settings.Default.Password))
            {
                return _sessionKey;
            }
            return _sessionKey = Unprotect(Settings.Default.Password, LoginData.EncryptionKey);
        }
        set
        {
            if (!NormalLogin) return;
            if (_sessionKey == value) return;
            _sessionKey = value;
            if (!AutoLogin)
            {
                if (!string.IsNullOrEmpty(Settings.Default.Password))
                {
                    Settings.Default.Password = string.Empty;
                    Settings.Default.Save();
                }
                return;
            }
            if (string.IsNullOrEmpty(_sessionKey)) return;
            Settings.Default.Password = CredentialCipher.Encrypt(_sessionKey, LoginData.EncryptionKey);
            Settings.Default.Save();
        }
    }
    public string[] History
    {
        get
        {
            if (string.IsNullOrEmpty(Settings.Default.IDHistory)) return Array.Empty<string>();
            return Settings.Default.IDHistory.Split(Environment.NewLine, StringSplitOptions.None);
        }
        set
        {
            if (!NormalLogin) return;
            var ids = value ?? Array.Empty<string>();
            if (ids.Length > 5)
            {
                ids = ids[new Index(5, true)..];
            }
            ids = [.. Enumerable.Reverse(ids)];
            var sb = new StringBuilder();
            for (int i = 0; i < ids.Length; i++)
            {
                var item = ids[i];
                sb.AppendLine(item);
            }
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - Environment.NewLine.Length, Environment.NewLine.Length);
            }
            Settings.Default.IDHistory = sb.ToString();
            Settings.Default.Save();
        }
    }
    private static ZenretiaLoginData? _sharedLoginData;
    private ZenretiaLoginData LoginData => SharedLoginData;
    private static ZenretiaLoginData SharedLoginData => _sharedLoginData ??= new ZenretiaLoginData();

    /// <summary>認証情報保護文字列</summary>
    public const string ProtectedPrefix = "v1:";

    public static string Protect(string plain)
    {
        if (!string.IsNullOrEmpty(plain))
            return ProtectedPrefix + CredentialCipher.Encrypt(plain, SharedLoginData.EncryptionKey);
        return string.Empty;
    }
    /// <summary>認証情報保護文字列かどうかを調べる</summary>
    /// <param name="stored"><see cref="ProtectedPrefix"/>が先頭につく保護文字列</param>
    public static bool IsProtected(string stored)
    {
        if (stored is not null)
            return stored.StartsWith(ProtectedPrefix, StringComparison.Ordinal);
        return false;
    }

    public ZenretiaLoginService(string type) : this(type, new ZenretiaRestService())
    {
        if (Settings.Default.UpgradeRequired)
        {
            IsInstalled = true;
            Settings.Default.Upgrade();
            Settings.Default.UpgradeRequired = false;
            Settings.Default.Save();
        }
    }

    internal ZenretiaLoginService(string type, IZenretiaRestService service)
    {
        Type = type;
        _service = service;
    }

    /// <summary>ユーザ情報の再取得を控える時間</summary>
    internal TimeSpan Timeout { get; set; } = TimeSpan.FromMinutes(5);
    /// <summary>ライセンス監視ループの待機 テスト置換可能</summary>
    internal Action<int> Sleeper { get; set; } = Thread.Sleep;
    /// <summary>再試行時の待機 テスト置換可能</summary>
    internal Action<int> RetrySleeper { get; set; } = Thread.Sleep;
    /// <summary>強制ログインの確認 テスト置換可能</summary>
    internal Func<bool> ConfirmCallback { get; set; } = ConfirmForceLogin;

    private static bool ConfirmForceLogin()
    {
        var sp = new StringBuilder();
        sp.AppendLine(Zenretia.Login.Properties.Resources.ConnectionEnd);
        sp.AppendLine(Zenretia.Login.Properties.Resources.ForceLoginMessage);
        return MessageBox.Show(sp.ToString(), Zenretia.Login.Properties.Resources.Information, MessageBoxButton.YesNo,
            MessageBoxImage.Question) == MessageBoxResult.Yes;
    }
    /// <summary>通信失敗の通知 テスト置換可能</summary>
    internal Action<ServerError> FailureHandler { get; set; } = ShowServerError;
    /// <summary>ユーザ情報再取得の待機 テスト置換可能</summary>
    internal Action<int> ThreadSleeper { get; set; } = Thread.Sleep;

    public string UserID => CurrentUser.ID;
    public LicenseType LicenseType => CurrentUser.LicenseType;
    public bool IsNormalUser => CurrentUser.IsNormalUser;

    public IUser CurrentUser
    {
        get
        {
            if ((_user == null || _userFailed) && DateTime.Now - _lastUserFailure > Timeout)
                TryUpdateUser();
            return _user ?? new UserRes();
        }
    }

    private void ReloadUser()
    {
        _user = FetchUser();
        if (_user != null)
        {
            Changed?.Invoke();
        }
    }

    internal void RunLicenseCheck()
    {
        TryUpdateUser();
    }

    private void TryUpdateUser()
    {
        var user = FetchUser();
        if (user != null)
        {
            _user = user;
            _userFailed = false;
            Changed?.Invoke();
            return;
        }
        _userFailed = true;
        _lastUserFailure = DateTime.Now;
    }

    public bool Run(bool useSessionLogin, string? sessionID = null, string? md_id = null)
    {
        try
        {
            Mouse.OverrideCursor = Cursors.Wait;
            Splash = new LoadingView(Type);
            Splash.Show();
            if (Type == "")
                Splash.Hide();

            if (LoginData.IsNormal)
            {
                ResultCode result = ResultCode.InvalideData;
                if (useSessionLogin)
                {
                    NormalLogin = false;
                    Logger.Info("", "");
                    if (SessionLogin(sessionID!, md_id!, false).ResultCode == ResultCode.Success)
                    {
                        return false;
                    }
                    return true;
                }
                if (Type == "" || Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                {
                    NormalLogin = false;
                }
                if (!NormalLogin)
                {
                    Logger.Info("", "");
                    result = Login(string.Empty, string.Empty, false).ResultCode;
                    if (result == ResultCode.Success)
                    {
                        return false;
                    }
                }
                NormalLogin = true;
                if (result != ResultCode.LoginLimitOver && AutoLogin
                    && !string.IsNullOrEmpty(ID) && !string.IsNullOrEmpty(Password))
                {
                    Logger.Info("", "");
                    if (Login(ID, Password, false).ResultCode == ResultCode.Success)
                    {
                        return false;
                    }
                }
            }

            var viewModel = new LoginViewModel(this);
            var dialog = new LoginView();
            dialog.DataContext = viewModel;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            dialog.Owner = Splash;
            dialog.ContentRendered += (a, b) => Mouse.OverrideCursor = null;
            var ret = dialog.ShowDialog();
            if (ret == true)
            {
                return false;
            }
        }
        catch(Exception ex)
        {
            MessageBox.Show(ex.Message, Zenretia.Login.Properties.Resources.ErrorMessage
                                , MessageBoxButton.OK, MessageBoxImage.Error);
        }
        finally { Mouse.OverrideCursor = null; }
        return true;
    }

    /// <summary>
    /// ユーザIDとパスワードを使ってログインする
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <param name="force"></param>
    /// <returns></returns>
    public LoginRes Login(string username, string password, bool force = false)
    {
        LoginRes res = LoginCore(username, password, force);
        if (res.ResultCode == ResultCode.LoginLimitOver)
        {
            if (ConfirmCallback())
            {
                res = LoginCore(username, password, true);
            }
        }
        if (res.ResultCode == ResultCode.Invalid)
        {
            MessageBox.Show(Zenretia.Login.Properties.Resources.AlreadyLogin, Zenretia.Login.Properties.Resources.Information, MessageBoxButton.OK, MessageBoxImage.Information);
            res.ResultCode = ResultCode.Success;
        }
        if (res.ResultCode != ResultCode.Success)
        {
            return res;
        }

        ServerAddress = res.SessionID;

        // ログインしたユーザのIDを記録
        if (NormalLogin)
        {
            ID = username;
            var ids = Enumerable.Reverse(History).ToList();
            ids.Remove(username);
            ids.Add(username);
            Password = password;
            History = ids.ToArray();
        }
        RunLicenseCheck();

        return res;
    }
    /// <summary>
    /// ログインセッションIDを使ってログインする
    /// </summary>
    /// <param name="sessionKey"></param>
    /// <param name="md_id"></param>
    /// <param name="force"></param>
    /// <returns></returns>
    public LoginRes SessionLogin(string sessionKey, string md_id, bool force = false)
    {
        LoginRes res = SessionLoginCore(sessionKey, md_id, force);
        if (res.ResultCode == ResultCode.AlreadySessionLogin)
        {
            var sp = new StringBuilder();
            sp.AppendLine(Zenretia.Login.Properties.Resources.NoUpdate);
            sp.AppendLine(Zenretia.Login.Properties.Resources.FinishMessage);
            MessageBox.Show(sp.ToString(), Zenretia.Login.Properties.Resources.Information, MessageBoxButton.OK, MessageBoxImage.Information);
            return res;
        }
        if (res.ResultCode == ResultCode.LoginLimitOver)
        {
            if (ConfirmCallback())
            {
                res = SessionLoginCore(sessionKey, md_id, true);
            }
        }
        if (res.ResultCode == ResultCode.Invalid)
        {
            MessageBox.Show(Zenretia.Login.Properties.Resources.AlreadyLogin, Zenretia.Login.Properties.Resources.Information, MessageBoxButton.OK, MessageBoxImage.Information);
            res.ResultCode = ResultCode.Success;
        }
        if (res.ResultCode != ResultCode.Success)
        {
            return res;
        }

        ServerAddress = res.SessionID;

        RunLicenseCheck();

        return res;
    }

    /// <summary>ログイン後の監視を開始する</summary>
    public void AfterLogin()
    {
        Splash?.Close();
        _licenseCheckRunning = true;
        var thread = new Thread(LicenseCheckLoop) { IsBackground = true };
        thread.Start();
        if (_user == null)
        {
            var retry = new Thread(RetryLoadUser) { IsBackground = true };
            retry.Start();
        }
    }

    private void RetryLoadUser()
    {
        foreach (var seconds in retrySeconds)
        {
            ThreadSleeper(seconds * 1000);
            if (_user != null) return;
            ReloadUser();
            if (_user != null) return;
        }
    }

    /// <summary>ライセンスの期限が近い場合に通知する</summary>
    public void CheckLicense()
    {
        if (!NormalLogin) return;
        IUser user = CurrentUser;
        DateTime? dueDate = user.ExpirationDate;
        if (dueDate.HasValue)
        {
            int days = (dueDate.Value.Date - DateTime.Now.Date).Days;
            if (days < 7
                && ((user.IsSupport && user.LicenseType == LicenseType.Normal)
                    || user.LicenseType == LicenseType.Trial
                    || user.LicenseType == LicenseType.Rental))
            {
                var sp = new StringBuilder();
                sp.AppendLine(string.Format(Zenretia.Login.Properties.Resources.LicenseExpirationFormat, (object)days));
                sp.AppendLine(Zenretia.Login.Properties.Resources.UntilExpiration);
                MessageBox.Show(sp.ToString(), Zenretia.Login.Properties.Resources.Information
                    , MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        DateTime? updateDueDate = user.UpdateExpirationDate;
        if (updateDueDate.HasValue)
        {
            int days = (updateDueDate.Value.Date - DateTime.Now.Date).Days;
            if (days < 7 && user.LicenseType == LicenseType.Rental)
            {
                var sp = new StringBuilder();
                sp.AppendLine(string.Format(Zenretia.Login.Properties.Resources.UpdateExpirationFormat, (object)days));
                sp.AppendLine(Zenretia.Login.Properties.Resources.UpdateUntilExpiration);
                MessageBox.Show(sp.ToString(), Zenretia.Login.Properties.Resources.Information
                    , MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
    }

    internal static int GetSecondsUntil(DateTime t) => 60000 - (t.Second * 1000 + t.Millisecond);

    private static int GetCurrentSecondsUntil() => GetSecondsUntil(DateTime.Now);

    private void LicenseCheckLoop()
    {
        while (_licenseCheckRunning)
        {
            try
            {
                Sleeper(ZenretiaLoginData.NormalUseInterval);
                if (!_licenseCheckRunning) return;
                HandleHealth(GetHealth());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

    internal static ServerHealthLevel ToHealthLevel(Health health)
    {
        switch (health)
        {
            case Health.Error:
                return ServerHealthLevel.Warning;
            case Health.LicenseExpired:
            case Health.DuplicateLogin:
            case Health.ServiceStopped:
                return ServerHealthLevel.Critical;
            default:
                return ServerHealthLevel.Normal;
        }
    }

    private void HandleHealth(Health health)
    {
        var level = ToHealthLevel(health);
        if (level == ServerHealthLevel.Normal) return;
        if (level == ServerHealthLevel.Warning)
        {
            ServerConnectionClosed();
            return;
        }
        var message = new StringBuilder();
        switch (health)
        {
            case Health.LicenseExpired:
                message.AppendLine(Zenretia.Login.Properties.Resources.LicenseExpiredMessage);
                message.AppendLine(Zenretia.Login.Properties.Resources.ApplicationExitMessage);
                break;
            case Health.DuplicateLogin:
                message.AppendLine(Zenretia.Login.Properties.Resources.DuplicateLoginMessage);
                break;
            case Health.ServiceStopped:
                message.AppendLine(Zenretia.Login.Properties.Resources.ServiceStoppedMessage);
                message.AppendLine(Zenretia.Login.Properties.Resources.ApplicationExitMessage);
                break;
        }
        System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            MessageBox.Show(message.ToString(), Zenretia.Login.Properties.Resources.Information, MessageBoxButton.OK, MessageBoxImage.Error);
            AutoLogin = false;
            System.Windows.Application.Current.Shutdown();
        });
    }

    public static void ServerConnectionFail() => ShowServerError(ServerError.Unknown);

    internal static ServerError ToServerError(Exception exception)
    {
        var inner = Unwrap(exception);
        if (inner is OperationCanceledException || inner is TimeoutException)
            return ServerError.Timeout;
        if (inner is ApiException apiException)
        {
            return apiException.StatusCode == HttpStatusCode.ServiceUnavailable
                ? ServerError.ServiceUnavailable
                : ServerError.HttpError;
        }
        return ServerError.Unknown;
    }

    private static TimeSpan? GetRetryDelay(Exception exception)
    {
        if (Unwrap(exception) is not ApiException apiException || apiException.StatusCode != HttpStatusCode.ServiceUnavailable)
            return null;
        RetryConditionHeaderValue? retryAfter = apiException.Headers?.RetryAfter;
        TimeSpan? delay = retryAfter?.Delta;
        if (!delay.HasValue)
        {
            DateTimeOffset? date = retryAfter?.Date;
            delay = date.HasValue ? date.Value - DateTimeOffset.UtcNow : null;
        }
        if (!delay.HasValue || delay.Value <= TimeSpan.Zero)
            return defaultRetryDelay;
        if (delay.Value > maxRetryDelay)
            return null;
        return delay;
    }

    private static Exception Unwrap(Exception exception)
    {
        while (exception is AggregateException aggregate)
        {
            var inner = aggregate.InnerExceptions.FirstOrDefault();
            if (inner == null) break;
            exception = inner;
        }
        return exception;
    }

    internal static string GetErrorMessage(ServerError error)
    {
        var sp = new StringBuilder();
        switch (error)
        {
            case ServerError.Timeout:
                sp.AppendLine(Zenretia.Login.Properties.Resources.NetworkNotOpen);
                sp.AppendLine(Zenretia.Login.Properties.Resources.RetryMessage);
                break;
            case ServerError.HttpError:
                sp.AppendLine(Zenretia.Login.Properties.Resources.ErrorConnectionDisabled);
                sp.AppendLine(Zenretia.Login.Properties.Resources.RetryMessage);
                break;
            case ServerError.ServiceUnavailable:
                sp.AppendLine(Zenretia.Login.Properties.Resources.ServerBusy);
                sp.AppendLine(Zenretia.Login.Properties.Resources.RetryMessage);
                break;
            case ServerError.InvalidResponse:
                sp.AppendLine(Zenretia.Login.Properties.Resources.InvalidServerResponse);
                sp.AppendLine(Zenretia.Login.Properties.Resources.RetryMessage);
                break;
            default:
                sp.AppendLine(Zenretia.Login.Properties.Resources.NetworkDisabled);
                sp.AppendLine(Zenretia.Login.Properties.Resources.ContactAdministrator);
                break;
        }
        return sp.ToString();
    }

    private static void ShowServerError(ServerError error)
    {
        var message = GetErrorMessage(error);
        var app = System.Windows.Application.Current;
        if (app == null) return;
        app.Dispatcher.Invoke(() => MessageBox.Show(message, Zenretia.Login.Properties.Resources.Information,
            MessageBoxButton.OK, MessageBoxImage.Error));
    }

    public static void ServerConnectionClosed()
    {
        var sp = new StringBuilder();
        sp.AppendLine(Zenretia.Login.Properties.Resources.ConnectionClosed);
        var app = System.Windows.Application.Current;
        if (app == null) return;
        app.Dispatcher.Invoke(() => MessageBox.Show(sp.ToString(), Zenretia.Login.Properties.Resources.Information,
            MessageBoxButton.OK, MessageBoxImage.Error));
    }

    /// <summary>更新期限内かどうか</summary>
    public bool IsValidUpdateDate()
    {
        if (_user != null && _user.LicenseType == LicenseType.Rental && _user.UpdateExpirationDate.HasValue)
        {
            return DateTime.Now.Date <= _user.UpdateExpirationDate.Value.Date;
        }
        return true;
    }

    private UserRes? FetchUser()
    {
        try
        {
            Logger.Info("", "");
            var res = _service.User(new CommonReq { BackKey = ServerAddress }).Result;
            if (res != null && res.LicenseType != LicenseType.InvalideData && res.UserType != UserType.Invalid)
            {
                return res;
            }
            Logger.Error($"{res}", "");
            return null;
        }
        catch (Exception ex)
        {
            Logger.Error($"{ex}", "");
            return null;
        }
    }

    public ResultCode SetLicense(int licenseID, bool force)
    {
        try
        {
            Logger.Info($"{licenseID} {force}", "");
            var req = new LicenseReq { BackKey = ServerAddress, LicenseID = licenseID, Force = force };
            var result = _service.License(req).Result.ErrorCode;
            if (result == ResultCode.InvalideData)
            {
                Logger.Error($"{result}", "");
                ServerConnectionClosed();
            }
            if (result == ResultCode.Success)
            {
                ReloadUser();
            }
            return result;
        }
        catch (Exception ex)
        {
            Logger.Error($"{ex}", "");
            ServerConnectionFail();
            return ResultCode.InvalideData;
        }
    }

    private void UpdateLicense(LincenseData[] licenses)
    {
        var license = Array.Find(licenses, IsCurrentType);
        if (license == null) return;
        if (_user != null && _user.LicenseType != license.LicenseType)
        {
            ReloadUser();
        }
    }

    /// <summary>
    /// ライセンス取得
    /// </summary>
    /// <param name="IsConnection"></param>
    /// <returns></returns>
    public LincenseData[] GetLicense(out bool IsConnection)
    {
        IsConnection = true;
        try
        {
            Logger.Info(Zenretia.Login.Properties.Resources.CheckLicenseCommand, Zenretia.Login.Properties.Resources.Communication);
            var res = _service.LicenseList(new CommonReq { BackKey = ServerAddress }).Result;
            if (res.Count == -1)
            {
                Logger.Error($"{Zenretia.Login.Properties.Resources.CheckLicenseCommand}{res.Count}", Zenretia.Login.Properties.Resources.Communication);
                ServerConnectionClosed();
                IsConnection = false;
            }
            else
            {
                UpdateLicense(res.License);
            }
            return res.License;
        }
        catch(Exception ex)
        {
            Logger.Error($"{Zenretia.Login.Properties.Resources.CheckLicenseCommand}{ex}", Zenretia.Login.Properties.Resources.Communication);
            ServerConnectionFail();
            IsConnection = false;
            return Array.Empty<LincenseData>();
        }
    }

    /// <summary>
    /// ログイン用の通信
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <param name="force"></param>
    /// <returns></returns>
    private LoginRes LoginCore(string username, string password, bool force)
    {
        try
        {
            string version = Assembly.GetEntryAssembly()!.GetName().Version!.ToString();
            Logger.Debug($"{Zenretia.Login.Properties.Resources.LoginCommand}{username} {force} {version} {LoginData} {LoginData.MacAddress}", Zenretia.Login.Properties.Resources.Communication);
            var request = new LoginReq
            {
                ID = username,
                Password = password,
                Force = force,
                PCInfo = LoginData.ToString(),
                CurrentVersion = version,
                DeviceID = LoginData.DeviceID,
                ProgramType = Type,
            };
            LoginRes res = ExecuteWithRetry(() => _service.Login(request).Result, username);
            if (res.ResultCode != ResultCode.InvalideData)
            {
                Logger.Info($"{Zenretia.Login.Properties.Resources.LoginCommand}{res.ResultCode}{Zenretia.Login.Properties.Resources.UserStatus}", Zenretia.Login.Properties.Resources.Communication);
                return res;
            }
            Logger.Error($"{Zenretia.Login.Properties.Resources.LoginCommand}{ServerError.InvalidResponse}{Zenretia.Login.Properties.Resources.UserStatus}{res.ResultCode}", Zenretia.Login.Properties.Resources.Communication);
            NotifyFailure(ServerError.InvalidResponse, username);
            return res;
        }
        catch(Exception e)
        {
            var error = ToServerError(e);
            Logger.Error($"{Zenretia.Login.Properties.Resources.LoginCommand}{error}{Zenretia.Login.Properties.Resources.UserStatus}{e}", Zenretia.Login.Properties.Resources.Communication);
            NotifyFailure(error, username);
            return new LoginRes { ResultCode = ResultCode.InvalideData };
        }
    }

    private void NotifyFailure(ServerError error, string username)
    {
        if (string.IsNullOrEmpty(username)) return;
        FailureHandler(error);
    }

    /// <summary>
    /// セッションログイン用の通信
    /// </summary>
    private LoginRes SessionLoginCore(string sessionKey, string md_id, bool force)
    {
        try
        {
            var assembly = Assembly.GetEntryAssembly();
            string version = string.Concat(assembly?.GetName().Version!.ToString(), LoginData.ToString());
            Logger.Info($"{string.IsNullOrEmpty(sessionKey)}", "");
            Logger.Debug($"{LoginData.MachineName} {force} {version} {LoginData.MacAddress}", "");
            var request = new SessionLoginReq
            {
                WebID = sessionKey,
                ID = md_id,
                Force = force,
                PCInfo = LoginData.MachineName,
                CurrentVersion = version,
                DeviceID = LoginData.DeviceID,
                ProgramType = Type,
            };
            LoginRes res = ExecuteWithRetry(() => _service.SessionLogin(request).Result, sessionKey);
            if (res.ResultCode != ResultCode.InvalideData)
            {
                Logger.Info($"{res.ResultCode}", "");
                return res;
            }
            Logger.Error($"{ServerError.InvalidResponse} {res.ResultCode}", "");
            NotifyFailure(ServerError.InvalidResponse, sessionKey);
            return res;
        }
        catch (Exception e)
        {
            var error = ToServerError(e);
            Logger.Error($"{error} {e}", "");
            NotifyFailure(error, sessionKey);
            return new LoginRes { ResultCode = ResultCode.InvalideData };
        }
    }

    /// <summary>サーバのバージョン情報を取得</summary>
    public string GetVersion()
    {
        try
        {
            Logger.Info($"{Zenretia.Login.Properties.Resources.SendGetVersion}{Assembly.GetEntryAssembly()?.GetName().Version}", Zenretia.Login.Properties.Resources.AdditionalFunction);
            var version = _service.Version(Type).Result.FinalVersion;
            Logger.Info(Zenretia.Login.Properties.Resources.SendGetVersion + version, Zenretia.Login.Properties.Resources.AdditionalFunction);
            if(string.IsNullOrEmpty(version))
            {
                Logger.Error(Zenretia.Login.Properties.Resources.VersionInfoProblem, Zenretia.Login.Properties.Resources.AdditionalFunction);
            }
            return version;
        }
        catch (Exception ex)
        {
            Logger.Error($"{Zenretia.Login.Properties.Resources.ExceptionGetVersion}{ex}", Zenretia.Login.Properties.Resources.AdditionalFunction);
            return "";
        }
    }

    /// <summary>サーバの稼働状態を取得</summary>
    private Health GetHealth()
    {
        try
        {
            Logger.Info("GetAddonHealth", Zenretia.Login.Properties.Resources.AdditionalFunction);
            var res = _service.Health(new CommonReq { BackKey = ServerAddress }).Result;
            Logger.Info($"GetAddonHealth {res.IntValue}", Zenretia.Login.Properties.Resources.AdditionalFunction);
            return (Health)res.IntValue;
        }
        catch (Exception ex)
        {
            Logger.Error($"GetAddonHealth {ex}", Zenretia.Login.Properties.Resources.AdditionalFunction);
            return Health.InvalideData;
        }
    }

    /// <summary>
    /// ユーザのログアウトを実行
    /// </summary>
    public void Logout()
    {
        try
        {
            _licenseCheckRunning = false;
            if (string.IsNullOrEmpty(ServerAddress)) return;
            Logger.Info("LogoutCommand", Zenretia.Login.Properties.Resources.Communication);
            IntResult r = new IntResult();
            for (int i = 0; i < 5; i++)
            {
                r = _service.Logout(new CommonReq { BackKey = ServerAddress }).Result;
                var flag = (Logout)r.IntValue switch
                {
                    Services.Logout.Success or Services.Logout.AlreadyLogout => true,
                    _ => false,
                };
                if (flag) break;
                Thread.Sleep(1000);
            }
            Logger.Info($"LogoutCommand {(Logout)r.IntValue}", Zenretia.Login.Properties.Resources.Communication);
        }
        catch (Exception ex)
        {
            Logger.Error($"LogoutCommand {ex}", Zenretia.Login.Properties.Resources.Communication);
        }
        finally
        {
            ServerAddress = string.Empty;
        }
    }

    /// <summary>
    /// 表示言語に応じた文書を取得
    /// </summary>
    public string Read()
    {
        try
        {
            Logger.Info(Zenretia.Login.Properties.Resources.SessionSynchronized, Zenretia.Login.Properties.Resources.SessionSynchronized);

            string language;
            switch (LCID)
            {
                case 4:
                    language = "";
                    break;
                case 1042:
                    language = "";
                    break;
                case 1033:
                    language = "";
                    break;
                default:
                    language = "";
                    break;
            }
            var result = _service.Read(language).Result;

            if (string.IsNullOrEmpty(result.Content))
            {
                Logger.Error(Zenretia.Login.Properties.Resources.SessionSynchronized, Zenretia.Login.Properties.Resources.SessionSynchronized);
                throw new TimeoutException();
            }
            return result.Content;
        }
        catch(Exception e)
        {
            Logger.Error($"{e}", Zenretia.Login.Properties.Resources.SessionSynchronized);
            ServerConnectionFail();
            return string.Empty;
        }
    }
    /// <summary>
    /// ユーザID規約に同意する
    /// </summary>
    /// <param name="licenseID"></param>
    public void Agree(int licenseID)
    {
        try
        {
            Logger.Info(Zenretia.Login.Properties.Resources.RecieveAgreementExpression, Zenretia.Login.Properties.Resources.Communication);

            AgreeReq req = new() { LicenseID = licenseID };
            _ = _service.Agree(req).Result;
        }
        catch(Exception ex)
        {
            Logger.Error($"{Zenretia.Login.Properties.Resources.HandleReceiveAgreement}\n {ex}", Zenretia.Login.Properties.Resources.Communication);
            ServerConnectionFail();
        }
    }
    /// <summary>
    /// 商品をダウンロードする
    /// </summary>
    public DownloadRes Download(string it_id, int io_no, int cart_id)
    {
        try
        {
            Logger.Info(Zenretia.Login.Properties.Resources.GetUpdateCommand, Zenretia.Login.Properties.Resources.Communication);
            DownloadReq req = new()
            {
                 BackKey = ServerAddress,
                 ItemID = it_id,
                 OptionNO = io_no,
                 CartID= cart_id
            };

            return _service.Download(req).Result;
        }
        catch(Exception ex)
        {
            Logger.Error($"{Zenretia.Login.Properties.Resources.AcquisitionFailed}{ex}", Zenretia.Login.Properties.Resources.Communication);
            return new DownloadRes { Result = Zenretia.Login.Read.InvalideData };
        }
    }
    /// <summary>
    /// 商品取得数を加算する
    /// </summary>
    public void AddCount(string it_id, int io_no, int cart_id)
    {
        try
        {
            Logger.Info(Zenretia.Login.Properties.Resources.GetAddCommandAddCommand, Zenretia.Login.Properties.Resources.Communication);
            DownloadReq req = new()
            {
                BackKey = ServerAddress,
                ItemID = it_id,
                OptionNO = io_no,
                CartID = cart_id
            };
            _ = _service.AddCount(req).Result;
        }
        catch(Exception ex)
        {
            Logger.Error($"{Zenretia.Login.Properties.Resources.AdditionFailed}{ex}", Zenretia.Login.Properties.Resources.Communication);
        }
    }


    /// <summary>
    /// アドオンを使用する
    /// </summary>
    /// <returns></returns>
    public UseAddon RunUseAddon(string addonType, bool force = false)
    {
        try
        {
            Logger.Info(string.Concat("UseAddon, addonType: ", addonType), Zenretia.Login.Properties.Resources.AdditionalFunction);
            var req = new UseAddonReq { BackKey = ServerAddress, AddonType = addonType, Force = force };
            var res = _service.UseAddon(req).Result;
            Logger.Info($"UseAddon {res.IntValue}", Zenretia.Login.Properties.Resources.AdditionalFunction);
            var r = (UseAddon)res.IntValue;
            if (r == UseAddon.Success)
                AddonType = addonType;
            return r;
        }
        catch (Exception ex)
        {
            Logger.Error($"UseAddon {ex}", Zenretia.Login.Properties.Resources.AdditionalFunction);
            return UseAddon.InvalideData;
        }
    }

    /// <summary>アドオン使用中の稼働確認を開始する</summary>
    public void AfterUseAddon()
    {
        if (AddonRunning) return;
        AddonRunning = true;
        var thread = new Thread(AddonHealthLoop) { IsBackground = true };
        thread.Start();
    }

    private void AddonHealthLoop()
    {
        while (AddonRunning)
        {
            try
            {
                Thread.Sleep(ZenretiaLoginData.NormalUseInterval);
                if (!AddonRunning) return;
                OnAddonHealth(CheckAddonHealth());
            }
            catch (Exception e)
            {
                Logger.Error($"{Zenretia.Login.Properties.Resources.AdditionalFunction}{e}", Zenretia.Login.Properties.Resources.Exception);
                OnAddonHealth(HealthAddon.InvalideData);
            }
        }
    }

    private void OnAddonHealth(HealthAddon a)
    {
        switch (a)
        {
            case HealthAddon.InvalideData:
            case HealthAddon.Normal:
                return;
            default:
                AddonRunning = false;
                AddonHealthStateChanged?.Invoke(a);
                return;
        }
    }

    private HealthAddon CheckAddonHealth()
    {
        try
        {
            Logger.Info(string.Concat("GetAddonHealthCheckCommand, addonType: ", AddonType), Zenretia.Login.Properties.Resources.AdditionalFunction);
            var req = new AddonCommonReq { BackKey = ServerAddress, AddonType = AddonType };
            var res = _service.HealthAddon(req).Result;
            Logger.Info($"GetAddonHealthCheckCommand {res.IntValue}", Zenretia.Login.Properties.Resources.AdditionalFunction);
            return (HealthAddon)res.IntValue;
        }
        catch (Exception ex)
        {
            Logger.Error($"GetAddonHealthCheckCommand {ex}", Zenretia.Login.Properties.Resources.AdditionalFunction);
            return HealthAddon.InvalideData;
        }
    }

    /// <summary>
    /// アドオンの開放を実行(アプリ終了時に指定するのが原則)
    /// </summary>
    public void ReleaseAddon()
    {
        try
        {
            AddonRunning = false;
            if (string.IsNullOrEmpty(AddonType)) return;
            Logger.Info(string.Concat(Zenretia.Login.Properties.Resources.SendReleaseAddonCommand, ", addonType: ", AddonType), Zenretia.Login.Properties.Resources.AdditionalFunction);

            IntResult r = new IntResult();
            for (int i = 0; i < 5; i++)
            {
                var req = new AddonCommonReq { BackKey = ServerAddress, AddonType = AddonType };
                r = _service.ReleaseAddon(req).Result;
                if (r.IntValue != 0)
                {
                    if (r.IntValue == 1) break;
                    Thread.Sleep(1000);
                }
            }
            Logger.Info($"{Zenretia.Login.Properties.Resources.SendReleaseAddonCommand}{(ReleaseAddon)r.IntValue}", Zenretia.Login.Properties.Resources.AdditionalFunction);
            AddonType = string.Empty;
        }
        catch (Exception ex)
        {
            Logger.Error($"{Zenretia.Login.Properties.Resources.SendReleaseAddonCommand}{ex}", Zenretia.Login.Properties.Resources.AdditionalFunction);
        }
    }

    /// <summary>利用可能なアドオンの一覧を取得</summary>
    public AddonData[] GetAddonList()
    {
        try
        {
            Logger.Info("", "");
            var res = _service.AddonList(new CommonReq { BackKey = ServerAddress }).Result;
            if (res.Count == -1)
            {
                Logger.Error($"{res.Count}", "");
                ServerConnectionClosed();
            }
            return res.Addon;
        }
        catch (Exception ex)
        {
            Logger.Error($"{ex}", "");
            ServerConnectionFail();
            return Array.Empty<AddonData>();
        }
    }

    private bool IsCurrentType(LincenseData license)
    {
        if (license.Current)
        {
            return license.ProgramType == Type;
        }
        return false;
    }
}
