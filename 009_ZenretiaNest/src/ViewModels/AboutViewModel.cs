using DynamicData;
using ReactiveUI.Primitives;
using Splat;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Windows;
using Zenretia.Common.User;
using Zenretia.Login;
using Zenretia.Login.Logic;
using Zenretia.Login.Models;
using Zenretia.Login.Services;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Views;

namespace Zenretia.Nest.ViewModels;

public class AboutViewModel : ReactiveObject
{
  [Reactive] public LicenseInfo CurrentLicense { set; get; }
  [Reactive] public string Version { set; get; }
  [Reactive] public bool ShowLicenseList { set; get; } = false;
  public ReactiveCommand<Window, RxVoid> CloseCommand { get; }
  public ReactiveCommand<Window, RxVoid> ShowOpenSourceNotiCommand { get; }
  public ReactiveCommand<RxVoid, RxVoid> ChangeLicenseCommand { get; }

  private readonly ObservableCollection<LicenseInfo> _licenseList;
  public ObservableCollection<LicenseInfo> LicenseList => _licenseList;
  public bool isLicense;
  [Reactive] public LincenseData SelectedLincense { get; set; }
  [Reactive] public bool IsEnableChange { get; set; } = false;

  readonly ZenretiaLoginService _loginService;
  public ZenretiaLoginService LoginService => _loginService;
  bool onInit = false;
  public AboutViewModel(ILoginService loginService)
  {
    Version = string.Empty;

    _licenseList = new ObservableCollection<LicenseInfo>();

    CloseCommand = ReactiveCommand.Create<Window>(Close);
    ShowOpenSourceNotiCommand = ReactiveCommand.Create<Window>(ShowOpenSourceNoti);
    ChangeLicenseCommand = ReactiveCommand.Create(ChangeLicense);

    _loginService = loginService as ZenretiaLoginService;

    IsEnableChange = true;

    GetLincenses();

    var version = Assembly.GetEntryAssembly()?.GetName().Version;
    Version = $"{LanguageSettings.Resources.master_aboutNest} Nester v{version}";

    this.WhenAnyValue(x => x.SelectedLincense)
      .WhereNotNull()
      .Subscribe(x =>
      {
        bool enableChange = false;
        if (!x.IsUsing && !x.IsExpired)
        {
          enableChange = true;
        }
        IsEnableChange = enableChange;
      });
  }

  void Close(Window window)
  {
    window.Close();
  }

  void ShowOpenSourceNoti(Window window)
  {
    var dlg = new OpenSourceNoticesDialog();
    dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
    dlg.Owner = window;
    dlg.ShowDialog();
  }

  void OpenFile(string file)
  {
    var location = new ProcessStartInfo
    {
      FileName = file,
      UseShellExecute = true,
    };
    Process.Start(location);
  }

  void ChangeLicense()
  {
    if (CurrentLicense.IsUsing) return;

    ResultCode? result = _loginService?.IsCheckedNecessaryValue(LincenseData.Convert(CurrentLicense), false);

    if (result == ResultCode.Success)
    {
      GetLincenses();
      return;
    }


    if (result == ResultCode.CurrentLincenseAlreadyRegisted)
    {
      var sb = new StringBuilder();
      sb.Append(LanguageSettings.Resources.login_errorCode15);
      sb.Append(LanguageSettings.Resources.login_warning_anotherLicense);
      var res = MessageBox.Show(sb.ToString(), LanguageSettings.Resources.uttunest_notification,
                                MessageBoxButton.OKCancel, MessageBoxImage.Information);
      if (res == MessageBoxResult.OK)
      {
        result = _loginService?.IsCheckedNecessaryValue(LincenseData.Convert(CurrentLicense), true);
      }

      if (result == ResultCode.Success)
      {
        GetLincenses();
        return;
      }
    }
  }

  void GetLincenses()
  {
    if (_loginService is null) return;

    var lincenses = _loginService.GetLicense(out var isLogin)
                                 .Where(x => x.OName == "")
                                 .ToList();

    if (isLogin)
    {
      if (!onInit)
      {
        var current = lincenses.FirstOrDefault();
        if (current is not null)
        {
          onInit = true;
          if (_loginService.IsCheckedNecessaryValue(LincenseData.Convert(current), false) == ResultCode.Success)
          {
            GetLincenses();
            return;
          }
        }
      }
    }

    _licenseList.Clear();
    _licenseList.Add(lincenses.Select(x => new LicenseInfo(x)));

    SelectedLincense = CurrentLicense = _licenseList.FirstOrDefault(x => x.IsUsing, _licenseList.ElementAt(0));
    ShowLicenseList = _licenseList.Any();
  }
}
