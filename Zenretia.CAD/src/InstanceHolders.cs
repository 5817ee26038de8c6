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

// The helpers that the design (CDesign, CBitmap) calls.

internal static class InstanceHolder2022 { public static Vector2d[] rsg(CSection section, int count) => section.GetDividePoints(count).ToArray(); }
internal static class InstanceHolder2042 { public static Vector2d[] rsk(CCircle circle, int count) => circle.GetFlattenPoints(count).ToArray(); }
internal static class InstanceHolder2052 { public static Vector2d[] rsm(Arc arc, int count) => arc.GetFlattenPoints(count).ToArray(); }
internal static class InstanceHolder259 { public static bool olz(List<Vector2d> polygon, Vector2d point) => Geom2D.IsPointInPolygon(point, polygon.ToArray()); }
/// <summary>Two chain ends may be joined when the gap between them crosses no chain.</summary>
internal static class InstanceHolder505 { public static bool pey((int, bool) a, (int, bool) b, ref SegmentState state) => !IntersectsSegment(GetEdgeEndpoint(a, ref state).position, GetEdgeEndpoint(b, ref state).position, ref state); }
internal static class SkiaHelper
{
    public static SkiaSharp.SKAutoCanvasRestore RestoreSave(SkiaSharp.SKCanvas canvas, SkiaSharp.SKMatrix matrix)
    {
        var restore = new SkiaSharp.SKAutoCanvasRestore(canvas, true);
        canvas.Concat(in matrix);
        return restore;
    }
}
internal static class ParameterSource
{
    /// <summary>
    /// The turn at the neighbouring joint <paramref name="direction"/> steps away: none (-1) past the
    /// end of an open path, nothing (0) where that joint is of the excluded rank.
    /// </summary>
    public static double uzm(int direction, ref CDesign.SampleState state)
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
internal static class TextPointSampler { public static IReadOnlyList<Vector2d> vak(CText text) => text.GetBounds().Corners(); }
internal static class SymbolPointSampler { public static IReadOnlyList<Vector2d> vam(CSymbol symbol) => symbol.GetBounds().Corners(); }
