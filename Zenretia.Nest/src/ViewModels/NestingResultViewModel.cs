using System;
using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace Zenretia.Nest.ViewModels;

public partial class NestingResultViewModel : ReactiveObject
{
    [Reactive] public partial TimeSpan Time { get; set; }
    [Reactive] public partial bool ShowIteration { get; set; }
    [Reactive] public partial int Iteration { get; set; }
    [Reactive] public partial double Efficiency { get; set; }
    [Reactive] public partial double Length { get; set; }
    [Reactive] public partial int PlaceCountFixed { get; set; }
    [Reactive] public partial int PlaceCountSuccess { get; set; }
    [Reactive] public partial int PlaceCountFailed { get; set; }
    [Reactive] public partial int PlaceCountRemains { get; set; }

    public NestingResultViewModel()
    {
        ShowIteration = true;
    }
}
