using System.Threading.Tasks;
using Refit;
using Zenretia.Login.Models;

namespace Zenretia.Login.Services
{
    /// <summary>The login, licence and update server's REST interface (Refit).</summary>
    public interface IZenretiaRestService
    {
        [Get("/version")]
        Task<VersionRes> Version(string ProgramType);

        [Post("/login")]
        Task<LoginRes> Login([Body] LoginReq login);

        [Post("/login/session")]
        Task<LoginRes> SessionLogin([Body] SessionLoginReq login);

        [Post("/user")]
        Task<UserRes> User([Body] CommonReq user);

        [Post("/health")]
        Task<IntResult> Health([Body] CommonReq health);

        [Post("/logout")]
        Task<IntResult> Logout([Body] CommonReq logout);

        [Post("/license/list")]
        Task<LiccenseListRes> LicenseList([Body] CommonReq licenseList);

        [Post("/license")]
        Task<LicenseRes> License([Body] LicenseReq license);

        [Post("/agree")]
        Task<IntResult> Agree([Body] AgreeReq agree);

        [Get("/read")]
        Task<ReadRes> Read(string Language);

        [Post("/download")]
        Task<DownloadRes> Download([Body] DownloadReq req);

        [Post("/download/count")]
        Task<IntResult> AddCount([Body] DownloadReq req);

        [Post("/addon/use")]
        Task<IntResult> UseAddon([Body] UseAddonReq req);

        [Post("/addon/health")]
        Task<IntResult> HealthAddon([Body] AddonCommonReq req);

        [Post("/addon/release")]
        Task<IntResult> ReleaseAddon([Body] AddonCommonReq req);

        [Post("/addon/list")]
        Task<AddonListRes> AddonList([Body] CommonReq req);
    }
}
