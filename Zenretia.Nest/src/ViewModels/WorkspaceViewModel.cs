using System;
using System.Windows;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Common;
using Zenretia.Interface;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Models;
using Zenretia.Nest.Operations;
using Zenretia.Nest.Services;

namespace Zenretia.Nest.ViewModels;

public partial class WorkspaceViewModel : DockingDocumentViewModel, IDocument
{
    #region Fields

    private readonly CardViewModel _card;
    private readonly StackViewModel _stack;
    private readonly LayoutViewModel _layout;
    private readonly NestingViewModel _nester;
    private readonly MkMarker _marker;
    private readonly UndoHistory _history;

    private bool _isModify;

    [Reactive] private string _partViewMode = null!;

    [Reactive] private long _expandCardTick;

    [Reactive] private int _placeCount;

    private readonly IObservable<bool> _hasProject;

    #endregion
    #region Document Part
    public override WorkspaceViewModel Workspace => this;

    public override CardViewModel Card => _card;

    public override StackViewModel Stack => _stack;

    public override LayoutViewModel Layout => _layout;

    public override NestingViewModel Nester => _nester;

    public override MkMarker Marker => _marker;

    public override UndoHistory History => _history;
    #endregion

    public bool IsModify { get => _isModify; set => _isModify = value; }

    /// <summary>The marker has a width and parts to nest into it.</summary>
    public bool CanDoNesting => _marker.Width > 0 && _marker.Parts.Count > 0;

    public WorkspaceViewModel(MainViewModel main, MkMarker marker) : base(main, marker.Name, marker.Name)
    {
        #region 初始化

        PartViewMode = "Card";

        _marker = marker;
        _card = new CardViewModel(main, this);
        _stack = new StackViewModel(main, this);
        _layout = new LayoutViewModel(main, this, SystemParameters.VerticalScrollBarWidth);
        _nester = new NestingViewModel(main, this);

        _hasProject = Main.HasProject;

        _history = new UndoHistory(GetCurrentUndoContext, OnOperationExecuted);

        this.WhenAnyValue(x => x.PartViewMode)
            .Subscribe(mode =>
            {
                if (mode == "Stack")
                {
                    _card.IsActive = false;
                    _stack.IsActive = true;
                    _stack.InvalidateMeasure();
                    return;
                }

                if (mode == "Card")
                {
                    _stack.IsActive = false;
                    _card.IsActive = true;
                    _card.InvalidateMeasure();
                }
            });

        #endregion

        #region Restore Part View Mode from Settings

        try
        {
            var settings = LayoutSettings.Default;
            PartViewMode = settings.ViewMode == 1 ? "Stack" : "Card";
        }
        catch { }

        #endregion

        #region 同步 Marker 宽度/高度单位

        _ = Marker.WhenAnyValue(x => x.WidthUnit, x => x.MaxLengthUnit)
            .Subscribe(u =>
            {
                _layout.Ruler.VUnit = ToLengthUnit((DisplayUnit)u.Item1);
                _layout.Ruler.HUnit = ToLengthUnit((DisplayUnit)u.Item2);
            });

        #endregion
    }
    #region Commands

    [ReactiveCommand(CanExecute = nameof(_hasProject))]
    public void SwitchPartView()
    {
        var settings = LayoutSettings.Default;

        var newMode = PartViewMode == "Stack" ? "Card" : "Stack";
        PartViewMode = newMode;
        settings.ViewMode = newMode == "Stack" ? 1 : 0;
    }


    public void ZoomFit()
    {
        if (PartViewMode == "Card")
        {
            ExpandCard();
        }
        else if (PartViewMode == "Stack")
        {
            _stack.ZoomExtends();
        }
    }

    [ReactiveCommand]
    public void ExpandCard()
    {
        if (_card.IsActive)
        {
            ExpandCardTick++;
        }
    }

    #endregion

    #region Helper Methods

    internal void RefreshViews()
    {
        if (_stack.IsActive)
        {
            _stack.Canvas.Invalidate();
        }

        if (_card.IsActive)
        {
            _card.Canvas.Invalidate();
        }

        _layout.Canvas.Invalidate();
    }

    public void InvalidateArrange()
    {
        if (_card.IsActive)
        {
            _card.InvalidateMeasure();
        }

        if (_stack.IsActive)
        {
            _stack.InvalidateMeasure();
        }
    }

    public void OnOperationExecuted(UndoContext ctx, long lastModified = 0)
    {
        if (ctx.PartChangeTick > 0)
        {
            InvalidateArrange();
        }

        _marker.InvalidateCounter();
        _marker.Invalidate();

        Main.PropertyEdit.Refresh();
        _layout.Canvas.Invalidate();

        if (_stack.IsActive)
        {
            _stack.Canvas.Invalidate();
        }

        if (_card.IsActive)
        {
            _card.Canvas.Invalidate();
        }

        Main.RefreshStatusBar();

        IsModify = true;
    }

    /// <summary>获取当前文档上下文</summary>
    private UndoContext GetCurrentUndoContext()
    {
        return new UndoContext(Marker);
    }

    internal static LengthUnit ToLengthUnit(DisplayUnit unit)
    {
        return unit switch
        {
            DisplayUnit.mm => LengthUnit.Millimeter,
            DisplayUnit.cm => LengthUnit.Centimeter,
            DisplayUnit.inch_decimal => LengthUnit.Inch,
            DisplayUnit.inch_fraction => LengthUnit.Inch,
            DisplayUnit.yd => LengthUnit.Yard,
            DisplayUnit.m => LengthUnit.Meter,
            _ => throw new ArgumentOutOfRangeException(),
        };
    }
    #endregion
    #region Validation Methods

    public bool DocumentClosing()
    {
        if (_nester.IsBusy)
            return true;

        if (!_isModify)
            return false;

        var title = Resources.Strings.Close;

        MessageBoxResult result = MessageBox.Show(
            $"{Resources.Strings.ConfirmMessage}{Resources.Strings.CloseMessage}",
            title,
            MessageBoxButton.YesNoCancel,
            MessageBoxImage.Warning);

        if (result == MessageBoxResult.Cancel)
        {
            return true;
        }

        if (result == MessageBoxResult.No)
        {
            IsModify = false;
            return false;
        }

        if (!Main.SaveMarker(this))
        {
            return true;
        }

        return false;
    }


    #endregion

    #region Cleanup Actions

    public void DocumentClosed()
    {
        Main.RemoveDocument(this);
    }

    #endregion
}
