#nullable enable

using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System;
using System.Linq.Expressions;

namespace Zenretia.UI.ViewModels;

public partial class SidebarViewModel : ReactiveObject
{
    [Reactive] private bool isLeftOpen;
    [Reactive] private bool isRightOpen;

    [Reactive(SetModifier = AccessModifier.Private)] private int column;
    [Reactive(SetModifier = AccessModifier.Private)] private int columnSpan;

    public SidebarViewModel()
    {
        ColumnSpan = 2;

        this.WhenAnyValue(e => e.IsLeftOpen, e => e.IsRightOpen)
            .Subscribe(value =>
            {
                var (left, right) = value;

                if (left && right)
                {
                    Column = 1;
                    ColumnSpan = 1;
                }
                else if (left && !right)
                {
                    Column = 1;
                    ColumnSpan = 2;
                }
                else if (!left && right)
                {
                    Column = 0;
                    ColumnSpan = 2;
                }
                else if (!left && !right)
                {
                    Column = 0;
                    ColumnSpan = 3;
                }
            });
    }
}
