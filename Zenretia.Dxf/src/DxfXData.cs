namespace Zenretia.Dxf;

/// <summary>
/// The application name under which the piece data is kept as extended data of a block record.
/// </summary>
public static class XDataApp {

    public const string ID = "ZENRETIA";

}

/// <summary>
/// The order of the piece data in a block record's extended data.
/// </summary>
public enum PieceXD {
    Quantity,
    PrintName,
    BatchPrint,
    Flip,
    Tilt,
    FoldActivationFlag,
    Material,
}
