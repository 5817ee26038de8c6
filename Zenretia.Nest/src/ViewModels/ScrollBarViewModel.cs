namespace Zenretia.Nest.ViewModels;

public partial class ScrollBarViewModel : ReactiveObject
{
    [Reactive] public partial double Value { get; set; }
    [Reactive] public partial double Maximum { get; set; }
    [Reactive] public partial double Minimum { get; set; }
    [Reactive] public partial double LargeChange { get; set; }
    [Reactive] public partial double SmallChange { get; set; }
    [Reactive] public partial double ViewportSize { get; set; }

    public void ScrollDelta(double delta)
    {
        if (delta > 0)
        {
            this.Value = double.Max(this.Minimum, this.Value - this.SmallChange);
        }
        if (delta < 0)
        {
            this.Value = double.Min(this.Maximum, this.Value + this.SmallChange);
        }
    }
}
