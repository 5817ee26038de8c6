namespace Zenretia.Common.User;

/// <summary>
/// 사용자 인터페이스
/// </summary>
public interface IUser
{
    /// <summary>
    /// 사용자 ID
    /// </summary>
    string ID { get; }

    /// <summary>
    /// 이메일
    /// </summary>
    string Email { get; }

    /// <summary>
    /// 라이선스 타입
    /// </summary>
    LicenseType LicenseType { get; }

    /// <summary>
    /// 결제 타입
    /// </summary>
    PaymentType PaymentType { get; }

    /// <summary>
    /// 라이선스 만료일 (null 가능)
    /// </summary>
    DateTime? ExpirationDate { get; }

    /// <summary>
    /// 구독 갱신일
    /// </summary>
    DateTime? UpdateExpirationDate { get; }

    /// <summary>
    /// 구독 취소 여부
    /// </summary>
    bool SubscriptionCancel { get; }

    /// <summary>
    /// Whether the user has a support contract
    /// </summary>
    bool IsSupport { get; }

    /// <summary>
    /// 일반 사용자인지 여부 (라이선스가 None이 아닌지 확인)
    /// </summary>
    bool IsNormalUser { get; }
}
