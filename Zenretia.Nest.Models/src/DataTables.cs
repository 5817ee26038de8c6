namespace Zenretia.Nest;

/// <summary>
/// The numbers the marker model reads by index: the table itself is not in the repository, so each
/// index holds the value its callers need.
/// </summary>
internal static class DataTables
{
    public static double GetDouble(int index) => index switch
    {
        0 => 0.0,               // origin, "no scale", "no buffer"
        1 => 1.0,               // unit scale (x), width factor
        2 => -1.0,              // y flip of card, label and logo drawings (y grows downwards)
        3 => 0.5,               // half: centring, half extent; encoding detection confidence
        4 => 0.28,              // large label: share of the card width
        5 => 0.18,              // large label: share of the card height
        6 => 0.0,               // initial piece rotation
        8 => 999.0,             // most places on a marker
        9 => 100.0 * 100.0,     // squared search distance around a place (10 cm)
        10 => 2.0,              // coarse step divisor when looking for a free offset
        11 => 50.0 * 50.0,      // squared distance of an obstacle edge worth moving along
        12 => 1000.0,           // longest move a place makes to leave an overlap
        15 => 2.0,              // margins on both ends of the marker
        30 => 10.0,             // shortest marker width and length (mm)
        32 => 10000.0,          // widest marker (mm)
        33 => 100000.0,         // longest marker (mm)
        34 => 100.0,            // widest margin (mm)
        42 => double.MaxValue,  // start of a running minimum
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    public static float GetFloat(int index) => index switch
    {
        0 => 1.0f,      // label stretch
        1 => 0.15f,     // shade of the front side of a piece
        2 => 12.0f,     // card text size
        3 => 1.0f,      // text scale, notch circle radius
        4 => 0.0f,      // hairline stroke width
        5 => 2.0f,      // thick stroke width (px)
        6 => 0.08f,     // lightening step between variants of a size
        7 => 0.5f,      // lightening of a fully placed part
        8 => 4.0f,      // dash length (px)
        9 => 2.0f,      // dash gap (px); small label factor
        10 => 1.5f,     // selection stroke width (px)
        11 => 2.5f,     // half size of a drill hole cross (mm)
        12 => 0.625f,   // label scale: text paths are made 16 high, a label stands 10 mm
        19 => -1.0f,    // y flip of annotation text
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };

    public static int GetInt(int index) => index switch
    {
        0 => 0,
        1 => 1,
        2 => 128,       // half alpha
        3 => 204,       // card selection colour (green)
        4 => 255,       // card selection colour (blue)
        5 => 5,         // variants of a size told apart by shade
        6 => 96,        // alpha of a locked place
        7 => 4,         // card inset (px); tries to relocate a place
        8 => 160,       // alpha of a large label
        9 => 2,         // swarm input schema version; smallest group
        15 => 16,       // fine step of a free-offset search
        16 => 16,       // candidates tried to leave an overlap
        17 => 1 << 20,  // longest free-offset search
        23 => 100,      // most styles, materials and markers of a project
        32 => 1000,     // most parts of a project, iterations of a nesting, swarm time quantum (ms)
        33 => 3600,     // longest nesting (s)
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };
}

/// <summary>Hidden strings stay hidden: the decoder hands back what it was given.</summary>
internal static class TextResources
{
    public static string DecodeText(string text, int key) => text;
}
