using System.Collections;

namespace Zenretia.Nest.Models;

public class MkPartSelection : IEnumerable<MkPart>
{
    public IList<MkPart> Items { get; }

    public MkPartSelection(IList<MkPart> items)
    {
        Items = items ?? throw new ArgumentNullException(nameof(items));
    }

    public bool Add(MkPart part)
    {
        if (!part.IsSelected) {
            part.IsSelected = true;
            return true;
        }

        return false;
    }

    public bool Remove(MkPart part)
    {
        if (part.IsSelected) {
            part.IsSelected = false;
            return true;
        }

        return false;
    }

    public void Toggle(MkPart part) => part.IsSelected = part.IsSelected is not true;

    public void SelectAll()
    {
        for (int i = 0; i < Items.Count; i++) {
            var part = Items[i];
            if (!part.IsSelected) {
                part.IsSelected = true;
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < Items.Count; i++) {
            var part = Items[i];
            if (part.IsSelected) {
                part.IsSelected = false;
            }
        }
    }

    public IEnumerator<MkPart> GetEnumerator()
    {
        foreach (var item in this.Items) {
            if (item.IsSelected)
                yield return item;
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
}
