using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Zenretia.Windows.Behaviors
{
    public class InvalidateBehavior : Behavior<UIElement>
    {
        public static readonly DependencyProperty TickProperty =
            DependencyProperty.Register(
                "Tick",
                typeof(int),
                typeof(InvalidateBehavior),
                new PropertyMetadata(-1, OnTickChanged));

        public int Tick
        {
            get => (int)GetValue(TickProperty);
            set => SetValue(TickProperty, value);
        }
        
        private static void OnTickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InvalidateBehavior? behavior = d as InvalidateBehavior;
            if (d is not InvalidateBehavior)
            {
                return;
            }
            UIElement? element = behavior.AssociatedObject;
            if (element == null)
            {
                return;
            }
            element.InvalidateVisual();
        }  
    }
}
