using System.Windows;
using Zenretia.CAD.Models;
using Zenretia.SystemEx;
using Zenretia.Nest.Messages;
using Zenretia.Nest.Models;
using Zenretia.Windows;

namespace Zenretia.Nest.Stacking;

public class Stacker(List<MkPart> parts)
{
  private readonly List<MkPart> _parts = parts;

  private double _groupSpacing = 2.mm();

  private double _groupHeight = 10.mm();

  private double _unitSpacing = 11.mm();

  private double _bundleSpacing = 2.mm();

  public double GroupSpacing { get => _groupSpacing; set => _groupSpacing = value; }
  public double GroupHeight { get => _groupHeight; set => _groupHeight = value; }
  public double UnitSpacing { get => _unitSpacing; set => _unitSpacing = value; }
  public double BundleSpacing { get => _bundleSpacing; set => _bundleSpacing = value; }

  public List<MkPart> Parts => _parts;

  public void Arrange(string mode)
  {
    switch (mode)
    {
      case Surface.Bundle:
        ArrangeSet();
        break;

      case Surface.Size:
        ArrangeBySizes(p => p.Length);
        break;

      case Surface.Type:
        ArrangeBySizes(p => p.TypeName);
        break;
    }
  }

  #region Private Methods – Arrange

  private void ArrangeSet()
  {
    var set = BuildSet().ToList();
    if (set.Count == 0)
    {
      return;
    }

    var arr = set.BestStack(false);
    arr.PushRight(GroupSpacing);
    arr.Add();
  }

  private void ArrangeBySizes<T>(Func<MkPart, T> by)
  {
    var items = _parts
        .Where(p => p.IsIncluded)
        .OrderBy(by)
        .Select(p => new StackItem(p))
        .ToList();

    var groups = items
        .GroupBy(i => i.Part.TypeName)
        .Select(g => g.Spread(UnitSpacing).BestStack(false))
        .ToList();

    if (groups.Count == 0)
    {
      return;
    }

    var spacing = Math.Max(GroupHeight, groups.Max(g => g.Entries.Max(e => e.Length)));

    groups.ForEach(g => g.Push(Anchor.Top, null, (uint)(spacing + 2.mm()), (uint)0));

    var set = groups.BestStack(false);
    set.PushRight(GroupSpacing);
    set.Add();
  }

  private IEnumerable<StackGroup> BuildSet()
  {
    var items = _parts
        .Where(p => p.IsIncluded)
        .Select(p => new StackItem(p))
        .ToList();

    if (items.Count == 0)
    {
      yield break;
    }

    var pieceIndexes = new Dictionary<CPiece, int>(CPiece.Comparer);
    foreach (var item in items)
    {
      pieceIndexes.TryAdd(item.Part.Type, pieceIndexes.Count);
    }

    var keyLengths = items
        .GroupBy(i => (object)i.Part.Type, CPiece.Comparer)
        .ToDictionary(g => g.Key, g => g.Max(i => i.Length), CPiece.Comparer);

    var sizes = items
        .GroupBy(i => i.Part.Size)
        .OrderBy(g => g.Key.Length);

    foreach (var size in sizes)
    {
      var ds = size
          .GroupBy(i => (i.Part.Parent, i.Part.IsMax))
          .SelectMany(g => g.Select((i, index) => (Item: i, Split: ComputeSplit(i.Part, index))))
          .GroupBy(x => x.Split, x => x.Item)
          .OrderBy(g => g.Key.Item1)
          .ThenBy(g => g.Key.Item2 ? 1 : 0)
          .ToList();

      var group = ds.Select(BuildGroup).ToList().BestStack(false);
      var bounds = group.PushRight(BundleSpacing);
      group.Width = bounds.Width;
      group.Height = bounds.Height;
      yield return group;
    }

    StackEntry BuildGroup(IGrouping<(int, bool), StackItem> g)
    {
      var group = g
          .OrderBy(i => pieceIndexes[i.Part.Type])
          .ThenBy(i => i.Part.IsEnabled)
          .Cast<StackEntry>()
          .ToList()
          .BestStack(false);

      group.Layout(UnitSpacing, GroupHeight, e => keyLengths[((StackItem)e).Part.Type]);
      return group;
    }
  }

  internal static (int, bool) ComputeSplit(MkPart part, int index)
  {
    var count = Math.Max(1, part.Count);
    var split = index / count;
    var item = part.Orders.Bundle.GetItem(part.Size);
    var quantity = part.IsMax ? item.MaxQuantity : item.Quantity;

    if (quantity <= 0 || split < quantity)
    {
      return (split, part.IsMax);
    }

    return ((index - quantity * count) % quantity, part.IsMax);
  }

  #endregion Private Methods – Arrange
}
