namespace System.Windows.Markup;

[MarkupExtensionReturnType(typeof(Visibility))]
public class ConditionVisibleExtension : MarkupExtension
{
    private bool _showTestRelease;
    public bool ShowTestRelease { get => _showTestRelease; set => _showTestRelease = value; }
    public ConditionVisibleExtension(bool showTestRelease)
    {
        _showTestRelease = showTestRelease;
    }
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return Visibility.Collapsed;
    }
}
