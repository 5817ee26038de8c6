/*
 * Declares the contracts by which UI objects plug into WPF windows and input. They cover a dialog
 * service addressed by an IContext content object, optional lifecycle callbacks for dialogs and
 * documents, and a SkiaSharp canvas hookup. The remaining handler sets have signatures that match
 * WPF manipulation, key, drag-drop and mouse events. Only the preview mouse move handler has a
 * default body, so implementers must supply every other member.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;
using Zenretia.Numerics;
using SkiaSharp.Views.Desktop;

namespace Zenretia.Interface
{
	public interface IEditable {
		bool CanEdit { get; }
	}

	public interface IGroupColumn
	{
		bool CanSelect { get; }
		IList<DataColumn> GetGroup();
	}

	/// <summary>
	/// SizeChanged and SKPaintSurface match the WPF size-changed and SkiaSharp paint-surface
	/// handler signatures, so an implementer's methods can be attached to those events directly.
	/// </summary>
	public interface ISKCanvas {
		Size ActualSize { get; set; }
		UIElement CanvasElement { set; }

		void SizeChanged(object sender, SizeChangedEventArgs e);
		void SKPaintSurface(object sender, SKPaintSurfaceEventArgs e);
	}

	/// <summary>
	/// Every member except Clear takes the content object as its first argument, so a caller
	/// addresses a window through its content rather than through a window reference.
	/// </summary>
	public interface IDialogService
	{
		bool? ShowDialog(IContext content);
		bool? ShowDialog(IContext content, string title);
		bool? ShowDialog(IContext content, Vector2d? location);
		bool? ShowDialog(IContext content, string title, Vector2d? location);
		bool? ShowDialog(IContext content, string title, ResizeMode resizeMode);
		bool? ShowDialog(IContext content, string title, Vector2d? location, ResizeMode resizeMode);
		/// <summary>
		/// A call passing exactly content, title, resizeMode, size and minSize binds here rather
		/// than to the isWindowStyle overload below, because C# prefers the candidate that needs no
		/// default argument. Reaching isWindowStyle needs all six arguments plus the flag.
		/// </summary>
		bool? ShowDialog(IContext content, string title, ResizeMode resizeMode, Size? size, Size? minSize = null);
		bool? ShowDialog(IContext content, string title, Vector2d? location, ResizeMode resizeMode, Size? size, Size? minSize = null);
		bool? ShowDialog(IContext content, string title, ResizeMode resizeMode, Size? size, Size? minSize, bool isWindowStyle = false);
		bool? ShowDialog(IContext content, string title, Vector2d? location, ResizeMode resizeMode, Size? size, Size? minSize, bool isWindowStyle = false);

		/// <summary>
		/// Show repeats the ShowDialog overloads without the isWindowStyle variants and returns no
		/// result.
		/// </summary>
		void Show(IContext content);
		void Show(IContext content, string title);
		void Show(IContext content, Vector2d? location);
		void Show(IContext content, string title, Vector2d? location);
		void Show(IContext content, string title, ResizeMode resizeMode);
		void Show(IContext content, string title, Vector2d? location, ResizeMode resizeMode);
		void Show(IContext content, string title, ResizeMode resizeMode, Size? size, Size? minSize = null);
		void Show(IContext content, string title, Vector2d? location, ResizeMode resizeMode, Size? size, Size? minSize = null);

		Size?          GetSize    (IContext content);
		Vector2d?      GetLocation(IContext content);
		bool?          GetResult  (IContext content);
		WindowState    GetState   (IContext content);
		bool           IsVisible  (IContext content);
		bool           IsModal    (IContext content);

		void           SetTitle   (IContext content, string title);
		void           SetResult  (IContext content, bool? result);
		void           SetSize    (IContext content, Size size);
		void           SetLocation(IContext content, Vector2d location);
		void           SetState   (IContext content, WindowState state);

		void           Clear();
		void           Close      (IContext content);
		void           FocusDefaultButton(IContext content);
	}

	public interface IClosedDialog
	{
		void Closed();
	}

	public interface IClosingDialog
	{
		bool Closing();
	}

	public interface ILoadedDialog
	{
		void Loaded();
	}

	public interface INotificationService
	{
		void Show(string title, string message, Action onClick = null);
	}

	public interface IDocument
	{
		bool DocumentClosing();
		void DocumentClosed();
	}

	public interface IFirstActivated
	{
		void FirstActivated(object sender, EventArgs e);
	}

	/// <summary>
	/// These three methods match the WPF ManipulationStarting, ManipulationDelta and
	/// ManipulationCompleted handler signatures.
	/// </summary>
	public interface IManiplationHandler
	{
		void HandleManiplationStaring  (object sender, ManipulationStartingEventArgs e);
		void HandleManiplationDelta    (object sender, ManipulationDeltaEventArgs e);
		void HandleManiplationCompleted(object sender, ManipulationCompletedEventArgs e);
	}

	public interface IKeyInputHandler
	{
		void HandleKeyDown       (object sender, KeyEventArgs e);
		void HandleKeyUp         (object sender, KeyEventArgs e);
		void HandlePreviewKeyDown(object sender, KeyEventArgs e);
		void HandlePreviewKeyUp  (object sender, KeyEventArgs e);
	}

	public interface IDragDropHandler
	{
		void DragEnter(object sender, DragEventArgs e);
		void DragOver (object sender, DragEventArgs e);
		void DragLeave(object sender, DragEventArgs e);
		void Drop     (object sender, DragEventArgs e);
	}

	public interface IMouseInputHandler
	{
		void HandleMouseEnter      (object sender, MouseEventArgs e);
		void HandleMouseLeave      (object sender, MouseEventArgs e);
		void HandleLostMouseCapture(object sender, MouseEventArgs e);
		void HandleQueryCursor     (object sender, QueryCursorEventArgs e);
		void HandleMouseMove       (object            sender, MouseEventArgs       e);
		/// <summary>
		/// MouseDown and MouseUp take a UIElement sender rather than object, so they cannot bind
		/// directly to a MouseButtonEventHandler. They must be called with a sender already typed
		/// as UIElement.
		/// </summary>
		void HandleMouseDown       (UIElement         sender, MouseButtonEventArgs e);
		void HandleMouseUp         (UIElement         sender, MouseButtonEventArgs e);
		void HandleMouseWheel      (object            sender, MouseWheelEventArgs  e);
		/// <summary>
		/// This default interface body lets implementers omit the method. It is then reachable only
		/// through an IMouseInputHandler reference, not through a class-typed variable.
		/// </summary>
		void HandlePreviewMouseMove(object            sender, MouseEventArgs       e) { }
	}
}
