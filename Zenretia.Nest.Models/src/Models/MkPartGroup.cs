using Zenretia.Numerics;

namespace Zenretia.Nest.Models;

public class MkPartGroup
{
    private string _name = string.Empty;
    private readonly List<MkPartGroupItem> _items = [];

    public string Name
    {
        get => _name;
        set => _name = value;
    }

    public List<MkPartGroupItem> Items => _items;

    public IEnumerable<MkPart> Parts => _items.Select(i => i.Part);

    public IEnumerable<MkSize> Sizes => Parts.Select(p => p.Size).Distinct();

    public MkPartGroup(IList<MkPart> places)
    {
        _items.AddRange(places.Select(a => new MkPartGroupItem(a, a.PlaceOffset64, a.PlaceAngle)));
    }
}

public class MkPartGroupItem
{
    private MkPart _part;
    private Clipper2Lib.Point64 _offset64;

    public MkPart Part
    {
        get => _part;
        set => _part = value;
    }

    public Clipper2Lib.Point64 Offset64
    {
        get => _offset64;
        set => _offset64 = value;
    }

    public MkPartGroupItem(MkPart part, Clipper2Lib.Point64 offset64, double rot)
    {
        Part = part;
        Offset64 = offset64;
    }
}
