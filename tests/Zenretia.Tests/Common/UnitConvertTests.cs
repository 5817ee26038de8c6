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

    [Fact]
    public void EmptyEntryGivesNoLength()
    {
        Assert.Null("".ToMM(DisplayUnit.mm));
        Assert.Null("".ToMM(DisplayUnit.inch_fraction));
    }
}
