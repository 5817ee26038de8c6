using System.Windows.Controls;

namespace Zenretia.Nest.Views;

public partial class NestResultView : UserControl
{
    public NestResultView()
    {
        InitializeComponent();
    }
}
