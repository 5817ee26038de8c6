namespace Zenretia.Common;

public record LengthUnitInfo
{
  public LengthUnit Unit { get; }
  public string Symbol { get; }
  public string Format { get; }
  public double Factor { get; }

  public LengthUnitInfo(LengthUnit unit)
  {
    Unit = unit;
    Factor = unit.Factor();
    Symbol = unit.Symbol();
    Format = unit.Format();
  }

  protected LengthUnitInfo(LengthUnitInfo original)
  {
    Unit = original.Unit;
    Symbol = original.Symbol;
    Format = original.Format;
    Factor = original.Factor;
  }
}
