using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenretia.Cutting;

/// <summary>
/// A Root is the top-level element.
/// </summary>
public class CutRoot : CutGroup
{
    public CutRoot() { }

    public CutRoot(IEnumerable<CutItem> items)
    {
        Items.AddRange(items);
    }

    public override string ToString()
    {
        return "";
    }

    /// <summary>
    /// Enumerates the Piece children.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<CutPiece> Pieces()
    {
        return Items.OfType<CutPiece>();
    }

    /// <summary>
    /// Gets all Blocks within two levels of structure.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<CutBlock> Blocks()
    {
        return Pieces().SelectMany(x => x.Blocks());
    }

    /// <summary>
    /// Attemps to get the first unit directive among the children.
    /// If there is no unit directive, defaults to CutUnits.Default.
    /// </summary>
    /// <returns></returns>
    public CutUnit GetUnit()
    {
        foreach (var item in Items)
        {
            if (item is CutCmd cmd)
            {
                if (cmd.Type == "G91")
                    return CutUnits.G91;
                if (cmd.Type == "G70")
                    return CutUnits.G70;
                if (cmd.Type == "G71")
                    return CutUnits.G71;
            }
        }
        return CutUnits.Default;
    }

    /// <summary>
    /// Attemps to get the first identifier directive among the children.
    /// If there is no identifier directive, returns null.
    /// </summary>
    /// <returns></returns>
    public string? GetIdentifier()
    {
        var cmd = Items.OfType<CutCmd>().Where(x => x.Type == "#U").FirstOrDefault();
        if (cmd == null)
            return null;
        return cmd.Arg;
    }

    /// <summary>
    /// Sets the sequence value of every pieces in order of appearance starting from 1.
    /// </summary>
    public void RenumberPieces()
    {
        int sequence = 1;
        foreach (var piece in Pieces())
        {
            piece.SetSequence(sequence);
            sequence += 1;
        }
    }
}
