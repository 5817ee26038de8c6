using System.Windows;
using System.Windows.Input;

namespace Zenretia.Nest.Views
{
    /// <summary>
    /// Interaction logic for LayoutView.xaml
    /// </summary>
    public partial class LayoutView : System.Windows.Controls.UserControl
    {
        public LayoutView()
        {
            InitializeComponent();

            LayoutSKElement.MouseDown += LayoutSKElementMouseDown;
            LayoutSKElement.MouseMove += LayoutSKElementMouseMove;
        }

        private void LayoutSKElementMouseMove(object sender, MouseEventArgs e)
        {
            LayoutSKElement.Focus();
        }

        private void LayoutSKElementMouseDown(object sender, MouseEventArgs e)
        {
            LayoutSKElement.Focus();
        }
    }
}
