using System.Numerics;
using System.Windows;
using System.Windows.Controls;

namespace Zenretia.Nest.Views;

public partial class MarkerDockView : UserControl
{
    public MarkerDockView()
    {
        InitializeComponent();
    }
}
