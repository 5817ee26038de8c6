using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System.Reactive;
using Zenretia.Interface;
using Zenretia.Nest.Models;
using Zenretia.SkiaSharp;

namespace Zenretia.Nest.ViewModels
{
  public partial class SizeGroupAddViewModel : ReactiveObject, IContext
  {
    private readonly IDialogService _dialogService;

    private IDialogService PrivateDialogService => _dialogService;

    public CCollection<SizeBundleInfo> SizeBundles { get; set; } = [];
    private List<MkSize> _sizes = [];

    [Reactive] public partial CCollection<SizeGroupAddInfo> SizeGroupAdds { get; set; } = [];
    public CCollection<SizeGroupAddInfo> SelectedSizeGroupAddList => _selectedSizeGroupAddList;
    private readonly CCollection<SizeGroupAddInfo> _selectedSizeGroupAddList = [];

    [Reactive] public partial CCollection<SizeGroupInfo> SizeGroups { get; private set; } = [];

    private string _sampleSize = string.Empty;

    public SizeGroupAddViewModel(IDialogService dialogService)
    {
      _dialogService = dialogService;
    }

    [ReactiveCommand]
    public void Add()
    {
      if (SizeGroupAdds.All(f => f.NormalCount + f.ReverseCount == 0)) return;

      var sizeGroups = SizeGroups;

      var sizeGroup = new SizeGroupInfo();

      foreach (var mkSizeGroup in SizeGroupAdds
        .Where(f => f.NormalCount > 0 || f.ReverseCount > 0)
        .SelectMany(_toSizeGroups)
        )
      {
        sizeGroup.Add(mkSizeGroup);
      }

      sizeGroups.Add(sizeGroup);

      _getLoss();

      if (SizeGroupAdds.All(f => f.ReverseOddNumber + f.ReverseEvenNumber == 0)) PrivateDialogService.CloseContext(this, true);
    }

    [ReactiveCommand]
    public void Close() => PrivateDialogService.CloseContext(this, false);

    [ReactiveCommand]
    public void NormalChanged(SizeGroupAddInfo s)
    {
      SizeGroupAdds.Where(f => f != s).ForEach(f => f.NormalCount = s.NormalCount);
    }

    [ReactiveCommand]
    public void ReverseChanged(SizeGroupAddInfo s)
    {
      SizeGroupAdds.Where(f => f != s).ForEach(f => f.ReverseCount = s.ReverseCount);
    }

    public bool ShowDialog(CCollection<SizeBundleInfo> bundles, CCollection<SizeGroupInfo> groups, string sampleSize)
    {
      SizeBundles = bundles;
      _sampleSize = sampleSize;
      SizeGroups = groups;

      _getLoss();

      if (SizeGroupAdds.All(f => f.ReverseOddNumber + f.ReverseEvenNumber == 0)) return false;

      var result = PrivateDialogService.CreateAndShowDialog<SizeGroupAddView>(this);

      return result == true;
    }

    private void _getLoss()
    {
      _sizes = [.. SizeBundles.Select(f => new MkSize(f.Size, f.Size == _sampleSize))];
      _sizes.SetColors();

      var groups = SizeGroups.SelectMany(f => f).GroupBy(f => f.Size);

      // div size
      var sizeGroupAdds = new CCollection<SizeGroupAddInfo>();
      foreach (var bundle in SizeBundles.Select(f =>
      {
        var group = groups.FirstOrDefault(g => g.Key == f.Size);
        var reverseCount = (int)f.NesOddCount - (group == null ? 0 : group.Where(s => s.Reverse).Sum(s => s.Count));
        var normalCount = (int)f.NesEvenCount - (group == null ? 0 : group.Where(s => s.Reverse == false).Sum(s => s.Count));

        return new SizeGroupAddInfo(f.Size, reverseCount, normalCount);
      }))
      {
        sizeGroupAdds.Add(bundle);
      }

      SizeGroupAdds = sizeGroupAdds;
    }

    private IEnumerable<MkSizeGroup> _toSizeGroups(SizeGroupAddInfo info)
    {
      var sizeGroups = new List<MkSizeGroup>();
      var color = _sizes.First(f => f.Size == info.Size).Color;

      if (info.NormalCount > 0) sizeGroups.Add(new MkSizeGroup(info.Size, true, (int)info.NormalCount.Value, color));

      if (info.ReverseCount > 0) sizeGroups.Add(new MkSizeGroup(info.Size, false, (int)info.ReverseCount.Value, color.WithAlpha(128)));

      return sizeGroups;
    }
  }
}
