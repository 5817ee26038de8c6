using System.Windows.Controls;

namespace Zenretia.Nest.Views;

public partial class SizeEditView : UserControl
{
    public SizeEditView()
    {
        InitializeComponent();
    }
}
