using ReactiveUI;
using ReactiveValidation;
using SkiaSharp;
using SkiaSharp.Views.Desktop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Zenretia.Geometrics;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Models;
using Zenretia.Nest.Painting;
using Zenretia.Nest.Tools;
using Zenretia.Numerics;
using Zenretia.UI;
using Zenretia.UI.ViewModels;

namespace Zenretia.Nest.ViewModels;

/// <summary>
/// Repräsentiert die Kartendarstellung.
/// </summary>
public class CardViewModel : PartArrangeViewModel {
    public const int ItemWidth = 120;
    public const int MiniatureHeight = 100;
    public const int SizeItemHeight = 16;
    public const string _EllipsisText = "...";
    public const int _SizeNameDrawMinLength = 4;
    public const float _SizeNameAndQuantityGapWidth = 4f;
    private readonly ScrollBarViewModel _scrollBar = new();
    private readonly CanvasViewModel _canvas;
    private readonly MkPainter _painter;
    private readonly MkCardTool _tool;
    private bool _isVisible;
    private bool _showCardBorder;
    private readonly List<CardItem> _items = [];
    private int _columns;
    private int _rows;
    private bool _needsArrange = true;
    #region Drag & Drop
    private CardItem _startItem;
    private int _startSizeIndex;
    private CardItem _activeItem;
    private int _activeSizeIndex;
    #endregion
    private readonly CardDragDrop _dragDrop;
    private bool _isSharedMiniatureScale;
    private double _miniatureScale;
    private int _totalQuantity;
    private string _sortKey;
    private string _labelMode;
    private readonly IObservable<bool> _hasProject;
    private ReactiveCommand<RxVoid, bool> _selectHorizontalCommand;
    private ReactiveCommand<RxVoid, bool> _selectVerticalCommand;
    private ReactiveCommand<RxVoid, RxVoid> _moveUpCommand;
    private ReactiveCommand<RxVoid, RxVoid> _moveDownCommand;
    private ReactiveCommand<RxVoid, RxVoid> _moveLeftCommand;
    private ReactiveCommand<RxVoid, RxVoid> _moveRightCommand;
    private ReactiveCommand<RxVoid, RxVoid> _extendUpCommand;
    private ReactiveCommand<RxVoid, RxVoid> _extendDownCommand;
    private ReactiveCommand<RxVoid, RxVoid> _extendLeftCommand;
    private ReactiveCommand<RxVoid, RxVoid> _extendRightCommand;
    private ReactiveCommand<string, RxVoid> _sortCommand;
    private ReactiveCommand<RxVoid, RxVoid> _switchMiniatureScaleCommand;
    private ReactiveCommand<string, RxVoid> _setLabelModeCommand;

    /// <summary>
    /// Initialisiert die Ansicht.
    /// </summary>
    /// <param name="main">Die Hauptansicht.</param>
    /// <param name="work">Die Arbeitsansicht.</param>
    public CardViewModel(MainViewModel main, WorkspaceViewModel work) : base(main, work) {
        _hasProject = main.HasProject;
        LabelMode = null;
        _canvas = MakeCanvasViewModel();
        _painter = new MkPainter();
        _tool = new MkCardTool(main, work, Canvas);
        _dragDrop = new CardDragDrop(main);
        this.WhenAnyValue(x => x.ScrollBar.Value).Subscribe(_ => ScrollToValue(ScrollBar.Value));
        this.WhenAnyValue(x => x.Project, x => x.SortKey, x => x.IsSharedMiniatureScale).Subscribe(_ => InvalidateMeasure());
        this.WhenAnyValue(x => x.Canvas.ActualSize).Subscribe(size => InvalidateMeasure());
        this.WhenAnyValue(x => x.IsVisible).Where(x => x).Subscribe(_ => InvalidateMeasure());
        this.WhenAnyValue(x => x.LabelMode).Subscribe(_ => App.InvalidateLayout(Canvas));
        this.WhenAnyValue(x => x.Marker).Subscribe(_ => InvalidateMeasure());
    }

    public ScrollBarViewModel ScrollBar => _scrollBar;

    public CanvasViewModel Canvas => _canvas;

    public MkPainter Painter => _painter;

    public MkCardTool Tool => _tool;

    public CardDragDrop DragDrop => _dragDrop;

    public bool IsVisible {
        get => _isVisible;
        set => this.RaiseAndSetIfChanged(ref _isVisible, value);
    }

    public bool ShowCardBorder {
        get => _showCardBorder;
        set => _showCardBorder = value;
    }

    public List<CardItem> Items => _items;

    public int Columns {
        get => _columns;
        set => _columns = value;
    }

    public int Rows {
        get => _rows;
        set => _rows = value;
    }

    public CardItem StartItem {
        get => _startItem;
        private set => _startItem = value;
    }

    public int StartSizeIndex {
        get => _startSizeIndex;
        private set => _startSizeIndex = value;
    }

    public CardItem ActiveItem {
        get => _activeItem;
        private set => _activeItem = value;
    }

    public int ActiveSizeIndex {
        get => _activeSizeIndex;
        private set => _activeSizeIndex = value;
    }

    public bool IsSharedMiniatureScale {
        get => _isSharedMiniatureScale;
        set => this.RaiseAndSetIfChanged(ref _isSharedMiniatureScale, value);
    }

    public double MiniatureScale {
        get => _miniatureScale;
        private set => this.RaiseAndSetIfChanged(ref _miniatureScale, value);
    }

    public int TotalQuantity {
        get => _totalQuantity;
        private set => this.RaiseAndSetIfChanged(ref _totalQuantity, value);
    }

    public string SortKey {
        get => _sortKey;
        private set => this.RaiseAndSetIfChanged(ref _sortKey, value);
    }

    public string LabelMode {
        get => _labelMode;
        private set => this.RaiseAndSetIfChanged(ref _labelMode, value);
    }

    public ReactiveCommand<RxVoid, bool> SelectHorizontalCommand => _selectHorizontalCommand ??= ReactiveCommand.Create(SelectSameSizeHorizontal);

    public ReactiveCommand<RxVoid, bool> SelectVerticalCommand => _selectVerticalCommand ??= ReactiveCommand.Create(SelectSameSizeVertical);

    public ReactiveCommand<RxVoid, RxVoid> MoveUpCommand => _moveUpCommand ??= ReactiveCommand.Create(ExecuteMoveUp);

    public ReactiveCommand<RxVoid, RxVoid> MoveDownCommand => _moveDownCommand ??= ReactiveCommand.Create(ExecuteMoveDown);

    public ReactiveCommand<RxVoid, RxVoid> MoveLeftCommand => _moveLeftCommand ??= ReactiveCommand.Create(MoveLeft);

    public ReactiveCommand<RxVoid, RxVoid> MoveRightCommand => _moveRightCommand ??= ReactiveCommand.Create(MoveRight);

    public ReactiveCommand<RxVoid, RxVoid> ExtendUpCommand => _extendUpCommand ??= ReactiveCommand.Create(ExtendUp);

    public ReactiveCommand<RxVoid, RxVoid> ExtendDownCommand => _extendDownCommand ??= ReactiveCommand.Create(ExtendDown);

    public ReactiveCommand<RxVoid, RxVoid> ExtendLeftCommand => _extendLeftCommand ??= ReactiveCommand.Create(ExtendLeft);

    public ReactiveCommand<RxVoid, RxVoid> ExtendRightCommand => _extendRightCommand ??= ReactiveCommand.Create(ExtendRight);

    public ReactiveCommand<string, RxVoid> SortCommand => _sortCommand ??= ReactiveCommand.Create<string>(Sort);

    public ReactiveCommand<RxVoid, RxVoid> SwitchMiniatureScaleCommand => _switchMiniatureScaleCommand ??= ReactiveCommand.Create(SwitchMiniatureScale);

    public ReactiveCommand<string, RxVoid> SetLabelModeCommand => _setLabelModeCommand ??= ReactiveCommand.Create<string>(SetLabelMode);

    private CanvasViewModel MakeCanvasViewModel() {
        var canvas = new CanvasViewModel(false);
        canvas.MouseInput.MouseMove += (o, e) => { Main.ActiveCanvas = Canvas; };
        canvas.MouseInput.QueryCursor += (o, e) => {
            var tool = Tool; //zu lange nullsafe
            if (tool is null) return;
            tool.QueryCursor(o, e);
        };
        canvas.MouseInput.MouseWheel += (o, e) => {
            var tool = Tool; //zu lange nullsafe
            if (tool is null) return;
            tool.MouseWheel(o, e);
        };
        canvas.MouseInput.MouseLeave += (o, e) => {
            var tool = Tool; //zu lange nullsafe
            if (tool is null) return;
            tool.MouseLeave(o, e);
        };
        canvas.MouseInput.MouseDown += (o, e) => {
            var tool = Tool; //zu lange nullsafe
            if (tool is null) return;
            tool.MouseDown(o, e);
        };
        canvas.MouseInput.MouseMove += (o, e) => {
            var tool = Tool; //zu lange nullsafe
            if (tool is null) return;
            tool.MouseMove(o, e);
        };
        canvas.MouseInput.MouseDrag += (o, e) => {
            var tool = Tool; //zu lange nullsafe
            if (tool is null) return;
            tool.MouseDrag(o, e);
        };
        canvas.MouseInput.MouseUp += (o, e) => {
            var tool = Tool; //zu lange nullsafe
            if (tool is null) return;
            tool.MouseUp(o, e);
        };
        canvas.KeyInput.PreviewKeyDown += (o, e) => {
            var tool = Tool; //zu lange nullsafe
            if (tool is null) return;
            tool.KeyDown(o, e);
        };
        canvas.KeyInput.PreviewKeyUp += (o, e) => {
            var tool = Tool; //zu lange nullsafe
            if (tool is null) return;
            tool.KeyUp(o, e);
        };
        canvas.PaintSurface += (o, e) => PaintSurface(e);
        canvas.Maniplation.ManiplationStarting += (o, e) => e.Mode = ManipulationModes.Scale | ManipulationModes.Translate;
        canvas.Maniplation.ManiplationDelta += ProcessManipulate;
        return canvas;
    }

    public void InvalidateMeasure() {
        _needsArrange = true;
        App.InvalidateLayout(Canvas);
    }

    private void ArrangeItems(int columns) {
        var startItem = StartItem;
        var startSizeIndex = StartSizeIndex;
        _items.Clear();
        _needsArrange = false;
        if (Project is null || Marker?.Parts.Count == 0) {
            Columns = 0;
            Rows = 0;
            ScrollBar.Maximum = 0;
            _items.Clear();
            return;
        }
        Columns = columns;
        var items = LayoutItems().ToList();
        _items.AddRange(items);
        Rows = int.Max(0, (items.Count - 1) / Columns + 1);
        TotalQuantity = _items.SelectMany(x => x.Parts).Sum(x => x.Quantity);
        UpdateMiniatureScale();
        RestoreSelection();
        UpdateScrollBar();

        IEnumerable<CardItem> GroupItems() {
            var groups = Marker.Parts.Where(x => x.IsActive).GroupBy(x => (x.Name, x.IsReverse)).ToList();
            switch (SortKey) {
                case nameof(MkPart.Name):
                    groups = groups.OrderBy(x => x.Key.Name).ToList();
                    break;
                case nameof(MkPart.Area):
                    groups = groups.OrderByDescending(x => x.Sum(part => part.Area)).ToList();
                    break;
            }
            var sizeIndexes = Marker.Bundle.Items.Keys.Select((size, index) => (size, index)).ToDictionary(x => x.size, x => x.index);
            var unknownIndex = -1;
            foreach (var group in groups) {
                var parts = group.OrderBy(part => sizeIndexes.TryGetValue(part.Size, out var index) ? index : unknownIndex--).ToList();
                yield return new CardItem(parts);
            }
        }

        IEnumerable<CardItem> LayoutItems() {
            var cards = GroupItems().ToList();
            var number = 0;
            var column = 0;
            var row = 0;
            var top = 0.0;
            if (cards.Count == 0) yield break;
            var rowHeight = MiniatureHeight + cards.Max(x => x.SizeItems.Length) * SizeItemHeight;
            foreach (var card in cards) {
                card.Index = number++;
                card.Row = row;
                card.Column = column++;
                card.Y = top;
                card.Width = ItemWidth;
                card.MiniatureHeight = MiniatureHeight;
                card.SizeItemHeight = SizeItemHeight;
                card.Height = rowHeight;
                if (column >= Columns) {
                    column = 0;
                    row++;
                    top += rowHeight;
                }
                yield return card;
            }
        }

        void RestoreSelection() {
            if (ActiveItem is not null) {
                ActiveItem = _items.SingleOrDefault(x => x.Part == ActiveItem.Part && x.Part.IsReverse == ActiveItem.Part.IsReverse);
            }
            if (ActiveItem is null) {
                ActiveSizeIndex = -1;
            }
            if (startItem is not null) {
                StartItem = _items.SingleOrDefault(x => x.Part == startItem.Part && x.Part.IsReverse == startItem.Part.IsReverse);
                StartSizeIndex = StartItem is null ? -1 : int.Min(startSizeIndex, StartItem.SizeItems.Length - 1);
                return;
            }
            StartItem = null;
            StartSizeIndex = -1;
        }

        void UpdateScrollBar() {
            ScrollBar.SmallChange = SizeItemHeight;
            ScrollBar.Maximum = items.Count <= 0 ? 0 : Math.Max(0, items.Max(x => x.Bounds.Bottom) - Canvas.ActualSize.Height);
            ClampScrollOffset();
        }
    }

    private void UpdateMiniatureScale() {
        if (IsSharedMiniatureScale && _items.Count > 0) {
            var maxWidth = _items.Max(x => x.Part.Bounds.Width);
            var maxHeight = _items.Max(x => x.Part.Bounds.Height);
            var margin = CardItem.MiniatureMargin;
            MiniatureScale = Math.Min((ItemWidth - margin - margin) / maxWidth, (MiniatureHeight - margin - margin) / maxHeight);
        } else {
            MiniatureScale = 0;
        }
        App.InvalidateLayout(Canvas);
    }

    private void PaintSurface(SKPaintSurfaceEventArgs e) {
        var columns = int.Max(1, e.Info.Width / ItemWidth);
        if (columns != Columns || _needsArrange) {
            ArrangeItems(columns);
        }
        var canvas = e.Surface.Canvas;
        canvas.Clear(SKColors.Transparent);
        if (Project is null || _items.Count == 0) return;
        var itemFont = Painter.CardSizeFont;
        var ellipsisWidth = itemFont.MeasureText(_EllipsisText, Painter.CardTextForeground);
        using (new SKAutoCanvasRestore(canvas)) {
            var matrix = Canvas.Zoom.MatrixToView.ToSKMatrix();
            canvas.SetMatrix(matrix);
            var visibleTop = (float)ScrollBar.Value;
            var visibleBottom = (float)(visibleTop + Canvas.ActualSize.Height);
            foreach (var item in _items) {
                var outer = item.Bounds;
                if (outer.Bottom < visibleTop) continue;
                if (outer.Top > visibleBottom) break;
                canvas.DrawRect(BoundsD.ToSKRect(item.Bounds), Painter.CardBackgroundFill);
                Painter.DrawCardMiniature(canvas, item, MiniatureScale);
                switch (LabelMode) {
                    case nameof(MkPart.Size):
                        Painter.DrawCardLargeLabel(canvas, item, x => x.Size?.ToString());
                        break;
                    case nameof(MkPart.Quantity):
                        Painter.DrawCardLargeLabel(canvas, item, x => x.Remaining == 0 ? $"{x.OrderQuantity}" : $"{x.Remaining}/{x.OrderQuantity}");
                        break;
                    case "Constructor":
                        Painter.DrawCardLargeLabel(canvas, item, x => x.Rotation.ToString());
                        break;
                    case "Selection":
                        Painter.DrawCardLargeLabel(canvas, item, x => x.IsReverse ? "IsSelectionText" : null);
                        break;
                }
                var text = item.LabelBlock;
                var org = new SKPoint((float)item.X + CardItem.TextMargin, (float)item.MiniatureBounds.Bottom - text.MeasuredHeight);
                text.Paint(canvas, org);
                var margin = CardItem.PartMargin;
                var boxSize = SizeItemHeight - margin - margin;
                for (var partIndex = 0; partIndex < item.SizeItems.Length; partIndex++) {
                    var inner = item.GetSizeItemBounds(partIndex);
                    var part = item.SizeItems[partIndex];
                    if (part.IsSelected) canvas.DrawRect(BoundsD.ToSKRect(inner), Painter.CardSelectionFill);
                    var sizeText = part.Size.Name;
                    var positionText = string.Empty;
                    if (part.Remaining == 0) {
                        positionText = string.Concat(part.PlaceCount, "/", part.OrderQuantity);
                    } else {
                        positionText = string.Concat(part.PlaceCount, "/", part.OrderQuantity, " (", part.Remaining);
                    }
                    using var itemFill = SKPaintFactory.Fill(part.Size.Color, 0f);
                    var itemBox = BoundsD.ToSKRect(BoundsD.FromRect(inner.Left + margin, inner.Top + margin, boxSize, boxSize));
                    var sizeTextLeft = (float)(inner.Left + margin + boxSize + margin);
                    var textBaseline = (float)(inner.Bottom - CardItem.TextMargin);
                    canvas.DrawRect(itemBox, itemFill);
                    canvas.DrawRect(itemBox, Painter.CardBorderStroke);
                    var itemTextPaint = part.IsSelected ? Painter.CardSelectionForeground : Painter.CardTextForeground;
                    var positionTextWidth = itemFont.MeasureText(positionText, itemTextPaint);
                    var positionTextLeft = (float)inner.Right - positionTextWidth - margin;
                    var sizeTextMaxWidth = positionTextLeft - sizeTextLeft - _SizeNameAndQuantityGapWidth;
                    var sizeTextWidth = itemFont.MeasureText(sizeText, itemTextPaint);
                    if (sizeText.Length > _SizeNameDrawMinLength && sizeTextWidth > sizeTextMaxWidth) {
                        var low = _SizeNameDrawMinLength;
                        var high = sizeText.Length;
                        var maxWidth = sizeTextMaxWidth - ellipsisWidth;
                        while (low < high) {
                            int mid = (low + high) / 2;
                            if (itemFont.MeasureText(sizeText.Substring(0, mid), itemTextPaint) + ellipsisWidth <= maxWidth) {
                                low = mid + 1;
                            } else {
                                high = mid;
                            }
                        }
                        sizeText = string.Concat(sizeText.Substring(0, low), _EllipsisText);
                    }
                    canvas.DrawText(sizeText, sizeTextLeft, textBaseline, SKTextAlign.Left, itemFont, itemTextPaint);
                    canvas.DrawText(positionText, positionTextLeft, textBaseline, SKTextAlign.Left, itemFont, itemTextPaint);
                }
                if (ShowCardBorder) canvas.DrawRect(BoundsD.ToSKRect(item.Bounds), Painter.CardBorderStroke);
            }
            if (StartItem is not null && StartSizeIndex is not -1 && (StartItem != ActiveItem || StartSizeIndex != ActiveSizeIndex)) {
                var inner = StartItem.GetSizeItemBounds(StartSizeIndex);
                canvas.DrawRect(BoundsD.ToSKRect(inner), Painter.CardStartBorderStroke);
            }
            if (ActiveItem is not null && ActiveSizeIndex is not -1) {
                var inner = ActiveItem.GetSizeItemBounds(ActiveSizeIndex);
                canvas.DrawRect(BoundsD.ToSKRect(inner), Painter.CardActiveBorderStroke);
            }
            Tool?.Paint(canvas);
        }
    }

    public int GetItemIndex(int row, int col) => col switch {
        < 0 => -1,
        _ => row switch {
            < 0 => -1,
            _ => row * Columns + col
        }
    };

    public CardItem? HitTestItem(Vector2d pos) {
        foreach (var item in _items) {
            if (item.Bounds.Contains(pos)) return item;
        }
        return null;
    }

    public void ScrollToValue(double pos) => Canvas.Zoom.Pan(new(0, pos), new(0, 0));

    internal bool ClampScrollOffset() {
        if (ActiveItem is null) {
            if (ScrollBar.Value > ScrollBar.Maximum) ScrollBar.Value = ScrollBar.Maximum;
            return false;
        }
        var scrollTop = ScrollBar.Value;
        var itemBounds = ActiveItem.Bounds;
        var value = scrollTop;
        var scrollBottom = scrollTop + Canvas.ActualSize.Height;
        if (itemBounds.Bottom > scrollBottom) {
            value = scrollTop + itemBounds.Bottom - scrollBottom;
        } else if (itemBounds.Top < scrollTop) {
            value = itemBounds.Top;
        }
        if (value != scrollTop) {
            ScrollBar.Value = value;
            return true;
        }
        return false;
    }

    internal override void SelectAll() {
        base.SelectAll();
        App.InvalidateLayout(Canvas);
    }

    internal override void UnselectAll() {
        ClearActive();
        Marker.Parts.Selection.Clear();
        App.InvalidateLayout(Canvas);
    }

    internal bool SelectSameSizeHorizontal() {
        if (ActiveItem is null) return false;
        if (ActiveSizeIndex is -1) return false;
        var sizes = Marker.Parts.Selection.Select(x => x.Size).Distinct().ToList();
        var sizeCount = 0;
        foreach (var item in _items) {
            foreach (var part in item.Parts) {
                if (part.IsSelected) continue;
                if (sizes.Contains(part.Size)) {
                    part.IsSelected = true;
                    ++sizeCount;
                }
            }
        }
        if (sizeCount is 0) return false;
        App.InvalidateLayout(Canvas);
        return true;
    }

    internal bool SelectSameSizeVertical() {
        if (ActiveItem is null) return false;
        if (ActiveSizeIndex is -1) return false;
        var sizeCount = 0;
        foreach (var item in _items.Where(x => x.Parts.Any(x => x.IsSelected)).ToList()) {
            foreach (var part in item.Parts) {
                if (part.IsSelected) continue;
                part.IsSelected = true;
                ++sizeCount;
            }
        }
        if (sizeCount is 0) return false;
        App.InvalidateLayout(Canvas);
        return true;
    }

    internal void SelectInside(CardItem start, CardItem active) {
        if (start is null) {
            start = active;
        }
        var min = int.Min(start.Index, active.Index);
        var max = int.Max(start.Index, active.Index);
        for (var number = min; number <= max; number += 1) {
            var item = _items.FirstOrDefault(x => x.Index == number);
            if (item is not null) {
                foreach (var part in item.Parts) {
                    part.IsSelected = true;
                }
            }
        }
    }

    internal void SelectCellsInside(CardItem start, int startIndex, CardItem active, int activeIndex) {
        if (active is null) return;
        if (start is null) {
            start = active;
        }
        var min = int.Max(0, int.Min(start.Index, active.Index));
        var max = int.Max(start.Index, active.Index);
        var minIndex = int.Max(0, int.Min(startIndex, activeIndex));
        var maxIndex = int.Max(startIndex, activeIndex);
        for (var number = min; number <= max; number += 1) {
            var item = _items.FirstOrDefault(x => x.Index == number);
            if (item is not null) {
                for (int index = minIndex; index <= maxIndex; index += 1) {
                    if (index < item.SizeItems.Length) _items[number].SizeItems[index].IsSelected = true;
                }
            }
        }
    }

    internal bool ClearActive() {
        if (ActiveItem is null) return false;
        StartItem = ActiveItem = null;
        StartSizeIndex = ActiveSizeIndex = -1;
        return true;
    }

    internal bool SelectCell(CardItem item, bool extend, bool add) {
        if (!extend && !add) {
            ActiveItem = item;
            Marker.Parts.Selection.Clear();
            ActiveItem.SelectAll();
            StartItem = item;
            ActiveSizeIndex = -1;
            StartSizeIndex = -1;
        } else if (!extend && add) {
            ActiveItem = item;
            ActiveItem.SelectAll();
            StartItem = item;
            ActiveSizeIndex = -1;
            StartSizeIndex = -1;
        } else if (extend) {
            ActiveItem = item;
            ActiveSizeIndex = -1;
            SelectInside(StartItem, ActiveItem);
        }
        return true;
    }

    internal bool SelectCell(CardItem item, int sizeIndex, bool extend, bool add) {
        if (ActiveItem == item && ActiveSizeIndex == sizeIndex) return false;
        if (!extend && !add) {
            Marker.Parts.Selection.Clear();
            ActiveItem = item;
            StartItem = item;
            ActiveSizeIndex = int.Min(item.SizeItems.Length - 1, sizeIndex);
            StartSizeIndex = ActiveSizeIndex;
            if (ActiveItem is not null && ActiveSizeIndex >= 0) {
                ActiveItem.SizeItems[ActiveSizeIndex].IsSelected = true;
            }
        } else if (extend && !add) {
            Marker.Parts.Selection.Clear();
            ActiveItem = item;
            ActiveSizeIndex = int.Min(item.SizeItems.Length - 1, sizeIndex);
            if (ActiveItem is not null && ActiveSizeIndex >= 0) {
                if (StartItem is null || StartSizeIndex < 0) {
                    StartItem = ActiveItem;
                    StartSizeIndex = ActiveSizeIndex;
                    ActiveItem.SizeItems[ActiveSizeIndex].IsSelected = true;
                } else {
                    SelectCellsInside(StartItem, StartSizeIndex, ActiveItem, ActiveSizeIndex);
                }
            }
        } else if (!extend && add) {
            ActiveItem = StartItem = item;
            ActiveSizeIndex = StartSizeIndex = int.Min(item.SizeItems.Length - 1, sizeIndex);
            if (ActiveItem is not null && ActiveSizeIndex >= 0) {
                ActiveItem.SizeItems[ActiveSizeIndex].IsSelected = true;
            }
        } else {
            ActiveItem = item;
            ActiveSizeIndex = int.Min(item.SizeItems.Length - 1, sizeIndex);
            if (ActiveItem is not null && ActiveSizeIndex >= 0) {
                if (StartItem is null || StartSizeIndex < 0) {
                    StartItem = ActiveItem;
                    StartSizeIndex = ActiveSizeIndex;
                    ActiveItem.SizeItems[ActiveSizeIndex].IsSelected = true;
                } else {
                    SelectCellsInside(StartItem, StartSizeIndex, ActiveItem, ActiveSizeIndex);
                }
            }
        }
        if (ActiveItem is not null) {
            ClampScrollOffset();
        }
        return true;
    }

    private CardItem GetItemBelow(int row, int column) {
        CardItem result = null;
        while (result is null && row < Rows) {
            row++;
            result = _items.Where(x => x.Row == row && x.Column <= column).MaxBy(x => x.Column);
        }
        return result;
    }

    private CardItem GetItemAbove(int row, int column) {
        CardItem result = null;
        while (result is null && row > 0) {
            row--;
            result = _items.Where(x => x.Row == row && x.Column <= column).MaxBy(x => x.Column);
        }
        return result;
    }

    private void ExecuteMoveUp() {
        if (MoveUp()) App.InvalidateLayout(Canvas);
    }

    internal bool MoveUp() {
        if (ActiveItem is null) return false;
        if (ActiveSizeIndex is -1) {
            SelectCell(ActiveItem, 0, false, false);
            return true;
        }
        if (ActiveSizeIndex > 0) {
            SelectCell(ActiveItem, ActiveSizeIndex - 1, false, false);
            return true;
        }
        var overItem = GetItemAbove(ActiveItem.Row, ActiveItem.Column);
        if (overItem is not null) {
            SelectCell(overItem, overItem.SizeItems.Length - 1, false, false);
            return true;
        }
        return false;
    }

    private void ExecuteMoveDown() {
        if (MoveDown()) App.InvalidateLayout(Canvas);
    }

    internal bool MoveDown() {
        if (ActiveItem is null) return false;
        if (ActiveSizeIndex is -1) {
            SelectCell(ActiveItem, 0, false, false);
            return true;
        }
        if (ActiveSizeIndex < ActiveItem.SizeItems.Length - 1) {
            SelectCell(ActiveItem, ActiveSizeIndex + 1, false, false);
            return true;
        }
        var overItem = GetItemBelow(ActiveItem.Row, ActiveItem.Column);
        if (overItem is not null) {
            SelectCell(overItem, 0, false, false);
            return true;
        }
        return false;
    }

    private void MoveLeft() {
        if (MoveToLeftItem()) App.InvalidateLayout(Canvas);
    }

    internal bool MoveToLeftItem() {
        if (ActiveItem is null) return false;
        if (ActiveSizeIndex is -1) {
            SelectCell(ActiveItem, 0, false, false);
            return true;
        }
        if (ActiveItem.Index > 0) {
            SelectCell(_items[ActiveItem.Index - 1], ActiveSizeIndex, false, false);
            return true;
        }
        return false;
    }

    private void MoveRight() {
        if (MoveToRightItem()) App.InvalidateLayout(Canvas);
    }

    internal bool MoveToRightItem() {
        if (ActiveItem is null) return false;
        if (ActiveSizeIndex is -1) {
            SelectCell(ActiveItem, 0, false, false);
            return true;
        }
        if (ActiveItem.Index < _items.Count - 1) {
            SelectCell(_items[ActiveItem.Index + 1], ActiveSizeIndex, false, false);
            return true;
        }
        return false;
    }

    private void ExtendUp() {
        if (ExtendSelectionUp()) App.InvalidateLayout(Canvas);
    }

    internal bool ExtendSelectionUp() {
        if (ActiveItem is null) return false;
        if (ActiveSizeIndex is -1) return false;
        if (ActiveSizeIndex > 0) {
            SelectCell(ActiveItem, ActiveSizeIndex - 1, true, false);
            return true;
        }
        var overItem = GetItemAbove(ActiveItem.Row, ActiveItem.Column);
        if (overItem is not null) {
            SelectCell(overItem, overItem.SizeItems.Length - 1, true, false);
            return true;
        }
        return false;
    }

    private void ExtendDown() {
        if (ExtendSelectionDown()) App.InvalidateLayout(Canvas);
    }

    internal bool ExtendSelectionDown() {
        if (ActiveItem is null) return false;
        if (ActiveSizeIndex is -1) return false;
        if (ActiveSizeIndex < ActiveItem.SizeItems.Length - 1) {
            SelectCell(ActiveItem, ActiveSizeIndex + 1, true, false);
            return true;
        }
        var overItem = GetItemBelow(ActiveItem.Row, ActiveItem.Column);
        if (overItem is not null) {
            SelectCell(overItem, 0, true, false);
            return true;
        }
        return false;
    }

    public void ExtendLeft() {
        if (ExtendSelectionLeft()) App.InvalidateLayout(Canvas);
    }

    internal bool ExtendSelectionLeft() {
        if (ActiveItem is null) return false;
        if (ActiveSizeIndex is -1) return false;
        if (ActiveItem.Index > 0) {
            SelectCell(_items[ActiveItem.Index - 1], ActiveSizeIndex, true, false);
            return true;
        }
        return false;
    }

    public void ExtendRight() {
        if (ExtendSelectionRight()) App.InvalidateLayout(Canvas);
    }

    internal bool ExtendSelectionRight() {
        if (ActiveItem is null) return false;
        if (ActiveSizeIndex is -1) return false;
        if (ActiveItem.Index < _items.Count - 1) {
            SelectCell(_items[ActiveItem.Index + 1], ActiveSizeIndex, true, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The places dragged from the marker over the card view; dropping them here takes them off the marker.
    /// </summary>
    public IList<MkPart>? RemovePlace { get; set; }

    /// <summary>
    /// Takes the dropped places off the marker as one undoable step.
    /// </summary>
    public void RemovePlaceDo() {
        var places = RemovePlace;
        RemovePlace = null;
        if (places is null || places.Count == 0) return;
        History.Execute(context => context.RemovePlace(places));
        InvalidateMeasure();
    }

    private void Sort(string key) => SortKey = key;

    private void SwitchMiniatureScale() => IsSharedMiniatureScale = !IsSharedMiniatureScale;

    private void SetLabelMode(string value) => LabelMode = value;

    private void ProcessManipulate(object? sender, ManipulationDeltaEventArgs e) {
        if (Canvas is null) return;
        var matrix = Canvas.Zoom.MatrixToView;
        var delta = e.DeltaManipulation;
        var scale = delta.Scale;
        var translation = delta.Translation.ToVector2d();
        var origin = e.ManipulationOrigin.ToVector2d();
        matrix = matrix * Matrix3x2d.CreateScale(scale.X, scale.Y, origin);
        matrix = matrix * Matrix3x2d.CreateTranslation(translation);
        Canvas.Zoom.Update(matrix);
        e.Handled = true;
    }
}
