using System.Windows.Controls;

namespace Zenretia.Nest.Views;

/// <summary>
/// Interaction logic for ShowOptionsView.xaml
/// </summary>
public partial class ShowOptionsView : UserControl
{
    public ShowOptionsView()
    {
        InitializeComponent();
    }
}
