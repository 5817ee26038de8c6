using System.Collections.Concurrent;

namespace Zenretia.Nest.Models;

public class MkSizeBundle(Dictionary<MkSize, SizeBundleItem> items) {
    public Dictionary<MkSize, SizeBundleItem> Items { get; init; } = items;

    public long LastModifiedTick { get; private set; }

    public SizeBundleItem this[MkSize size] {
        get {
            if (Items.TryGetValue(size, out var item))
                return item;

            return new(1, 0, 1);
        }
    }

    public Dictionary<MkSize, SizeBundleItem> Can => Items;

    public IEnumerable<MkSize> Sizes => Items.Keys;

    public Dictionary<MkSize, SizeBundleItem> GetAll() => Items;

    public SizeBundleItem GetItem(MkSize size) => this[size];

    /// <summary>Garments of the size in the bundle.</summary>
    public double GetRatio(MkSize size) => this[size].Total;

    public static MkSizeBundle Create(Dictionary<MkSize, SizeBundleItem> items) => new(items);
}
