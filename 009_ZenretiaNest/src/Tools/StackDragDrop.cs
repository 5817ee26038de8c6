using System.Windows;

using Zenretia.Interface;
using Zenretia.Nest.ViewModels;
using Zenretia.Nest.Models;
using Zenretia.Numerics;
using Zenretia.UI.ViewModels;
using System.Windows.Input;

namespace Zenretia.Nest.Tools;
public class StackDragDrop(StackViewModel stack) : IDragDropHandler
{
    public StackViewModel Stack => stack;
    public LayoutViewModel Layout => stack.ParentLayout;
    public CanvasViewModel Canvas => stack.Canvas;
    public MkPlaceDrag? PlaceDrop { get; private set; } = null;
    void IDragDropHandler.DragEnter(object sender, DragEventArgs e)
    {
        ((IDragDropHandler)this).DragOver(sender, e);
    }
    void IDragDropHandler.DragOver(object sender, DragEventArgs e)
    {
        // Can't drop.
        if (Stack.Data.Parent == null)
        {
            return;
        }

        // Can only drop MkPlace onto MkStack.
        if (!e.Data.TryGetData<MkDataObject>(typeof(MkDataObject).FullName!, out var dobj) || dobj.Type != typeof(MkPlace).Name)
        {
            return;
        }

        // Only initialise drop once.
        PlaceDrop ??= new MkPlaceDrag(Layout.HoveredStack!.Data.FirstPlaceOffset.Value);
        PlaceDrop.Position = Canvas.PointToWorld(e.GetPosition((IInputElement)sender).ToVector2d());

        e.Effects = DragDropEffects.Move;
        PlaceDrop.ShiftPressed = Keyboard.Modifiers == ModifierKeys.Shift;
        e.Handled = true;
        Canvas.Invalidate();
    }
    void IDragDropHandler.DragLeave(object sender, DragEventArgs e)
    {
        PlaceDrop = null;
        Canvas.Invalidate();
    }
    void IDragDropHandler.Drop(object sender, DragEventArgs e)
    {
        if (e.Data.TryGetData<MkDataObject>(typeof(MkDataObject).FullName!, out var data) && PlaceDrop != null)
        {
            if (Stack.Parent.ParentLayout.HoveredStack is not null)
            {
                Layout.UpdateGeometry();
            }
            PlaceDrop = null;
            Layout.Data.UpdateStacks();
            Layout.Data.Placements.Refresh();
            Canvas.Invalidate();
        }
    }
}
