namespace Zenretia.Common.User;

/// <summary>
/// 결제 타입
/// </summary>
public enum PaymentType
{
    /// <summary>
    /// 잘못된 값인 경우
    /// </summary>
    InvalideData = -1,

    /// <summary>
    /// 결제 정보 없음
    /// </summary>
    None = 0,

    /// <summary>
    /// 고객의 결제 타입이 term인 경우 term
    /// </summary>
    Term,

    /// <summary>
    /// 고객의 결제 타입이 automatic인 경우 automatic
    /// </summary>
    Automatic,

    /// <summary>
    /// Paid licence (login server)
    /// </summary>
    Payment,

}
