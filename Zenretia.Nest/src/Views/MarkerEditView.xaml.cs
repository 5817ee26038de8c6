using System.Windows;
using System.Windows.Controls;

namespace Zenretia.Nest.Views
{
    public partial class MarkerEditView : UserControl
    {
        public MarkerEditView()
        {
            InitializeComponent();
        }
    }
}
