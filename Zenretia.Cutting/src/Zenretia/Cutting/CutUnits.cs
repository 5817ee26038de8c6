namespace Zenretia.Cutting;

/// <summary>
/// Constants defined by CUT.
/// Those are named after what they call in their application.
/// </summary>
public static class CutUnits
{
    private static readonly CutUnit g91;
    private static readonly CutUnit g70;
    private static readonly CutUnit g71;

    /// <summary>
    /// Assumed if no unit construct is found in the document.
    /// </summary>
    public static CutUnit Default => G71;

    /// <summary>
    /// Sets the current measures to indexes of grid.
    /// </summary>
    public static CutUnit G91 { get => g91; }

    /// <summary>
    /// Sets the current measures to inches.
    /// </summary>
    public static CutUnit G70 { get => g70; }

    /// <summary>
    /// Sets the current measures to millimeters.
    /// </summary>
    public static CutUnit G71 { get => g71; }

    static CutUnits()
    {
        g91 = new(1.0 / 3.0, "G91", "(roll)", "##0.0", "index");
        g70 = new(1.0 / 25.4, "G70", "in", "0.00#", "inch");
        g71 = new(1.0 / 10, "G71", "cm", "##0.#", "metric");
    }
}
