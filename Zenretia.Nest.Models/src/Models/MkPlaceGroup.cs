namespace Zenretia.Nest.Models;

public class MkPlaceGroup : MkObject
{
    public long ID { get; }

    public MkPlaceGroup()
        : this(UniqueID.Generate())
    {
    }

    public MkPlaceGroup(long id)
    {
        ID = id;
    }
}
