namespace Zenretia.Common.User;

/// <summary>
/// 라이선스 상태 인터페이스
/// </summary>
public interface ILicenseState
{
    /// <summary>
    /// 사용자 ID
    /// </summary>
    string UserID { get; }

    /// <summary>
    /// 라이선스 타입
    /// </summary>
    LicenseType LicenseType { get; }

    /// <summary>
    /// 일반 사용자인지 여부 (None이 아닌지 확인)
    /// </summary>
    bool IsNormalUser { get; }


    /// <summary>
    /// 라이선스 상태 변경 시 발생하는 이벤트
    /// </summary>
    event Action Changed;
}
