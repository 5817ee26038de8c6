using System.Windows;
using System.Windows.Controls;

namespace Zenretia.Nest.Views;

public partial class SizeGroupAddView : UserControl
{
    public SizeGroupAddView()
    {
        InitializeComponent();
    }
}
