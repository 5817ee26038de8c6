/*
 * Abstract base for interactive canvas tools that gives subclasses shared access to the main,
 * workspace and canvas view models passed to its primary constructor. Mouse state and workspace
 * members are read through these models on every property access rather than cached. Input
 * handlers and Paint are empty virtual methods, so a derived tool overrides only the events it
 * handles; the SkiaSharp canvas given to Paint is separate from the Canvas view model property.
 */
namespace Zenretia.Nest.Tools;

public abstract class MkTool(
		ViewModels.MainViewModel main,
		ViewModels.WorkspaceViewModel work,
		UI.ViewModels.CanvasViewModel canvas) : ReactiveUI.ReactiveObject {

	/////

	public   UI.ViewModels.CanvasViewModel    Canvas { get { return canvasModel;  } }
	/// <summary>
	/// Captured once from the primary constructor parameter, so Canvas always returns the instance
	/// given at construction.
	/// </summary>
	private  UI.ViewModels.CanvasViewModel canvasModel =            canvas;

	/////

	public System.Windows.Input.MouseButton? ActiveButton { get { return Canvas.MouseInput.ActiveButton; } }
	/// <summary>
	/// Nullable view-space positions come straight from Canvas.MouseStatus on each get, so a tool
	/// sees the current status rather than a snapshot taken at mouse down.
	/// </summary>
	public        System.Nullable<Numerics.Vector2d>  PointPressed { get { return Canvas.MouseStatus.DownPositionInView; } }
	public        System.Nullable<Numerics.Vector2d>  PointCurrent { get { return Canvas.MouseStatus.MousePositionInView; } }

	/////

		public   ViewModels.MainViewModel    Main { get { return mainModel; } }
	private  ViewModels.MainViewModel mainModel = main;

		public   ViewModels.WorkspaceViewModel    Workspace { get { return workspaceModel; } }
	private  ViewModels.WorkspaceViewModel workspaceModel = work;

		/// <summary>
		/// These forward to Workspace on each get, so if Workspace later exposes a different
		/// History, Card, Stack, Layout, Nester or Marker, the tool picks it up.
		/// </summary>
		public Operations.UndoHistory History { get { return Workspace.History; } }

		public    ViewModels.CardViewModel    Card { get { return Workspace.Card; } }
		public   ViewModels.StackViewModel    Stack { get { return Workspace.Stack; } }
		public  ViewModels.LayoutViewModel    Layout { get { return Workspace.Layout; } }

		public  ViewModels.NestingViewModel    Nester { get { return Workspace.Nester; } }
		public  Models.MkMarker    Marker { get { return Workspace.Marker; } }

	/////

	public virtual void    QueryCursor(System.Object sender, System.Windows.Input.QueryCursorEventArgs           e) {}

	/// <summary>
	/// The base handlers do nothing, so a subclass that skips an override silently ignores that
	/// event.
	/// </summary>
	public virtual void      KeyDown(System.Object sender, System.Windows.Input.KeyEventArgs                    e) {}
	public virtual void        KeyUp(System.Object sender, System.Windows.Input.KeyEventArgs                    e) {}
	public virtual void  MouseEnter(System.Object sender, System.EventArgs                                      e) {}
	public virtual void  MouseLeave(System.Object sender, System.EventArgs                                      e) {}
	public virtual void   MouseMove(System.Object sender, System.Windows.Input.MouseEventArgs                   e) {}
	public virtual void   MouseDown(System.Object sender, System.Windows.Input.MouseButtonEventArgs             e) {}
	public virtual void   MouseDrag(System.Object sender, System.Windows.Input.MouseEventArgs                   e) {}
	public virtual void     MouseUp(System.Object sender, System.Windows.Input.MouseButtonEventArgs             e) {}
	public virtual void  MouseWheel(System.Object sender, System.Windows.Input.MouseWheelEventArgs              e) {}

	/////

	public virtual void Paint(SkiaSharp.SKCanvas canvas) { }
}
