using System.Collections;

namespace Zenretia.Nest.Models;

public class MkPlaceSelection : IEnumerable<MkPart>
{
    public MkPlaceSelection(MkMarker marker) => _marker = marker;

    private MkMarker _marker { get; }

    public bool Add(MkPart place) {
        if (!place.IsSelected) {
            place.IsSelected = true;
            return true;
        }

        return false;
    }

    public bool Remove(MkPart place) {
        if (place.IsSelected) {
            place.IsSelected = false;
            return true;
        }

        return false;
    }

    public void Toggle(MkPart place) => place.IsSelected = place.IsSelected is not true;

    public void SelectAll() {
        foreach (var item in _marker.GetAllPlaceItems()!) {
            if (!item.IsSelected) {
                item.IsSelected = true;
            }
        }
    }

    public void Clear() {
        foreach (var item in _marker.GetAllPlaceItems()!) {
            if (item.IsSelected) {
                item.IsSelected = false;
            }
        }
    }

    public IEnumerator<MkPart> GetEnumerator()
    {
        foreach (var item in _marker.GetAllPlaceItems()!) {
            if (item.IsSelected)
                yield return item;
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

    public void Select(MkPart place) => place.IsSelected = true;

    public void Select(long placeGroupID) {
        if (placeGroupID == 0) return;

        foreach (var item in _marker.GetAllPlaceItems()!) {
            if (item.GroupID == placeGroupID) {
                item.IsSelected = true;
            }
        }
    }

    public void Unselect(MkPart place) => place.IsSelected = false;

    public void Unselect(long placeGroupID) {
        if (placeGroupID == 0) return;

        foreach (var item in _marker.GetAllPlaceItems()!) {
            if (item.GroupID == placeGroupID) {
                item.IsSelected = false;
            }
        }
    }
}
