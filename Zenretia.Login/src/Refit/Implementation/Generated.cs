/*
 * Supplies the concrete implementation of IZenretiaRestService and registers it with Refit's
 * RestService when the module loads. Initialize gives RestService a factory that builds the nested
 * client class from an HttpClient and an IRequestBuilder. Every interface method in that class
 * follows one pattern. It boxes its single argument into an object array and asks the request
 * builder for the request function that matches the method's name and parameter types. It then
 * runs that function with the shared HttpClient and awaits the returned task, cast to the method's
 * declared response type.
 */
namespace Refit.Implementation
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using Zenretia.Login.Models;
    using Zenretia.Login.Services;

    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [global::Preserve]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    internal static partial class Generated
    {
        /// <summary>
        /// The runtime calls this once when the module loads, before other code in the module runs,
        /// so the factory is registered before any caller asks RestService for an
        /// IZenretiaRestService. DynamicDependency stops trimming from removing members of this
        /// class, since nothing references them directly.
        /// </summary>
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(Generated))]
        public static void Initialize()
        {
            // The lambda is stored here, not called. It creates a new instance each time it is
            // invoked, using the HttpClient and request builder passed to it.
            global::Refit.RestService.RegisterGeneratedFactory<IZenretiaRestService>((client, requestBuilder) => new ZenretiaLoginServicesIZenretiaRestService(client, requestBuilder));
        }

        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::Preserve]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private partial class ZenretiaLoginServicesIZenretiaRestService(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder) : IZenretiaRestService
        {
            /// <summary>
            /// The HttpClient supplied at construction. Every method passes this same instance to
            /// the request function, so any configuration it carries applies to all calls.
            /// </summary>
            public System.Net.Http.HttpClient Client { get; } = client;

            public async System.Threading.Tasks.Task<VersionRes> Version(string ProgramType)
            {
                // The builder's function takes the arguments as a positional array, so the order
                // must follow the parameter list. Each method here has one parameter, which gives
                // a one-element array.
                var arguments = new object[] { ProgramType };
                // The name "Version" and the type array together tell the builder which interface
                // method to describe, so both must match the declaration exactly. The builder
                // returns an untyped object, and casting it to Task<VersionRes> fails at runtime
                // with InvalidCastException if the types disagree. ConfigureAwait(false) lets the
                // continuation run without returning to the caller's synchronization context.
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.VersionRes>)requestBuilder.BuildRestResultFuncForMethod("Version", _______typeParameters)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Login and SessionLogin both return LoginRes. They differ in name string and request
            /// type, so each resolves to its own request description.
            /// </summary>
            public async System.Threading.Tasks.Task<LoginRes> Login(LoginReq login)
            {
                var arguments = new object[] { login };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.LoginRes>)requestBuilder.BuildRestResultFuncForMethod("Login", _______typeParameters0)(Client, arguments)).ConfigureAwait(false);
            }

            public async System.Threading.Tasks.Task<LoginRes> SessionLogin(SessionLoginReq login)
            {
                var arguments = new object[] { login };
                // Changing only the request type in the interface requires changing
                // _______typeParameters1 to match, or the lookup by name and types will not find
                // the method.
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.LoginRes>)requestBuilder.BuildRestResultFuncForMethod("SessionLogin", _______typeParameters1)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Takes a CommonReq like Health, Logout and LicenseList, but each has its own name
            /// string and type array.
            /// </summary>
            public async System.Threading.Tasks.Task<UserRes> User(CommonReq user)
            {
                var arguments = new object[] { user };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.UserRes>)requestBuilder.BuildRestResultFuncForMethod("User", _______typeParameters2)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Health and Logout share the CommonReq parameter and the IntResult return type. The
            /// name string passed to the builder is the only thing that tells them apart.
            /// </summary>
            public async System.Threading.Tasks.Task<IntResult> Health(CommonReq health)
            {
                var arguments = new object[] { health };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.IntResult>)requestBuilder.BuildRestResultFuncForMethod("Health", _______typeParameters3)(Client, arguments)).ConfigureAwait(false);
            }

            public async System.Threading.Tasks.Task<IntResult> Logout(CommonReq logout)
            {
                var arguments = new object[] { logout };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.IntResult>)requestBuilder.BuildRestResultFuncForMethod("Logout", _______typeParameters4)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// LiccenseListRes is the response type as declared on the interface, and the cast
            /// below must use that exact type.
            /// </summary>
            public async System.Threading.Tasks.Task<LiccenseListRes> LicenseList(CommonReq licenseList)
            {
                var arguments = new object[] { licenseList };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.LiccenseListRes>)requestBuilder.BuildRestResultFuncForMethod("LicenseList", _______typeParameters5)(Client, arguments)).ConfigureAwait(false);
            }

            public async System.Threading.Tasks.Task<LicenseRes> License(LicenseReq license)
            {
                var arguments = new object[] { license };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.LicenseRes>)requestBuilder.BuildRestResultFuncForMethod("License", _______typeParameters6)(Client, arguments)).ConfigureAwait(false);
            }

            public async System.Threading.Tasks.Task<IntResult> Agree(AgreeReq agree)
            {
                var arguments = new object[] { agree };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.IntResult>)requestBuilder.BuildRestResultFuncForMethod("Agree", _______typeParameters7)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Read takes a single string like Version. It uses the separate array
            /// _______typeParameters8, which has the same contents as the one Version uses.
            /// </summary>
            public async System.Threading.Tasks.Task<ReadRes> Read(string Language)
            {
                var arguments = new object[] { Language };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.ReadRes>)requestBuilder.BuildRestResultFuncForMethod("Read", _______typeParameters8)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Download and AddCount both take a DownloadReq. Download returns a DownloadRes, while
            /// AddCount returns only an IntResult.
            /// </summary>
            public async System.Threading.Tasks.Task<DownloadRes> Download(DownloadReq req)
            {
                var arguments = new object[] { req };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.DownloadRes>)requestBuilder.BuildRestResultFuncForMethod("Download", _______typeParameters9)(Client, arguments)).ConfigureAwait(false);
            }

            public async System.Threading.Tasks.Task<IntResult> AddCount(DownloadReq req)
            {
                var arguments = new object[] { req };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.IntResult>)requestBuilder.BuildRestResultFuncForMethod("AddCount", _______typeParameters10)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// UseAddon, HealthAddon and ReleaseAddon follow the same pattern. HealthAddon and
            /// ReleaseAddon share AddonCommonReq and IntResult and differ only in the name passed
            /// to the builder.
            /// </summary>
            public async System.Threading.Tasks.Task<IntResult> UseAddon(UseAddonReq req)
            {
                var arguments = new object[] { req };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.IntResult>)requestBuilder.BuildRestResultFuncForMethod("UseAddon", _______typeParameters11)(Client, arguments)).ConfigureAwait(false);
            }

            public async System.Threading.Tasks.Task<IntResult> HealthAddon(AddonCommonReq req)
            {
                var arguments = new object[] { req };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.IntResult>)requestBuilder.BuildRestResultFuncForMethod("HealthAddon", _______typeParameters12)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// As with every method here, an exception from the request function, or a faulted
            /// task, reaches the caller through this await.
            /// </summary>
            public async System.Threading.Tasks.Task<IntResult> ReleaseAddon(AddonCommonReq req)
            {
                var arguments = new object[] { req };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.IntResult>)requestBuilder.BuildRestResultFuncForMethod("ReleaseAddon", _______typeParameters13)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Each method gets its own static readonly array of parameter types. The arrays are
            /// created once per type and reused on every call instead of being allocated per
            /// request. The suffix number links an array to the method that uses it, and the order
            /// of types must match that method's parameters.
            /// </summary>
            static readonly global::System.Type[] _______typeParameters = new global::System.Type[]{ typeof(string) };
            static readonly global::System.Type[] _______typeParameters0 = new global::System.Type[]{ typeof(LoginReq) };
            static readonly global::System.Type[] _______typeParameters1 = new global::System.Type[]{ typeof(SessionLoginReq) };
            /// <summary>
            /// _______typeParameters2 through 5 all hold CommonReq, one array each for User,
            /// Health, Logout and LicenseList.
            /// </summary>
            static readonly global::System.Type[] _______typeParameters2 = new global::System.Type[]{ typeof(CommonReq) };
            static readonly global::System.Type[] _______typeParameters3 = new global::System.Type[]{ typeof(CommonReq) };
            static readonly global::System.Type[] _______typeParameters4 = new global::System.Type[]{ typeof(CommonReq) };
            static readonly global::System.Type[] _______typeParameters5 = new global::System.Type[]{ typeof(CommonReq) };
            static readonly global::System.Type[] _______typeParameters6 = new global::System.Type[]{ typeof(LicenseReq) };
            static readonly global::System.Type[] _______typeParameters7 = new global::System.Type[]{ typeof(AgreeReq) };
            static readonly global::System.Type[] _______typeParameters8 = new global::System.Type[]{ typeof(string) };
            static readonly global::System.Type[] _______typeParameters9 = new global::System.Type[]{ typeof(DownloadReq) };
            static readonly global::System.Type[] _______typeParameters10 = new global::System.Type[]{ typeof(DownloadReq) };
            static readonly global::System.Type[] _______typeParameters11 = new global::System.Type[]{ typeof(UseAddonReq) };
            /// <summary>
            /// _______typeParameters12 and 13 both hold AddonCommonReq, for HealthAddon and
            /// ReleaseAddon respectively.
            /// </summary>
            static readonly global::System.Type[] _______typeParameters12 = new global::System.Type[]{ typeof(AddonCommonReq) };
            static readonly global::System.Type[] _______typeParameters13 = new global::System.Type[]{ typeof(AddonCommonReq) };
        }
    }
}
