namespace Zenretia.UI.Properties;

/// <summary>The messages the settings items ask <see cref="Localizer"/> for.</summary>
public enum Messages
{
    SelectFolder,
}

/// <summary>
/// Looks a message up in <see cref="ZenretiaResources"/> under its name.
/// </summary>
public static class Localizer
{
    public static string Message(Messages message) =>
        ZenretiaResources.ResourceManager.GetString(message.ToString(), ZenretiaResources.Culture) ?? message.ToString();
}
