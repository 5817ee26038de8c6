using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Zenretia;
using Zenretia.CAD.Models;

namespace Zenretia.Tests.CAD;

// The design keeps its pieces in step with its entities through these set operations: each
// reports one change carrying only the items that really came or went.
public class CCollectionTests
{
    [Fact]
    public void SetOperationsReportOnlyTheItemsThatChange()
    {
        var a = new CMaterial("A");
        var b = new CMaterial("B");
        var c = new CMaterial("C");
        var list = new CCollection<CMaterial> { a };
        var changes = new List<NotifyCollectionChangedEventArgs>();
        list.CollectionChanged += (_, e) => changes.Add(e);

        list.Union([a, b, b]);
        list.Subtract([c, a]);
        list.Replace([c], [b]);
        list.Union([c]);

        Assert.Equal([c], list);
        Assert.Equal(3, changes.Count);
        Assert.Equal(NotifyCollectionChangedAction.Add, changes[0].Action);
        Assert.Equal([b], changes[0].NewItems!.Cast<CMaterial>());
        Assert.Equal(NotifyCollectionChangedAction.Remove, changes[1].Action);
        Assert.Equal([a], changes[1].OldItems!.Cast<CMaterial>());
        Assert.Equal(NotifyCollectionChangedAction.Replace, changes[2].Action);
        Assert.Equal([c], changes[2].NewItems!.Cast<CMaterial>());
        Assert.Equal([b], changes[2].OldItems!.Cast<CMaterial>());
    }

    [Fact]
    public void ChildChangesAreReportedWhileTheItemIsHeld()
    {
        var a = new CMaterial("A");
        var b = new CMaterial("B");
        var list = new CCollection<CMaterial> { a, b };
        var changes = new List<NotifyChildPropertyChangedEventArgs>();
        list.ChildPropertyChanged += (_, e) => changes.Add(e);

        b.ColorNo = 3;
        list.Remove(b);
        b.ColorNo = 4;

        var change = Assert.Single(changes);
        Assert.Same(b, change.Obj);
        Assert.Equal(1, change.Index);
        Assert.Equal(nameof(CMaterial.ColorNo), change.PropertyName);
    }
}
