using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Zenretia.Nest.Views;

public partial class SelectFileControlView : UserControl
{
    public SelectFileControlView()
    {
        InitializeComponent();
    }
}
