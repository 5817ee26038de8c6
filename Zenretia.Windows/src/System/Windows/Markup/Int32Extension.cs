namespace System.Windows.Markup;

public class Int32Extension : MarkupExtension
{
    private int _value;

    public Int32Extension(int value)
    {
        _value = value;
    }

    public int Value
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
