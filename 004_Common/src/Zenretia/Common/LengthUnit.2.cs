namespace Zenretia.Common
{
    public enum LengthUnit
    {
        Millimeter = 0,   // mm
        Centimeter = 1,   // cm
        Meter = 2,        // m
        Inch = 3,
        Foot = 4,
        Yard = 5,
    }
}
