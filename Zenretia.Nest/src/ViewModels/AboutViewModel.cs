using DynamicData;
using Splat;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Windows;
using Zenretia.Common.User;
using Zenretia.Login;
using Zenretia.Login.Models;
using Zenretia.Login.Services;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Views;

namespace Zenretia.Nest.ViewModels;

public partial class AboutViewModel : ReactiveObject
{
  [Reactive] public partial LicenseInfo CurrentLicense { set; get; }
  [Reactive] public partial string Version { set; get; }
  [Reactive] public partial bool ShowLicenseList { set; get; }
  public ReactiveCommand<Window, RxVoid> CloseCommand { get; }
  public ReactiveCommand<Window, RxVoid> ShowOpenSourceNotiCommand { get; }
  public ReactiveCommand<RxVoid, RxVoid> ChangeLicenseCommand { get; }

  private readonly ObservableCollection<LicenseInfo> _licenseList;
  public ObservableCollection<LicenseInfo> LicenseList => _licenseList;
  public bool isLicense;
  [Reactive] public partial LicenseInfo SelectedLincense { get; set; }
  [Reactive] public partial bool IsEnableChange { get; set; }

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
    Version = $"{Resources.Strings.About} Nester v{version}";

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

    ResultCode? result = _loginService?.IsCheckedNecessaryValue(CurrentLicense, false);

    if (result == ResultCode.Success)
    {
      GetLincenses();
      return;
    }


    if (result == ResultCode.Use)
    {
      var sb = new StringBuilder();
      sb.Append(Login.Properties.Resources.It_is_using_on_another_PC);
      sb.Append(Login.Properties.Resources.Do_you_want_to_force_logout_and_use_your_current_PC);
      var res = MessageBox.Show(sb.ToString(), Login.Properties.Resources.Notice,
                                MessageBoxButton.OKCancel, MessageBoxImage.Information);
      if (res == MessageBoxResult.OK)
      {
        result = _loginService?.IsCheckedNecessaryValue(CurrentLicense, true);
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
                                 .ToList();

    if (isLogin)
    {
      if (!onInit)
      {
        var current = lincenses.FirstOrDefault();
        if (current is not null)
        {
          onInit = true;
          if (_loginService.IsCheckedNecessaryValue(current, false) == ResultCode.Success)
          {
            GetLincenses();
            return;
          }
        }
      }
    }

    _licenseList.Clear();
    _licenseList.Add(lincenses.Select(x => new LicenseInfo(x)));

    SelectedLincense = CurrentLicense = _licenseList.FirstOrDefault(x => x.IsUsing) ?? _licenseList.FirstOrDefault();
    ShowLicenseList = _licenseList.Any();
  }
}
