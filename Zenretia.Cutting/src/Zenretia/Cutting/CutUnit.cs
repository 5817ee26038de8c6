using Zenretia.Geometrics;

namespace Zenretia.Cutting;

/// <summary>
/// CUT supports many ways to represent measures.
/// </summary>
public class CutUnit
{
    private readonly string code;
    private readonly string format;
    private readonly string scaleUnit;
    private readonly string unitSystem;
    private readonly double factorCUT2MM;
    private readonly double factorMM2CUT;

    public string Code { get => code; }
    public string Format { get => format; }
    public string ScaleUnit { get => scaleUnit; }
    public string UnitSystem { get => unitSystem; }

    public double FactorCUT2MM { get => factorCUT2MM; }
    public double FactorMM2CUT { get => factorMM2CUT; }

    /// <summary>
    /// The metric unit (G71), in which files are built unless told otherwise.
    /// </summary>
    public static CutUnit Um => CutUnits.G71;

    internal CutUnit(double cm, string code, string scaleUnit, string format, string unitSystem)
    {
        this.factorCUT2MM = cm;
        this.code = code;
        this.unitSystem = unitSystem;
        this.factorMM2CUT = 1.0 / cm;
        this.scaleUnit = scaleUnit;
        this.format = format;
    }

    /// <summary>
    /// Converts a length in CUT unit to MM.
    /// </summary>
    /// <param name="cut"></param>
    /// <returns></returns>
    public double ConvertCUT2MM(double cut)
    {
        return cut * FactorCUT2MM;
    }

    /// <summary>
    /// Converts a length in MM to CUT unit.
    /// </summary>
    /// <param name="mm"></param>
    /// <returns></returns>
    public double ConvertMM2CUT(double mm)
    {
        return mm * FactorMM2CUT;
    }

    /// <summary>
    /// Converts a length in MM to drawing units, which are CUT units.
    /// </summary>
    public double ToPixel(double mm) => ConvertMM2CUT(mm);
}
