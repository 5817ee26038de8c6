using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace Zenretia.Nest.Configurations;

/// <summary>
/// Configuration extensions
/// </summary>
public static class ConfigurationExtensions
{
    public static IConfigurationBuilder AddZenretiaNestConfiguration(
        this IConfigurationBuilder builder,
        HostBuilderContext context)
    {
        var appData = GetAppDataPath();
        var baseDirectory = AppContext.BaseDirectory;
        var appSettingsPath = Path.Combine(baseDirectory, "appsettings.json");
        var environmentSettingsPath = Path.Combine(
            baseDirectory,
            $"appsettings.{context.HostingEnvironment.EnvironmentName}.json");

        return builder
            .SetBasePath(baseDirectory)
            .AddJsonFile(appSettingsPath, optional: false)
            .AddJsonFile(environmentSettingsPath, optional: true)
            .AddJsonFile(appData, optional: true, reloadOnChange: true)
            .AddUserSecrets<App>();
    }

    private static string GetAppDataPath()
    {
        return Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "AlbeRen",
            "Zenretia.Nest",
            "Zenretia.Nest.json");
    }
}
