using Clipper2Lib;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using SkiaSharp;
using SkiaSharp.Views.Desktop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zenretia.Geometrics;
using Zenretia.Nest;
using Zenretia.Nest.Messages;
using Zenretia.Nest.Models;
using Zenretia.Nest.Nesting;
using Zenretia.Nest.Operations;
using Zenretia.Nest.Painting;
using Zenretia.Nest.Tools;
using Zenretia.Nesting;
using Zenretia.Numerics;
using Zenretia.SystemEx;
using Zenretia.UI;
using Zenretia.UI.ViewModels;
using Zenretia.Windows;

namespace Zenretia.Nest.ViewModels;

public partial class LayoutViewModel : PartArrangeViewModel
{
    #region フィールド
    readonly double _scrollbarWidth;
    const double _magnifyRoundDigit = 50.0;
    const double _magnifyMax = 0.001;
    const double _magnifyMin = 1.0;
    const double _almostZero = 0.000_001;

    readonly CanvasViewModel _canvas;
    readonly RulerLayoutViewModel _ruler = new();
    readonly ScrollBarViewModel _scrollBar;
    readonly MkLayoutTool _moveTool;
    readonly LayoutDragDrop _dragDrop;

    readonly List<double> _moveSteps = [1, 5, 10];
    readonly List<double> _angleSteps = [1, 5, 45, 90, 180];

    bool _isDragging = false;
    double _prevMouseX;

    #region バリデータ
    readonly IObservable<bool> _hasMarkerAvailable;
    readonly IObservable<bool> _anyPartAvailable;
    readonly IObservable<bool> _placeAvailable;
    readonly IObservable<bool> _allPlaceAvailable;
    #endregion バリデータ
    #endregion フィールド

    public LayoutViewModel(MainViewModel main, WorkspaceViewModel work, double scrollbarWidth) : base(main, work)
    {
        _scrollbarWidth = scrollbarWidth;
        _canvas = CreateCanvas();
        _scrollBar = new ScrollBarViewModel();
        _moveTool = new MkLayoutTool(main, work, _canvas);
        _dragDrop = new LayoutDragDrop(this);

        var refreshed = _canvas.WhenAnyValue(c => c.RefreshTick);
        _hasMarkerAvailable = main.HasProject;
        _anyPartAvailable = refreshed.Select(_ => Marker?.GetUnplaceds().Any() ?? false);
        _placeAvailable = refreshed.Select(_ => Marker?.PlaceSelection.Any() ?? false);
        _allPlaceAvailable = refreshed.Select(_ => Marker?.Places.Any() ?? false);

        _canvas.Zoom.TransformChanged += OnRefreshRequested;
        _canvas.WhenAnyValue(c => c.ActualSize).Subscribe(OnSizeChanged);
        _scrollBar.WhenAnyValue(s => s.Value).Subscribe(ScrollToValue);
        work.WhenAnyValue(w => w.Marker).Subscribe(OnMarkerChanged);
    }

    #region プロパティ
    /// <summary>
    /// アプリ共通設定VM
    /// </summary>
    protected PropertyEditViewModel PropertyEdit => Main.PropertyEdit;

    /// <summary>
    /// 図面を表すキャンバス
    /// </summary>
    public CanvasViewModel Canvas => _canvas;

    /// <summary>
    /// ルーラーを表す
    /// </summary>
    public RulerLayoutViewModel Ruler => _ruler;

    /// <summary>
    /// スクロールバーを表すVM
    /// </summary>
    public ScrollBarViewModel ScrollBar => _scrollBar;

    /// <summary>
    /// 共通の描画処理
    /// </summary>
    internal MkPainter MkPainter => Main.Painter;

    /// <summary>
    /// 編集中のツール
    /// </summary>
    MkLayoutTool MoveTool => _moveTool;

    /// <summary>
    /// ドラッグ操作ロジック
    /// </summary>
    public LayoutDragDrop DragDrop => _dragDrop;
    #endregion プロパティ

    #region 配置リスト
    [Reactive] bool _magnetic = false;

    /// <summary>
    /// 移動ステップ
    /// </summary>
    public List<double> MoveSteps => _moveSteps;

    /// <summary>
    /// 角度ステップ
    /// </summary>
    public List<double> AngleSteps => _angleSteps;

    /// <summary>
    /// 移動ステップ
    /// </summary>
    [Reactive] double _moveStep = 0;

    /// <summary>
    /// 角度ステップ
    /// </summary>
    [Reactive] double _angleStep = 0;
    #endregion 配置リスト

    #region メソッド

    /// <summary>
    /// 配置キャンバスを作成し、イベントを登録する
    /// </summary>
    CanvasViewModel CreateCanvas()
    {
        var canvas = new CanvasViewModel(true);
        canvas.MouseInput.MouseLeave += (sender, e) => canvas.Invalidate();
        canvas.MouseInput.MouseLeave += OnMouseLeave;
        canvas.MouseInput.QueryCursor += OnQueryCursor;
        canvas.MouseInput.MouseWheel += OnMouseWheel;
        canvas.MouseInput.MouseEnter += OnMouseHover;
        canvas.MouseInput.MouseDrag += OnMouseDrag;
        canvas.MouseInput.MouseMove += OnMouseMove;
        canvas.MouseInput.MouseDown += OnMouseButtonDown;
        canvas.MouseInput.MouseUp += OnMouseButtonUp;
        canvas.KeyInput.KeyUp += OnKeyUp;
        canvas.KeyInput.KeyDown += OnKeyDown;
        canvas.Maniplation.ManiplationStarting += PointerCanvas_ManipulateStarting;
        canvas.Maniplation.ManiplationDelta += PointerCanvas_ManipulateDelta;
        canvas.PaintSurface += OnPaintSurface;
        return canvas;
    }

    /// <summary>
    /// 再描画要求
    /// </summary>
    void OnRefreshRequested(object? sender, EventArgs e)
    {
        Canvas.Invalidate();
        Ruler.MatrixToView = Canvas.MatrixToView;
        CaptureDragOrigin();
    }

    /// <summary>
    /// キャンバスサイズ変更
    /// </summary>
    void OnSizeChanged(System.Windows.Size size)
    {
        if (!size.IsEmpty)
        {
            ZoomWidth();
        }
        CaptureDragOrigin();
    }

    /// <summary>
    /// マーカー変更
    /// </summary>
    void OnMarkerChanged(MkMarker? marker)
    {
        if (marker is not null)
        {
            marker.Invalidate();
        }
        if (marker is not null && marker.Parts.Count() == 0)
        {
            CenterView();
        }
        else
        {
            ZoomWidth();
        }
        CaptureDragOrigin();
        Canvas.Invalidate();
    }

    void OnQueryCursor(object? sender, QueryCursorEventArgs e)
    {
        MoveTool?.QueryCursor(sender!, e);
    }

    void OnMouseLeave(object? sender, MouseEventArgs e)
    {
        MoveTool?.MouseLeave(sender!, e);
    }

    void OnMouseMove(object? sender, MouseEventArgs e)
    {
        MoveTool?.MouseMove(sender!, e);
    }

    void OnMouseWheel(object? sender, MouseWheelEventArgs e)
    {
        MoveTool?.MouseWheel(sender!, e);
    }

    void OnMouseHover(object? sender, MouseEventArgs e)
    {
        MoveTool?.MouseEnter(sender!, e);
    }

    void OnMouseButtonDown(object? sender, MouseButtonEventArgs e)
    {
        MoveTool?.MouseDown(sender!, e);
    }

    void OnMouseDrag(object? sender, MouseEventArgs e)
    {
        MoveTool?.MouseDrag(sender!, e);
    }

    void OnMouseButtonUp(object? sender, MouseButtonEventArgs e)
    {
        MoveTool?.MouseUp(sender!, e);
    }

    void OnKeyUp(object? sender, KeyEventArgs e)
    {
        MoveTool?.KeyUp(sender!, e);
    }

    void OnKeyDown(object? sender, KeyEventArgs e)
    {
        MoveTool?.KeyDown(sender!, e);
    }

    void OnPaintSurface(object? sender, SKPaintSurfaceEventArgs e)
    {
        OnCanvasPaintSurface(e.Surface.Canvas);
    }

    /// <summary>
    /// 配置タブでパン可能
    /// </summary>
    void PointerCanvas_ManipulateStarting(object? sender, ManipulationStartingEventArgs e)
    {
        e.Mode = ManipulationModes.Scale | ManipulationModes.Rotate | ManipulationModes.All;
    }

    /// <summary>
    /// パンされたときの処理
    /// </summary>
    void PointerCanvas_ManipulateDelta(object? sender, ManipulationDeltaEventArgs e)
    {
        Matrix3x2d matrix = Canvas.Zoom.MatrixToView;
        Vector2d position = e.ManipulationOrigin.ToVector2d();
        var manip = e.DeltaManipulation;
        var scale = manip.Scale;
        Vector2d translate = manip.Translation.ToVector2d();

        matrix = matrix * Matrix3x2d.CreateScale(scale.X, scale.Y, position);
        matrix = matrix * Matrix3x2d.CreateTranslation(translate);
        Canvas.Zoom.Update(matrix);
        e.Handled = true;
    }

    /// <summary>
    /// 配置キャンバスの再描画
    /// </summary>
    /// <param name="canvas"></param>
    void OnCanvasPaintSurface(SKCanvas canvas)
    {
        if (Marker is null)
        {
            canvas.Clear(SKColors.Gray);
            return;
        }
        canvas.Clear(SKColors.Transparent);
        using var save = new SKAutoCanvasRestore(canvas);
        canvas.SetMatrix(Canvas.Zoom.MatrixToView.ToSKMatrix());
        MkPainter.DrawBackground(canvas);
        MkPainter.DrawBackground(canvas, Marker.Width, Marker.Margin);
        MkPainter.DrawBorder(canvas, Marker);
        if (Main.ShowOptions.ShowGrid)
        {
            MkPainter.DrawGrid(canvas, Marker);
        }
        MkPainter.DrawPlaces(canvas, Marker);
        MkPainter.DrawLabels(canvas, Marker);
        MkPainter.DrawOverlaps(canvas, Marker);
        MkPainter.DrawSelection(canvas, Marker);
        MoveTool?.Paint(canvas);
        DragDrop.Paint(canvas);
    }

    /// <summary>
    /// マーカー幅を画面にフィットする
    /// </summary>
    [ReactiveCommand(CanExecute = nameof(_hasMarkerAvailable))]
    internal void ZoomWidth()
    {
        if (Project is null)
        {
            return;
        }
        if (Marker is null)
        {
            return;
        }
        BoundsD bound = Marker.GetBounds();
        double margin = 20.0;
        Vector2d screenPos = new(margin, 0);
        Vector2d worldPos = Canvas.PointToWorld(screenPos);
        System.Windows.Size size = Canvas.ActualSize;
        double rate = (size.Height - margin - margin) / bound.Height;
        size = Canvas.ActualSize;
        screenPos = new Vector2d(screenPos.X, size.Height / 2);
        worldPos = new Vector2d(Math.Max(0, worldPos.X), bound.Center().Y);

        Canvas.Zoom.Update(worldPos, screenPos, rate);
        Canvas.ZoomExtends(bound, margin);
        Canvas.Zoom.Update(worldPos, screenPos, rate);
        Canvas.Invalidate();
    }

    /// <summary>
    /// マーカー長さを画面にフィットする
    /// </summary>
    [ReactiveCommand(CanExecute = nameof(_hasMarkerAvailable))]
    internal void ZoomLength()
    {
        if (Project is null)
        {
            return;
        }
        if (Marker is null)
        {
            return;
        }
        Vector2d canvasSize = ((System.Windows.Point)Canvas.ActualSize).ToVector2d();
        double length = Math.Min(Marker.Length, Marker.GetUsedLength() + _scrollbarWidth);
        BoundsD bounds = new(0, 0, length, Marker.Width);
        Vector2d center = bounds.Center();
        System.Windows.Size size = Canvas.ActualSize;
        double height = Math.Max(1.0, size.Height - 40.0);
        size = Canvas.ActualSize;
        double scale = Math.Min(size.Width / bounds.Width, height / bounds.Height);
        Vector2d screenPos = new(20.0, canvasSize.Y / 2);
        Vector2d worldPos = new(0, center.Y);

        Canvas.Zoom.Update(worldPos, screenPos, scale);
    }

    /// <summary>
    /// 画面中央へ移動する
    /// </summary>
    internal void CenterView()
    {
        System.Windows.Size size = Canvas.ActualSize;
        Vector2d center = new(size.Width * 0.5, size.Height * 0.5);
        Canvas.Zoom.Pan(Marker.GetBounds().Center(), center);
    }

    /// <summary>
    /// 画面中央へ移動し直す
    /// </summary>
    internal void RecenterView()
    {
        System.Windows.Size size = Canvas.ActualSize;
        Vector2d center = new(size.Width * 0.5, size.Height * 0.5);
        Canvas.Zoom.Pan(Marker.GetBounds().Center(), center);
    }

    /// <summary>
    /// スクロールバーの値を一段階動かす
    /// </summary>
    internal bool NudgeValue(double delta)
    {
        if (Marker is null || Canvas.ActualSize.IsEmpty)
        {
            return false;
        }
        double magnification = Math.Max(Canvas.Zoom.Scale, _magnifyMax);
        double step = _magnifyRoundDigit / magnification;
        double value = ScrollBar.Value + (delta < 0 ? step : -step);
        ScrollBar.Value = Math.Clamp(value, ScrollBar.Minimum, ScrollBar.Maximum);
        return true;
    }

    /// <summary>
    /// スクロールバーの値に合わせて表示位置を移動する
    /// </summary>
    void ScrollToValue(double value)
    {
        if (_isDragging || Marker is null || Canvas.ActualSize.IsEmpty)
        {
            return;
        }
        Vector2d screenPos = new(0, Canvas.ActualSize.Height / 2);
        Vector2d worldPos = Canvas.PointToWorld(screenPos);
        worldPos = new Vector2d(_prevMouseX + Math.Clamp(value, ScrollBar.Minimum, ScrollBar.Maximum), worldPos.Y);
        Canvas.Zoom.Pan(worldPos, screenPos);
    }

    /// <summary>
    /// 表示位置からスクロールバーを更新する
    /// </summary>
    internal void CaptureDragOrigin()
    {
        if (_isDragging)
        {
            return;
        }
        if (Marker is null || Canvas.ActualSize.IsEmpty)
        {
            _prevMouseX = 0;
            UpdateScrollBar(0, 0, 0, 0, 0);
            return;
        }
        double magnification = Math.Max(Canvas.Zoom.Scale, _magnifyMax);
        double viewWidth = Math.Max(1.0, Canvas.ActualSize.Width) / magnification;
        BoundsD bounds = Marker.GetBounds();
        foreach (var part in Marker.Places)
        {
            bounds.Union(part.PlaceBounds);
        }
        _prevMouseX = bounds.Left;

        double contentWidth = bounds.Width;
        double maximum = Math.Max(0, contentWidth - viewWidth);
        Vector2d screenPos = new(0, Canvas.ActualSize.Height / 2);
        double offset = Canvas.PointToWorld(screenPos).X - _prevMouseX;
        double value = Math.Clamp(offset, 0, maximum);
        UpdateScrollBar(0, maximum, value, Math.Min(contentWidth, viewWidth), _magnifyRoundDigit / magnification);
        if (Math.Abs(offset - value) > _almostZero)
        {
            ScrollToValue(value);
        }
    }

    /// <summary>
    /// スクロールバーの範囲と値を設定する
    /// </summary>
    void UpdateScrollBar(double minimum, double maximum, double value, double viewportSize, double smallChange)
    {
        _isDragging = true;
        try
        {
            ScrollBar.Minimum = minimum;
            ScrollBar.Maximum = maximum;
            ScrollBar.ViewportSize = viewportSize;
            ScrollBar.SmallChange = smallChange;
            ScrollBar.Value = value;
        }
        finally
        {
            _isDragging = false;
        }
    }

    /// <summary>
    /// すべて選択
    /// </summary>
    [ReactiveCommand(CanExecute = nameof(_hasMarkerAvailable))]
    internal override void SelectAll()
    {
        Marker.PlaceSelection.SelectAll();
        Canvas.Invalidate();
    }

    /// <summary>
    /// 選択解除
    /// </summary>
    [ReactiveCommand(CanExecute = nameof(_hasMarkerAvailable))]
    internal override void UnselectAll()
    {
        Marker.PlaceSelection.Clear();
        Canvas.Invalidate();
    }

    [ReactiveCommand(CanExecute = nameof(_anyPartAvailable))]
    public async Task PlaceOne()
    {
        if (Project is null)
        {
            return;
        }
        if (Project.Markers.Count == 0)
        {
            return;
        }
        var parts = GetSelectedOrAllParts(Marker.Parts.Selection, 1);
        if (parts.Count == 0)
        {
            return;
        }
        if (Workspace.Nester.Settings.PlacePolicy == NestPlacePolicy.InsideOrOuside)
        {
            await PlaceCore(parts);
        }
        else
        {
            await Workspace.Nester.PlaceAsync(parts);
        }
    }

    [ReactiveCommand(CanExecute = nameof(_anyPartAvailable))]
    public async Task PlaceParts()
    {
        if (Project is null)
        {
            return;
        }
        var parts = GetSelectedOrAllParts(Marker.Parts.Selection);
        if (parts.Count == 0)
        {
            return;
        }
        if (Workspace.Nester.Settings.PlacePolicy == NestPlacePolicy.InsideOrOuside)
        {
            await PlaceCore(parts);
        }
        else
        {
            await Workspace.Nester.PlaceAsync(parts);
        }
    }

    [ReactiveCommand(CanExecute = nameof(_anyPartAvailable))]
    public async Task PlacePartsAll()
    {
        if (Project is null)
        {
            return;
        }
        if (Marker is null)
        {
            return;
        }
        var selectedParts = Marker.Parts.Selection.Select(c => c.Master).Distinct().ToHashSet();
        if (selectedParts.Count == 0)
        {
            return;
        }
        var elements = Marker.Parts.Where(c => selectedParts.Contains(c.Master));
        var parts = Marker.GetPlaceableUnits(elements, null, null, true);
        if (parts.Count == 0)
        {
            return;
        }
        if (Workspace.Nester.Settings.PlacePolicy == NestPlacePolicy.InsideOrOuside)
        {
            await PlaceCore(parts);
        }
        else
        {
            await Workspace.Nester.PlaceAsync(parts);
        }
    }

    private List<MkPart> GetSelectedOrAllParts(IEnumerable<MkPart> elements, int? group = null)
    {
        if (Marker is null)
        {
            return [];
        }
        return Marker.GetPlaceableUnits(elements, null, group, true);
    }

    async System.Threading.Tasks.Task PlaceCore(List<MkPart> parts)
    {
        if (parts.Count == 0)
        {
            return;
        }

        var options = new NestOptions()
        {
            MaxTime = TimeSpan.FromSeconds(1),
        };

        var items = new List<MkPart>();
        items.AddRange(Marker.Parts);
        var solver = new NestSolver(Marker.NestCache, Marker, items.AsReadOnly(), parts, options, false);

        using var busy = new BusyIndicator(Workspace.Nester, false);
        await Task.Run(() => RunNesting(solver));
    }

    /// <summary>
    /// 自動配置を実行し、結果をUIスレッドで反映する
    /// </summary>
    void RunNesting(NestSolver solver)
    {
        var profile = solver.Run(CancellationToken.None);
        Application.Current.Dispatcher.Invoke(() => ApplyNestProfile(profile));
    }

    /// <summary>
    /// 自動配置の結果を反映する
    /// </summary>
    void ApplyNestProfile(NestProfile profile)
    {
        Marker.PlaceSelection.Clear();
        if (History.Execute(c => c.AddPlace(Marker, profile.PlacesSuccess, true), false))
        {
            profile.PlacesSuccess.ForEach(c => c.Part.IsSelected = true);
        }
    }

    [ReactiveCommand(CanExecute = nameof(_placeAvailable))]
    public void Unplace()
    {
        if (Project is null)
        {
            return;
        }
        if (Marker is null)
        {
            return;
        }

        var parts = Marker.PlaceSelection.Where(c => !c.IsLocked).ToList();
        if (parts.Count == 0)
        {
            return;
        }

        if (History.Execute(c => c.RemovePlace(parts, true), false))
        {
            foreach (var part in parts)
            {
                part.IsSelected = true;
            }
            Canvas.Invalidate();
            Stack.Canvas.Invalidate();
            PropertyEdit.Refresh();
            Marker.Invalidate();
            Main.RefreshStatusBar();
        }
    }

    [ReactiveCommand(CanExecute = nameof(_placeAvailable))]
    public void UnplaceAll()
    {
        if (Project is null)
        {
            return;
        }
        if (Marker is null)
        {
            return;
        }

        var parts = Marker.Parts.Where(c => !c.IsLocked).ToList();

        if (parts.Count == 0)
        {
            return;
        }

        if (History.Execute(c => c.RemovePlace(parts, true), false))
        {
            foreach (var part in parts)
            {
                part.IsSelected = true;
            }
            PropertyEdit.Refresh();
            Canvas.Invalidate();
            Stack.Canvas.Invalidate();
            Marker.Invalidate();
            Main.RefreshStatusBar();
        }
    }

    internal void AddPlaces(IReadOnlyList<(MkPart Part, Point64 Point)> states, bool forceInside)
    {
        if (Marker is null)
        {
            return;
        }
        if (states.Count == 0)
        {
            return;
        }

        Marker.PlaceSelection.Clear();

        var items = Marker.Places.ToList();
        var placements = new List<(MkPart Part, Point64 Point)>();

        foreach (var (part, point) in states)
        {
            var parts = Marker.GetPlaceableUnits([part], items, 1, false);
            var t = parts.FirstOrDefault();
            if (t is not null)
            {
                items.Add(t);
                placements.Add((t, point));
            }
        }

        if (placements.Count == 0)
        {
            return;
        }

        foreach (var (part, point) in placements)
        {
            part.PlaceOffset64 = point;
            part.PlaceAngle = part.DefaultAngle;
            part.IsPlaceFlipped = false;
        }

        bool fillPlaces = forceInside ? placements.Count == 1 : false;

        if (History.Execute(c => placements.Select(item => c.AddPlace(Marker, item.Part, fillPlaces)), false))
        {
            foreach (var (part, _) in placements)
            {
                part.IsSelected = true;
                part.InvalidatePlacement();
            }
        }
    }

    internal void MovePlace(IList<MkPart> parts, Vector2d diff)
    {
        if (History.Execute(c => c.MovePlace(Marker, parts, diff, Magnetic), false))
        {
            foreach (var item in parts)
            {
                item.InvalidatePlacement();
            }
            CaptureDragOrigin();
        }
    }

    internal void MovePart(MkPart part, Vector2d point)
    {
        Marker.PlaceSelection.Clear();
        var movedPart = Marker.GetPlaceableUnits([part], null, 1, false).FirstOrDefault();
        if (movedPart is null)
        {
            return;
        }
        movedPart.PlaceOffset64 = part.PlaceOffset64;
        movedPart.PlaceAngle = part.PlaceAngle;
        movedPart.IsPlaceFlipped = part.IsPlaceFlipped;
        if (History.Execute(c => c.AddPlaceMove(Marker, movedPart, point, Magnetic), false))
        {
            movedPart.IsSelected = true;
            movedPart.InvalidatePlacement();
        }
    }

    [ReactiveCommand(CanExecute = nameof(_placeAvailable))]
    void RotatePlace()
    {
        if (Marker is null)
        {
            return;
        }
        if (!Marker.PlaceSelection.Any())
        {
            return;
        }

        var parts = Marker.PlaceSelection.Where(c => !c.IsLocked);
        if (History.Execute(c => c.RotatePlace(parts, Magnetic), false))
        {
            foreach (var item in Marker.PlaceSelection)
            {
                item.IsSelected = true;
            }
        }
    }

    [ReactiveCommand(CanExecute = nameof(_placeAvailable))]
    internal void Slide(MoveDirection direction)
    {
        if (Marker is null)
        {
            return;
        }

        var selected = Marker.PlaceSelection.Where(c => c.CanMove()).ToList();
        if (selected.Count == 0)
        {
            return;
        }
        if (selected.Count > 1000)
        {
            return;
        }

        var nonselected = Marker.Places.Except(selected).ToList();
        var unbound = BoundsD.Union(nonselected.Select(c => c.PlaceBounds));
        double slideLength = Math.Max(Marker.Length, unbound.IsEmpty ? 0 : unbound.Right) + 10.0;

        var (deltaX, deltaY) = direction.UnitVecor();
        History.Execute(c => c.SlidePlaces(Marker, selected, new Vector2d(deltaX, deltaY), slideLength), false);
    }

    [ReactiveCommand(CanExecute = nameof(_placeAvailable))]
    internal bool TryMoveSlight(MoveDirection direction)
    {
        var tuple = direction.UnitVecor();
        double x = tuple.Item1;
        double y = tuple.Item2;
        return MoveSlight(x * MoveStep, y * MoveStep);
    }

    public bool MoveSlight(double dx, double dy)
    {
        var part = Marker.PlaceSelection.FirstOrDefault();
        if (part is null)
        {
            return false;
        }
        if (dx == 0 && dy == 0)
        {
            return false;
        }

        double rotation = part.PlaceAngle;
        Point64 position = part.PlaceOffset64 + new Point64((long)Math.Round(dx * MkPart.ExactScale), (long)Math.Round(dy * MkPart.ExactScale));
        if (History.Execute(c => c.SetPlaceAngleOffset(part, rotation, position, null, false), true))
        {
            return true;
        }
        return false;
    }

    [ReactiveCommand(CanExecute = nameof(_placeAvailable))]
    internal bool RotateSlight(RotateDirection direction)
    {
        double angle = direction switch
        {
            RotateDirection.CounterClockWise => AngleStep,
            RotateDirection.Clockwise => -AngleStep,
            _ => 0,
        };
        return RotateSlight(angle);
    }

    public bool RotateSlight(double angle)
    {
        var part = Marker.PlaceSelection.FirstOrDefault();
        if (part is null)
        {
            return false;
        }
        if (angle == 0)
        {
            return false;
        }

        Point64 position = part.PlaceOffset64;
        return History.Execute(c => c.SetPlaceAngleOffset(part, part.PlaceAngle + angle, position, null, false), true);
    }

    [ReactiveCommand(CanExecute = nameof(_placeAvailable))]
    internal void Lock()
    {
        if (Marker is null || History is null)
        {
            throw new NullReferenceException();
        }

        if (History.Execute(LockMementos, false))
        {
            PropertyEdit.Refresh();
            if (Workspace is WorkspaceViewModel workspaceViewModel)
            {
                workspaceViewModel.IsModify = true;
            }
            if (Layout is LayoutViewModel layoutViewModel)
            {
                layoutViewModel.Canvas.Invalidate();
            }
        }
    }

    [ReactiveCommand(CanExecute = nameof(_placeAvailable))]
    internal void Unlock()
    {
        if (Marker is null || History is null)
        {
            throw new NullReferenceException();
        }

        if (History.Execute(UnlockMementos, false))
        {
            PropertyEdit.Refresh();
            if (Workspace is WorkspaceViewModel workspaceViewModel)
            {
                workspaceViewModel.IsModify = true;
            }
            if (Layout is LayoutViewModel layoutViewModel)
            {
                layoutViewModel.Canvas.Invalidate();
            }
        }
    }

    [ReactiveCommand(CanExecute = nameof(_placeAvailable))]
    public void Group()
    {
        if (Project is null)
        {
            return;
        }
        if (Marker is null)
        {
            return;
        }

        var parts = Marker.PlaceSelection.ToList();

        if (parts.Count < 2)
        {
            return;
        }
        History.Execute(c => c.MakePlaceGroup(parts), false);
        Canvas.Invalidate();
    }

    [ReactiveCommand(CanExecute = nameof(_placeAvailable))]
    public void Ungroup()
    {
        if (Project is null)
        {
            return;
        }
        if (Marker is null)
        {
            return;
        }

        var parts = Marker.PlaceSelection.ToList();

        if (parts.Count == 0)
        {
            return;
        }
        History.Execute(c => c.SetPlaceGroup(parts, 0), false);
        Canvas.Invalidate();
    }

    [ReactiveCommand(CanExecute = nameof(_allPlaceAvailable))]
    public void RotateAllPlace()
    {
        if (Marker is null)
        {
            return;
        }

        var parts = Marker.Parts.ToList();

        if (parts.Count == 0)
        {
            return;
        }

        if (MessageBox.Show(Resources.Strings.ConfirmRotateAllPlace, Resources.Strings.Confirm, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK)
        {
            return;
        }

        double centerX = Marker.GetUsedLength();
        double centerY = Marker.Width;

        if (History.Execute(c => parts.Select(part => BuildRotateAllMemento(c, part, centerX, centerY)), false))
        {
            Canvas.Invalidate();
            Stack?.Canvas.Invalidate();
            PropertyEdit.Refresh();
            Marker.Invalidate();
            Main.RefreshStatusBar();
        }
    }

    /// <summary>
    /// 部品を180度回転させる履歴を作る
    /// </summary>
    IMemento BuildRotateAllMemento(UndoContext context, MkPart part, double centerX, double centerY)
    {
        double rotation = (part.PlaceAngle + 180.0) % 360.0;
        Rect64 current = part.PlaceExactBounds64;
        Point64 position = new(
            part.PlaceOffset64.X + (long)Math.Round(centerX * MkPart.ExactScale) - current.right - current.left,
            part.PlaceOffset64.Y + (long)Math.Round(centerY * MkPart.ExactScale) - current.bottom - current.top);
        return context.SetPlaceAngleOffset(part, rotation, position, true, true);
    }

    IEnumerable<IMemento> LockMementos(UndoContext context)
    {
        return context.SetPlaceLock(Marker.PlaceSelection, true);
    }

    IEnumerable<IMemento> UnlockMementos(UndoContext context)
    {
        return context.SetPlaceLock(Marker.PlaceSelection, false);
    }
    #endregion
}
