using System.Windows;

namespace System.Windows.Data
{
    /// <summary>
    /// bool型の値をBindingのリソースとして利用するためのクラス
    /// </summary>
    public class BooleanBindingProxy : Freezable
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                nameof(Value),
                typeof(bool),
                typeof(BooleanBindingProxy),
                new PropertyMetadata(false)
            );

        /// <summary>
        /// Bindingのsourceとして参照するプロパティ
        /// </summary>
        public bool Value
        {
            get { return (bool)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BooleanBindingProxy();
        }
    }

}
