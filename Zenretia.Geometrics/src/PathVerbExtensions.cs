/*
 * Returns true for MoveTo, LineTo, QuadTo, ConicTo, CubicTo and Close. Every other verb, including
 * Stroke and Line, falls to the default and returns false.
 */
using System;
using Zenretia.Numerics;
using UMath = System.Math;

namespace Zenretia.Geometrics;

public static class PathVerbExtensions
{
    public static bool IsStroke(this PathVerb verb)
    {
        return verb switch
        {
            PathVerb.MoveTo => true,
            PathVerb.LineTo => true,
            PathVerb.QuadTo => true,
            PathVerb.ConicTo => true,
            PathVerb.CubicTo => true,
            PathVerb.Close => true,

            _ => false
        };
    }
}
