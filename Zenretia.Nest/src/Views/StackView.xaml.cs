using System.Windows;
using System.Windows.Input;

namespace Zenretia.Nest.Views
{
    /// <summary>
    /// Interaction logic for StackView.xaml
    /// </summary>
    public partial class StackView
    {
        public StackView()
        {
            InitializeComponent();

            StackSKElement.MouseDown += StackSKElementMouseDown;
            StackSKElement.MouseMove += StackSKElementMouseMove;
        }

        private void StackSKElementMouseMove(object sender, MouseEventArgs e)
        {
            StackSKElement.Focus();
        }

        private void StackSKElementMouseDown(object sender, MouseEventArgs e)
        {
            StackSKElement.Focus();
        }
    }
}
