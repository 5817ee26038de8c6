/*
 * Builds undo mementos for parts lazily: each method is an iterator, so mementos are created, and
 * in RemovePartMemento the part is removed and ChangeCount raised, only as the caller enumerates
 * the result.
 */
using System;
using System.Collections.Generic;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Operations;

public partial class UndoContext
{
    public IEnumerable<IMemento> SelectionMemento(IEnumerable<MkPart> parts)
    {
        foreach (var part in parts)
        {
            var memento = CreateSelectionMemento(part);
            yield return memento;
        }
    }

    public IEnumerable<IMemento> PartVerticesMemento(IList<MkPart> parts, Boolean includeSelection = false)
    {
        foreach (var part in parts)
        {
            var memento = CreatePartMemento(part, includeSelection);
            yield return memento;
        }
    }

    public IEnumerable<IMemento> PartsMemento(IEnumerable<MkPart> parts)
    {
        foreach (var part in parts)
        {
            foreach (var memento in PartMementos(part))
            {
                yield return memento;
            }
        }
    }

    public IEnumerable<IMemento> RemovePartMemento(MkPart part)
    {
        if (part.IsPlaced)
        {
            var memento = CreatePartMemento(part, true);
            yield return memento;
        }

        // Runs only once enumeration moves past the memento, so a result that is never enumerated,
        // or only partly, leaves the part in its owner.
        part.Owner.Parts.Remove(part);
        ChangeCount++;
    }
}
