using System.Windows;
using System.Windows.Input;
using SkiaSharp;
using Zenretia.Nest.Messages;
using Zenretia.Nest.Models;
using Zenretia.Nest.ViewModels;
using Zenretia.Geometrics.Processing;
using Zenretia.Windows.Extensions;

namespace Zenretia.Nest.Tools;

public class MkCardTool : MkTool
{
	public MkPart? HitPart { get; private set; }
	public CardItem? HitItem { get; private set; }

	public bool IsPanning { get; private set; }

	private bool CanEdit() => this.Nest().AreWorkItemsReadOnly() == false;
	public MkCardTool(MainViewModel main, WorkspaceViewModel work, UI.ViewModels.CanvasViewModel canvas)
		: base(main, work, canvas)
	{ }

	public override void QueryCursor(object sender, QueryCursorEventArgs e)
	{
		if (this.CanEdit() == false)
		{
			e.Cursor = Cursors.ArrowCD;
			e.Handled = true;
			return;
		}
		e.Cursor = Cursors.ArrowCD;
		if (MouseButton is MouseButton.Middle)
			e.Cursor = Cursors.CanMk;
		e.Handled = true;
	}

	public override void KeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key is Key.Space)
		{
			// Auto-repeat is skipped, so the cursor refreshes once per press and once per release.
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
		var p = e.GetPosition((IInputElement)sender).ToVector2d();
		// The inverse view matrix turns the screen point into world coordinates for hit testing.
		var wp = Canvas.ViewMatrix.Inv().Mul(p);
		HitItem = Work.ViewModel!.HitTestQueryPoint(wp);
		HitPart = HitItem?.FindPartHit(wp);

		if (e.ButtonDown() is 1)
		{
			if (HitItem is not null)
				if (HitPart is not null)
					if (MouseButton is MouseButton.Left)
						if (e.ButtonDown() is 1)
						{
							bool isDescendOrContain = keys.HasFlag(ModifierKeys.Control);
							bool isMultiSelect = keys.HasFlag(ModifierKeys.Shift);
							// ApplyItemSelect gets the hit part's index within HitItem.Parts; when
							// it returns false, the canvas is not redrawn.
							if (Work.ViewModel!.ApplyItemSelect(HitItem, Array.IndexOf(HitItem.Parts, HitPart), isDescendOrContain, isMultiSelect) is false)
								return;
							Canvas.Invalidate();
							return;
						}
			if (HitItem is not null)
				if (HitPart is null)
					if (MouseButton is MouseButton.Left)
						if (e.ButtonDown() is 1)
						{
							bool isDescendOrContain = keys.HasFlag(ModifierKeys.Control);
							bool isMultiSelect = keys.HasFlag(ModifierKeys.Shift);
							Work.ViewModel!.ApplyPartSelect(HitItem, isDescendOrContain, isMultiSelect);
							Canvas.Invalidate();
							return;
						}
			if (HitItem is null)
				if (HitPart is null)
					if (MouseButton is MouseButton.Left)
						if (e.ButtonDown() is 1)
						{
							// An empty-space click clears the selection only with no modifier
							// held, so Ctrl or Shift clicks on empty space keep it.
							if (keys == ModifierKeys.None)
							{
								Work.ViewModel!.ClearSelectionCommand();
								Canvas.Invalidate();
								return;
							}
						}
		}

		else if (e.ButtonDown() is 4)
			if (MouseButton is MouseButton.Left)
			{
				if (IsBackgroundHit is not false)
				{
					// A hit card fits the model view; empty space fits the drawing view.
					if (HitItem is not null)
						Main.ModelViewModel!.ZoomExtentCommand();
					else
						Main.DrawingViewModel!.ZoomExtentCommand();
				}
			}
	}

	public override void MouseDrag(object sender, System.Windows.Input.MouseEventArgs e)
	{
		if (MouseButton is MouseButton.Left)
			if (IsBackgroundHit)
				if (HitItem is not null)
				{
					// Only used, editable parts start snapping. With no part hit, the card's first
					// such part is dragged, and nothing happens if it has none.
					if (HitPart is not null && HitPart.IsUsed && HitPart.IsReadOnly == false)
					{
						Guess.SwitchSnap(Work.ViewModel, HitPart.ToCardItem());
						return;
					}

					if (HitPart is null)
					{
						var first = HitItem.Parts.FirstOrDefault(x => x.IsUsed && x.IsReadOnly == false);
						if (first is not null)
							Guess.SwitchSnap(Work.ViewModel, first.ToCardItem());
					}
				}
	}

	public override void MouseUp(object sender, MouseButtonEventArgs e)
	{
		// Clearing the hit state here means a drag without a new MouseDown does nothing, because
		// MouseDrag needs HitItem.
		HitItem = null;
		HitPart = null;
	}
	public override void MouseWheel(object sender, MouseWheelEventArgs e)
	{
		// With any modifier held, the wheel event stays unhandled.
		if (Keyboard.Modifiers == ModifierKeys.None)
		{
			Canvas.ViewModel!.WheelScale(e.Delta);
			e.Handled = true;
		}
	}
	public override void Paint(SKCanvas canvas)
	{
	}

}
