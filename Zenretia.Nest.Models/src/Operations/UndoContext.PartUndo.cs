/*
 * Undo operations for nest parts, each written as a lazy iterator that changes parts and yields
 * mementos of them; no step runs until the caller enumerates the result, and UndoPartState also
 * bumps the shared change counters.
 */
using System.Collections.Generic;
using Zenretia.CAD.Models;
using Zenretia.Nest.Models;

// ReSharper disable once CheckNamespace
namespace Zenretia.Nest.Operations;

/// <summary>
/// 撤销上下文
/// </summary>
public partial class UndoContext
{
    /// <summary>
    /// 撤销移动
    /// </summary>
    public IEnumerable<IMemento> UndoPartMove(IEnumerable<MkPart> parts, bool flag)
    {
        foreach (var part in parts)
        {
            // Mementos from Convert are flattened into one stream, so a single part may yield
            // several mementos or none.
            var fix = Convert(part, flag);
            foreach (var memento in fix)
            {
                yield return memento;
            }
        }
    }

    public IEnumerable<IMemento> UndoPartAngleOffset(MkPart part, bool selectedOnly)
    {
        var memento = PlaceAngleOffsetMemento.CommonPartState(part);
        part.Sheet.Layout.GetParts(selectedOnly).Remove(part);
        // When rotation and offset already equal the captured values, nothing is yielded and no
        // update or refresh runs.
        if (part.Rotate == memento.Angle && part.Offset == memento.Offset)
        {
            yield break;
        }

        part.IsModified = true;
        part.Update();
        part.Sheet.Refresh();
        yield return memento;
    }

    public IEnumerable<IMemento> UndoPartState(MkPart part, double angle, PieceRotation rotation, int pieceIndex,
        double scale, bool isFlipped)
    {
        // The memento is built before the fields below are overwritten, so it holds the prior
        // state.
        var memento = new PartMemento(part);
        part.Rotate = angle;
        part.Rotation = rotation;
        part.PieceIndex = pieceIndex;
        part.Scale = scale;
        part.IsFlipped = isFlipped;
        ChangeCount++;
        PartChangeCount++;
        yield return memento;
    }

    public IEnumerable<IMemento> UndoPartDistance(IEnumerable<MkPart> parts, double distance)
    {
        foreach (var part in parts)
        {
            // One memento per part, in input order.
            yield return CommonDistance(part, distance);
        }
    }

    public IEnumerable<IMemento> UndoPartGap(IEnumerable<MkPart> parts, double gap)
    {
        foreach (var part in parts)
        {
            yield return CommonGap(part, gap);
        }
    }
}
