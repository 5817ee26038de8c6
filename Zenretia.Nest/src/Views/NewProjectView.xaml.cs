using System.Windows.Controls;

namespace Zenretia.Nest.Views;

public partial class NewProjectView : UserControl
{
    public NewProjectView()
    {
        InitializeComponent();
    }
}
