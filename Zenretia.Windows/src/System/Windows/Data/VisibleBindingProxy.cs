using System.Windows;

namespace System.Windows.Data
{
    /// <summary>
    /// Visibility型の値をBindingのリソースとして利用するためのクラス
    /// </summary>
    public class VisibleBindingProxy : Freezable
    {
        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register(
                nameof(Visible),
                typeof(Visibility),
                typeof(VisibleBindingProxy),
                new PropertyMetadata(Visibility.Visible)
            );

        /// <summary>
        /// Bindingのsourceとして参照するプロパティ
        /// </summary>
        public Visibility Visible
        {
            get { return (Visibility)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new VisibleBindingProxy();
        }
    }

}
