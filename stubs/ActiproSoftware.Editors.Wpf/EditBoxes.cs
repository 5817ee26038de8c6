// Stand-in for the Editors library's Int32EditBox and DoubleEditBox: a text box whose text is read as a number, empty for none.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ActiproSoftware.Windows.Controls.Editors;

public abstract class EditBoxBase<T> : TextBox where T : struct, IParsable<T>, IFormattable
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value), typeof(T?), typeof(EditBoxBase<T>),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, _) => ((EditBoxBase<T>)d).ShowValue()));

    private bool updating;

    public T? Value
    {
        get => (T?)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);
        if (updating) return;
        updating = true;
        if (string.IsNullOrWhiteSpace(Text)) Value = null;
        else if (T.TryParse(Text, CultureInfo.CurrentCulture, out var value)) Value = value;
        updating = false;
    }

    private void ShowValue()
    {
        if (updating) return;
        updating = true;
        Text = Value?.ToString(null, CultureInfo.CurrentCulture) ?? "";
        updating = false;
    }
}

public class Int32EditBox : EditBoxBase<int>
{
}

public class DoubleEditBox : EditBoxBase<double>
{
}
