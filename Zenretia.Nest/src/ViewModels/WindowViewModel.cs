namespace Zenretia.Nest.ViewModels;

public partial class WindowViewModel : ReactiveObject
{
    [AllowNull]
    [Reactive] public partial string ApplicationName { get; set; }
    [AllowNull]
    [Reactive] public partial string DocumentName { get; set; }
    [AllowNull]
    [Reactive] public partial string Title { get; private set; }
    [AllowNull]
    [Reactive] public partial RibbonViewModel Ribbon { get; set; }
    [AllowNull]
    [Reactive] public partial StatusBarViewModel StatusBar { get; set; }
    [AllowNull]
    [Reactive] public partial AccountViewModel Account { get; set; }

    public WindowViewModel()
    {
        this.WhenAnyValue(static v => v.ApplicationName, static v => v.DocumentName)
            .Subscribe(a => this.Title = this.GetTitle());
    }

    public string GetTitle()
    {
        var title = string.IsNullOrEmpty(this.DocumentName) ? $"{this.ApplicationName}" : $"{this.DocumentName} - {this.ApplicationName}";
        title ??= string.Empty;
        return title;
    }
}
