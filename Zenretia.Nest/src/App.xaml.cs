using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Splat;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reactive;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Zenretia.CAD;
using Zenretia.Common.Exceptions;
using Zenretia.Common.User;
using Zenretia.Interface;
using Zenretia.Login.Services;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Services;
using Zenretia.Nest.ViewModels;
using Zenretia.Nest.Views;
using Zenretia.UI;
using Zenretia.UI.Configurations;

namespace Zenretia.Nest
{
    public partial class App : Application
    {
        public static new App Current => (App)Application.Current;
        private IHost? host;
        public IServiceProvider Services => host!.Services;

        /// <summary>Redraws a canvas whose arrangement or labels changed.</summary>
        public static void InvalidateLayout(Zenretia.UI.ViewModels.CanvasViewModel canvas) => canvas.Invalidate();

        private static IHost BuildHost(string[] args)
        {
            IHostBuilder builder = Host.CreateDefaultBuilder(args)
                .ConfigureAppConfiguration((context, config) =>
                {
                    _ = config.AddZenretiaNestConfiguration(context);
                })
                .ConfigureServices(ConfigureServices);
            return builder.Build();
        }

        internal static void ConfigureServices(HostBuilderContext context, IServiceCollection services)
        {
            var settings = new AppSettings();
            context.Configuration.Bind(settings);
            _ = services.AddSingleton(settings);
            _ = services.AddSingleton(provider => provider.GetRequiredService<AppSettings>().Version ?? new VersionSettings());
            _ = services.AddSingleton(provider => provider.GetRequiredService<AppSettings>().Theme ?? new ThemeSettings());
            _ = services.AddSingleton(provider => provider.GetRequiredService<AppSettings>().Language ?? new LanguageSettings());
            _ = services.AddSingleton(provider => provider.GetRequiredService<AppSettings>().Window ?? new WindowSettings());
            _ = services.AddSingleton(provider => provider.GetRequiredService<AppSettings>().Nesting ?? new NestingSettings());
            _ = services.AddSingleton(provider => provider.GetRequiredService<AppSettings>().Workspace ?? new WorkspaceSettings());
            _ = services.AddSingleton<IDialogService, DialogService>();
            _ = services.AddSingleton<NestingResultViewModel>();
            _ = services.AddSingleton<MainWindow>();
            _ = services.AddTransient<NewProjectViewModel>();
            _ = services.AddSingleton<WorkspaceViewModel>();
            _ = services.AddTransient<AboutDialog>();
            _ = services.AddSingleton<NestingViewModel>();
            ZenretiaLoginService loginService = new(nameof(LauncherType.Placement));
            _ = services.AddSingleton<ILoginService>(loginService);
            _ = services.AddSingleton<ZenretiaUpdateService>(loginService.UpdateService);
            _ = services.AddTransient<SizeEditViewModel>();
            _ = services.AddSingleton<INotificationService, NotificationService>();
            _ = services.AddTransient<SizeGroupAddViewModel>();
            _ = services.AddTransient<PatternEditViewModel>();
            _ = services.AddSingleton<StatusBarViewModel>();
            _ = services.AddSingleton<MainViewModel>();
            _ = services.AddTransient<MarkerEditViewModel>();
            _ = services.AddTransient<NestingOptionsViewModel>();
            _ = services.AddTransient<AboutViewModel>();
            _ = services.AddMemoryCache();
        }

        public App()
        {
            Exit += Application_Exit;
        }

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!);
            RegisterExceptionHandlers();
            System.Windows.Forms.Application.EnableVisualStyles();
            host = BuildHost(e.Args);
            await host.StartAsync();
            LoadConfig();
            InitializeLanguage();
            InitializeTheme();
            if (!TryLogin())
            {
                Shutdown();
                return;
            }
            if (!CheckForUpdates())
            {
                Shutdown();
                return;
            }
            ShowMainWindow();
            if (e.Args.Length != 0)
            {
                string filePath = e.Args[0];
                if (File.Exists(filePath))
                {
                    MainViewModel mainViewModel = Services.GetRequiredService<MainViewModel>();
                    try
                    {
                        mainViewModel.OpenMarker(new[] { filePath });
                    }
                    catch
                    {
                    }
                }
            }
        }

        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            if (Services.GetRequiredService<ILoginService>() is not ZenretiaLoginService ulogin)
            {
                base.OnSessionEnding(e);
                return;
            }
            _ = ulogin.OnSessionEnding();
            base.OnSessionEnding(e);
        }

        private async void Application_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                LogUtils.Log("OnExit Started", "App");
                if (Services.GetRequiredService<ILoginService>() is ZenretiaLoginService ulogin)
                {
                    _ = ulogin.OnSessionEnding();
                }

                var appsettings = Services.GetRequiredService<AppSettings>();
                if (appsettings is not null)
                {
                    appsettings.Save();
                }
                LogUtils.Log("OnExit Ended", "App");
                Settings.Default.Save();
                ViewerSettings.Default.Save();
                LayoutSettings.Default.Save();
                using (host)
                {
                    await host!.StopAsync();
                }
            }
            catch (Exception ex)
            {
                LogUtils.Error($"OnExit : {ex}", "App");
            }
        }

        private void LoadConfig()
        {
            var settings = Services.GetRequiredService<AppSettings>();
            string localExePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zenretia", "Zenretia.Nest", "Zenretia.Nest.exe");
            bool isInstalled = File.Exists(localExePath);
            Version? assemblyVersion = Assembly.GetAssembly(typeof(App))!.GetName().Version;
            string? assemblyVersionName = assemblyVersion?.ToString(2);
            bool isUpdated = settings.Version?.CurrentVersion != assemblyVersionName;
            if (isUpdated)
            {
                LogUtils.Log($"Version mismatch {settings.Version?.CurrentVersion ?? "null"} != {assemblyVersionName ?? "null"}", "LoadConfig");
                settings.Version ??= new();
                settings.Version.CurrentVersion = assemblyVersionName;
                settings.Version.UpdatedDate = DateTime.Now;
            }

            // language
            if (settings.Language is not null && string.IsNullOrEmpty(settings.Language.Culture))
            {
                settings.Language.Culture = null;
            }

            // theme
            if (settings.Theme is not null && string.IsNullOrEmpty(settings.Theme.ThemeName))
            {
                settings.Theme.ThemeName = null;
            }

            if (!isInstalled || settings.Version?.CurrentVersion == assemblyVersionName)
            {
                if (!isInstalled)
                {
                    settings.Reset();
                }
                settings.Save();
            }

            if (Settings.Default.UpgradeRequired)
            {
                Settings.Default.Upgrade();
                LayoutSettings.Default.Upgrade();
                ViewerSettings.Default.Upgrade();
                Settings.Default.UpgradeRequired = false;
                ApplySettings();
                Settings.Default.Save();
                LayoutSettings.Default.Save();
                ViewerSettings.Default.Save();
            }

            void ApplySettings()
            {
                Version? entryVersion = Assembly.GetEntryAssembly()?.GetName().Version;
                if (entryVersion > new Version("1.2.0.0"))
                {
                    return;
                }

                // 테마
                Settings userSettings = Settings.Default;
                var theme = settings.Theme?.ThemeName switch
                {
                    "Light" => 1,
                    "Dark" => 2,
                    _ => 0,
                };
                userSettings.Theme = theme;

                // 언어
                if (settings.Language?.Culture is not null)
                {
                    Settings.Default.Language = (int)LanguageManager.FromCulture(CultureInfo.GetCultureInfo(settings.Language.Culture));
                }
                else
                {
                    Settings.Default.Language = 0;
                }

                settings.Theme ??= new ThemeSettings();
                settings.Theme.ThemeName = string.Empty;

                settings.Language ??= new LanguageSettings();
                settings.Language.Culture = string.Empty;

                // 설정 초기화
                LayoutSettings.Default.PartListWidth = new GridLength(250d);
                LayoutSettings.Default.AutoSaveInterval = TimeSpan.FromSeconds(300d);
                LayoutSettings.Default.BigViewAreaSize = 450d;
                LayoutSettings.Default.DecimalPlaces = 2;
                LayoutSettings.Default.GridColumns = 5;
                LayoutSettings.Default.ViewMode = 0;
            }
        }

        private void InitializeLanguage()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            LanguageManager.CurrentLanguage = (LanguageType)Settings.Default.Language;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentUICulture;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture;
        }

        private void InitializeTheme()
        {
            UIThemeManager.CurrentTheme = (UITheme)Settings.Default.Theme;
            ResourceDictionary resources = new()
            {
                Source = new Uri("Resources/Styles.xaml", UriKind.RelativeOrAbsolute)
            };
            Resources.MergedDictionaries.Add(resources);
        }

        private bool TryLogin()
        {
            bool? result = (Services.GetRequiredService<ILoginService>() as ZenretiaLoginService)?.Login(false, null, null);
            return result != false;
        }

        private bool CheckForUpdates()
        {
            bool? isAuthenticated = (Services.GetRequiredService<ILoginService>() as ZenretiaLoginService)?.IsAuthenticated;
            if (isAuthenticated == true)
            {
                ZenretiaUpdateService updateService = Services.GetRequiredService<ZenretiaUpdateService>();
                if (updateService is not null && !updateService.CheckForUpdate())
                {
                    return false;
                }
            }
            return true;
        }

        private void ShowMainWindow()
        {
            MainWindow mainWindow = Services.GetRequiredService<MainWindow>();
            MainWindow = mainWindow;
            mainWindow.Show();
            if (Services.GetRequiredService<ILoginService>() is ZenretiaLoginService ulogin)
            {
                ulogin.StartSession();
            }
        }

        private void RegisterExceptionHandlers()
        {
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Locator.CurrentMutable.RegisterConstant<IObserver<Exception>>(Observer.Create<Exception>(Observable_UnhandledException));
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        #region EventHandler

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            HandleException(e.Exception);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Dispatcher.Invoke(() => HandleException((Exception)e.ExceptionObject));
        }

        private void Observable_UnhandledException(Exception ex)
        {
            Dispatcher.Invoke(() => HandleException(ex));
        }

        private void TaskScheduler_UnobservedTaskException(object? sender, UnobservedTaskExceptionEventArgs e)
        {
            e.SetObserved();
            Dispatcher.Invoke(() => HandleException(e.Exception));
        }

        #endregion EventHandler

        #region Exceptions

        private void HandleException(Exception ex)
        {
            LogUtils.Error(ex.ToString(), "HandleException");
            if (ex is ZenretiaException uex)
            {
                Error(uex);
            }
            else if (ex is CADException cadex)
            {
                Error(cadex, cadex.GetLocalizedString());
            }
            else if (ex is StackOverflowException || ex is OutOfMemoryException || ex is AccessViolationException)
            {
                Process.GetCurrentProcess().Kill();
            }
            else if (ex is NotImplementedException)
            {
                Error(ex, "예정에 없는 기능입니다. 개발자에게 문의해주세요.");
            }
            else if (ex is NotSupportedException)
            {
                Error(ex, "지원하지 않는 기능입니다. 개발자에게 문의해주세요.");
            }
            else
            {
                Error(ex);
            }
        }

        #endregion Exceptions

        #region Utils

        private void Error(Exception ex, string? exMessage = null)
        {
            StringBuilder sb = new();
            _ = sb.AppendLine(ex.GetLocalizedString());
            if (exMessage != null)
            {
                _ = sb.AppendLine(exMessage);
            }
            _ = MessageBox.Show(MainWindow, sb.ToString(), Reflection.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void Error(ZenretiaException ex)
        {
            _ = MessageBox.Show(MainWindow, ex.HasFriendlyMessage ? ex.FriendlyMessage : ex.GetLocalizedString(), ex.HasCaption ? ex.Caption : Reflection.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        #endregion Utils
    }
}
