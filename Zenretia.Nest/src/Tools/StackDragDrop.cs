using System.Linq;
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
    public LayoutViewModel Layout => stack.Layout;
    public CanvasViewModel Canvas => stack.Canvas;
    public MkPlaceDrag? PlaceDrop { get; private set; } = null;
    void IDragDropHandler.DragEnter(object sender, DragEventArgs e)
    {
        ((IDragDropHandler)this).DragOver(sender, e);
    }
    void IDragDropHandler.DragOver(object sender, DragEventArgs e)
    {
        // Can't drop.
        if (Stack.Marker == null)
        {
            return;
        }

        // Can only drop MkPlace onto MkStack.
        if (!e.Data.TryGetData<MkDataObject>(typeof(MkDataObject).FullName!, out var dobj) || dobj.TypeName != typeof(MkPlace).Name)
        {
            return;
        }

        // Only initialise drop once.
        PlaceDrop ??= new MkPlaceDrag(dobj.StartPosition.GetValueOrDefault());
        PlaceDrop.Position = Canvas.PointToWorld(e.GetPosition((IInputElement)sender).ToVector2d());

        e.Effects = DragDropEffects.Move;
        PlaceDrop.IsDirection = Keyboard.Modifiers == ModifierKeys.Shift;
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
            // The dropped places go off the marker, back among the parts the stack shows.
            var places = data.ObjectIDs.Select(Stack.Marker.FindPart).Where(x => x is not null).ToList();
            if (places.Count > 0)
            {
                Stack.History.Execute(context => context.RemovePlace(places));
            }
            PlaceDrop = null;
            Stack.InvalidateMeasure();
            Layout.Canvas.Invalidate();
            Canvas.Invalidate();
        }
    }
}
