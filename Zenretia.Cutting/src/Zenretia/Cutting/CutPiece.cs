using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenretia.Cutting;

/// <summary>
/// A Piece is a child of Root.
/// Every element of a Piece belongs to the same piece of the cloth.
/// </summary>
public class CutPiece : CutGroup
{
    public CutPiece() { }

    public CutPiece(IEnumerable<CutItem> items)
    {
        Items.AddRange(items);
    }

    /// <summary>
    /// Enumerates the Block children.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<CutBlock> Blocks()
    {
        return Items.OfType<CutBlock>();
    }

    /// <summary>
    /// Enumerates the commands that stand directly in the piece.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<CutCmd> Directives()
    {
        return Items.OfType<CutCmd>();
    }

    /// <summary>
    /// Gets the value of the SEQ directive.
    /// </summary>
    /// <returns></returns>
    public int Sequence()
    {
        var cmd = Directives().Where(x => x.Type == "SEQ").Single();
        return Convert.ToInt32(cmd.Arg);
    }

    /// <summary>
    /// Sets the value of the SEQ directive.
    /// </summary>
    /// <param name="sequence"></param>
    /// <exception cref="ArgumentException"></exception>
    public void SetSequence(int sequence)
    {
        if (sequence < 0)
            throw new ArgumentException("Sequence may not be negative.");

        var cmd = Directives().Where(x => x.Type == "SEQ").Single();
        cmd.Arg = sequence.ToString();
    }

    public override string ToString()
    {
        return "";
    }
}
