/*
 * Turns mouse, keyboard and wheel input over a stack view into part selection, rubber-band box
 * selection, panning, zooming and drag-and-drop. MouseDown records the part under the cursor and
 * clears any box. MouseDrag then pans, grows the box, or starts dragging the hit part together
 * with the other selected movable parts. MouseUp ends panning or applies the box to the selection,
 * and Paint draws the pending box with highlights. HitPart, Box and IsPanning carry state from
 * press to drag to release, so these handlers depend on being called in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using SkiaSharp;

using Zenretia.Geometrics;
using Zenretia.Nest.Models;
using Zenretia.Nest.Painting;
using Zenretia.Nest.ViewModels;
using Zenretia.Numerics;
using Zenretia.UI.ViewModels;

namespace Zenretia.Nest.Tools
{
    public class MkStackTool : MkTool
    {
        /// <summary>
        /// Part under the cursor at the last MouseDown, or null for empty space; MouseDrag and
        /// MouseUp use it to choose between box selection and dragging parts.
        /// </summary>
        public MkPart? HitPart { get; private set; }

        /// <summary>
        /// Rubber-band rectangle in world coordinates; it is set only while dragging from empty
        /// space and is cleared on each MouseDown and MouseUp.
        /// </summary>
        public BoundsD? Box { get; private set; }

        /// <summary>
        /// Set by a middle press, or a left press with Space held, and cleared by the next
        /// single-click MouseUp; QueryCursor and MouseDrag read it.
        /// </summary>
        public bool IsPanning { get; private set; }

        public MkStackTool(MainViewModel main, WorkspaceViewModel work, CanvasViewModel canvas)
            : base(main, work, canvas)
        {
        }

        /// <summary>
        /// While the nester is busy, box selection, part dragging and the right-click edit actions
        /// are skipped.
        /// </summary>
        bool CanEdit()
        {
            return !this.Nester.IsBusy;
        }

        /// <summary>
        /// ToList returns a new list on each call, so callers get a snapshot of the stack's parts.
        /// </summary>
        public List<MkPart> Parts => this.Stack.Parts.ToList();

        public override void QueryCursor(object sender, QueryCursorEventArgs e)
        {
            if (this.Canvas.MouseStatus.IsMouseInControl)
            {
                // The cursor is overridden only while panning; otherwise the event is left
                // unhandled for other handlers.
                if (this.IsPanning)
                {
                    e.Cursor = Cursors.Arrow;
                    e.Handled = true;
                }
            }
        }

        public override void KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Space decides whether a left drag pans, so the cursor is refreshed on press;
                // auto-repeat events are ignored.
                if (!e.IsRepeat)
                {
                    Mouse.UpdateCursor();
                }
            }
        }

        public override void KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Releasing Space also changes the meaning of a left drag, so the cursor is
                // refreshed here too.
                if (!e.IsRepeat)
                {
                    Mouse.UpdateCursor();
                }
            }
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
        }

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            ModifierKeys modifiers = Keyboard.Modifiers;
            // The view-pixel position is converted to world coordinates so that hit testing uses
            // the same space as part bounds.
            Vector2d point = e.GetPosition((IInputElement)sender).ToVector2d();
            Vector2d core = this.Canvas.PointToWorld(point);
            this.Box = null;
            this.HitPart = this.Stack.HitTestPart(core);

            // A left double click on empty space opens marker editing; any other multi-click
            // returns without changing the selection or repainting.
            if (e.ClickCount != 1)
            {
                if (e.ClickCount == 2 && this.HitPart == null && e.ChangedButton == MouseButton.Left)
                {
                    this.Main.MarkerDock.EditMarker();
                }
                return;
            }

            MouseButton? button = this.ActiveButton;
            // && binds tighter than ||, so this means a middle press, or a left press while Space
            // is held.
            if (button == MouseButton.Middle || button == MouseButton.Left && Keyboard.IsKeyDown(Key.Space))
            {
                this.IsPanning = true;
                Mouse.UpdateCursor();
            }
            else if (button == MouseButton.Left)
            {
                if (this.HitPart == null)
                {
                    // A plain click on empty space clears the selection; with modifiers held the
                    // selection stays, so a later box can add to it.
                    if (modifiers == ModifierKeys.None)
                    {
                        this.Marker.Parts.Selection.Clear();
                        this.Main.PartDock.LastSelectPart = null;
                    }
                }
                else if (modifiers == ModifierKeys.None && !this.HitPart.IsSelected)
                {
                    // A plain click on an unselected part makes it the only selection, while a
                    // plain click on a selected part keeps the whole selection so it can be
                    // dragged as a group.
                    this.Marker.Parts.Selection.Clear();
                    this.Marker.Parts.Selection.Add(this.HitPart);
                    this.Main.PartDock.LastSelectPart = this.HitPart;
                }
                else if (modifiers.HasFlag(ModifierKeys.Shift))
                {
                    this.Marker.Parts.Selection.Toggle(this.HitPart);
                    // After the toggle, the part is recorded as last selected only if it ended up
                    // selected.
                    this.Main.PartDock.LastSelectPart = this.HitPart.IsSelected ? this.HitPart : null;
                }
            }
            else if (button == MouseButton.Right && modifiers == ModifierKeys.None)
            {
                if (this.CanEdit())
                {
                    this.Main.MarkerDock.EditMarker();
                }
            }
            else if (button == MouseButton.Right && modifiers == ModifierKeys.Control && this.CanEdit())
            {
                // Ctrl plus right click on a part selects only that part and opens part editing;
                // on empty space nothing happens.
                MkPart? part = this.Stack.HitTestPart(core);
                if (part != null)
                {
                    this.Marker.Parts.Selection.Clear();
                    this.Marker.Parts.Selection.Add(part);
                    this.Main.PartDock.EditPart();
                }
            }

            this.Canvas.Invalidate();
        }

        public override void MouseDrag(object sender, MouseEventArgs e)
        {
            if (this.IsPanning)
            {
                // Panning continues only while the middle or left button is the active one.
                MouseButton? button = this.ActiveButton;
                if (button != MouseButton.Middle && button != MouseButton.Left)
                    return;

                ZoomController zoomController = this.Canvas.Zoom;
                // The world point where the press started and the current view position are passed
                // to Pan.
                Vector2d previous = this.Canvas.MouseStatus.DownPositionInWorld.GetValueOrDefault();
                zoomController.Pan(previous, this.Canvas.MouseStatus.MousePositionInView.GetValueOrDefault());
                this.Canvas.Invalidate();
                return;
            }

            if (this.CanEdit() && this.HitPart == null)
            {
                // Dragging from empty space rebuilds the box on every move, spanning from the
                // press point to the current world position.
                this.Box = new BoundsD?(BoundsD.From(this.Canvas.MouseStatus.DownPositionInWorld.GetValueOrDefault(), this.Canvas.MouseStatus.MousePositionInWorld.GetValueOrDefault()));
                this.Canvas.Invalidate();
                return;
            }

            if (this.CanEdit() && this.ActiveButton == MouseButton.Left && this.HitPart != null && this.HitPart.IsSelected && this.HitPart.CanMove())
            {
                // The hit part goes first and the other selected movable parts follow;
                // IsDraggedAlong excludes the hit part, so it is listed once.
                List<MkPart> pickParts = new List<MkPart>();
                pickParts.Add(this.HitPart);
                pickParts.AddRange(((IEnumerable<MkPart>)this.Stack.Parts).Where(this.IsDraggedAlong));
                this.Main.DoDragDrop(new MkDataObject(this.HitPart, pickParts));
            }
        }

        public override void MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {
                if (this.IsPanning)
                {
                    this.IsPanning = false;
                    Mouse.UpdateCursor();
                }
                else if (this.HitPart == null && this.Box.HasValue)
                {
                    // Without Shift the box replaces the current selection; with Shift it adds to
                    // it.
                    if (Keyboard.Modifiers != ModifierKeys.Shift)
                    {
                        foreach (MkPart mkPart in this.Marker.Parts.Where(a => a.IsSelected))
                            mkPart.IsSelected = false;
                    }
                    // Only parts whose bounds lie wholly inside the box are selected.
                    foreach (MkPart mkPart in this.Stack.Parts.Where(a => this.Box.GetValueOrDefault().Contains(a.Bounds)))
                        mkPart.IsSelected = true;
                }
            }
            // The box is cleared after every release, multi-clicks included, so a stale rectangle
            // is never painted.
            this.Box = new BoundsD?();
            this.Canvas.Invalidate();
        }

        public override void MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Vector2d point = e.GetPosition((IInputElement)sender).ToVector2d();
            this.Canvas.PointToWorld(point);
            ModifierKeys modifiers = Keyboard.Modifiers;
            bool keyDown = Keyboard.IsKeyDown(Key.Space);

            if (modifiers == ModifierKeys.Shift || keyDown)
            {
                // Shift or Space scrolls the stack, and e.Handled is set only when PanByDelta
                // reports that it panned.
                if (this.Stack.PanByDelta(e.Delta))
                {
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                if (modifiers == ModifierKeys.None && !keyDown)
                {
                    // A plain wheel zooms around the cursor in view coordinates.
                    this.Canvas.Zoom.Wheel(e.Delta, point);
                    e.Handled = true;
                    return;
                }
                if (modifiers == ModifierKeys.Control && !keyDown)
                {
                    // Ctrl zooms around the centre of the control; for example, an 800 by 600
                    // control zooms about (400, 300).
                    this.Canvas.Zoom.Wheel(e.Delta, this.Canvas.ActualSize.ToVector2d() * 0.5);
                    e.Handled = true;
                }
            }
        }

        public override void Paint(SKCanvas canvas)
        {
            BoundsD? boundsD = this.Box;
            if (boundsD.HasValue)
            {
                BoundsD bounds = boundsD.GetValueOrDefault();
                // An empty box, such as one from a click with no movement, draws nothing.
                if (bounds.IsEmpty)
                    return;
                MkPainter painter = this.Stack.Painter;
                boundsD = this.Box;
                // Uses the same full-containment test as MouseUp, so the highlighted parts are the
                // ones the release will select.
                IEnumerable<MkPart> mkParts = this.Stack.Parts.Where(a => boundsD.GetValueOrDefault().Contains(a.Bounds));
                painter.DrawPartHighlight(canvas, mkParts);
                // The 5-pixel black stroke paint is disposed right after the rectangle is drawn.
                SKPaint sKpaint = SKPaintFactory.Stroke(SKColors.Black, 5f);
                try
                {
                    canvas.DrawRect(BoundsD.ToSKRect(this.Box.GetValueOrDefault()), sKpaint);
                }
                finally
                {
                    (sKpaint as IDisposable)?.Dispose();
                }
            }
        }

        bool IsDraggedAlong(MkPart a)
        {
            // References are compared, so only the same instance as HitPart is excluded, and only
            // selected parts that CanMove are included.
            if ((object)a != (object?)this.HitPart && a.IsSelected)
                return a.CanMove();
            return false;
        }
    }
}
