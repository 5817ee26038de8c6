namespace Zenretia.Common.User;

/// <summary>
/// 라이선스 타입
/// </summary>
public enum LicenseType
{
    /// <summary>
    /// 라이선스 정보가 없거나 잘못된 값인 경우
    /// </summary>
    InvalideData = -1,

    /// <summary>
    /// None 라이선스
    /// </summary>
    None = 0,

    /// <summary>
    /// Licence types of the login server: 1 to 5
    /// </summary>
    Normal,
    Trial,
    Rental,
    PaidPlus,
    Limit,

    /// <summary>
    /// 개인 라이선스
    /// </summary>
    Personal = 6,

    /// <summary>
    /// 프로페셔널 라이선스
    /// </summary>
    Pro = 7,

    /// <summary>
    /// 엔터프라이즈 라이선스
    /// </summary>
    Enterprise = 8,

    /// <summary>
    /// 영구 라이선스
    /// </summary>
    Permanent = 9,
}
