using System.Globalization;

namespace Zenretia.SystemEx.Extensions;

public static class UnitValueHelpers
{
    static readonly char[] AngleSigns = ['°', '度'];

    /// <summary>
    /// Reads an angle written with or without its sign ("45", "45°", "45度").
    /// </summary>
    public static bool TryGetAngle(string text, out double angle)
    {
        angle = 0;
        return text is not null
            && double.TryParse(text.Trim().Trim(AngleSigns), NumberStyles.Float, CultureInfo.CurrentCulture, out angle);
    }

    /// <summary>
    /// Rounds the angle to a tenth of a degree within -359.9° … 360.0° and writes it with the degree sign.
    /// </summary>
    public static string GetAngleUnitValueString(ref double angle)
    {
        angle = Math.Clamp(Math.Round(angle, 1), -359.9, 360.0);
        return angle.ToString("0.0", CultureInfo.CurrentCulture) + "°";
    }
}
