/// <summary>
/// The numbers the icons read by index: the table itself is not in the repository, so each index holds
/// the value its callers need. GetFlag and GetSize are the same reads under their other names.
/// </summary>
internal static class EmbeddedArrayLoader
{
    public static int GetIntValue(int index) => index switch
    {
        0 => 0,     // isHighContrast off
        1 => 1,     // isHighContrast on: the icon takes the system's text colour
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    public static double GetDoubleValue(int index) => index switch
    {
        8 => 1.0,   // pen thickness of the line-type images; horizontal scale of a scaled image
        9 => 16.0,  // icon width
        10 => 16.0, // icon height
        11 => 16.0, // width of the point icon
        12 => 1.0,  // vertical scale of a scaled image (its path is already y-down)
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    public static int GetFlag(int index) => GetIntValue(index);

    public static double GetSize(int index) => GetDoubleValue(index);
}

/// <summary>
/// The icon sizes under the other name that PathIcons.Constants reads them by.
/// </summary>
internal static class Millimeters
{
    public static double Hundreds(int index) => EmbeddedArrayLoader.GetDoubleValue(index);
}
