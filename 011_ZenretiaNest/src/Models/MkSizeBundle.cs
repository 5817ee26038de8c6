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
}
