/*
 * Handles mouse and keyboard input on the layout canvas. It selects placed parts by click,
 * shift-click or a rubber-band box, drags selected parts out through drag-and-drop, and pans with
 * the middle button or space plus left drag. The wheel zooms or nudges, and arrow and bracket keys
 * move or rotate the selection. MouseDown stores the part under the pointer in HitPlace and may
 * set IsPanning; MouseDrag reads both to decide whether to pan, start a part drag or grow Box.
 * MouseUp turns Box into a selection and resets the state, and Paint previews Box while it exists.
 */
using System.Linq;
using System.Windows.Input;
using SkiaSharp;
using System;
using Zenretia.Numerics;
using Zenretia.Geometrics;
using Zenretia.Nest.Models;
using Zenretia.Nest.Painting;
using Zenretia.Nest.ViewModels;
using Zenretia.UI.ViewModels;

namespace Zenretia.Nest.Tools;

public class MkLayoutTool : MkTool
{
    /// <summary>
    /// Rubber-band rectangle in world coordinates, from the press point to the current pointer;
    /// null whenever no box drag is under way.
    /// </summary>
    public BoundsD? Box { get; private set; }

    /// <summary>
    /// Part found under the pointer at the last press, or null; it is kept until MouseUp so
    /// MouseDrag can choose between dragging a part and drawing a box.
    /// </summary>
    public MkPart HitPlace { get; private set; }

    /// <summary>
    /// True from a middle-button press, or a left press with space held, until the next MouseUp.
    /// </summary>
    public bool IsPanning { get; private set; }

    /// <summary>
    /// Editing is blocked while the nester is busy; this gates Ctrl-click placing and part drags.
    /// </summary>
    public bool CanEdit()
    {
        return !this.Nester.IsBusy;
    }

    public MkLayoutTool(
        MainViewModel main,
        WorkspaceViewModel work,
        CanvasViewModel canvas) : base(main, work, canvas)
    {
    }

    /// <summary>
    /// With no marker the cursor is forced to an arrow; space or a middle-button press shows the
    /// pan cursor; otherwise the event is left unhandled so the default cursor applies.
    /// </summary>
    public override void QueryCursor(object sender, QueryCursorEventArgs e)
    {
        if (this.Canvas.MouseStatus.IsMouseInControl)
        {
            if (this.Marker == null)
            {
                e.Cursor = Cursors.Arrow;
                e.Handled = true;
                return;
            }

            if (Keyboard.IsKeyDown(Key.Space) || this.ActiveButton == MouseButton.Middle)
            {
                e.Cursor = Cursors.ScrollAll;
                e.Handled = true;
            }
        }
    }

    public override void KeyDown(object sender, KeyEventArgs e)
    {
        if (this.Marker == null) return;

        var modifiers = Keyboard.Modifiers;

        // Space only refreshes the cursor so QueryCursor can switch to the pan cursor;
        // auto-repeats are skipped to avoid refreshing on every repeat.
        if (e.Key == Key.Space && !e.IsRepeat)
        {
            Mouse.UpdateCursor();
            return;
        }

        // Shift with exactly one selected part: arrows try a small move and the open and close
        // bracket keys rotate clockwise and counter-clockwise.
        if (modifiers == ModifierKeys.Shift && this.Marker.PlaceSelection.Count() == 1)
        {
            if (e.Key == Key.Left)
            {
                this.Layout.TryMoveSlight(MoveDirection.Left);
                e.Handled = true;
            }
            else if (e.Key == Key.Right)
            {
                this.Layout.TryMoveSlight(MoveDirection.Right);
                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                this.Layout.TryMoveSlight(MoveDirection.Up);
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                this.Layout.TryMoveSlight(MoveDirection.Down);
                e.Handled = true;
            }
            else if (e.Key == Key.OemOpenBrackets)
            {
                this.Layout.RotateSlight(RotateDirection.Clockwise);
                e.Handled = true;
            }
            else if (e.Key == Key.OemCloseBrackets)
            {
                this.Layout.RotateSlight(RotateDirection.CounterClockWise);
                e.Handled = true;
            }
        }
        else if (modifiers == ModifierKeys.None && this.Layout.Marker.PlaceSelection.Count() > 0)
        {
            if (e.Key == Key.Left)
            {
                this.Layout.Slide(MoveDirection.Left);
                e.Handled = true;
            }
            else if (e.Key == Key.Right)
            {
                this.Layout.Slide(MoveDirection.Right);
                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                this.Layout.Slide(MoveDirection.Up);
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                this.Layout.Slide(MoveDirection.Down);
                e.Handled = true;
            }
        }
    }

    public override void KeyUp(object sender, KeyEventArgs e)
    {
        if (this.Marker == null) return;

        if (e.Key == Key.Space && !e.IsRepeat)
        {
            Mouse.UpdateCursor();
        }
    }

    public override void MouseEnter(object sender, EventArgs e)
    {
        _ = this.Marker;
    }

    public override void MouseLeave(object sender, EventArgs e)
    {
        _ = this.Marker;
    }

    public override void MouseMove(object sender, MouseEventArgs e)
    {
    }

    public override void MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (this.Marker == null) return;

        var modifiers = Keyboard.Modifiers;

        // The hit test runs before the pan check, so HitPlace is also set when the press starts a
        // pan.
        this.HitPlace = this.Marker.HitTestPlace(this.Canvas.MouseStatus.MousePositionInWorld.Value);

        // Panning takes precedence over every selection action.
        if (this.ActiveButton == MouseButton.Middle ||
            (Keyboard.IsKeyDown(Key.Space) && this.ActiveButton == MouseButton.Left))
        {
            this.IsPanning = true;
            Mouse.UpdateCursor();
            return;
        }

        if (e.ClickCount == 1)
        {
            if (this.ActiveButton == MouseButton.Left)
            {
                if (modifiers == ModifierKeys.None)
                {
                    // A plain click on empty space clears the selection and shows the marker's own
                    // properties.
                    if (this.HitPlace == null)
                    {
                        this.Marker.PlaceSelection.Clear();
                        this.Main.PropertyEdit.DataObject = this.Marker;
                        this.Canvas.Invalidate();
                        return;
                    }
                }
            }

            if (this.ActiveButton == MouseButton.Left)
            {
                if (modifiers == ModifierKeys.None)
                {
                    if (this.HitPlace != null)
                    {
                        // Clicking a part that is already selected keeps the selection unchanged,
                        // so a following drag carries the whole selection.
                        if (this.HitPlace.Selected) return;
                        this.Marker.PlaceSelection.Clear();
                        // A GroupID of 0 selects only this part; any other value selects every
                        // part of that group.
                        if (this.HitPlace.GroupID == 0)
                        {
                            this.Marker.PlaceSelection.Select(this.HitPlace);
                        }
                        else
                        {
                            this.Marker.PlaceSelection.Select(this.HitPlace.GroupID);
                        }
                        this.Main.PropertyEdit.DataObject = this.HitPlace;
                        this.Canvas.Invalidate();
                        return;
                    }
                }
            }

            if (this.ActiveButton == MouseButton.Left && modifiers == ModifierKeys.Control)
            {
                if (this.CanEdit())
                {
                    // Only selected parts that report CanMove count toward the Ctrl-click check
                    // below.
                    var selectedParts = this.Marker.PlaceSelection.Where(x => x.CanMove()).ToList();

                    // Ctrl-click on empty space places parts only when at least one selected part
                    // can move.
                    if (this.HitPlace == null && selectedParts.Count > 0)
                    {
                        this.Layout.PlaceParts();
                        return;
                    }
                }
            }
            else if (this.ActiveButton == MouseButton.Left && modifiers == ModifierKeys.Shift)
            {
                // Shift-click toggles the hit part, or its whole group, in or out of the
                // selection.
                if (this.HitPlace != null)
                {
                    if (this.HitPlace.Selected)
                    {
                        if (this.HitPlace.GroupID == 0)
                        {
                            this.Marker.PlaceSelection.Unselect(this.HitPlace);
                        }
                        else
                        {
                            this.Marker.PlaceSelection.Unselect(this.HitPlace.GroupID);
                        }
                    }
                    else
                    {
                        if (this.HitPlace.GroupID == 0)
                        {
                            this.Marker.PlaceSelection.Select(this.HitPlace);
                        }
                        else
                        {
                            this.Marker.PlaceSelection.Select(this.HitPlace.GroupID);
                        }
                    }

                    this.Canvas.Invalidate();
                    return;
                }
            }
        }
        else if (e.ClickCount == 2)
        {
            // A left double-click on empty space places parts; unlike Ctrl-click, it checks
            // neither CanEdit nor the selection.
            if (this.HitPlace == null && e.ChangedButton == MouseButton.Left)
            {
                this.Layout.PlaceParts();
            }
        }
    }

    public override void MouseDrag(object sender, MouseEventArgs e)
    {
        if (this.Marker == null) return;

        var modifiers = Keyboard.Modifiers;

        if (this.IsPanning)
        {
            // Pan receives the world point of the press and the current view position; the canvas
            // is redrawn on each move.
            this.Canvas.Zoom.Pan(this.Canvas.MouseStatus.DownPositionInWorld.Value, this.Canvas.MouseStatus.MousePositionInView.Value);

            this.Canvas.Invalidate();
            return;
        }

        if (this.ActiveButton == MouseButton.Left)
        {
            if (this.HitPlace != null)
            {
                // HasFlag admits any combination that includes Shift, such as Shift plus Control,
                // while Control alone falls through to the box branch.
                if (modifiers == ModifierKeys.None || modifiers.HasFlag(ModifierKeys.Shift))
                {
                    // A drag starts only from a selected, unlocked part while editing is allowed;
                    // otherwise the press does nothing here.
                    if (!this.CanEdit() || !this.HitPlace.Selected || this.HitPlace.Locked) return;

                    // Parts dragging
                    this.Main.DoDragDrop(MkDataObject.ForPlace(this.HitPlace, this.Canvas.MouseStatus.MousePositionInWorld));

                    return;
                }
            }
        }

        if (this.ActiveButton == MouseButton.Left)
        {
            // Dragging from empty space rebuilds Box on every move from the fixed press point.
            if (this.HitPlace == null)
            {
                this.Box = new BoundsD(
                    this.Canvas.MouseStatus.DownPositionInWorld.Value,
                    this.Canvas.MouseStatus.MousePositionInWorld.Value);

                this.Canvas.Invalidate();
            }
        }
    }

    public override void MouseUp(object sender, MouseButtonEventArgs e)
    {
        if (this.Marker == null) return;

        if (this.IsPanning)
        {
            this.IsPanning = false;
        }
        else if (e.ClickCount == 1)
        {
            // Box exists only after a drag from empty space; without Shift the box result replaces
            // the selection, and with Shift it is added.
            if (this.Box.HasValue)
            {
                if (Keyboard.Modifiers != ModifierKeys.Shift)
                {
                    this.Marker.PlaceSelection.Clear();
                }

                // Parts whose bounds hit the box, extended by ConcateGroup for the marker, are
                // marked selected.
                foreach (var part in this.Marker.Places.Where(p => p.HitTestBounds(this.Box.Value)).ConcateGroup(this.Marker))
                {
                    part.IsSelected = true;
                }
            }
        }

        // Reset for every release, including one that ends a pan or a part drag, so the next press
        // starts clean.
        this.HitPlace = null;
        this.Box = null;
        this.Canvas.Invalidate();
    }

    public override void MouseWheel(object sender, MouseWheelEventArgs e)
    {
        if (this.Marker == null) return;

        var size = this.Canvas.ActualSize;

        if (size.IsEmpty) return;

        // The zoom anchor is x 0 and the view y of the marker's vertical middle. For example, a
        // marker height of 1000 gives world point (0, 500); if that lands at view y 900 on a
        // 600-high canvas, the clamp below yields (0, 600).
        var point = this.Canvas.PointToView(new Vector2d(0d, this.Marker.Height / 2));

        var modifiers = Keyboard.Modifiers;
        var control = Keyboard.IsKeyDown(Key.Space);

        var position = new Vector2d(0d, Math.Clamp(point.Y, 0d, this.Canvas.ActualSize.Height));

        // The local named control is true while space is held. Shift or space sends the wheel
        // delta to NudgeValue, and the event counts as handled only when that returns true; no
        // modifier or Control alone zooms; any other combination is ignored.
        if (modifiers == ModifierKeys.Shift || control)
        {
            if (this.Layout.NudgeValue(e.Delta))
            {
                e.Handled = true;
            }
        }
        else if (modifiers == ModifierKeys.None || modifiers == ModifierKeys.Control)
        {
            this.Canvas.Zoom.Wheel(e.Delta, position);

            e.Handled = true;
        }
    }

    public override void Paint(SKCanvas canvas)
    {
        if (this.Box.HasValue)
        {
            var bounds = this.Box.Value;

            if (!bounds.IsEmpty)
            {
                var painter = this.Main.Painter;

                // Uses the same hit test and ConcateGroup step as MouseUp, so the highlight
                // previews exactly the parts a release would select.
                var parent = this.Marker.Places.Where(p => p.HitTestBounds(bounds)).ToList();
                parent = parent.ConcateGroup(this.Marker).ToList();

                painter.DrawPlaceHighlight(canvas, this.Marker, parent);

                // The box outline is drawn last, over the highlighted parts, as a one-pixel black
                // stroke.
                using var paint = SKPaintFactory.Stroke(SKColors.Black, 1f);

                canvas.DrawRect(this.Box.Value.ToSKRect(), paint);
            }
        }
    }
}
