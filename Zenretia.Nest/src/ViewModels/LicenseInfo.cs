using Zenretia.Common.User;
using Zenretia.Login;
using Zenretia.Login.Models;
using Zenretia.Nest.Resources;

namespace Zenretia.Nest.ViewModels;

public class LicenseInfo : LincenseData
{
  public LicenseInfo(LincenseData data)
  {
    LicenseID = data.LicenseID;
    Current = data.Current;
    Use = data.Use;
    PCInfo = data.PCInfo;
    CurrentVersion = data.CurrentVersion;
    DeviceID = data.DeviceID;
    ProgramType = data.ProgramType;
    LicenseType = data.LicenseType;
    PaymentType = data.PaymentType;
    ExpirationDate = data.ExpirationDate;
    SupportedVersion = data.SupportedVersion;
    AccessList = data.AccessList;
  }

  public DateTime LastDate => ExpirationDate;
  public bool IsUsing => Use;
  public bool IsExpired => ExpirationDate < DateTime.Now;
  public bool IsTrial => LicenseType == LicenseType.Trial;

  public override string ToString()
  {
    string licType = LicenseType switch
    {
      LicenseType.Personal => Strings.Personal_license,
      LicenseType.Pro => Strings.Pro_license,
      LicenseType.Enterprise => Strings.Enterprise_license,
      LicenseType.Permanent => Strings.Permanent_license,
      _ => Strings.License,
    };

    if (!IsExpired)
    {
      if (IsUsing)
      {
        if (IsTrial)
        {
          return $"{licType} ({Strings.In_use})";
        }

        return $"{licType} ({LastDate.ToShortDateString()} ~ {Strings.In_use})";
      }
    }

    if (IsTrial)
    {
      return licType;
    }

    return $"{licType} ({LastDate.ToShortDateString()})";
  }
}
