using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System.Reactive;
using Zenretia.Interface;
using Zenretia.Nest.Models;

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
      if (SizeGroupAdds.All(f => f.Normal + f.Reverse == 0)) return;

      var sizeGroups = SizeGroups;

      var sizeGroup = new SizeGroupInfo();

      foreach (var mkSizeGroup in SizeGroupAdds
        .Where(f => f.Normal > 0 || f.Reverse > 0)
        .SelectMany(_toSizeGroups)
        )
      {
        sizeGroup.Add(mkSizeGroup);
      }

      sizeGroups.Add(sizeGroup);

      _getLoss();

      if (SizeGroupAdds.All(f => f.ReverseMax + f.NormalMax == 0)) PrivateDialogService.SetResult(this, true);
    }

    [ReactiveCommand]
    public void Close() => PrivateDialogService.Close(this);

    [ReactiveCommand]
    public void NormalChanged(SizeGroupAddInfo s)
    {
      SizeGroupAdds.Where(f => f != s).ForEach(f => f.Normal = s.Normal);
    }

    [ReactiveCommand]
    public void ReverseChanged(SizeGroupAddInfo s)
    {
      SizeGroupAdds.Where(f => f != s).ForEach(f => f.Reverse = s.Reverse);
    }

    public bool ShowDialog(CCollection<SizeBundleInfo> bundles, CCollection<SizeGroupInfo> groups, string sampleSize)
    {
      SizeBundles = bundles;
      _sampleSize = sampleSize;
      SizeGroups = groups;

      _getLoss();

      if (SizeGroupAdds.All(f => f.ReverseMax + f.NormalMax == 0)) return false;

      var result = PrivateDialogService.ShowDialog(this);

      return result == true;
    }

    private void _getLoss()
    {
      _sizes = [.. SizeBundles.Select(f => new MkSize(f.Size, f.Size == _sampleSize))];
      MkProject.UpdateSizeColors(_sizes);

      var groups = SizeGroups.SelectMany(f => f).GroupBy(f => f.Size);

      // div size
      var sizeGroupAdds = new CCollection<SizeGroupAddInfo>();
      foreach (var bundle in SizeBundles.Select(f =>
      {
        var group = groups.FirstOrDefault(g => g.Key == f.Size);
        var reverseCount = (int)f.Reverse - (group == null ? 0 : group.Where(s => !s.IsNormal).Sum(s => s.Count));
        var normalCount = (int)f.Normal - (group == null ? 0 : group.Where(s => s.IsNormal).Sum(s => s.Count));

        return new SizeGroupAddInfo(f.Size, normalCount, reverseCount);
      }))
      {
        sizeGroupAdds.Add(bundle);
      }

      SizeGroupAdds = sizeGroupAdds;
    }

    private IEnumerable<MkSizeGroup> _toSizeGroups(SizeGroupAddInfo info)
    {
      var sizeGroups = new List<MkSizeGroup>();
      var color = _sizes.First(f => f.Name == info.Size).Color;

      if (info.Normal > 0) sizeGroups.Add(new MkSizeGroup(info.Size, true, (int)info.Normal.Value, color));

      if (info.Reverse > 0) sizeGroups.Add(new MkSizeGroup(info.Size, false, (int)info.Reverse.Value, color.WithAlpha(128)));

      return sizeGroups;
    }
  }
}
