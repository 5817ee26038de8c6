using System.Windows;
using Zenretia.Login.ViewModels;

namespace Zenretia.Login.Views;

public partial class UpdateView : Window {
    public UpdateView(UpdateViewModel vm) {
        InitializeComponent();
        this.Loaded += vm.Loaded;
        this.DataContext = vm;
    }
}
