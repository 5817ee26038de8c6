using System.Reflection;
using Zenretia.Nest;
using Zenretia.Nest.Configurations;

internal static class VersionSettingsExtensions
{
    /// <summary>
    /// VersionSettings내부에 CurrentVersion이 설정되어있지 않은 경우 True, 그 외 False
    /// </summary>
    public static bool IsEmpty(this VersionSettings settings)
        => string.IsNullOrEmpty(settings.CurrentVersion);

    /// <summary>
    /// VersionSettings내부에 CurrentVersion이 어셈블리 버전과 같지 않는 경우 True, 그 외 False
    /// </summary>
    public static bool HasModified(this VersionSettings settings)
    {
        var orginVersion = Assembly.GetAssembly(typeof(App))?.GetName().Version;

        string? verString = orginVersion is null ? null : orginVersion.ToString(3);
        return !string.Equals(settings.CurrentVersion, verString);
    }

    /// <summary>
    /// VersionSettings내부에 LastCheckVersion과 CurrentVersion이 모두 설정되어 있고, CurrentVersion이 LastCheckVersion보다 높은 경우 True, 그 외 False
    /// </summary>
    public static bool NeedCheckUpdate(this VersionSettings settings)
    {
        if (string.IsNullOrEmpty(settings.LastCheckVersion) || string.IsNullOrEmpty(settings.CurrentVersion))
        {
            return false;
        }

        return Version.Parse(settings.LastCheckVersion) < Version.Parse(settings.CurrentVersion);
    }
}
