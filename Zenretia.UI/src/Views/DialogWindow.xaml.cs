using System.Windows;

namespace Zenretia.UI.Views
{
    /// <summary>
    /// Interaction logic for DialogWindow.xaml
    /// </summary>
    public partial class DialogWindow: Window
    {
        public DialogWindow()
        {
            InitializeComponent();
        }
    }
}
