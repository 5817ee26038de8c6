using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text.Json;
using System.Text.Json.Serialization;
using Zenretia.Common.User;

namespace Zenretia.Login.Models;

public class LoginReq
{
    private string _ID = string.Empty;
    public string ID { get => _ID; set => _ID = value; }
    
    private string _Password = string.Empty;
    public string Password { get => _Password; set => _Password = value; }
    
    private string _ProgramType = string.Empty;
    public string ProgramType { get => _ProgramType; set => _ProgramType = value; }
    
    private string _PCInfo = string.Empty;
    public string PCInfo { get => _PCInfo; set => _PCInfo = value; }
    
    private string _CurrentVersion = string.Empty;
    public string CurrentVersion { get => _CurrentVersion; set => _CurrentVersion = value; }
    
    private string _DeviceID = string.Empty;
    public string DeviceID { get => _DeviceID; set => _DeviceID = value; }
    
    private bool _Force = false;
    public bool Force { get => _Force; set => _Force = value; }
}

public class CommonReq
{
    private string _SessionID = null!;
    public string SessionID { get => _SessionID; set => _SessionID = value; }
    [JsonIgnore] public string BackKey { get => _SessionID; set => _SessionID = value; }
}

public class UseAddonReq
{
    private string _SessionID = string.Empty;
    public string SessionID { get => _SessionID; set => _SessionID = value; }
    [JsonIgnore] public string BackKey { get => _SessionID; set => _SessionID = value; }
    
    private string _AddonType = string.Empty;
    public string AddonType { get => _AddonType; set => _AddonType = value; }
    
    private bool _Force = false;
    public bool Force { get => _Force; set => _Force = value; }
}

public class AddonCommonReq
{
    private string _SessionID = string.Empty;
    public string SessionID { get => _SessionID; set => _SessionID = value; }
    [JsonIgnore] public string BackKey { get => _SessionID; set => _SessionID = value; }
    
    private string _AddonType = string.Empty;
    public string AddonType { get => _AddonType; set => _AddonType = value; }
}

public class LicenseReq
{
    private string _SessionID = null!;
    public string SessionID { get => _SessionID; set => _SessionID = value; }
    [JsonIgnore] public string BackKey { get => _SessionID; set => _SessionID = value; }
    
    private int _LicenseID = 0;
    public int LicenseID { get => _LicenseID; set => _LicenseID = value; }
    
    private bool _Force = false;
    public bool Force { get => _Force; set => _Force = value; }
}

public class SessionLoginReq
{
    private string _WebID = string.Empty;
    public string WebID { get => _WebID; set => _WebID = value; }
    
    private string _ID = string.Empty;
    public string ID { get => _ID; set => _ID = value; }
    
    private string _ProgramType = string.Empty;
    public string ProgramType { get => _ProgramType; set => _ProgramType = value; }
    
    private string _PCInfo = string.Empty;
    public string PCInfo { get => _PCInfo; set => _PCInfo = value; }
    
    private string _CurrentVersion = string.Empty;
    public string CurrentVersion { get => _CurrentVersion; set => _CurrentVersion = value; }
    
    private string _DeviceID = string.Empty;
    public string DeviceID { get => _DeviceID; set => _DeviceID = value; }
    
    private bool _Force = false;
    public bool Force { get => _Force; set => _Force = value; }
}

public class DownloadReq
{
    private string _SessionID = string.Empty;
    public string SessionID { get => _SessionID; set => _SessionID = value; }
    [JsonIgnore] public string BackKey { get => _SessionID; set => _SessionID = value; }
    
    private string _ItemID = string.Empty;
    public string ItemID { get => _ItemID; set => _ItemID = value; }
    
    private int _OptionNO = -1;
    public int OptionNO { get => _OptionNO; set => _OptionNO = value; }
    
    private int _CartID = -1;
    public int CartID { get => _CartID; set => _CartID = value; }
}

// ---- ResponsE Class ----

public class NullableDateTimeEmptyStringJsonConverter
    : JsonConverter<DateTime?>
{
    public override DateTime? Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null)
            return null;

        if (reader.TokenType != JsonTokenType.String)
            throw new JsonException(
                $"Expected string or number, got {reader.TokenType}");

        if (reader.TryGetDateTime(out DateTime dt))
            return dt;

        string? s = reader.GetString();
        if (string.IsNullOrWhiteSpace(s))
            return null;
        if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out dt))
            return dt;
        if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
            return dt;

        throw new JsonException($"Cannot convert '{s}' to DateTime?");
    }

    public override void Write(
        Utf8JsonWriter writer,
        DateTime? value,
        JsonSerializerOptions options)
    {
        if (!value.HasValue)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStringValue(value.Value);
    }
}

public class LoginRes
{
    private ResultCode _ErrorCode = default;
    public ResultCode ErrorCode { get => _ErrorCode; set => _ErrorCode = value; }
    [JsonIgnore] public ResultCode ResultCode { get => _ErrorCode; set => _ErrorCode = value; }
    
    private string _SessionID = null!;
    public string SessionID { get => _SessionID; set => _SessionID = value; }
    
    private int? _LicenseID = null;
    public int? LicenseID { get => _LicenseID; set => _LicenseID = value; }
}

public class LicenseRes
{
    private ResultCode _ErrorCode = default;
    public ResultCode ErrorCode { get => _ErrorCode; set => _ErrorCode = value; }
}

public class ReadRes
{
    private Read _Result = default;
    public Read Result { get => _Result; set => _Result = value; }
    
    private string _Content = string.Empty;
    public string Content { get => _Content; set => _Content = value; }
}

public class DownloadRes
{
    private Read _Result = Read.InvalideData;
    public Read Result { get => _Result; set => _Result = value; }
    
    private string _FileBody = string.Empty;
    public string FileBody { get => _FileBody; set => _FileBody = value; }
}

public class AccessData
{
    private int _AccessID = 0;
    public int AccessID { get => _AccessID; set => _AccessID = value; }
    
    private string _AccessName = string.Empty;
    public string AccessName { get => _AccessName; set => _AccessName = value; }
    
    private bool _IsAccess = false;
    public bool IsAccess { get => _IsAccess; set => _IsAccess = value; }
}

public static class LicenseListRules
{
    public static bool IsPaid(LicenseType type)
    {
        return type == LicenseType.PaidPlus || type == LicenseType.Limit
            ? true
            : false;
    }

    public static bool ShouldOfferChange(IReadOnlyCollection<LincenseData> licenses)
    {
        return licenses.Count > 1
            || licenses.Any(a => a.PaymentType != PaymentType.Payment);
    }

    public static LincenseData? PickAutoActivate(IReadOnlyCollection<LincenseData> licenses)
    {
        var payment = licenses.FirstOrDefault(a => a.PaymentType == PaymentType.Payment);
        if (payment != null && IsPaid(payment.LicenseType))
            return null;
        
        var candidates = licenses.Where(a =>
            a.PaymentType == PaymentType.Payment
            || a.Use == false
            || IsPaid(a.LicenseType)).ToList();
        if (candidates.Count != 1)
            return null;
        return candidates[0];
    }
}

public class LiccenseListRes
{
    private int _Count = 0;
    public int Count { get => _Count; set => _Count = value; }
    
    private LincenseData[] _License = [];
    public LincenseData[] License { get => _License; set => _License = value; }
}

public class LincenseData
{
    private int _LicenseID = 0;
    public int LicenseID { get => _LicenseID; set => _LicenseID = value; }

    private bool _Current = false;
    public bool Current { get => _Current; set => _Current = value; }
    
    private bool _Use = false;
    public bool Use { get => _Use; set => _Use = value; }
    
    private string _PCInfo = string.Empty;
    public string PCInfo { get => _PCInfo; set => _PCInfo = value; }
    
    private string _CurrentVersion = string.Empty;
    public string CurrentVersion { get => _CurrentVersion; set => _CurrentVersion = value; }
    
    private string _DeviceID = string.Empty;
    public string DeviceID { get => _DeviceID; set => _DeviceID = value; }
    
    private string _ProgramType = string.Empty;
    public string ProgramType { get => _ProgramType; set => _ProgramType = value; }
    
    private LicenseType _LicenseType = default;
    public LicenseType LicenseType { get => _LicenseType; set => _LicenseType = value; }
    
    private PaymentType _PaymentType = default;
    public PaymentType PaymentType { get => _PaymentType; set => _PaymentType = value; }
    
    private DateTime _ExpirationDate = default;
    public DateTime ExpirationDate { get => _ExpirationDate; set => _ExpirationDate = value; }
    
    private bool _SupportedVersion = false;
    public bool SupportedVersion { get => _SupportedVersion; set => _SupportedVersion = value; }
    
    private AccessData[] _AccessList = [];
    public AccessData[] AccessList { get => _AccessList; set => _AccessList = value; }
}

public class IntResult
{
    private int _Result = 0;
    public int Result { get => _Result; set => _Result = value; }
    [JsonIgnore] public int IntValue { get => _Result; set => _Result = value; }
}

public class AddonListRes
{
    private int _Count = 0;
    public int Count { get => _Count; set => _Count = value; }

    private AddonData[] _Addon = [];
    public AddonData[] Addon { get => _Addon; set => _Addon = value; }
}

public class AddonData
{
    private string _AddonType = "";
    public string AddonType { get => _AddonType; set => _AddonType = value; }
    
    private DateTime? _ExpirationDate = null;
    [JsonConverter(typeof(NullableDateTimeEmptyStringJsonConverter))]
    public DateTime? ExpirationDate { get => _ExpirationDate; set => _ExpirationDate = value; }
}

public class AgreeReq
{
    private int _LicenseID = 0;
    public int LicenseID { get => _LicenseID; set => _LicenseID = value; }
}
