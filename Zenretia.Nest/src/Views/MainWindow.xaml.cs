using Zenretia.Nest.ViewModels;

namespace Zenretia.Nest.Views
{
    /// <summary>
    /// The main window, bound to <see cref="MainViewModel"/>, with the key bindings of <see cref="NestCommands"/>.
    /// </summary>
    public partial class MainWindow : ActiproSoftware.Windows.Controls.Bars.RibbonWindow
    {
        public MainWindow(MainViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            foreach (var keyBinding in NestCommands.KeyBindings)
            {
                InputBindings.Add(keyBinding);
            }
        }
    }
}
