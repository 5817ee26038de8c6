namespace System.Windows.Markup;

public class DoubleExtension : MarkupExtension
{
    private double _value;

    public DoubleExtension(double value)
    {
        _value = value;
    }

    public double Value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
        }
    }
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return Value;
    }
}
