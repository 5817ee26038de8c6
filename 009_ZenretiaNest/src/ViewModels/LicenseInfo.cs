using Zenretia.Common.User;
using Zenretia.Login;
using Zenretia.Login.Models;
using Zenretia.Nest.Configurations;

namespace Zenretia.Nest.ViewModels;

public class LicenseInfo : LincenseData
{
  public LicenseInfo(LincenseData data) : base(LincenseData.Convert(data))
  {
    OName = data.OName;
    LicenseType = data.LicenseType;
    LastDate = data.LastDate;
    LocalTime = data.LocalTime;
    RemainDays = data.RemainDays;
    Status = data.Status;
    UserID = data.UserID;
    License = data.License;
    IsUsing = data.IsUsing;
    IsExpired = data.IsExpired;
  }
  public override string ToString()
  {
    string licType = LicenseType switch
    {
      LicenseType.Ok => LanguageSettings.Resources.userLicState_onAccount,
      LicenseType.OnPremise => LanguageSettings.Resources.userLicState_onLocal,
      LicenseType.FreeTrial => LanguageSettings.Resources.userLicState_trial,
      LicenseType.License => LanguageSettings.Resources.userLicState_onAccount,
      _ => LanguageSettings.Resources.userLicState_notFound,
    };

    if (!IsDisabled)
    {
      if (IsActive)
      {
        if (License == OwnershipLicense.FreeTrial)
        {
          return $"{licType}-{LanguageSettings.Resources.Login_isFreelicWhenInstalled} ({LanguageSettings.Resources.Login_isOkWhenInstalled})";
        }

        return $"{licType} ({LastDate.ToShortDateString()} ~ {LanguageSettings.Resources.Login_isOkWhenInstalled})";
      }
    }

    if (License == OwnershipLicense.FreeTrial)
    {
      return $"{licType}-{LanguageSettings.Resources.Login_isFreelicWhenInstalled}";
    }

    return $"{licType} ({LastDate.ToShortDateString()})";
  }
}
