using ActiproSoftware.Windows.Controls.Editors;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;
using Zenretia.Common;

namespace Zenretia.Windows.Behaviors;

public class LengthUnitBehavior : Behavior<DoubleEditBox>
{
    public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
        nameof(Unit),
        typeof(LengthUnit),
        typeof(LengthUnitBehavior),
        new FrameworkPropertyMetadata(
            defaultValue: LengthUnit.Meter,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            UnitProperty_Changed)
        );

    private static void UnitProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((LengthUnitBehavior)d).UnitProperty_Changed((LengthUnit)e.OldValue, (LengthUnit)e.NewValue);
    }

    private void UnitProperty_Changed(LengthUnit oldUnit, LengthUnit newUnit)
    {
        if (Keyboard.Modifiers == ModifierKeys.Control)
        {
            var edit = AssociatedObject;
            var value = edit.Value;
            var unitDelta = oldUnit.Factor() / newUnit.Factor();
            edit.Value = value == null ? null : value.Value * unitDelta;
        }
    }

    public LengthUnit Unit
    {
        get => (LengthUnit)GetValue(UnitProperty);
        set => SetValue(UnitProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.PreviewKeyDown += PreviewKeyDown;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.PreviewKeyDown -= PreviewKeyDown;

        base.OnDetaching();
    }

    private void PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Handled) return;

        switch (e.Key)
        {
            case Key.C:
                Unit = LengthUnit.Centimeter;
                e.Handled = true;
                break;
            case Key.F:
                Unit = LengthUnit.Foot;
                e.Handled = true;
                break;
            case Key.I:
                Unit = LengthUnit.Inch;
                e.Handled = true;
                break;
            case Key.M:
                Unit = LengthUnit.Meter;
                e.Handled = true;
                break;
        }
    }
}
