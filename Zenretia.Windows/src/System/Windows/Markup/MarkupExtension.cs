namespace System.Windows.Markup;

public abstract class MarkupExtension<T> : MarkupExtension where T : class
{
    private static T value = Activator.CreateInstance<T>();

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return value;
    }
}
