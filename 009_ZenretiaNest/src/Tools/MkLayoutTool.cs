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
    public BoundsD? Box { get; private set; }

    public MkPart HitPlace { get; private set; }

    public bool IsPanning { get; private set; }

    public bool CanEdit()
    {
        return !this.Work.IsLocked;
    }

    public MkLayoutTool(
        MainViewModel main,
        WorkspaceViewModel work,
        CanvasViewModel canvas) : base(main, work, canvas)
    {
    }

    /// <summary>
    /// Without a layout box the default cursor is forced. Space or the middle button shows the
    /// panning cursor. Otherwise the event stays unhandled so other handlers pick the cursor.
    /// </summary>
    public override void QueryCursor(object sender, QueryCursorEventArgs e)
    {
        if (this.Canvas.Mouse.IsOver)
        {
            if (this.LayoutBox() == null)
            {
                e.Cursor = MkCanvasCursor.Default;
                e.Handled = true;
                return;
            }

            if (Keyboard.IsKeyDown(Key.Space) || this.ActiveButton == MouseButton.Middle)
            {
                e.Cursor = MkCanvasCursor.Panning;
                e.Handled = true;
            }
        }
    }

    public override void KeyDown(object sender, KeyEventArgs e)
    {
        if (this.LayoutBox() == null) return;

        var modifiers = Keyboard.Modifiers;

        // Pressing Space refreshes the cursor so QueryCursor can switch to panning at once.
        // Auto-repeat events are skipped so holding the key does not refresh it again and again.
        if (e.Key == Key.Space && !e.IsRepeat)
        {
            Mouse.UpdateCursor();
            return;
        }

        // Shift with arrows or brackets acts only when Sheets holds exactly one entry. The open
        // bracket rotates Right and the close bracket rotates Left.
        if (modifiers == ModifierKeys.Shift && this.LayoutBox().Sheets.Count() == 1)
        {
            if (e.Key == Key.Left)
            {
                this.WorkHelper().LightMove(MoveDirection.Left);
                e.Handled = true;
            }
            else if (e.Key == Key.Right)
            {
                this.WorkHelper().LightMove(MoveDirection.Right);
                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                this.WorkHelper().LightMove(MoveDirection.Up);
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                this.WorkHelper().LightMove(MoveDirection.Down);
                e.Handled = true;
            }
            else if (e.Key == Key.OemOpenBrackets)
            {
                this.WorkHelper().LightRotate(RotateDirection.Right);
                e.Handled = true;
            }
            else if (e.Key == Key.OemCloseBrackets)
            {
                this.WorkHelper().LightRotate(RotateDirection.Left);
                e.Handled = true;
            }
        }
        else if (modifiers == ModifierKeys.None && this.WorkHelper().Marker.Sheets.Count() > 0)
        {
            if (e.Key == Key.Left)
            {
                this.WorkHelper().Move(MoveDirection.Left);
                e.Handled = true;
            }
            else if (e.Key == Key.Right)
            {
                this.WorkHelper().Move(MoveDirection.Right);
                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                this.WorkHelper().Move(MoveDirection.Up);
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                this.WorkHelper().Move(MoveDirection.Down);
                e.Handled = true;
            }
        }
    }

    public override void KeyUp(object sender, KeyEventArgs e)
    {
        if (this.LayoutBox() == null) return;

        if (e.Key == Key.Space && !e.IsRepeat)
        {
            Mouse.UpdateCursor();
        }
    }

    public override void MouseEnter(object sender, EventArgs e)
    {
        this.LayoutBox();
    }

    public override void MouseLeave(object sender, EventArgs e)
    {
        this.LayoutBox();
    }

    public override void MouseMove(object sender, MouseEventArgs e)
    {
    }

    public override void MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (this.LayoutBox() == null) return;

        var modifiers = Keyboard.Modifiers;

        // The hit part is taken before the panning check, so HitPlace is set even for a panning
        // press.
        this.HitPlace = this.LayoutBox().Hittest(this.CanvasCurrentPosition().Value);

        // Panning wins over every selection rule: middle button, or left button while Space is
        // held.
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
                    // A plain click on empty space clears the selection and shows the layout's own
                    // properties.
                    if (this.HitPlace == null)
                    {
                        this.LayoutBox().Sheets.UnSelectAll();
                        this.MainBars.Properties.Show(this.LayoutBox());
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
                        // Clicking a part that is already selected keeps the whole selection, so a
                        // following drag moves all selected parts.
                        if (this.HitPlace.Selected) return;
                        this.LayoutBox().Sheets.UnSelectAll();
                        // A ListParent of 0 selects the part alone; any other value selects
                        // through SelectParent with that value.
                        if (this.HitPlace.ListParent == 0)
                        {
                            this.LayoutBox().Sheets.Select(this.HitPlace);
                        }
                        else
                        {
                            this.LayoutBox().Sheets.SelectParent(this.HitPlace.ListParent);
                        }
                        this.MainBars.Properties.Show(this.HitPlace);
                        this.Canvas.Invalidate();
                        return;
                    }
                }
            }

            // Control-click on empty space runs PartsInSheet only when editing is allowed and at
            // least one selected part is movable.
            if (this.ActiveButton == MouseButton.Left && modifiers == ModifierKeys.Control)
            {
                if (this.CanEdit())
                {
                    var selectedParts = this.LayoutBox().Layout.SelectedParts().Where(x => x.Movable).ToList();

                    if (this.HitPlace == null && selectedParts.Count > 0)
                    {
                        this.WorkHelper().PartsInSheet();
                        return;
                    }
                }
            }
            else if (this.ActiveButton == MouseButton.Left && modifiers == ModifierKeys.Shift)
            {
                // Shift-click toggles the part or its group. Shift on empty space falls through,
                // so a drag there builds an additive box.
                if (this.HitPlace != null)
                {
                    if (this.HitPlace.Selected)
                    {
                        if (this.HitPlace.ListParent == 0)
                        {
                            this.LayoutBox().Sheets.UnSelect(this.HitPlace);
                        }
                        else
                        {
                            this.LayoutBox().Sheets.UnSelectParent(this.HitPlace.ListParent);
                        }
                    }
                    else
                    {
                        if (this.HitPlace.ListParent == 0)
                        {
                            this.LayoutBox().Sheets.Select(this.HitPlace);
                        }
                        else
                        {
                            this.LayoutBox().Sheets.SelectParent(this.HitPlace.ListParent);
                        }
                    }

                    this.Canvas.Invalidate();
                    return;
                }
            }
        }
        else if (e.ClickCount == 2)
        {
            if (this.HitPlace == null && e.ChangedButton == MouseButton.Left)
            {
                this.WorkHelper().PartsInSheet();
            }
        }
    }

    public override void MouseDrag(object sender, MouseEventArgs e)
    {
        if (this.LayoutBox() == null) return;

        var modifiers = Keyboard.Modifiers;

        if (this.IsPanning)
        {
            // The view pans by the offset between where the press started and the current mouse
            // point.
            this.Canvas.Zoom.Translate(this.Canvas.Mouse.Actual.Value, this.Canvas.Mouse.Start.Value);

            this.Canvas.Invalidate();
            return;
        }

        if (this.ActiveButton == MouseButton.Left)
        {
            if (this.HitPlace != null)
            {
                if (modifiers == ModifierKeys.None || modifiers.HasFlag(ModifierKeys.Shift))
                {
                    // Nothing is dragged when the layout is locked, the part is locked, or the
                    // part is not selected, for example just unselected by Shift-click.
                    if (!this.CanEdit() || !this.HitPlace.Selected || this.HitPlace.Locked) return;

                    // Parts dragging
                    this.MainBars.StartDrag(this.HitPlace.CreateDrag(this.Canvas.Mouse.Position));

                    return;
                }
            }
        }

        // A box is drawn only when the press began on empty space. It is rebuilt on each move from
        // the press point to the current point.
        if (this.ActiveButton == MouseButton.Left)
        {
            if (this.HitPlace == null)
            {
                this.Box = new BoundsD(
                    this.LayoutOffset().Value,
                    this.CanvasCurrentPosition().Value);

                this.Canvas.Invalidate();
            }
        }
    }

    public override void MouseUp(object sender, MouseButtonEventArgs e)
    {
        if (this.LayoutBox() == null) return;

        if (this.IsPanning)
        {
            this.IsPanning = false;
        }
        else if (e.ClickCount == 1)
        {
            // A click without a drag leaves Box null, so the selection set by MouseDown is kept.
            if (this.Box.HasValue)
            {
                if (Keyboard.Modifiers != ModifierKeys.Shift)
                {
                    this.LayoutBox().Sheets.UnSelectAll();
                }

                // Parts hit by the box are extended to their groups. A box touching one member
                // selects the whole group.
                foreach (var part in this.Box.Value.HittestBounds(this.LayoutBox().Places).WithGroups(this.LayoutBox()))
                {
                    part.Selected = true;
                }
            }
        }

        // This state is reset after every release, panning included.
        this.HitPlace = null;
        this.Box = null;
        this.Canvas.Invalidate();
    }

    public override void MouseWheel(object sender, MouseWheelEventArgs e)
    {
        if (this.LayoutBox() == null) return;

        var size = this.Canvas.ActualSize;

        if (size.IsEmpty) return;

        // The wheel zoom anchors at layout x = 0 and half the layout height, clamped into the
        // canvas. With a canvas 600 high and the point at y = 750, the anchor becomes (0, 600).
        var point = this.Canvas.LayoutToScreen(new Vector2d(0d, this.LayoutBox().Height / 2));

        var modifiers = Keyboard.Modifiers;
        var control = Keyboard.IsKeyDown(Key.Space);

        var position = new Vector2d(0d, Math.Clamp(point.Y, 0d, this.Canvas.ActualSize.Height));

        // Shift or Space scrolls and any other modifier mix but Control does nothing. The event is
        // marked handled only when the scroll reports true.
        if (modifiers == ModifierKeys.Shift || control)
        {
            if (this.WorkHelper().CanvasWheelScroll(e.Delta))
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
                var painter = this.MainBars.MainPainter();

                // The parts the box would select, groups included, are highlighted first so the
                // preview matches MouseUp. The outline is drawn after them so it stays on top.
                var parent = bounds.HittestBounds(this.LayoutBox().Places).ToList();
                parent = parent.WithGroups(this.LayoutBox()).ToList();

                painter.DrawParentAll(canvas, this.LayoutBox(), parent);

                using var paint = SKColors.Black.StrokePaint(1f);

                canvas.DrawRect(this.Box.Value.ToSKRect(), paint);
            }
        }
    }
}
