namespace Zenretia.CAD.Models;

/// <summary>
/// Values run 0–22 without gaps and differ from AstmLayer: LockedSeam is 2 here, 101 there.
/// </summary>
public enum CLayerType
{
    Base = 0,
    Boundary = 1,
    LockedSeam = 2,
    UnlockedSeam = 3,
    Grain = 4,
    InternalLine = 5,
    InternalCut = 6,
    DrillHole = 7,
    Grade = 8,
    Stripe = 9,
    Plaid = 10,
    Sew = 11,
    Text = 12,
    Image = 13,
    Symbol = 14,
    Guide = 15,
    Datums = 16,
    Dimensions = 17,
    Temp = 18,
    PunchHole = 19,
    Mirror = 20,
    Original = 21,
    OriginalGrain = 22
}
