using System;
using System.Collections.Generic;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// Flattens a cubic Bézier curve into points by halving it until each part is flat enough for
/// the drawing scale: at scale s the points stand no further than 0.5 / s from the curve.
/// </summary>
internal sealed class Curve4Div
{
    private const int MaxDepth = 16;
    private double toleranceSquared = 0.0025;

    public void Initialize(double approximationScale)
    {
        double tolerance = 0.5 / approximationScale;
        toleranceSquared = tolerance * tolerance;
    }

    public List<Vector2d> Draw(Vector2d p1, Vector2d p2, Vector2d p3, Vector2d p4)
    {
        var points = new List<Vector2d> { p1 };
        Subdivide(p1, p2, p3, p4, 0, points);
        points.Add(p4);
        return points;
    }

    private void Subdivide(Vector2d p1, Vector2d p2, Vector2d p3, Vector2d p4, int depth, List<Vector2d> points)
    {
        // Flat when both control points lie within the tolerance of the chord.
        var chord = p4 - p1;
        double chordSquared = chord.LengthSquared();
        double d2, d3;
        if (chordSquared < 1e-24)
        {
            d2 = (p2 - p1).LengthSquared();
            d3 = (p3 - p1).LengthSquared();
        }
        else
        {
            double c2 = Vector2d.Cross(chord, p2 - p1);
            double c3 = Vector2d.Cross(chord, p3 - p1);
            d2 = c2 * c2 / chordSquared;
            d3 = c3 * c3 / chordSquared;
        }
        if (depth >= MaxDepth || Math.Max(d2, d3) <= toleranceSquared)
            return;

        // de Casteljau halving.
        var p12 = (p1 + p2) * 0.5;
        var p23 = (p2 + p3) * 0.5;
        var p34 = (p3 + p4) * 0.5;
        var p123 = (p12 + p23) * 0.5;
        var p234 = (p23 + p34) * 0.5;
        var mid = (p123 + p234) * 0.5;

        Subdivide(p1, p12, p123, mid, depth + 1, points);
        points.Add(mid);
        Subdivide(mid, p234, p34, p4, depth + 1, points);
    }
}
