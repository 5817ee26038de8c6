using System;
using System.Text.Json;
using System.Threading.Tasks;
using Refit;
using Zenretia.Login.Models;

namespace Zenretia.Login.Services
{
    //https://github.com/reactiveui/refit?tab=readme-ov-file
    public class ZenretiaRestService : IZenretiaRestService
    {
        static readonly string baseAddress = (ConstValue.APP_TEST_MODE ? "http://203.0.113.10:16777" : ConstValue.BASE_ADDRESS);

        internal static readonly TimeSpan ReadTimeout = TimeSpan.FromSeconds(30);
        internal static readonly TimeSpan WriteTimeout = TimeSpan.FromSeconds(15);

        // Refit refitting - 응답패킷의 Array/List 배열이 nullable 타입 인식 못해서, 매번 수동으로 추가하는것 보다 옵션으로 처리한다.
        private static readonly RefitSettings SETTING = new RefitSettings()
        {
            ContentSerializer = new SystemTextJsonContentSerializer(new JsonSerializerOptions { IgnoreReadOnlyFields = false }),
        };

        private static IZenretiaRestService CreateApi(TimeSpan timeout)
        {
            var httpClient = HttpMessageHandlerProvider.GetMessageHandler();
            httpClient.BaseAddress = new Uri(baseAddress);
            httpClient.Timeout = timeout;
            return RestService.For<IZenretiaRestService>(httpClient, SETTING);
        }

        // Api 객체 리터럴 동기화 처리
        static readonly IZenretiaRestService Api = CreateApi(ReadTimeout);
        static readonly IZenretiaRestService ApiChat = CreateApi(WriteTimeout);


        public async Task<VersionRes> Version(string ProgramType)
        {
            try
            {
                return await Api.Version(ProgramType).ConfigureAwait(false);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return await Api.Version(ProgramType).ConfigureAwait(false);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }

        public Task<LoginRes> Login([Body] LoginReq login)
        {
            return ApiChat.Login(login);
        }
        public Task<LoginRes> SessionLogin([Body] SessionLoginReq login)
        {
            return ApiChat.SessionLogin(login);
        }

        public Task<UserRes> User([Body] CommonReq user)
        {
            try
            {
                return Api.User(user);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return Api.User(user);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }

        public Task<IntResult> Health([Body] CommonReq health)
        {
            try
            {
                return Api.Health(health);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return Api.Health(health);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }
        public async Task<IntResult> Logout([Body] CommonReq logout)
        {
            try
            {
                return await Api.Logout(logout).ConfigureAwait(false);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return await Api.Logout(logout).ConfigureAwait(false);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }

        public Task<LiccenseListRes> LicenseList([Body] CommonReq licenseList)
        {
            try
            {
                return Api.LicenseList(licenseList);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return Api.LicenseList(licenseList);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }

        public Task<LicenseRes> License([Body] LicenseReq license)
        {
            try
            {
                return Api.License(license);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return Api.License(license);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }

        public async Task<IntResult> Agree([Body] AgreeReq agree)
        {
            try
            {
                return await Api.Agree(agree).ConfigureAwait(false);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return await Api.Agree(agree).ConfigureAwait(false);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }

        public async Task<ReadRes> Read(string Language)
        {
            try
            {
                return await Api.Read(Language).ConfigureAwait(false);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return await Api.Read(Language).ConfigureAwait(false);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }

        public async Task<DownloadRes> Download([Body] DownloadReq req)
        {
            try
            {
                return await Api.Download(req).ConfigureAwait(false);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return await Api.Download(req).ConfigureAwait(false);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }

        public async Task<IntResult> AddCount([Body] DownloadReq req)
        {
            try
            {
                return await Api.AddCount(req).ConfigureAwait(false);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return await Api.AddCount(req).ConfigureAwait(false);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }

        public Task<IntResult> UseAddon([Body] UseAddonReq req)
        {
            try
            {
                return Api.UseAddon(req);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return Api.UseAddon(req);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }

        public Task<IntResult> HealthAddon([Body] AddonCommonReq req)
        {
            try
            {
                return Api.HealthAddon(req);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return Api.HealthAddon(req);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }

        public async Task<IntResult> ReleaseAddon([Body] AddonCommonReq req)
        {
            try
            {
                return await Api.ReleaseAddon(req).ConfigureAwait(false);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return await Api.ReleaseAddon(req).ConfigureAwait(false);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }

        public Task<AddonListRes> AddonList([Body] CommonReq req)
        {
            try
            {
                return Api.AddonList(req);
            }
            catch
            {
                System.Threading.Thread.Sleep(50);
                try
                {
                    return Api.AddonList(req);
                }
                catch
                {
                    // 2번째도 예외 발생시 null 리턴
                    return null;
                }
            }
        }
    }
}
