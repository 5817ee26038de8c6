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

    void IDragDropHandler.DragEnter(object? sender, DragEventArgs e) => this.HandleDragEnter(sender, e);

    void IDragDropHandler.DragOver(object? sender, DragEventArgs e)
    {
        if (Layout.Plate.Current == null) return;
        if (Marker == null) return;
        if (e.Data.TryGetData<MkDataObject>(typeof(MkDataObject).FullName!, out var data))
        {
            if (data.TypeName == typeof(MkPart).Name)
            {
                if (PartDrag == null)
                {
                    var list = GetParts(data);
                    if (list.Count < 1) return;
                    PartDrag = new MkPartDrag(list);
                }
                PartDrag.Move(Canvas.PointToWorld(e.GetPosition((IInputElement)sender).ToVector2d()));

                e.Effects = DragDropEffects.Move;
                e.Handled = true;
                Canvas.Invalidate();
            }
            else if (data.TypeName == typeof(MkPlace).Name)
            {
                if (PlaceDrag == null)
                    PlaceDrag = new MkPlaceDrag(Canvas.MouseStatus.MousePositionInWorld.Value);

                PlaceDrag.Move(Canvas.PointToWorld(e.GetPosition((IInputElement)sender).ToVector2d()));

                PlaceDrag.SetRotate(Keyboard.Modifiers == ModifierKeys.Control);
                e.Effects = DragDropEffects.Move;
                e.Handled = true;

                Canvas.Invalidate();
            }
        }
    }

    List<MkPart> GetParts(MkDataObject box)
    {
        var list = new List<MkPart>();
        foreach (long id in box.GetIds())
        {
            MkPart part = Marker.Parts.FirstOrDefault(a => a.KeyId == id);

            if (part != null)
            {
                if (part.IsHold && part.Placed <= 0 && part.Quantity > 0)
                {
                    MkPart holdPart = Marker.GetHold(part);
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
                if (PartDrag.MovesTo() != null)
                {
                    var move = PartDrag;
                    PartDrag = null;
                    move.Move(Canvas.PointToWorld(e.GetPosition((IInputElement)sender).ToVector2d()));
                    var data2 = move.GetPart();
                    var points = data2.Where(x => x.IsDraggable).Select(x =>
                      {
                          var part = x;
                          var endPoint = move.GetEndPoint(x);
                          var bounds = x.GetBounds();
                          var point =
                              endPoint.Plus(bounds.LeftBottom());
                          var bounds2 = x.GetBounds();
                          return (part, point.Minus(bounds2.Center()).ToPoint64());
                      }).ToList();
                    Layout.Move(points, Magnetic);
                    return;
                }

            if (PlaceDrag != null)
            {
                var position = e.GetPosition((IInputElement)sender).ToVector2d();
                var point = Canvas.PointToWorld(position);
                Marker.SetPosition(point);
                if (modifier == ModifierKeys.None)
                {
                    var assignedParts =
                        Marker.PlaceSelection.Where(x =>
                            x.IsSelectable);
                    var list = assignedParts.ToList();
                    if (list.Count < 1) return;
                    var endPoint = point.Minus(
                        PlaceDrag.GetPoint().Value);
                    Layout.Assign(list, endPoint);
                }

                PlaceDrag = null;
                Layout.Plate.Refresh();
                Layout.Plate.Selection.Clear();
                Canvas.Invalidate();
            }
        }
    }

    public void Paint(SKCanvas canvas)
    {
        var renderer = Layout.Painter;
        if (PartDrag != null && PartDrag.Any())
        {
            foreach (var part in PartDrag.GetPart())
            {
                renderer.DrawPart(canvas, part, PartDrag.GetEndPoint(part));
            }
        }

        if (PlaceDrag != null)
        {
            var point = PlaceDrag.Location;
            if (point.HasValue)
            {
                renderer.DrawParts(canvas, Marker.PlaceSelection.Where(x => !x.IsHole()), PlaceDrag.Location.Value);
                if (PlaceDrag.IsRotate())
                {
                    SKPaint paint = MkPainter.Line(SKColors.Black, 0f);
                    try
                    {
                        canvas.DrawLine(PlaceDrag.Start().Value.SkPOINT(), Canvas.MouseStatus.MousePositionInWorld.Value.SkPOINT(), paint);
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
