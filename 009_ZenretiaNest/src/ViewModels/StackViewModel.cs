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
using Zenretia.SkiaSharp;
using Zenretia.UI.ViewModels;
using Zenretia.Windows;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Common;
using Zenretia.Geometrics.Extensions;

namespace Zenretia.Nest.ViewModels;

public partial class StackViewModel : PartArrangeViewModel
{
    private readonly CanvasViewModel canvas;
    private readonly MkStackTool tool;
    private readonly StackDragDrop dragDrop;

    private List<MkPart> parts;

    private bool measureInvalid;
    private readonly IObservable<bool> hasProject;

    #region ReactiveCommands

    private ReactiveCommand<RxVoid, RxVoid> zoomExtendsCommand;
    private ReactiveCommand<SizeQuantityViewModel, RxVoid> selectBySizeBundleCommand;
    private ReactiveCommand<RxVoid, RxVoid> arrangeCommand;
    private ReactiveCommand<string, RxVoid> setArrangeCommand;
    private ReactiveCommand<string, RxVoid> setLabelModeCommand;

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
    public MkPainter Painter => Workspace.Painter;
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

        hasProject = Workspace.HasProject;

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
        Painter.DrawWorkArea(canvas);
        parts = Parts;
        Painter.DrawSheetsCenter(canvas, parts);
        Painter.DrawLinerPolygon(canvas, parts);
        if (Configurations.NestClientSection.Instance.BlankOutputing)
        {
            Painter.DrawBlankPolygon(canvas, parts);
        }

        if (Canvas.Zoom.Scale > Configurations.NestClientSection.Instance.Size)
        {
            if (Configurations.NestClientSection.Instance.BboxOutputing)
            {
                Painter.DrawBboxPolygon(canvas, parts);
            }

            if (Configurations.NestClientSection.Instance.RotationOutputing)
            {
                Painter.DrawRotatedPolygon(canvas, parts);
            }

            if (Configurations.NestClientSection.Instance.OutlineOutputing)
            {
                Painter.DrawOutlinePolygon(canvas, parts);
            }

            if (Configurations.NestClientSection.Instance.PartOutputing)
            {
                Painter.DrawPartPolygon(canvas, parts);
            }

            if (Configurations.NestClientSection.Instance.MedialAxisOutputing)
            {
                Painter.DrawMedialAxisPolygon(canvas, parts);
            }

            if (Configurations.NestClientSection.Instance.VoronoiOutputing)
            {
                Painter.DrawVoronoiPolygon(canvas, parts);
            }

            if (Configurations.NestClientSection.Instance.PositionOutputing)
            {
                Painter.DrawPosition(canvas, parts);
            }

            Painter.DrawTag(canvas, parts);

            var mode = LabelMode;
            switch (mode)
            {
                case MkMarker.General:
                    {
                        Painter.DrawSizeCenter(canvas, parts,
                                               static part => part.Size?.ToString());
                        break;
                    }
                case MkMarker.Ranking:
                    {
                        Painter.DrawSizeCenter(canvas, parts,
                                               static part => part.Quantity == 0
                                                   ? $"{part.Number}"
                                                   : $"{part.Number}{part.Quantity}");
                        break;
                    }
                case MkMarker.Name:
                    {
                        Painter.DrawSizeCenter(canvas, parts,
                                               static part => part.Kind.GetDescription());
                        break;
                    }
                case MkMarker.Number:
                    {
                        Painter.DrawSizeCenter(canvas, parts,
                                               static part => part.IsMarked ? "" : null);
                        break;
                    }
            }
        }

        Tool.Draw(canvas);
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
        Deselect();
        Canvas.Invalidate();
    }

    [ReactiveCommand(CanExecute = "hasProject")]
    public void ZoomExtends()
    {
        if (Project is null)
        {
            return;
        }

        var bounds = Parts.Select(static it => it.GetBounds())
            .MergeBounds();
        Canvas.ZoomExtends(bounds);
    }

    internal bool PanByDelta(double e)
    {
        var offset = Canvas.ActualSize.GetCenter().ToVector2d();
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
        MainViewModel.Reserve(Parts).Arrange(mode);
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

        visibleSet = new HashSet<MkPart>(Marker.PlacedParts);
        foreach (var group in Parts.GroupBy(static it => (it.Source, it.HasPriority)))
        {
            var part = @group.Key.Item1;
            var num = @group.Key.Item2 ? part.Priority : part.Quantity;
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
            var point = (pos - part.Position).ToPoint64();
            var bounds = part.Polygon.Bounds;
            if (bounds.Contains(point)
                && Clipper.PointInPolygon(point, part.Polygon.Outer) == PointInPolygonResult.IsInside)
            {
                return part;
            }
        }

        return null;
    }
    public ReactiveCommand<RxVoid, RxVoid> ZoomExtendsCommand => zoomExtendsCommand ??= ReactiveCommand.Create(ZoomExtends);
    public ReactiveCommand<SizeQuantityViewModel, RxVoid> SelectBySizeBundleCommand => selectBySizeBundleCommand ??= ReactiveCommand.Create<SizeQuantityViewModel>(SelectBySizeBundle);
    public ReactiveCommand<RxVoid, RxVoid> ArrangeCommand => arrangeCommand ??= ReactiveCommand.Create(Arrange);
    public ReactiveCommand<string, RxVoid> SetArrangeCommand => setArrangeCommand ??= ReactiveCommand.Create<string>(SetArrange);
    public ReactiveCommand<string, RxVoid> SetLabelModeCommand => setLabelModeCommand ??= ReactiveCommand.Create<string>(SetLabelMode);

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
        UpdateMeasure();
    }

    private CanvasViewModel CreateCanvas()
    {
        var canvas = new CanvasViewModel(true);
        canvas.MouseInput.MouseEnter += OnCanvasMouseEnter;
        canvas.MouseInput.QueryCursor += OnCanvasQueryCursor;
        canvas.MouseInput.MouseWheel += OnCanvasMouseWheel;
        canvas.MouseInput.MouseMove += OnCanvasMouseMove;
        canvas.MouseInput.MouseDown += OnCanvasMouseDown;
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
        Workspace.SetCurrentContext(Canvas);
    }

    private void OnCanvasQueryCursor(object? sender, QueryCursorEventArgs e)
    {
        Tool?.QueryCursor(sender, e);
    }

    private void OnCanvasMouseWheel(object? sender, MouseWheelEventArgs e)
    {
        Tool?.OnMouseWheel(sender, e);
    }

    private void OnCanvasMouseMove(object? sender, MouseEventArgs e)
    {
        Tool?.MouseMove(sender, e);
    }

    private void OnCanvasMouseDown(object? sender, MouseButtonEventArgs e)
    {
        Tool?.OnMouseDown(sender, e);
    }

    private void OnCanvasMouseLeave(object? sender, MouseEventArgs e)
    {
        Tool?.OnMouseLeave(sender, e);
    }

    private void OnCanvasMouseUp(object? sender, MouseButtonEventArgs e)
    {
        Tool?.OnMouseUp(sender, e);
    }

    private void OnCanvasKeyDown(object? sender, KeyEventArgs e)
    {
        Tool?.OnKeyDown(sender, e);
    }

    private void OnCanvasKeyUp(object? sender, KeyEventArgs e)
    {
        Tool?.OnKeyUp(sender, e);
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
