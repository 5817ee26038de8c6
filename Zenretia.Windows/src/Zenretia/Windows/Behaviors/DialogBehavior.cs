using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Zenretia.Windows.Behaviors
{
    public class DialogBehavior : Behavior<Window>
    {
        public static readonly DependencyProperty DialogResultProperty =
            DependencyProperty.Register(
                "DialogResult",
                typeof(bool?),
                typeof(DialogBehavior),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDialogResultChanged));

        public bool? DialogResult
        {
            get => (bool?)GetValue(DialogResultProperty);
            set => SetValue(DialogResultProperty, value);
        }

        private static void OnDialogResultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogBehavior behavior = (DialogBehavior)d;
            bool? newValue = (bool?)e.NewValue;
            if (newValue != null)
            {
                // DialogResult 속성 변경 시 Window의 DialogResult 설정
                behavior.SetWindowDialogResult(newValue);
            }
        }

        private void SetWindowDialogResult(bool? value)
        {
            if (value != null)
            {
                AssociatedObject.DialogResult = value;
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }
    }
}
