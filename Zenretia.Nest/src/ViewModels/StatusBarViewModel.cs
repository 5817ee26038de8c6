using System;
using System.Windows.Input;
using Zenretia.Nest.Models;
using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace Zenretia.Nest.ViewModels;

public partial class StatusBarViewModel : ReactiveObject
{
    private MkMarker _marker;
    /// <summary>
    /// 是否有尺寸的选料方案
    /// </summary>
    private bool _hasSizeBundle;
    private string _sizeBundleInfo;

    public MkMarker Marker { get => _marker; set => _marker = value; }
    [Reactive]
    public partial string MarkerWidth { get; set; }
    [Reactive]
    public partial string MarkerLength { get; set; }
    [Reactive]
    public partial double? MarkerEfficiency { get; set; }
    [Reactive]
    public partial int? PlaceCount { get; set; }
    [Reactive]
    public partial string PlaceCountText { get; set; }
    /// <summary>
    /// 是否有尺寸的选料方案
    /// </summary>
    public bool HasSizeBundle { get => _hasSizeBundle; set => this.RaiseAndSetIfChanged(ref _hasSizeBundle, value); }
    /// <summary>
    /// 尺寸信息
    /// </summary>
    public string SizeBundleInfo { get => _sizeBundleInfo; set => this.RaiseAndSetIfChanged(ref _sizeBundleInfo, value); }
    [Reactive]
    public partial int? MarkerPlaceQuantity { get; set; }
    [Reactive]
    public partial string UserID { get; set; }
    [Reactive]
    public partial string License { get; set; }
    [Reactive]
    public partial string Version { get; set; }
    [Reactive]
    public partial int? NfpCacheCount { get; set; }
    [Reactive]
    public partial bool IsNfpWorkerRunning { get; set; }

    public ICommand ShowMarkerPaneCommand { get; set; }
    public ICommand ShowPartPaneCommand { get; set; }
    public ICommand EditMarkerDimensionCommand { get; set; }
    public ICommand EditMarkerSizeCommand { get; set; }
    public ICommand ShowAboutCommand { get; set; }

    public StatusBarViewModel()
    {
        this.SizeBundleInfo = string.Empty;

        this.WhenAnyValue(x => x.PlaceCount, x => x.MarkerPlaceQuantity)
            .Subscribe(x =>
            {
                if (!PlaceCount.HasValue || !MarkerPlaceQuantity.HasValue)
                {
                    PlaceCountText = null;
                }
                else
                {
                    PlaceCountText = $"{PlaceCount}/{MarkerPlaceQuantity}";
                }
            });
    }
}
