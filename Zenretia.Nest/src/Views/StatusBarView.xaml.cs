using System.Windows.Controls;

namespace Zenretia.Nest.Views;

public partial class StatusBarView : UserControl
{
    public StatusBarView()
    {
        InitializeComponent();
    }
}
