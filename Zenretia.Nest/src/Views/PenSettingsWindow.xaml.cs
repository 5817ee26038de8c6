using Zenretia.Nest.ViewModels;

namespace Zenretia.Nest.Views
{
    /// <summary>
    /// The pen settings of the HPGL plot, shown as a dialog over <see cref="PenSettingsViewModel"/>.
    /// </summary>
    public partial class PenSettingsWindow : System.Windows.Window
    {
        public PenSettingsWindow()
        {
            InitializeComponent();
        }

        public PenSettingsViewModel? ViewModel
        {
            get => DataContext as PenSettingsViewModel;
            set => DataContext = value;
        }
    }
}
