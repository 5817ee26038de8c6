using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

using ReactiveUI;

using Zenretia.Nest.ViewModels;

namespace Zenretia.Nest.Views;

/// <summary>
/// Interaction logic for WorkspaceView.xaml
/// </summary>
public partial class WorkspaceView : UserControl
{
    public WorkspaceView()
    {
        this.InitializeComponent();

        this.Loaded += (s, e) =>
        {
            if (DataContext is WorkspaceViewModel viewModel)
            {
                viewModel
                    .WhenAnyValue(vm => vm.ExpandCardTick)
                    .Subscribe(UpdateRowHeights);
            }
        };
    }

    private void UpdateRowHeights(long _)
    {
        if (DataContext is not WorkspaceViewModel viewModel ||
            !viewModel.Card.IsActive ||
            viewModel.Card.Items.Count == 0)
            return;

        var cardHeight = viewModel.Card.Items.Max(c => c.Bounds.Height) +
            cardView.toolBar.Height;
        var splitterHeight = splitter.Height;

        cardHeight = Math.Min(cardHeight, ActualHeight - SystemParameters.IconHeight * 2);
        var mainPanelHeight = ActualHeight - cardHeight - splitterHeight;

        LayoutRow.Height = new GridLength(mainPanelHeight / (cardHeight + mainPanelHeight), GridUnitType.Star);
        CardRow.Height = new GridLength(cardHeight / (cardHeight + mainPanelHeight), GridUnitType.Star);
    }
}
