namespace Zenretia.Common.User;

/// <summary>
/// 로그인 서비스 인터페이스
/// </summary>
public interface ILoginService : ILicenseState
{
    /// <summary>
    /// 현재 로그인된 사용자 정보
    /// </summary>
    IUser? CurrentUser { get; }

    /// <summary>
    /// 수동 로그인 여부
    /// </summary>
    bool NormalLogin { get; }
}
