using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Common;
using Zenretia.Login.Models;
using Zenretia.Login.Services;
using Resources = Zenretia.Login.Properties.Resources;

namespace Zenretia.Login.ViewModels;

public partial class LoginViewModel : ReactiveObject
{
    [Reactive] public partial string ID { get; set; }
    [Reactive] public partial string PW { get; set; }
    [Reactive] public partial bool IsAutoLogin { get; set; }
    [Reactive] public partial bool IsClearHistory { get; set; }
    [Reactive] public partial Visibility LoginFailed { get; set; }
    [Reactive] public partial bool IsLoginButton { get; set; }

    [Reactive] public partial List<string> IDHistory { get; set; }
    [Reactive] public partial Visibility IDPlaceHolderVisible { get; set; }
    [Reactive] public partial Visibility PWPlaceHolderVisible { get; set; }

    public ImageSource MainImage { get; }
    public ImageSource WarningImage { get; }

    public IReactiveCommand LoginCommand { get; }

    public ZenretiaLoginService Service { get; }

    public ResultCode ErrorCode { get; set; }

    public string SignUpUri { get; init; }
    public string FindIDPWUri { get; init; }

    private string _joinUri = string.Empty;

    public LoginViewModel(ZenretiaLoginService service)
    {
        ID = string.Empty;
        PW = string.Empty;
        LoginFailed = Visibility.Hidden;
        IDHistory = [];
        IDPlaceHolderVisible = Visibility.Collapsed;
        PWPlaceHolderVisible = Visibility.Collapsed;
        WarningImage = ToImage(Resources.Image_warning);
        Service = service;
        IsAutoLogin = Service.AutoLogin;
        
        string? lang = service.LCID switch { 1042 => "KR", 1041 => "JP", _ => "EN" };
        
        if (lang == "KR")
        {
            MainImage = ToImage(Resources.KoreanImage);
        }
        else if (lang == "EN")
        {
            MainImage = ToImage(Resources.EnglishImage);
        }
        else if (lang == "JP")
        {
            MainImage = ToImage(Resources.JapaneseImage);
        }
        else
        {
            throw new NotSupportedException();
        }
        
        if (Service.History is not null)
        {
            IDHistory = Service.History.ToList();
            ID = IDHistory.FirstOrDefault()!;
        }

        if (service.LanguageId == 1)
        {
            SignUpUri = "https://signup.example/ko";
            FindIDPWUri = "https://account.example/ko";
            if (lang is "KR" or "EN")
            {
                _joinUri = "https://join.example/ko";
            }
            else if (lang == "JP")
            {
                _joinUri = "https://join.example/ko/jp";
            }
        }
        else
        {
            SignUpUri = "https://signup.example/en";
            FindIDPWUri = "https://account.example/en";
            if (lang is "KR" or "EN")
            {
                _joinUri = "https://join.example/en";
            }
            else if (lang == "JP")
            {
                _joinUri = "https://join.example/en/jp";
            }
        }

        this.WhenAnyValue(x => x.ID, x => x.PW).Subscribe(_ => OnCredentialChanged());
        var idIsNull = this.WhenAnyValue(x => x.ID, x => x.PW).Select(_ => 
            !string.IsNullOrEmpty(ID) && !string.IsNullOrEmpty(PW));
        this.WhenAnyValue(x => x.IsAutoLogin).Subscribe(isAutoLogin => Service.AutoLogin = isAutoLogin);
        LoginCommand = ReactiveCommand.Create<Window>(Login, idIsNull);
    }

    private void Login(Window window)
    {
        Logger.Info("LoginViewModel.Login");
        if (!string.IsNullOrEmpty(ID) && !string.IsNullOrEmpty(PW))
        {
            ResultCode errorCode = Service.Login(ID, PW, false).ResultCode;
            StringBuilder message;
            switch (errorCode)
            {
                case ResultCode.Success:
                    if (IsClearHistory)
                    {
                        IDHistory.Clear();
                        Service.History = null;
                    }

                    Logger.Info("Navigate to VisualUpdater");
                    window.DialogResult = true;
                    return;

                case ResultCode.InvalideLoginInfo:
                    LoginFailed = Visibility.Visible;
                    return;
 
                case ResultCode.Expiration:
                    message = new StringBuilder();
                    
                    if (Service.Type == "GL")
                    {
                        message.Append("정책 또는 유예기간이 만료된 계정입니다.");
                    }
                    else
                    {
                        message.Append("The policy has expired");
                    }

                    if (string.IsNullOrEmpty(_joinUri))
                    {
                        MessageBox.Show(message.ToString(), "로그인 실패", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        message.Append("회원 가입 사이트로 이동하시겠습니까?");

                        if (MessageBox.Show(message.ToString(), "로그인 실패", MessageBoxButton.YesNo, MessageBoxImage.Asterisk)
                            == MessageBoxResult.Yes)
                        {
                            if (Service.Splash is not null)
                            {
                                Service.Splash.IsShowSignup = false;
                            }
                            
                            CommonUtil.OpenProcess(_joinUri, "");
                        }
                    }
                    return;
                
                case ResultCode.NotSupportedVersion:
                    StringBuilder errorSb = new StringBuilder();
                    errorSb.Append("지원되지 않는 버전으로, 설치 프로그램을 다운로드해야 합니다.");
                    errorSb.Append("\n관리자에게 문의하세요.");
                    MessageBox.Show(errorSb.ToString(), "로그인 실패", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                    
                case ResultCode.Use:
                case ResultCode.CreatePersonal:
                default:
                    break;
            }
        }
    }

    private void OnCredentialChanged()
    {
        if (ID is not null && PW is not null)
        {
            ID = ID.Trim();
            PW = PW.Trim();
            LoginFailed = Visibility.Hidden;
        }
        
        IDPlaceHolderVisible = string.IsNullOrEmpty(ID) ? Visibility.Visible : Visibility.Collapsed;
        PWPlaceHolderVisible = string.IsNullOrEmpty(PW) ? Visibility.Visible : Visibility.Collapsed;
    }
    public static ImageSource? ToImage(byte[]? bytes)
    {
        if (bytes is null || bytes.Length == 0)
        {
            return null;
        }

        BitmapImage image = new BitmapImage();
        using (MemoryStream ms = new MemoryStream(bytes))
        {
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = ms;
            image.EndInit();
            image.Freeze();
        }
        return image;
    }
}
