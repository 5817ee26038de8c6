using System.Windows.Controls;

namespace Zenretia.Nest.Views;

public partial class SizeEditControlView : UserControl
{
    public SizeEditControlView()
    {
        InitializeComponent();
    }
}
