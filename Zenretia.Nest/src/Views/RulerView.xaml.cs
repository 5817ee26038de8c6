using System.Windows;
using System.Windows.Controls;
using Zenretia.Nest.Configurations;

namespace Zenretia.Nest.Views
{
    /// <summary>
    /// RulerView.xaml etkileşim mantığı
    /// </summary>
    public partial class RulerView : System.Windows.Controls.UserControl
    {
        public RulerView()
        {
            InitializeComponent();
        }
    }
}
