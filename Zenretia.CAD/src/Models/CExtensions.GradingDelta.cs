/*
 * Sums the lengths of a chain of sections and measures the straight-line and per-axis gap between
 * the chain's free ends, returning them in a new CDelta for the given size, or null for an empty
 * list.
 */
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public static partial class CExtensions
{
    public static CDelta? GetGradingDelta(this List<CSection> sections, string size)
    {
        if (sections.Count == 0)
        {
            return null;
        }

        List<List<CPosition>> positions = [];

        double newPatternLength = 0;

        foreach (CSection section in sections)
        {
            newPatternLength += section.Length;

            List<CPosition> positionsList = section
                .Positions()
                .ToList();

            // Only each section's first and last positions are kept; a section whose Positions()
            // yields nothing makes this indexing throw.
            positions.Add(
            [
                positionsList[0],
                positionsList[^1]
            ]);
        }

        if (positions.Count == 0)
        {
            return null;
        }

        if (positions.Count != sections.Count)
        {
            return null;
        }

        CPosition first = positions[0][0];
        CPosition last = positions[positions.Count - 1][1];

        // If the first section's start lies within 2 units of either end of the second, that start
        // is a joint, so its other end is the free start; e.g. (0,0)-(10,0) then (0,1)-(5,5) gives
        // first (10,0). The last section is checked the same way.
        if (positions.Count > 1)
        {
            if ((positions[0][0].AsVector() - positions[1][0].AsVector()).Length <= 2
                || (positions[0][0].AsVector() - positions[1][1].AsVector()).Length <= 2)
            {
                first = positions[0][1];
            }

            if ((positions[positions.Count - 1][1].AsVector() - positions[positions.Count - 2][0].AsVector()).Length <= 2
                || (positions[positions.Count - 1][1].AsVector() - positions[positions.Count - 2][1].AsVector()).Length <= 2)
            {
                last = positions[positions.Count - 1][0];
            }
        }

        CDelta delta = new();
        delta.Size = size;
        delta.Length = newPatternLength;

        Vector2d offset = first.AsVector() - last.AsVector();
        delta.Distance = offset.Length;
        // E.g. ends (0,0) and (3,4) give Distance 5, X 3, Y 4.
        delta.X = Math.Abs(first.AsVector().X - last.AsVector().X);
        delta.Y = Math.Abs(first.AsVector().Y - last.AsVector().Y);
        return delta;
    }
}
