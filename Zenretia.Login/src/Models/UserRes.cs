using System.Text.Json.Serialization;
using Zenretia.Common.User;

namespace Zenretia.Login.Models;

public class UserRes : IUser
{
    private string _id = string.Empty;
    public string ID 
    { 
        get => _id; 
        set => _id = value; 
    }
    
    private string _email = string.Empty;
    public string Email 
    { 
        get => _email; 
        set => _email = value; 
    }
    
    private LicenseType _licenseType;
    public LicenseType LicenseType 
    { 
        get => _licenseType; 
        set => _licenseType = value; 
    }
    
    private PaymentType _paymentType;
    public PaymentType PaymentType 
    { 
        get => _paymentType; 
        set => _paymentType = value; 
    }
    
    private DateTime? _expirationDate;
    [JsonConverter(typeof(NullableDateTimeEmptyStringJsonConverter))]
    public DateTime? ExpirationDate 
    { 
        get => _expirationDate; 
        set => _expirationDate = value; 
    }
    
    private DateTime? _updateExpirationDate;
    [JsonConverter(typeof(NullableDateTimeEmptyStringJsonConverter))]
    public DateTime? UpdateExpirationDate 
    { 
        get => _updateExpirationDate; 
        set => _updateExpirationDate = value; 
    }
    
    private bool _subscriptionCancel;
    public bool SubscriptionCancel 
    { 
        get => _subscriptionCancel; 
        set => _subscriptionCancel = value; 
    }

    private bool _isSupport;
    public bool IsSupport 
    { 
        get => _isSupport; 
        set => _isSupport = value; 
    }

    private UserType _userType;
    public UserType UserType 
    { 
        get => _userType; 
        set => _userType = value; 
    }

    public bool IsNormalUser => this.IsNormal();
}

internal static class UserExtensions
{
    /// <summary>A user whose licence is not None.</summary>
    public static bool IsNormal(this IUser user) => user.LicenseType != LicenseType.None;
}
