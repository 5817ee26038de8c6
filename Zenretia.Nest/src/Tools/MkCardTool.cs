/*
 * Turns mouse and keyboard input on the card canvas into selection, drag-and-drop, zoom and scroll
 * actions. MouseDown hit-tests the click in world coordinates and stores the hit item and part.
 * MouseDrag reads them to start a drag, and MouseUp clears them, so a drag needs a preceding
 * MouseDown on this tool. Dragging is refused while the nester reports busy.
 */
using System.Windows;
using System.Windows.Input;
using SkiaSharp;
using Zenretia.Nest.Messages;
using Zenretia.Nest.Models;
using Zenretia.Nest.ViewModels;

namespace Zenretia.Nest.Tools;

public class MkCardTool : MkTool
{
	public MkPart? HitPart { get; private set; }
	public CardItem? HitItem { get; private set; }

	public bool IsPanning { get; private set; }

	/// <summary>
	/// While Nester.IsBusy is true, MouseDrag starts nothing and QueryCursor keeps the arrow
	/// cursor.
	/// </summary>
	private bool CanEdit() => Nester.IsBusy == false;
	public MkCardTool(MainViewModel main, WorkspaceViewModel work, UI.ViewModels.CanvasViewModel canvas)
		: base(main, work, canvas)
	{ }

	public override void QueryCursor(object sender, QueryCursorEventArgs e)
	{
		if (this.CanEdit() == false)
		{
			e.Cursor = Cursors.Arrow;
			e.Handled = true;
			return;
		}
		e.Cursor = Cursors.Arrow;
		// A held middle button shows the hand cursor.
		if (ActiveButton is MouseButton.Middle)
			e.Cursor = Cursors.Hand;
		e.Handled = true;
	}

	public override void KeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key is Key.Space)
		{
			// Makes WPF ask for the cursor again, skipping auto-repeat events so a held Space
			// doesn't requery on every repeat.
			if (e.IsRepeat == false)
				Mouse.UpdateCursor();
		}
	}

	public override void KeyUp(object sender, KeyEventArgs e)
	{
		if (e.Key is Key.Space)
		{
			if (e.IsRepeat == false)
				Mouse.UpdateCursor();
		}
	}

	public override void MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
	{
	}

	public override void MouseDown(object sender, MouseButtonEventArgs e)
	{
		var keys = Keyboard.Modifiers;
		// Converted to world space so hit tests follow the canvas zoom and scroll.
		var p = e.GetPosition((IInputElement)sender).ToVector2d();
		var wp = Canvas.PointToWorld(p);
		HitItem = Card.HitTestItem(wp);
		HitPart = HitItem?.HitTestSizeItem(wp);

		if (e.ClickCount is 1)
		{
			if (HitItem is not null)
				if (HitPart is not null)
					if (ActiveButton is MouseButton.Left)
						if (e.ClickCount is 1)
						{
							bool isDescendOrContain = keys.HasFlag(ModifierKeys.Control);
							bool isMultiSelect = keys.HasFlag(ModifierKeys.Shift);
							// The part is passed as its index in SizeItems. A false result means
							// nothing changed, so the redraw is skipped.
							if (Card.SelectCell(HitItem, Array.IndexOf(HitItem.SizeItems, HitPart), isMultiSelect, isDescendOrContain) is false)
								return;
							Canvas.Invalidate();
							return;
						}
			if (HitItem is not null)
				if (HitPart is null)
					if (ActiveButton is MouseButton.Left)
						if (e.ClickCount is 1)
						{
							bool isDescendOrContain = keys.HasFlag(ModifierKeys.Control);
							bool isMultiSelect = keys.HasFlag(ModifierKeys.Shift);
							Card.SelectCell(HitItem, isMultiSelect, isDescendOrContain);
							Canvas.Invalidate();
							return;
						}
			if (HitItem is null)
				if (HitPart is null)
					if (ActiveButton is MouseButton.Left)
						if (e.ClickCount is 1)
						{
							// Empty-space clicks clear the selection only without modifiers, so a
							// Ctrl- or Shift-click on a gap keeps it.
							if (keys == ModifierKeys.None)
							{
								Card.UnselectAll();
								Canvas.Invalidate();
								return;
							}
						}
		}

		else if (e.ClickCount is 2)
			if (ActiveButton is MouseButton.Left)
			{
				{
					// A double-click on an item fits the workspace; on empty space it zooms the
					// layout to width.
					if (HitItem is not null)
						Workspace.ZoomFit();
					else
						Layout.ZoomWidth();
				}
			}
	}

	public override void MouseDrag(object sender, System.Windows.Input.MouseEventArgs e)
	{
		if (ActiveButton is MouseButton.Left)
			if (CanEdit())
				if (HitItem is not null)
				{
					// Unused or locked parts are never dragged.
					if (HitPart is not null && HitPart.IsUsed && HitPart.IsLocked == false)
					{
						Main.DoDragDrop(new MkDataObject(HitPart));
						return;
					}

					if (HitPart is null)
					{
						// Grabbing an item outside its parts drags its first used, unlocked part.
						// If there is none, no drag starts.
						var first = HitItem.Parts.FirstOrDefault(x => x.IsUsed && x.IsLocked == false);
						if (first is not null)
							Main.DoDragDrop(new MkDataObject(first));
					}
				}
	}

	public override void MouseUp(object sender, MouseButtonEventArgs e)
	{
		// Cleared so a later drag without a fresh MouseDown finds no hit.
		HitItem = null;
		HitPart = null;
	}
	public override void MouseWheel(object sender, MouseWheelEventArgs e)
	{
		// With any modifier held, the event stays unhandled and keeps routing.
		if (Keyboard.Modifiers == ModifierKeys.None)
		{
			Card.ScrollBar.ScrollDelta(e.Delta);
			e.Handled = true;
		}
	}
	public override void Paint(SKCanvas canvas)
	{
	}

}
