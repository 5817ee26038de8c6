using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Clipper2Lib;
using SkiaSharp;
using SkiaSharp.Views.Desktop;
using Zenretia.Geometrics;
using Zenretia.Nest.Models;
using Zenretia.Nest.Painting;
using Zenretia.Nest.Tools;
using Zenretia.Numerics;
using Zenretia.UI.ViewModels;
using Zenretia.Windows;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Common;

namespace Zenretia.Nest.ViewModels;

public partial class StackViewModel : PartArrangeViewModel
{
    private readonly CanvasViewModel canvas;
    private readonly MkPainter painter = new();
    private readonly MkStackTool tool;
    private readonly StackDragDrop dragDrop;

    private List<MkPart> parts;

    private bool measureInvalid;
    private readonly IObservable<bool> hasProject;

    #region ReactiveCommands


    #endregion

    #region ReactiveProperties

    [Reactive]
    public partial bool IsVisible
    {
        get;
        set;
    }

    #endregion

    public CanvasViewModel Canvas => canvas;
    public MkPainter Painter => painter;
    public MkStackTool Tool => tool;
    public StackDragDrop DragDrop => dragDrop;
    [Reactive]
    public partial string ArrangeMode
    {
        get;
        [MemberNotNull("field")]
        private set;
    }

    [Reactive]
    public partial string LabelMode
    {
        get;
        [MemberNotNull("field")]
        private set;
    }

    public List<MkPart> Parts
    {
        get => parts;
        private set => parts = value;
    }

    /// <summary>
    /// 用于检查测量是否无效
    /// </summary>
    private bool IsMeasureInvalid
    {
        get => measureInvalid;
        set => measureInvalid = value;
    }

    public StackViewModel(MainViewModel main, WorkspaceViewModel work) : base(main, work)
    {
        parts = [];

        canvas = CreateCanvas();

        tool = new(main, work, Canvas);
        dragDrop = new(this);

        ArrangeMode = "";
        LabelMode = null;

        hasProject = main.HasProject;

        Canvas.Zoom.TransformChanged += OnRefreshRequired;
        this.WhenAnyValue(vmm => vmm.Canvas.ActualSize).Subscribe(OnActualSizeChanged);
        this.WhenAnyValue(vmm => vmm.ArrangeMode).Subscribe(OnArrangeModeChanged);
        this.WhenAnyValue(vmm => vmm.LabelMode).Subscribe(OnLabelModeChanged);
        this.WhenAnyValue(vmm => vmm.Marker).Subscribe(OnMarkerChanged);
    }
    private void OnPaintSurface(SKPaintSurfaceEventArgs e)
    {
        List<MkPart> parts;
        if (IsMeasureInvalid)
        {
            UpdateMeasure();
        }

        SKCanvas canvas = e.Surface.Canvas;
        canvas.Clear(SKColors.Transparent);
        if (Project is null)
        {
            return;
        }
        using var _ = new SKAutoCanvasRestore(canvas);
        var m = Canvas.Zoom.MatrixToView.ToSKMatrix();

        canvas.SetMatrix(m);
        Painter.DrawBackground(canvas);
        parts = Parts;
        Painter.DrawPartFill(canvas, parts);
        Painter.DrawPartBoundary(canvas, parts);
        Painter.DrawPartLabel(canvas, parts);

        var mode = LabelMode;
        switch (mode)
        {
            case nameof(MkPart.Size):
                {
                    Painter.DrawPartLargeLabel(canvas, parts,
                                           static part => part.Size?.ToString());
                    break;
                }
            case nameof(MkPart.Quantity):
                {
                    Painter.DrawPartLargeLabel(canvas, parts,
                                           static part => part.Quantity == 0
                                               ? $"{part.Index}"
                                               : $"{part.Index}{part.Quantity}");
                    break;
                }
            case "Constructor":
                {
                    Painter.DrawPartLargeLabel(canvas, parts,
                                           static part => part.Rotation.ToString());
                    break;
                }
            case "Selection":
                {
                    Painter.DrawPartLargeLabel(canvas, parts,
                                           static part => part.IsReverse ? "" : null);
                    break;
                }
        }

        Tool.Paint(canvas);
    }

    internal override void SelectAll()
    {
        foreach (var part in Parts)
        {
            part.IsSelected = true;
        }

        Canvas.Invalidate();
    }

    internal override void UnselectAll()
    {
        Marker.Parts.Selection.Clear();
        Canvas.Invalidate();
    }

    [ReactiveCommand(CanExecute = "hasProject")]
    public void ZoomExtends()
    {
        if (Project is null)
        {
            return;
        }

        var bounds = BoundsD.Union(Parts.Select(static it => it.Bounds));
        Canvas.ZoomExtends(bounds);
    }

    internal bool PanByDelta(double e)
    {
        var offset = Canvas.ActualSize.ToVector2d() * 0.5;
        var newOffset = Canvas.PointToWorld(offset);
        var distiance = e < 0 ? -50 : 50;
        offset.X += distiance;
        Canvas.Zoom.Pan(newOffset, offset);
        return true;
    }

    [ReactiveCommand(CanExecute = "hasProject")]
    private void SelectBySizeBundle(SizeQuantityViewModel bundle)
    {
        SelectBySize(bundle.Size);
    }

    private void SelectBySize(MkSize size)
    {
        foreach (var part in Marker.Parts)
        {
            if (ReferenceEquals(part.Size, size))
            {
                part.IsSelected = true;
            }
        }

        Canvas.Invalidate();
    }

    public void InvalidateMeasure()
    {
        if (!IsMeasureInvalid)
        {
            IsMeasureInvalid = true;
            Canvas.Invalidate();
        }
    }

    public void UpdateMeasure()
    {
        if (IsMeasureInvalid)
        {
            IsMeasureInvalid = false;
            Arrange();
        }
    }

    [ReactiveCommand(CanExecute = "hasProject")]
    public void Arrange()
    {
        Arrange(ArrangeMode);
    }

    public void Arrange(string mode)
    {
        List<MkPart> parts;
        int lastCount;

        if (Marker is null || Marker.Parts.Count == 0)
        {
            Parts = [];
            return;
        }

        var sizeCounts = Marker.SizeBundle.Items.Keys.Select(static (size, index) => (size, index))
            .ToDictionary(static it => it.Item1, static it => it.Item2);
        lastCount = -1;

        parts = Marker.Parts.Where(it => Marker.SizeBundle[it.Size].Quantity > 0)
            .OrderBy(it => sizeCounts.TryGetValue(it.Size, out var index) ? index : lastCount--)
            .ToList();

        Parts = parts.ToList();
        StackParts();
        Canvas.Invalidate();
    }

    public List<MkPart> VisibleParts()
    {
        HashSet<MkPart> visibleSet;
        var outers = new List<MkPart>();
        if (Marker is null)
        {
            return outers;
        }

        visibleSet = new HashSet<MkPart>(Marker.Places);
        foreach (var group in Parts.GroupBy(static it => (it.Source, it.IsReverse)))
        {
            var part = @group.Key.Item1;
            var num = @group.Key.Item2 ? part.ReverseTotalQuantity : part.NormalTotalQuantity;
            if (num > 0)
            {
                outers.AddRange(@group.Where(it => visibleSet.Contains(it) == false)
                    .Take(num));
            }
        }

        return outers;
    }

    [ReactiveCommand(CanExecute = "hasProject")]
    private void SetArrange(string mode)
    {
        ArrangeMode = mode;
    }

    [ReactiveCommand(CanExecute = "hasProject")]
    private void SetLabelMode(string mode)
    {
        LabelMode = mode;
    }

    public MkPart HitTestPart(Vector2d pos)
    {
        foreach (var part in Parts)
        {
            var point = ((pos - part.Position) * MkPart.ExactScale).ToPoint64();
            var bounds = part.Shape64.Bounds;
            if (bounds.Contains(point)
                && Clipper.PointInPolygon(point, part.Shape64.Boundary) == PointInPolygonResult.IsInside)
            {
                return part;
            }
        }

        return null;
    }

    /// <summary>
    /// Lays the parts side by side, in the order Arrange left them, in rows about as wide as the view's shape
    /// asks, and redraws the view.
    /// </summary>
    private void StackParts()
    {
        var size = Canvas.ActualSize;
        var aspect = size.IsEmpty || size.Height <= 0 ? 1.0 : size.Width / size.Height;
        var area = Parts.Sum(static it => it.StackBounds.Width * it.StackBounds.Height);
        var rowWidth = Math.Max(Parts.Select(static it => it.StackBounds.Width).DefaultIfEmpty(0).Max(), Math.Sqrt(area * aspect));
        double x = 0, y = 0, rowHeight = 0;
        foreach (var part in Parts)
        {
            var bounds = part.StackBounds;
            if (x > 0 && x + bounds.Width > rowWidth)
            {
                x = 0;
                y += rowHeight;
                rowHeight = 0;
            }
            part.Offset = new Vector2d(x + part.Bounds.Left - bounds.Left, y + part.Bounds.Top - bounds.Top);
            x += bounds.Width;
            rowHeight = Math.Max(rowHeight, bounds.Height);
        }
        Canvas.Invalidate();
    }

    private void OnRefreshRequired(object _, EventArgs __)
    {
        Canvas.Invalidate();
    }

    private void OnActualSizeChanged(Size size)
    {
        if (size.IsEmpty)
        {
            return;
        }

        if (Marker is null)
        {
            return;
        }

        if (Marker.Parts.Count == 0)
        {
            return;
        }

        StackParts();
    }

    private void OnArrangeModeChanged(string mode)
    {
        Arrange(mode);
    }

    private void OnLabelModeChanged(string _)
    {
        Canvas.Invalidate();
    }

    private void OnMarkerChanged(MkMarker _)
    {
        InvalidateMeasure();
    }

    private CanvasViewModel CreateCanvas()
    {
        var canvas = new CanvasViewModel(true);
        canvas.MouseInput.MouseEnter += OnCanvasMouseEnter;
        canvas.MouseInput.QueryCursor += OnCanvasQueryCursor;
        canvas.MouseInput.MouseWheel += OnCanvasMouseWheel;
        canvas.MouseInput.MouseMove += OnCanvasMouseMove;
        canvas.MouseInput.MouseDown += OnCanvasMouseDown;
        canvas.MouseInput.MouseDrag += OnCanvasMouseDrag;
        canvas.MouseInput.MouseLeave += OnCanvasMouseLeave;
        canvas.MouseInput.MouseUp += OnCanvasMouseUp;
        canvas.KeyInput.KeyDown += OnCanvasKeyDown;
        canvas.KeyInput.KeyUp += OnCanvasKeyUp;
        canvas.PaintSurface += OnCanvasPaintSurface;
        canvas.Maniplation.ManiplationStarting +=
            static (_, e) => e.Mode = ManipulationModes.Scale | ManipulationModes.Translate;
        canvas.Maniplation.ManiplationDelta += OnManipulationDelta;
        return canvas;
    }

    private void OnCanvasMouseEnter(object? _, MouseEventArgs __)
    {
        Main.ActiveCanvas = Canvas;
    }

    private void OnCanvasQueryCursor(object? sender, QueryCursorEventArgs e)
    {
        Tool?.QueryCursor(sender, e);
    }

    private void OnCanvasMouseWheel(object? sender, MouseWheelEventArgs e)
    {
        Tool?.MouseWheel(sender, e);
    }

    private void OnCanvasMouseMove(object? sender, MouseEventArgs e)
    {
        Tool?.MouseMove(sender, e);
    }

    private void OnCanvasMouseDown(object? sender, MouseButtonEventArgs e)
    {
        Tool?.MouseDown(sender, e);
    }

    private void OnCanvasMouseDrag(object? sender, MouseEventArgs e)
    {
        Tool?.MouseDrag(sender, e);
    }

    private void OnCanvasMouseLeave(object? sender, MouseEventArgs e)
    {
        Tool?.MouseLeave(sender, e);
    }

    private void OnCanvasMouseUp(object? sender, MouseButtonEventArgs e)
    {
        Tool?.MouseUp(sender, e);
    }

    private void OnCanvasKeyDown(object? sender, KeyEventArgs e)
    {
        Tool?.KeyDown(sender, e);
    }

    private void OnCanvasKeyUp(object? sender, KeyEventArgs e)
    {
        Tool?.KeyUp(sender, e);
    }

    private void OnCanvasPaintSurface(object? sender, SKPaintSurfaceEventArgs e)
    {
        OnPaintSurface(e);
    }

    private void OnManipulationDelta(object? _, ManipulationDeltaEventArgs e)
    {
        if (Canvas is null)
        {
            return;
        }

        var surfaceCanvasMatrix = Canvas.Zoom.MatrixToView;
        var origin = e.ManipulationOrigin.ToVector2d();
        var delta = e.DeltaManipulation;
        var scale = delta.Scale;
        var translation = delta.Translation.ToVector2d();
        surfaceCanvasMatrix = surfaceCanvasMatrix * Matrix3x2d.CreateScale(scale.X, scale.Y, origin);
        surfaceCanvasMatrix = surfaceCanvasMatrix * Matrix3x2d.CreateTranslation(translation);
        Canvas.Zoom.Update(surfaceCanvasMatrix);
        e.Handled = true;
    }
}
