namespace Zenretia.Geometrics;

/// <summary>
/// The numeric constants that the code reads from a resource table the repository does not hold:
/// each index holds the value its callers need.
/// </summary>
internal static class ResourceAccess
{
    public static double GetDoubleValue(int index) => index switch
    {
        0 => 1.0,                       // BezierCurve.One
        2 => 6.0,                       // n(n - 1) of a cubic, in the subdivision depth
        5 => 0.5,                       // BezierCurve.Half
        7 => 1e-9,                      // BezierCurve.Epsilon and the line tolerance
        12 => -1.0,                     // end marker of the intersection parameters, below every parameter
        16 => 0.0,                      // BezierCurve.Zero
        17 => double.MaxValue,          // no neighbour
        18 => 1.0,                      // largest knob ratio
        19 or 20 or 21 => 1.0 / 3.0,    // default, open-end and inner knob ratios
        31 => 0.0,                      // lowest intersection parameter
        32 => 0.75,                     // n(n - 1) / 8 of a cubic
        33 => 8.0,
        34 => 1e3,                      // 1 / flatness tolerance
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    public static int GetInt32Value(int index) => index switch
    {
        3 => 10,                        // pieces of a curve split at its intersections
        13 => 9,                        // intersections of two cubics
        23 => 20,                       // samples of the nearest-point search
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };
}
