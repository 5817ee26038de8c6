using Microsoft.Xaml.Behaviors;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zenretia.Windows.Behaviors;

public class MultiLineTextInputBehavior : Behavior<TextBox>
{
    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.KeyDown += KeyDown;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();

        AssociatedObject.KeyDown -= KeyDown;
    }

    private void KeyDown(object sender, KeyEventArgs e)
    {
        if (Keyboard.IsKeyDown(Key.Tab))
        {
            if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
            {
                e.Handled = true;
                return;
            }
        }

        if (Keyboard.IsKeyDown(Key.Tab))
        {
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
            {
                var selectionStart = AssociatedObject.SelectionStart;
                AssociatedObject.Text = AssociatedObject.Text.Insert(selectionStart, Environment.NewLine);
                AssociatedObject.SelectionStart = selectionStart + Environment.NewLine.Length;
                e.Handled = true;
            }
        }
    }
}
