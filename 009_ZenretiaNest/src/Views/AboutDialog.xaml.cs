using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Zenretia.Nest.ViewModels;

namespace Zenretia.Nest.Views
{
    [ViewFor<AboutViewModel>]
    [ExcludeFromCodeCoverage]
    public partial class AboutDialog : Window
    {
        public AboutDialog(AboutViewModel vm)
        {
            InitializeComponent();

            ViewModel = vm;
        }
    }
}
