using System.Windows;
using System.Windows.Input;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.UI.ViewModels;

internal static class InputExtensions
{
    public static Vector2d ToVector2(this Point? point) => point is { } p ? p.ToVector2d() : Vector2d.Invalid;

    public static MouseButton ToMouseButtons(this MouseButtonEventArgs e) => e.ChangedButton;

    public static BoundsD ToBoundsD(this Size size) => new(0, 0, size.Width, size.Height);
}
