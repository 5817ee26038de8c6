using Zenretia.Common;

namespace Zenretia.Tests.Common;

public class UnitConvertTests
{
    [Fact]
    public void TypedLengthBecomesMillimetresAndShowsInInchesAndFractions()
    {
        var mm = "1.1/2".ToMM(DisplayUnit.inch_fraction);

        Assert.Equal(38.1, mm!.Value, 9);
        Assert.Equal(-12.7, "-0.1/2".ToMM(DisplayUnit.inch_fraction)!.Value, 9);
        Assert.Equal("1.5", mm.Value.MMto(DisplayUnit.inch_decimal));
        Assert.Equal("1.1/2", mm.Value.MMto(DisplayUnit.inch_fraction));
        Assert.Equal("3.81", mm.Value.MMto(DisplayUnit.cm));
    }

    [Fact]
    public void LengthRoundTripsThroughItsText()
    {
        var text = 123.456.MMto(DisplayUnit.mm);

        Assert.Equal("123.46", text);
        Assert.Equal(123.46, text.ToMM(DisplayUnit.mm));
        Assert.Equal("123.46mm", 123.456.ToUnitString(DisplayUnit.mm));
    }

    // An area in square millimetres shows in the square of the chosen unit.
    [Fact]
    public void AreaShowsInTheSquareOfItsUnit()
    {
        Assert.Equal("1m²", 1_000_000.0.ToSquaredString(DisplayUnit.m));
        Assert.Equal("1yd²", 836_127.36.ToSquaredString(DisplayUnit.yd));
        Assert.Equal("1ift²", 645.16.ToSquaredString(DisplayUnit.inch_decimal));
    }

    [Fact]
    public void EmptyEntryGivesNoLength()
    {
        Assert.Null("".ToMM(DisplayUnit.mm));
        Assert.Null("".ToMM(DisplayUnit.inch_fraction));
    }
}
