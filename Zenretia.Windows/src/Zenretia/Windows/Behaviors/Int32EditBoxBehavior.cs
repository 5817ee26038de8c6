using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using ActiproSoftware.Windows.Controls.Editors;

namespace Zenretia.Windows.Behaviors
{
    public class Int32EditBoxBehavior : Behavior<Int32EditBox>
    {
        public static readonly DependencyProperty IsPositiveOnlyProperty =
            DependencyProperty.Register(
                "IsPositiveOnly",
                typeof(bool),
                typeof(Int32EditBoxBehavior));

        public bool IsPositiveOnly
        {
            get => (bool)GetValue(IsPositiveOnlyProperty);
            set => SetValue(IsPositiveOnlyProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewTextInput += AssociatedObject_PreviewTextInput;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewTextInput -= AssociatedObject_PreviewTextInput;
        }
        
        private void AssociatedObject_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int minValue = 0;
            int? currentValue = AssociatedObject.Value;

            if (currentValue == null || currentValue == minValue)
            {
                if (e.Text == "-")
                {
                    if(IsPositiveOnly == false)
                    {
                        e.Handled = false;
                        return;
                    }
                }
            }

            e.Handled = !char.IsDigit(e.Text[0]);
        }
    }
}
