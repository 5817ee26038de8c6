using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Zenretia.Nest.ViewModels;

namespace Zenretia.Nest.Views
{
    [ExcludeFromCodeCoverage]
    public partial class AboutDialog : Window, IViewFor<AboutViewModel>
    {
        public AboutViewModel? ViewModel
        {
            get => DataContext as AboutViewModel;
            set => DataContext = value;
        }

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (AboutViewModel?)value;
        }

        public static bool? Show(AboutDialog dialog, Window owner)
        {
            dialog.Owner = owner;
            return dialog.ShowDialog();
        }

        public AboutDialog(AboutViewModel vm)
        {
            InitializeComponent();

            ViewModel = vm;
        }
    }
}
