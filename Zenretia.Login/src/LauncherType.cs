namespace Zenretia
{
    /// <summary>The programs that log in through Zenretia.Login (the login service's Type).</summary>
    public enum LauncherType
    {
        Distributor,
        Gamer,
        Placement,
    }
}
