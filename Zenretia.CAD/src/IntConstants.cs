using System;

/// <summary>
/// The numbers the code reads by index. The table they came from is not in the repository; each
/// index holds the value its callers need, worked out from the code around the calls (given in
/// the comments). 003 reads DoubleConstant and IntConstant (IndexConstants reads the same
/// table); the program (009) reads its own entries through Get, GetInt, GetFloat, GetDouble,
/// har, hat and hau.
/// </summary>
public static class IntConstants
{
    public static double DoubleConstant(int index) => index switch
    {
        0 => 0.0,
        1 => 0.001,                    // hit and nearest-point tolerance
        2 => 1e-6,                     // epsilon: lengths, guards against division by zero
        4 => 1.0,                      // parameter range [0, 1]
        5 => -1.0,                     // turns the sign of an angle
        6 => 0.5,                      // half: distributed to two sides, radius from diameter
        7 => 4.0,                      // notch width; a quarter of a tool line
        8 => 10.0,                     // flattening scale (CEdge.GetFlattenPoints' default)
        9 => 0.01,                     // points taken as coincident
        10 => 0.25,                    // parameter window around a nearest point
        11 => 32.0,                    // divisor of the IntConstant(62) samples
        13 => 0.05,                    // fitting and outline tolerance
        14 => Math.PI / 2.0,           // largest angle between two undirected lines
        16 => 8.0,                     // margin: an eighth of a parameter range
        17 => 2.0,
        18 => double.MaxValue,         // "no distance yet"
        20 => 2.0 * Math.PI,           // circumference over radius
        21 => Math.PI,                 // half turn in radians
        22 => 1e-10,                   // Newton step convergence
        23 => 360.0,                   // full turn in degrees
        24 => 3.0,                     // cubic Bezier coefficient
        25 => 0.0001,                  // same point
        27 => 0.01,                    // intersection tolerance
        28 => 0.1,                     // rounding step and tick length ratio
        29 => 150.0,                   // arrow head angle in degrees
        30 => 0.02,                    // simplification tolerance, head length ratio
        31 => 16.0,                    // spans of an interval (IntConstant(34) of them)
        32 => 0.99,                    // directions taken as the same
        33 => 17.0,                    // k / 17 for k = 1 … 16 keeps samples off the ends
        34 => 0.98,                    // upper clamp of an arc-length parameter
        35 => double.NaN,              // "no value"
        36 => 0.005,                   // neighbours lying on a hidden point
        37 => 1e-12,                   // degenerate span
        38 => 5.0,                     // an edge this many times its neighbour is long
        39 => 1e-9,
        41 => 1e-5,                    // crossing at an end point
        42 => 0.01,                    // angle between directions, radians
        43 => 0.999,                   // |cos| of directions taken as collinear
        44 => 0.05,                    // snapping a grading value
        45 => 1.0,                     // longest degenerate loop
        48 => 1e-9,                    // lines taken as parallel
        49 => 0.001,
        51 => 1e-12,                   // zero length squared
        52 => 0.001,                   // perpendicular directions
        54 => 5.0,                     // angle threshold in degrees
        55 => 8.0,
        56 => 1e-9,
        57 => 80.0,                    // angle range in degrees, inclusive
        58 => 100.0,
        60 => 100.0,                   // hundredths of a unit; mitre limit
        61 => double.PositiveInfinity, // unlimited reach
        62 => 180.0,                   // half turn in degrees
        67 => 0.75,                    // outer drill circle against the diameter
        71 => 180.0 / Math.PI,         // radians to degrees
        72 => 45.0,                    // largest turn of a joint along a curve, degrees
        73 => 0.01,                    // smallest turn counted
        79 => 6.0,                     // notch depth
        80 => 1e-6,                    // angle tolerance
        81 => double.NegativeInfinity, // "no cosine yet"
        82 => 1e9,                     // cost of a padding cell of the assignment matrix
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    public static int IntConstant(int index) => index switch
    {
        0 => 0,
        1 => 1,
        2 => 2,
        3 => 3,
        4 => 4,
        6 => 4,           // StringComparison.Ordinal, CLengthDirection.Tangent
        7 => 128,         // half alpha; most samples
        12 => 8,          // passes, arc points
        17 => unchecked((int)0xFF00BFFF), // mirror colour
        21 => unchecked((int)0xFF1E90FF), // mirror line colour
        22 => unchecked((int)0xFF17BECF), // grading colours (with 25 … 40)
        24 => 32,         // ' '; samples of an arc
        25 => unchecked((int)0xFF1F77B4),
        26 => unchecked((int)0xFFFF7F0E),
        27 => unchecked((int)0xFF2CA02C),
        28 => unchecked((int)0xFFD62728),
        29 => unchecked((int)0xFF9467BD),
        30 => unchecked((int)0xFF8C564B),
        31 => unchecked((int)0xFFE377C2),
        32 => 15,         // last of IntConstant(34) spans
        33 => unchecked((int)0xFF7F7F7F),
        34 => 16,         // fewest samples
        35 => unchecked((int)0xFFBCBD22),
        38 => unchecked((int)0xFF393B79),
        40 => unchecked((int)0xFFAD494A),
        41 => unchecked((int)0xFFAEC7E8), // material colours (41 … 52)
        42 => unchecked((int)0xFFFFBB78),
        43 => unchecked((int)0xFF98DF8A),
        44 => unchecked((int)0xFFFF9896),
        45 => unchecked((int)0xFFC5B0D5),
        46 => unchecked((int)0xFFC49C94),
        47 => unchecked((int)0xFFF7B6D2),
        48 => unchecked((int)0xFFC7C7C7),
        49 => unchecked((int)0xFFDBDB8D),
        50 => unchecked((int)0xFF9EDAE5),
        51 => unchecked((int)0xFFCEDB9C),
        52 => unchecked((int)0xFFE7CB94),
        53 => 125,        // '}'
        54 => -1521134295, // hash multiplier
        55 => -2,         // state of a new enumerable iterator
        62 => 32,         // points of a flattened arc
        66 => 20,         // bisection steps
        68 => 80,         // first of the T-notch and castle-notch layers
        69 => 64,         // points of a circle; most samples
        70 => unchecked((int)0x80131600), // HResult of an ApplicationException
        104 => int.MaxValue, // no rank
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    // The program's entries.

    public static int Get(int index) => index switch
    {
        0 => 0,
        1 => 1,
        49 => 1,
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    public static int GetInt(int index) => index switch
    {
        0 => 0,
        1 => 1,
        6 => 2,
        8 => 3,
        12 => 4,
        20 => 5,
        32 => 10,
        38 => 20,
        39 => 50,
        44 => 100,
        45 => 200,
        46 => 500,
        47 => 1000,
        48 => 16,
        49 => 64,
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    public static float GetFloat(int index) => index switch
    {
        0 => 0f,
        4 => 1f,
        6 => 8f,
        7 => 0.99f,
        13 => 0.5f,
        14 => 0.1f,
        17 => 0.9f,
        18 => 0.01f,
        19 => 0.05f,
        20 => 0.2f,
        21 => 0.8f,
        22 => 2f,
        23 => 0.3f,
        24 => 0.7f,
        25 => 0.25f,
        26 => 0.75f,
        27 => 0.95f,
        28 => 0.6f,
        29 => 1.5f,
        30 => 0.4f,
        31 => 3f,
        32 => 5f,
        33 => 4f,
        34 => 0.001f,
        35 => 10f,
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    public static double GetDouble(int index) => index switch
    {
        4 => 1.0, // default scale
        7 => 0.0, // no utilisation yet
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    public static int har(int index) => index switch
    {
        0 => 0,
        1 => 1,
        4 => 10,
        7 => 64,   // items per worker
        12 => 4,   // DispatcherPriority.Background
        22 => 7,   // explore, compress and polish
        29 => 700, // bold
        38 => 1,
        42 => 0,
        44 => 1,
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    public static float hat(int index) => index switch
    {
        0 => 0f,
        1 => 72f / 25.4f, // points per millimetre
        2 => 210f,        // A4 width, mm
        3 => 297f,        // A4 height, mm
        4 => 10f,         // margin, mm
        5 => 12f,         // font sizes
        6 => 9f,
        7 => 2f,
        8 => 14f,         // line height
        9 => 16f,
        10 => 4f,
        11 => 8f,
        13 => 60f,
        14 => 1f,
        15 => 10f,
        16 => 0.5f,
        17 => 4f,
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    public static double hau(int index) => index switch
    {
        2 => 100.0,    // percent
        7 => 0.0,
        9 => 2.0,
        15 => 10.0,    // millimetres to centimetres
        31 => 0.0,
        32 => 1e-6,
        33 => Math.PI, // degrees to radians
        34 => 180.0,
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };
}

/// <summary>
/// The same table as <see cref="IntConstants"/>, read under other names.
/// </summary>
public static class IndexConstants
{
    public static double DoubleConstant(int index) => IntConstants.DoubleConstant(index);
    public static int IntConstant(int index) => IntConstants.IntConstant(index);
    public static int kmo(int index) => IntConstants.IntConstant(index);
    public static double kmr(int index) => IntConstants.DoubleConstant(index);
}

/// <summary>
/// Hidden strings stay hidden: a call hands back the text it was given.
/// </summary>
public static class ResourceStrings
{
    public static string Get(string value, int key) => value;
    public static string GetString(string value, int key) => value;
    public static string knd(string value, int key) => value;
}
