/*
 * Handles drag-and-drop onto the layout canvas for two payloads carried in an MkDataObject: parts
 * identified by id, and the places in the marker's current selection. DragOver creates a PartDrag
 * or PlaceDrag preview on first hover and then updates its world position on each event. Paint
 * draws whichever preview exists, Drop commits it through the layout view model, and DragLeave
 * discards both. These two preview fields are the state the handlers share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Clipper2Lib;
using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Interface;
using Zenretia.Nest.Models;
using Zenretia.Nest.Painting;
using Zenretia.Nest.ViewModels;
using Zenretia.Numerics;
using Zenretia.UI.ViewModels;

namespace Zenretia.Nest.Tools;

public class LayoutDragDrop : IDragDropHandler
{
    readonly LayoutViewModel layout;

    public LayoutViewModel Layout => layout;
    public CanvasViewModel Canvas => layout.Canvas;
    MkMarker Marker => layout.Marker;
    public bool Magnetic => layout.Magnetic;
    public MkPartDrag PartDrag;
    public MkPlaceDrag PlaceDrag;

    public LayoutDragDrop(LayoutViewModel layout)
    {
        this.layout = layout;
    }

    /// <summary>
    /// Routing DragEnter through DragOver means the preview is built and positioned on the very
    /// first drag event.
    /// </summary>
    void IDragDropHandler.DragEnter(object? sender, DragEventArgs e) => ((IDragDropHandler)this).DragOver(sender!, e);

    void IDragDropHandler.DragOver(object? sender, DragEventArgs e)
    {
        if (Layout.Project == null) return;
        if (Marker == null) return;
        // Only data stored under MkDataObject's full type name is handled; any other payload
        // leaves Effects and Handled untouched.
        if (e.Data.TryGetData<MkDataObject>(typeof(MkDataObject).FullName!, out var data))
        {
            if (data.TypeName == typeof(MkPart).Name)
            {
                // The part list is resolved once per drag, and later events only move the preview,
                // so the dragged set is fixed by the first event.
                if (PartDrag == null)
                {
                    var list = GetParts(data);
                    // When none of the ids resolve, no preview is built and the event stays
                    // unhandled.
                    if (list.Count < 1) return;
                    PartDrag = new MkPartDrag(list);
                }
                PartDrag.Position = Canvas.PointToWorld(e.GetPosition((IInputElement)sender).ToVector2d());

                e.Effects = DragDropEffects.Move;
                e.Handled = true;
                Canvas.Invalidate();
            }
            else if (data.TypeName == typeof(MkPlace).Name)
            {
                if (PlaceDrag == null)
                    PlaceDrag = new MkPlaceDrag(data.StartPosition ?? Canvas.MouseStatus.MousePositionInWorld.Value);

                PlaceDrag.Position = Canvas.PointToWorld(e.GetPosition((IInputElement)sender).ToVector2d());

                // Direction mode needs Ctrl with no other modifier. Because Drop moves places only
                // when no modifier is held, a Ctrl drop moves nothing.
                PlaceDrag.IsDirection = Keyboard.Modifiers == ModifierKeys.Control;
                e.Effects = DragDropEffects.Move;
                e.Handled = true;

                Canvas.Invalidate();
            }
        }
    }

    /// <summary>
    /// Resolves each dragged id against Marker.Parts and skips ids it cannot find. For a part that
    /// is already placed and has a quantity above zero, it asks the marker for one placeable unit
    /// and uses that, keeping the original part if none is returned.
    /// </summary>
    List<MkPart> GetParts(MkDataObject box)
    {
        var list = new List<MkPart>();
        foreach (long id in box.ObjectIDs ?? [])
        {
            MkPart part = Marker.Parts.FirstOrDefault(a => a.Id == id);

            if (part != null)
            {
                if (part.IsPlaced && part.Quantity > 0)
                {
                    MkPart holdPart = Marker.GetPlaceableUnits([part], null, 1, false).FirstOrDefault();
                    if (holdPart != null)
                    {
                        part = holdPart;
                    }
                }

                list.Add(part);
            }
        }

        return list;
    }

    void IDragDropHandler.DragLeave(object sender, DragEventArgs e)
    {
        PartDrag = null;
        PlaceDrag = null;
        Canvas.Invalidate();
    }

    void IDragDropHandler.Drop(object sender, DragEventArgs e)
    {
        if (Marker == null) return;
        if (e.Data.TryGetData<MkDataObject>(typeof(MkDataObject).FullName!, out var data))
        {
            ModifierKeys modifier = Keyboard.Modifiers;
            if (PartDrag != null)
                if (PartDrag.Position != null)
                {
                    var move = PartDrag;
                    // The field is cleared before the placement is committed, so the preview
                    // disappears once the drop is handled.
                    PartDrag = null;
                    move.Position = Canvas.PointToWorld(e.GetPosition((IInputElement)sender).ToVector2d());
                    var data2 = move.Parts;
                    // Parts that cannot be placed are dropped here. For each remaining part the
                    // drop point is its drag position plus bounds.Min, shifted so the bounds
                    // centre lands there, then scaled by ExactScale to integers. For example,
                    // position (10,5) with Min (-2,-1) and centre (0,0) gives (8,4) before
                    // scaling.
                    var points = data2.Where(x => x.CanPlace()).Select(x =>
                      {
                          var part = x;
                          var endPoint = move.PositionOf(x);
                          var bounds = x.Bounds;
                          var point =
                              endPoint + bounds.Min;
                          var bounds2 = x.Bounds;
                          return (part, ((point - bounds2.Center()) * MkPart.ExactScale).ToPoint64());
                      }).ToList();
                    Layout.AddPlaces(points, Magnetic);
                    return;
                }

            if (PlaceDrag != null)
            {
                var position = e.GetPosition((IInputElement)sender).ToVector2d();
                var point = Canvas.PointToWorld(position);
                // With no modifier held, every movable selected place is shifted by the world
                // offset between the drop point and the drag's start point.
                if (modifier == ModifierKeys.None)
                {
                    var assignedParts =
                        Marker.PlaceSelection.Where(x =>
                            x.CanMove());
                    var list = assignedParts.ToList();
                    if (list.Count < 1) return;
                    var endPoint = point -
                        PlaceDrag.StartPoint.Value;
                    Layout.MovePlace(list, endPoint);
                }

                PlaceDrag = null;
                Layout.Stack?.Canvas.Invalidate();
                Canvas.Invalidate();
            }
        }
    }

    public void Paint(SKCanvas canvas)
    {
        var renderer = Layout.MkPainter;
        // Part previews are drawn only while the drag reports that it can drop.
        if (PartDrag != null && PartDrag.CanDrop())
        {
            foreach (var part in PartDrag.Parts)
            {
                renderer.DrawPartDrop(canvas, part, PartDrag.PositionOf(part));
            }
        }

        if (PlaceDrag != null)
        {
            var point = PlaceDrag.Position;
            if (point.HasValue)
            {
                // The selection is previewed shifted by the current offset from the start point.
                renderer.DrawPlaceDrop(canvas, Marker.PlaceSelection, PlaceDrag.Position.Value - PlaceDrag.StartPoint.Value);
                if (PlaceDrag.IsDirection)
                {
                    // A stroke width of zero draws a hairline, and the finally block disposes the
                    // paint even if drawing throws.
                    SKPaint paint = SKPaintFactory.Stroke(SKColors.Black, 0f);
                    try
                    {
                        canvas.DrawLine(PlaceDrag.StartPoint.Value.ToSKPoint(), Canvas.MouseStatus.MousePositionInWorld.Value.ToSKPoint(), paint);
                    }
                    finally
                    {
                        paint?.Dispose();
                    }
                }
            }
        }
    }
}
