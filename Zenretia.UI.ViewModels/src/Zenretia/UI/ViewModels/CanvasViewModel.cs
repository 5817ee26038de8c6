using System;
using System.Diagnostics;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Input;
using SkiaSharp;
using SkiaSharp.Views.Desktop;
using ReactiveUI;

using Zenretia.Numerics;
using Zenretia.Geometrics;
using Zenretia.Interface;
using Zenretia.Windows;

namespace Zenretia.UI.ViewModels;

public class CanvasViewModel : ReactiveObject, IDisposable, ISKCanvas{
	public const double ViewPaddingDefault = 20d;

	#region Canvas - members
	private readonly CompositeDisposable	_disposablePool = new();
	private bool							_disposableFlag;
	private EventHandler					_zoomChangedHandler;

	private Size							_actualSize;
	private int								_refreshTick;
	private System.Windows.Media.Matrix		_matrixToView;
	private Vector2d						_viewTransformOrign;

	public Size ActualSize{
		get => _actualSize;
		set => this.RaiseAndSetIfChanged(ref _actualSize, value);
	}
	public int RefreshTick{
		get => _refreshTick;
		private set => this.RaiseAndSetIfChanged(ref _refreshTick, value);
	}
	public System.Windows.Media.Matrix MatrixToView{
		get => _matrixToView;
		private set => this.RaiseAndSetIfChanged(ref _matrixToView, value);
	}
	public Vector2d ViewTransformOrign{
		get => _viewTransformOrign;
		set => this.RaiseAndSetIfChanged(ref _viewTransformOrign, value);
	}

	public ZoomController			Zoom		{ get; }
	public CanvasMouseInputHandler	MouseInput	{ get; }
	public MouseStatus				MouseStatus	=> MouseInput.Status;
	public KeyInputHandler			KeyInput	{ get; }
	public ManiplationHandler		Maniplation	{ get; }

	public event EventHandler<SKPaintSurfaceEventArgs>		PaintSurface;
	public event EventHandler<SKPaintGLSurfaceEventArgs>	PaintGLSurface;

	public long InvalidateCount		{ get; private set; }
	public long PaintCount			{ get; private set; }
	public long PaintEllipsedTime	{ get; private set; }

	public UIElement CanvasElement	{ get; set; }
	#endregion
	#region Canvas - functions
	public CanvasViewModel(bool upsideDown = false){
		ActualSize	= Size.Empty;
		Zoom		= new(upsideDown);
		MouseInput	= new(this);
		KeyInput	= new();
		Maniplation	= new();
		MatrixToView	= System.Windows.Media.Matrix.Identity;
		_zoomChangedHandler	= ZoomTransformChanged;
		Zoom.TransformChanged	+= _zoomChangedHandler;
	}
	#region IDisposable
	public void Dispose(){
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	protected virtual void Dispose(bool disposing){
		if (!_disposableFlag){
			if (disposing){
				// free managed resources.
				if (_disposablePool is null){
				} else {
					_disposablePool.Dispose();
				}

				if (_zoomChangedHandler is not null){
					Zoom.TransformChanged -= _zoomChangedHandler;
					_zoomChangedHandler = null;
				}

				PaintSurface	= null;
				PaintGLSurface	= null;
				if (MouseInput is IDisposable mousedisp)		mousedisp.Dispose();
				if (KeyInput as object is IDisposable keydisp)	keydisp.Dispose();
				if (Maniplation as object is IDisposable mpdisp)mpdisp.Dispose();
			}


			_disposableFlag = true;
		}
	}
	protected void ThrowIfDisposed(){
		if (_disposableFlag)	throw new ObjectDisposedException(GetType().FullName);
	}
	#endregion
	#region World Bounds
	public BoundsD GetVisibleBounds(){
		ThrowIfDisposed();
		var size	= ActualSize.ToVector2d();
		return new BoundsD(0, 0, size.X, size.Y).Transform(Zoom.MatrixToWorld);
	}
	#endregion
	#region Canvas - event functions
	public void SizeChanged(object sender, SizeChangedEventArgs e){
		ThrowIfDisposed();
		if (ViewTransformOrign != default){
			var prev_origin		= e.PreviousSize.ToVector2d() * ViewTransformOrign;
			var world_origin	= PointToWorld(prev_origin);
			var new_origin		= e.NewSize.ToVector2d() * ViewTransformOrign;
			Zoom.Pan(world_origin, new_origin);
			Invalidate();
		}
		ActualSize = e.NewSize;
	}
	public void Invalidate(){
		if (_disposableFlag)
			return;

		var tick	= InvalidateCount;
		InvalidateCount	= tick + 1;
		RefreshTick	= RefreshTick == int.MaxValue ? 0 : RefreshTick + 1;
	}

	public void SKPaintSurface(object sender, SKPaintSurfaceEventArgs e) {
		if (_disposableFlag)
			return;

		Stopwatch		watch;
		var tick	= PaintCount;
		PaintCount	= tick + 1;

		watch	= Stopwatch.StartNew();
		PaintSurface?.Invoke(sender, e) ;
		watch.Stop();

		PaintEllipsedTime = watch.ElapsedMilliseconds;
		_CanvasGLLogic(e.Surface.Canvas);
	}
	public void HandlePaintGLSurface(object sender, SKPaintGLSurfaceEventArgs e){
		if (_disposableFlag)
			return;

		Stopwatch		watch;
		var tick	= PaintCount;
		PaintCount	= tick + 1;

		watch	= Stopwatch.StartNew();
		PaintGLSurface?.Invoke(sender, e) ;
		watch.Stop();

		PaintEllipsedTime = watch.ElapsedMilliseconds;
		_CanvasGLLogic(e.Surface.Canvas);
	}

	private void _CanvasGLLogic(SKCanvas GLCanvas){
	}
	#endregion
	#endregion
	#region Canvas - canvas function/event member
	#region Function
	public Vector2d PointToView(Vector2d worldPos){
		ThrowIfDisposed();
		return Zoom.PointToView(worldPos);
	}
	public Vector2d PointToWorld(Vector2d viewPos){
		ThrowIfDisposed();
		return Zoom.PointToWorld(viewPos);
	}
	public void ZoomExtends(BoundsD world_bounds, double view_padding = ViewPaddingDefault){
		ThrowIfDisposed();
		if (ActualSize.IsEmpty || world_bounds.IsNaN())
			return;

		Zoom.Extends(world_bounds, ActualSize.ToVector2d(), view_padding);
		Invalidate();
	}
	public void ZoomIn(){
		ThrowIfDisposed();
		if (ActualSize.IsEmpty)
			return;

		Zoom.Increase(ActualSize.ToBoundsD().Center());
	}

	public void ZoomOut(){
		ThrowIfDisposed();
		if (ActualSize.IsEmpty)
			return;

		Zoom.Decrease(ActualSize.ToBoundsD().Center());
	}
	#endregion
	#region Event
	private void ZoomTransformChanged(object obj, EventArgs e){
		MatrixToView = Zoom.MatrixToView.ToMatrix();
		Invalidate();
	}
	#endregion

	#endregion
	#region Canvas - function/event member - sub class
	public class CanvasMouseInputHandler : MouseInputHandler{
		#region Canvas - canvas function/event member - sub class - member
		private readonly CanvasViewModel	_Canvas;
		private readonly MouseStatus		_Status;

		public CanvasViewModel		Canvas	=> _Canvas;
		public MouseStatus			Status	=> _Status;
		#endregion
		public CanvasMouseInputHandler(CanvasViewModel canvas){
			_Canvas	= canvas;
			_Status	= new();
		}

		protected override void OnQueryCursor(object sender, QueryCursorEventArgs e){
			base.OnQueryCursor(sender, e);
		}
		#region Mouse Events
		protected override void OnMouseEnter(object sender, MouseEventArgs e){
			Status.IsMouseInControl	= true;
			Status.WheelScrollDelta	= 0;
			base.OnMouseEnter(sender, e);
		}
		protected override void OnMouseLeave(object sender, MouseEventArgs e){
			Status.IsMouseInControl	= false;
			Status.MousePositionInView		= null;
			Status.MousePositionInWorld	= null;
			base.OnMouseLeave(sender, e);
		}
		protected override void OnMouseWheel(object sender, MouseWheelEventArgs e){
			Status.WheelScrollDelta		= e.Delta;
			Status.MousePositionInWorld	= Canvas.PointToWorld(LeadPoint.ToVector2());
			Status.MousePositionInView	= LeadPoint.ToVector2();
			base.OnMouseWheel(sender, e);
		}
		protected override void OnMouseMove(object sender, MouseEventArgs e){
			Status.WheelScrollDelta		= 0;
			Status.MousePositionInWorld	= Canvas.PointToWorld(LeadPoint.ToVector2());
			Status.MousePositionInView	= LeadPoint.ToVector2();
			base.OnMouseMove(sender, e);
		}
		protected override void OnMouseDown(object sender, MouseButtonEventArgs e){
			Status.WheelScrollDelta		= 0;
			Status.MousePositionInWorld	= Canvas.PointToWorld(LeadPoint.ToVector2());
			Status.MousePositionInView	= LeadPoint.ToVector2();
			Status.PushedMouseButton	= e.ToMouseButtons();
			Status.DownPositionInView	= DownPoint.ToVector2();
			Status.DownPositionInWorld	= Canvas.PointToWorld(DownPoint.ToVector2());
			base.OnMouseDown(sender, e);
		}
		protected override void OnMouseDrag(object sender, MouseEventArgs e){
			Status.WheelScrollDelta		= 0;
			Status.MousePositionInView	= LeadPoint.ToVector2();
			Status.MousePositionInWorld	= Canvas.PointToWorld(LeadPoint.ToVector2());
			base.OnMouseDrag(sender, e);
		}
		protected override void OnMouseUp(object sender, MouseButtonEventArgs e){
			Status.WheelScrollDelta		= 0;
			Status.MousePositionInWorld	= Canvas.PointToWorld(LeadPoint.ToVector2());
			Status.MousePositionInView	= LeadPoint.ToVector2();
			Status.PushedMouseButton	= null;
			Status.DownPositionInView = Status.DownPositionInWorld = null;
			base.OnMouseUp(sender, e);
		}
		#endregion
	}
	#endregion
}
