/// <summary>The marker that Refit's generator puts on the clients it writes (Generated.cs), in the global namespace.</summary>
internal sealed class PreserveAttribute : global::System.Attribute
{
}

namespace Refit.Implementation
{
    using Zenretia.Login.Models;

    // The rest of Generated: AddonList, the interface's one method that Generated.cs lacks, built as Generated.cs builds the others.
    internal static partial class Generated
    {
        private partial class ZenretiaLoginServicesIZenretiaRestService
        {
            public async System.Threading.Tasks.Task<AddonListRes> AddonList(CommonReq req)
            {
                var arguments = new object[] { req };
                return await ((global::System.Threading.Tasks.Task<Zenretia.Login.Models.AddonListRes>)requestBuilder.BuildRestResultFuncForMethod("AddonList", _______typeParameters14)(Client, arguments)).ConfigureAwait(false);
            }

            static readonly global::System.Type[] _______typeParameters14 = new global::System.Type[]{ typeof(CommonReq) };
        }
    }
}
