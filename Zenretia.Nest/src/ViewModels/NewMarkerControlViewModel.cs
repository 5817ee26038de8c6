using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using DynamicData;
using ReactiveUI;
using Zenretia.Common;
using Zenretia.UI;
using Zenretia.Windows.Behaviors;

namespace Zenretia.Nest.ViewModels;
public partial class NewMarkerControlViewModel : ReactiveObject
{
  private readonly ObservableCollection<MarkerInfo> _markers = [];
  private readonly CCollection<MarkerInfo> _selectedMarkers = [];
  private readonly SizeEditControlViewModel _sizeEdit;
  [Reactive]
  [NotNull]
  private MarkerInfo? _selectedMarker;
  [Reactive]
  private Visibility _showContextMenu;
  public DataGridEditBehavior.IsValiedFunc CheckNameFunc => new(CheckName);

  private string[] _materials = [];
  private readonly string[] _sizes = [
    "XS",
    "S",
    "M",
    "L",
    "XL",
    "XXL",
    "XXXL",
    "4XL",
    "5XL",
    "6XL",
    "7XL",
    "8XL",
  ];
  private readonly string _sampleSize = "M";

  private string _name = string.Empty;

  [Reactive]
  private bool _canFinish;

  [Reactive]
  private SettingUnit _widthSettingUnit;

  [Reactive]
  private DisplayUnit _widthUnit;

  private readonly SettingUnit[] _widthSettingUnitList;

  public NewMarkerControlViewModel()
  {

    _sizeEdit = new SizeEditControlViewModel();
    _widthSettingUnitList = [SettingUnit.inch_decimal, SettingUnit.mm];
    _widthUnit = DisplayUnit.inch_decimal;
    _widthSettingUnit = _widthSettingUnitList.First(x => (DisplayUnit)x == _widthUnit);
    _showContextMenu = Visibility.Hidden;

    this.WhenAnyValue(x => x.WidthSettingUnit).Subscribe(x => WidthUnit = (DisplayUnit)x);

    this.WhenAnyValue(x => x.SelectedMarker).Subscribe(x => SelectedMarkerChanged(x));
  }

  public ObservableCollection<MarkerInfo> Markers => _markers;

  public CCollection<MarkerInfo> SelectedMarkerList => _selectedMarkers;

  public SizeEditControlViewModel SizeEdit => _sizeEdit;

  public string[] Materials
  {
    get => _materials;
    set => _materials = value;
  }

  public string[] Sizes => _sizes;
  public string SampleSize => _sampleSize;

  public string Name
  {
    get => _name;
    set => _name = value;
  }

  public SettingUnit[] WidthSettingUnitList => _widthSettingUnitList;

  public bool CheckName(object obj, string bindingPath, ref string newName)
  {
    newName = newName.Trim();

    if (obj is not MarkerInfo markerInfo)
    {
      return false;
    }

    // 変更されていない場合はスキップ
    if (markerInfo.Name.SequenceEqual(newName))
    {
      return false;
    }
    // 空白チェック
    if (string.IsNullOrWhiteSpace(newName))
    {
      return false;
    }
    // 重複している名前が無いか調べる
    newName = Markers.Where(x => x != markerInfo).Select(x => x.Name).MakeUniqueIncrement(newName);
    return true;
  }

  public Func<bool> CanEditFunc => new(CanEdit);

  public void Update(string name, string[] materials)
  {
    Materials = materials;
    var del = Markers.Where(x => !materials.Contains(x.Material)).ToList();
    del.ForEach(x =>
    {
      x.SizeBundle.ChildPropertyChanged -= Markers_PropertyChanged;
    });
    Markers.Remove(del);
    // 新しい材料を追加
    materials.Where(x => !Markers.Any(y => y.Material == x)).ForEach((x, index) =>
    {
      var markerInfo = new MarkerInfo(
        Markers.Select(y => y.Name).MakeUniqueIncrement($"{name}_{x}")
        , x
        , Sizes
        , SampleSize
        );
      markerInfo.SizeBundle.ChildPropertyChanged += Markers_PropertyChanged;
      Markers.Insert(index, markerInfo);
    });
    if (!string.IsNullOrWhiteSpace(Name))
    {
      Markers.ForEach(x => x.Name = x.Name.Replace(Name, name));
    }
    Name = name;
    SelectedMarker = Markers.First();
    SelectedMarkerList.Clear();
    SelectedMarkerList.AddRange([SelectedMarker]);
  }

  private bool CanEdit()
  {
    var result = SelectedMarker is not null && SelectedMarker.Material.Length > 0;
    if (!result)
    {
      MessageBox.Show(Resources.Strings.Material, Reflection.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Information);
    }
    return result;
  }

  private void Markers_PropertyChanged(object sender, NotifyChildPropertyChangedEventArgs e)
  {
    if (e.PropertyName != nameof(SizeBundleInfo.Total))
    {
      return;
    }
    CanFinish = Markers.Any(x =>
      {
        return x
        .SizeBundle
        .Any(y => y.Total != 0);
      })
    ;
  }

  private void SelectedMarkerChanged(MarkerInfo? markerInfo)
  {
    if (markerInfo is null)
    {
      ShowContextMenu = Visibility.Hidden;
      return;
    }
    ShowContextMenu = Visibility.Visible;
    SizeEdit.Update(markerInfo.SizeBundle, markerInfo.SizeGroups, SampleSize);
  }

  public IObservable<bool> CanDelete => this
    .WhenAnyValue(x => x.SelectedMarkerList.Count)
    .Select(value => value < Markers.Count)
    ;

  [ReactiveCommand]
  public void Copy()
  {
    if (SelectedMarkerList.Count == 0)
    {
      return;
    }
    if (SelectedMarker is null)
    {
      return;
    }
    foreach (var selected in SelectedMarkerList)
    {
      // 名前
      var name = Markers.Select(x => x.Name).MakeUniqueIncrement(selected.Name);
      // サイズアイテム
      var bundle = selected.SizeBundle.Select(x => x.Size).ToArray();
      // 単位
      var sampleSizeItem = selected.SizeBundle.First(x => x.IsDefault).Size;
      // 素材
      var material = selected.Material;

      var newInfo = new MarkerInfo(name, material, bundle, sampleSizeItem);
      newInfo.SizeBundle.ChildPropertyChanged += Markers_PropertyChanged;

      Markers.Add(newInfo);
    }
  }

  [ReactiveCommand(CanExecute = nameof(CanDelete))]
  public void Delete()
  {
    if (SelectedMarkerList.Count == 0)
    {
      return;
    }
    if (SelectedMarker is null)
    {
      return;
    }
    int index = SelectedMarkerList.Select(Markers.IndexOf).Min();
    foreach (var item in SelectedMarkerList.ToList())
    {
      item.SizeBundle.ChildPropertyChanged -= Markers_PropertyChanged;
      Markers.Remove(item);
    }
    if (index >= Markers.Count)
    {
      SelectedMarker = Markers[^1];
      return;
    }
    SelectedMarker = Markers[index];
  }

  [ReactiveCommand]
  public void SizeBundleChanged(DataGridCell cell)
  {
    int columnIndex = cell.Column.DisplayIndex - 6;
    if (cell.DataContext is not MarkerInfo markerInfo)
    {
      return;
    }
    if (markerInfo.SizeBundle.Count - 1 < columnIndex)
    {
      return;
    }
    var value = markerInfo.SizeBundle[columnIndex];
    Markers.Where(x => x != markerInfo).ForEach(item =>
    {
      var target = item.SizeBundle.First(y => y.Size == value.Size);
      target.Total = value.Total;
    });
  }

  [ReactiveCommand]
  public void WidthChanged(MarkerInfo? markerInfo)
  {
    foreach (var item in Markers.Where(x => x != markerInfo))
    {
      item.Width = markerInfo.Width;
    }
  }
  [ReactiveCommand]
  public void MaterialChanged(MarkerInfo? markerInfo)
  {
    foreach (var item in Markers.Where(x => x != markerInfo))
    {
      item.Material = markerInfo.Material;
    }
  }
}
