#nullable enable

using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using Zenretia.Common;

namespace Zenretia.UI.ViewModels;

public partial class RulerLayoutViewModel : ReactiveObject
{
    private readonly MatrixTransform transform;

    [Reactive] private LengthUnit hUnit;
    [Reactive] private LengthUnit vUnit;

    [Reactive] private Matrix matrixToView;

    [Reactive(SetModifier = AccessModifier.Private)] private Visibility rulerVisibility;
    [Reactive] private bool isRulerVisible;

    public MatrixTransform Transform => transform;

    public RulerLayoutViewModel()
    {
        IsRulerVisible = true;

        // Setup matrix transformer
        transform = new MatrixTransform();

        // Change ruler visibility based on is ruler visible
        this.WhenAnyValue((RulerLayoutViewModel self) => self.IsRulerVisible)
            .Subscribe(e => RulerVisibility = e ? Visibility.Visible : Visibility.Hidden);

        this.WhenAnyValue((RulerLayoutViewModel self) => self.MatrixToView)
            .Subscribe(e => Transform.Matrix = e);
    }
}
