namespace Zenretia.Nest.ViewModels;

public partial class ShowOptionsViewModel : DockingToolViewModel
{
    [Reactive] public partial bool ShowGrid { get; set; }

    [Reactive] public partial double GridStep { get; set; }

    [Reactive] public partial bool ShowRulers { get; set; }

    /// <summary>The drawing options sent on the message bus when one of them changes.</summary>
    public ShowOptionsViewModel ViewOptions => this;

    public ShowOptionsViewModel(MainViewModel main) : base(main
        , Localization.图形选项)
    {
        this.WhenAnyValue(v => v.GridStep, v => v.ShowGrid, v => v.ShowRulers)
            .Subscribe(_ => MessageBus.Current.SendMessage(ViewOptions));
    }
}
