#nullable enable

using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System.Windows.Input;
using Zenretia.Numerics;

namespace Zenretia.UI.ViewModels;

public partial class MouseStatus : ReactiveObject
{
    private Vector2d? pressed;
    private Vector2d? pressedInWorld;
    private int delta;

    [Reactive(SetModifier = AccessModifier.Internal)] private bool isMouseInControl;
    [Reactive(SetModifier = AccessModifier.Internal)] private MouseButton? pushedMouseButton;

    [Reactive(SetModifier = AccessModifier.Internal)] private Vector2d? mousePositionInView;
    [Reactive(SetModifier = AccessModifier.Internal)] private Vector2d? mousePositionInWorld;
    
    public Vector2d? DownPositionInView { get => pressed; internal set => pressed = value; }
    public Vector2d? DownPositionInWorld { get => pressedInWorld; internal set => pressedInWorld = value; }
    public int WheelScrollDelta { get => delta; internal set => delta = value; }
}
