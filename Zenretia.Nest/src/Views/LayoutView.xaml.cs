using System.Windows;
using System.Windows.Input;
using Zenretia.Interface;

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
            // the layout's canvas view model (bound to Tag) paints the element and follows its size
            LayoutSKElement.PaintSurface += (sender, e) => (LayoutSKElement.Tag as ISKCanvas)?.SKPaintSurface(sender, e);
            LayoutSKElement.SizeChanged += (sender, e) => (LayoutSKElement.Tag as ISKCanvas)?.SizeChanged(sender, e);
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
