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

    [Reactive(SetModifier = AccessModifier.Internal)] private bool isEntered;
    [Reactive(SetModifier = AccessModifier.Internal)] private MouseButton? activeButton;

    [Reactive(SetModifier = AccessModifier.Internal)] private Vector2d? current;
    [Reactive(SetModifier = AccessModifier.Internal)] private Vector2d? currentInWorld;
    
    public Vector2d? Pressed { get => pressed; internal set => pressed = value; }
    public Vector2d? PressedInWorld { get => pressedInWorld; internal set => pressedInWorld = value; }
    public int Delta { get => delta; internal set => delta = value; }
}
