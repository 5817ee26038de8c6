namespace Zenretia.Nest.ViewModels;

public class ShowOptionsViewModel : DockingToolViewModel
{
    public ShowOptionsViewModel(MainViewModel main) : base(main
        , Localization.图形选项)
    {
        Observable.Merge(
            ObservableProperty.From(this).Monitor(v => v.GridStep)
                , ObservableProperty.From(this).Monitor(v => v.ShowGrid)
                , ObservableProperty.From(this).Monitor(v => v.ShowRulers))
            .SubscribeForever(_ => EventMessageBus.Current.SendMessage(ViewOptions));
    }
}
