using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace Zenretia.Nest.ViewModels;

public partial class DialogViewModel : ReactiveObject
{
    [Reactive] public partial bool? Result { get; set; }
    [Reactive] public partial Point Location { get; set; }
    [Reactive] public partial Size Size { get; set; }

    /// <summary>Closes the dialog with <paramref name="result"/> (the view's DialogBehavior binds <see cref="Result"/>).</summary>
    public void Close(bool? result) => Result = result;
}
