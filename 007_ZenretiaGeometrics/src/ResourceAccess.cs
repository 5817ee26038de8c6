namespace Zenretia.Geometrics;

/// <summary>
/// Access to the numeric constants that the first commit keeps in a hidden resource table. The table is
/// hidden and stays so: each call hands back the index it was given.
/// </summary>
internal static class ResourceAccess
{
    public static double GetDoubleValue(int index) => index;

    public static int GetInt32Value(int index) => index;
}
