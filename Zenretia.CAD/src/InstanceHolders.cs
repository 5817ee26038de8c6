using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Zenretia;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using static Zenretia.CAD.Models.CPath;

// The helpers that the design (CDesign) and the seam values (CPath) call.

/// <summary>Two chain ends may be joined when the gap between them crosses no chain.</summary>
internal static class ChainEnds { public static bool CanJoin((int, bool) a, (int, bool) b, ref SegmentState state) => !IntersectsSegment(GetEdgeEndpoint(a, ref state).position, GetEdgeEndpoint(b, ref state).position, ref state); }
internal static class SkiaHelper
{
    public static SkiaSharp.SKAutoCanvasRestore RestoreSave(SkiaSharp.SKCanvas canvas, SkiaSharp.SKMatrix matrix)
    {
        var restore = new SkiaSharp.SKAutoCanvasRestore(canvas, true);
        canvas.Concat(in matrix);
        return restore;
    }
}
internal static class NeighbourTurn
{
    /// <summary>
    /// The turn at the neighbouring joint <paramref name="direction"/> steps away: none (-1) past the
    /// end of an open path, nothing (0) where that joint is of the excluded rank.
    /// </summary>
    public static double At(int direction, ref CDesign.SampleState state)
    {
        int count = state.Values.Length, index = state.Start + direction * state.Limit;
        if (index < 0 || index >= count)
        {
            if (!state.Closed || count == 0)
                return -1;
            index = (index % count + count) % count;
        }
        return state.Ranks[index] == state.Rank ? 0 : Math.Abs(state.Values[index]);
    }
}
