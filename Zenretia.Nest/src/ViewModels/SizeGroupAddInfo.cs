using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace Zenretia.Nest.ViewModels;

public partial class SizeGroupAddInfo : ReactiveObject
{
    private readonly string size;
    private readonly double normalMax;
    private readonly double reverseMax;

    public SizeGroupAddInfo(string size, double normalMax, double reverseMax)
    {
        this.size = size;
        this.normalMax = normalMax;
        this.reverseMax = reverseMax;
    }

    public string Size => size;

    public double NormalMax => normalMax;
    public double ReverseMax => reverseMax;

    [Reactive]
    public partial double? Normal { get; set; } = 7;

    [Reactive]
    public partial double? Reverse { get; set; } = 7;
}
