using System.Windows.Controls;

namespace Zenretia.Nest.Views;

public partial class PatternEditView : UserControl
{
    public PatternEditView()
    {
        InitializeComponent();
    }
}
