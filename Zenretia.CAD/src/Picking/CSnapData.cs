/*
 * Builds the candidate snap points for one CObject and accumulates them in Snaps. A caller sets
 * Object, IsStart and, for a CBitmap, Line, then calls the Add methods it wants. Node, divide,
 * center and point snaps also record their positions in gradings. AddIntersection later skips any
 * intersection within ErrAccuracy of one of those positions, so it should run after them. A
 * CBitmap takes its geometry from Line rather than from the object, and CreateNear builds a snap
 * without storing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.CAD.Models;
using Zenretia.Numerics;

namespace Zenretia.CAD.Picking;

public class CSnapData
{
  private const double ErrAccuracy = 1e-4;
  public Vector2d? Pointer { get; private set; }
  public bool ShowGrading { get; set; }
  public bool ShowNonGrading { get; set; } = false;
  private int? divider { get; set; }
  public List<CSnap> Snaps { get; set; } = [];
  /// <summary>
  /// Holds positions already covered by snaps, plus opposite endpoints that got no snap of their
  /// own, so intersections at those points are suppressed too.
  /// </summary>
  private List<Vector2d> gradings { get; set; } = [];
  public CObject? Object { get; set; }
  public bool IsStart { get; set; } = true;
  public (Vector2d, Vector2d) Line { get; set; } = (Vector2d.Zero, Vector2d.Zero);

  public CSnapData(Vector2d? pointer, double? divider)
  {
    Pointer = pointer;
    // The cast truncates, so a divider of 3.9 becomes 3.
    this.divider = divider != null ? (int)divider.Value : null;
  }

  public void AddNode()
  {
    if (Object == null) return;

    if (Object is CVertex vertex)
    {
      var snap = new CSnap()
      {
        Object = Object,
        Vertex = vertex,
        Thick = 0,
        SnapType = SnapType.Node,
        Outer = false,
        Grading = vertex.Position,
        GradingValue = 0
      };
      Snaps.Add(snap);
      gradings.Add(snap.Grading.Value);
    }
    else if (Object is CText text)
    {
      var positions = new List<Vector2d>();
      positions.Add(text.Position);
      positions.Add(text.EndPosition);
      // A text gets a node snap at both its start and its end position.
      for (int i = 0; i < positions.Count; i++)
      {
        var snap = new CSnap()
        {
          Object = text,
          Vertex = null,
          Thick = 0,
          SnapType = SnapType.Node,
          Outer = false,
          Grading = positions[i],
          GradingValue = 0
        };
        Snaps.Add(snap);
        gradings.Add(snap.Grading.Value);
      }
    }
    else if (Object is CBitmap bitmap)
    {
      var p1 = Line.Item1;
      var p2 = Line.Item2;
      // Swaps the ends when IsStart is false, so the snap lands on the selected end and the other
      // end is only recorded in gradings.
      if (!IsStart)
      {
        p1 = Line.Item2;
        p2 = Line.Item1;
      }
      var snap = new CSnap()
      {
        Object = bitmap,
        Vertex = null,
        Thick = (Line.Item1 - Line.Item2).Length,
        SnapType = SnapType.Node,
        Outer = IsStart,
        Grading = p1,
        GradingValue = (Line.Item1 - Line.Item2).Length
      };
      Snaps.Add(snap);
      gradings.Add(snap.Grading.Value);
      gradings.Add(p2);
    }
    else if (Object is CSymbol symbol)
    {
      var positions = symbol.Positions().ToList();
      for (int i = 0; i < positions.Count; i++)
      {
        // Only the first and last symbol positions become node snaps; inner positions are ignored.
        if (i == 0 || i == positions.Count - 1)
        {
          var snap = new CSnap()
          {
            Object = symbol,
            Vertex = null,
            Thick = 0,
            SnapType = SnapType.Node,
            Outer = false,
            Grading = positions[i].Position,
            GradingValue = 0
          };
          Snaps.Add(snap);
          gradings.Add(snap.Grading.Value);
        }
      }
    }
    else
    {
      // GetNode picks the start or end node from IsStart; if it is null, nothing is added.
      var grading = Object.GetNode(IsStart);
      if (grading != null)
      {
        var snap = new CSnap()
        {
          Object = Object,
          Vertex = Object.GetVertex(IsStart),
          Thick = Object.GetLength(),
          SnapType = SnapType.Node,
          Outer = IsStart,
          Grading = grading,
          GradingValue = Object.GetLength(grading.Value, out var origin, true),
          GradingOrigin = origin
        };
        Snaps.Add(snap);
        gradings.Add(snap.Grading.Value);
        var other = Object.GetNode(!IsStart);
        if (other != null)
        {
          // For anything but a circle, the opposite end is recorded as well, so a later
          // intersection there is not offered.
          if (Object is not CCircle)
            gradings.Add(other.Value);
        }
      }
    }
  }

  public void AddDivide()
  {
    if (Object == null) return;
    // A null or zero divider returns here, which keeps the division below from dividing by zero.
    if (divider is null or 0) return;

    double distance = Object.GetLength();
    if (Object is CBitmap)
    {
      distance = (Line.Item1 - Line.Item2).Length;
    }
    // For a length of 10 and a divider of 4, sep is 2.5 and the loop yields 2.5, 5 and 7.5; the
    // loop starts at 1 and stops before divider, so both ends are excluded.
    double sep = distance / divider.Value;
    List<double> lengths;
    int i;
    for (lengths = [], i = 1; i < divider; i++)
    {
      lengths.Add(sep * i);
    }
    foreach (var length in lengths)
    {
      var snap = new CSnap()
      {
        Object = Object,
        Vertex = null,
        Thick = distance,
        SnapType = SnapType.Divide,
        Outer = IsStart,
        Grading = Object.GetPosition(length, out var origin, true),
        GradingValue = length,
        GradingOrigin = origin,
      };
      if (Object is CBitmap)
      {
        // For a bitmap, the point is measured from Line.Item1 toward Item2 and replaces the
        // GetPosition result; the origin is cleared because it no longer applies.
        var p = (Line.Item2 - Line.Item1).Normalize() * length;
        snap.Grading = Line.Item1 + p;
        snap.GradingOrigin = null;
      }
      Snaps.Add(snap);

      var grading = snap.Grading;
      if (grading != null)
      {
        gradings.Add(grading.Value);
        // Vertex is only looked up when the division produced a position.
        snap.Vertex = Object.GetVertex(grading.Value);
      }
    }
  }

  public void AddCenter()
  {
    if (Object == null)
      return;

    Vector2d? position;
    // Only circles and Arc objects have a center snap; every other type returns without adding
    // anything.
    if (Object is CCircle circle)
    {
      position = circle.Center;
    }
    else if (Object is Arc arc)
    {
      position = arc.Center;
    }
    else return;

    if (position == null) return;
    var snap = new CSnap()
    {
      Object = Object,
      Vertex = null,
      Thick = Object.GetLength(),
      SnapType = SnapType.Center,
      Outer = IsStart,
      Grading = position,
      GradingValue = 0,
    };

    Snaps.Add(snap);
    gradings.Add(snap.Grading.Value);
  }

  public void AddPoint()
  {
    if (Object == null) return;

    // CEntity objects never get vertex snaps.
    if (Object is CEntity) return;

    var positions = Object.Positions().ToList();
    List<CPosition> points = [];
    for (int i = 0; i < positions.Count; i++)
    {
      var position = positions[i];
      // The first and last positions are skipped, so only inner vertices can qualify.
      if (i == 0 || i == positions.Count - 1) continue;

      if (position is CVertex vertex)
      {
        // A notch vertex needs ShowGrading and any other vertex needs ShowNonGrading; the two
        // tests exclude each other, so no vertex is added twice.
        if (ShowGrading && vertex.IsNotch)
        {
          points.Add(vertex);
        }
        if (ShowNonGrading && !vertex.IsNotch)
        {
          points.Add(vertex);
        }
      }
    }
    if (points.Count == 0) return;

    var thick = Object.GetLength();
    foreach (var point in points)
    {
      CVertex? vertex = null;
      CSnap? snap = null;
      if (point is CVertex v)
      {
        vertex = v;
        snap = new CSnap()
        {
          Object = Object,
          Vertex = vertex,
          Thick = thick,
          SnapType = SnapType.Vertex,
          Outer = IsStart,
          Grading = point.Position,
          GradingValue = Object.GetLength(point.Position, out var origin, true),
          GradingOrigin = origin,
        };
      }

      if (snap == null) continue;
      if (snap.Grading == null) continue;
      {
        Snaps.Add(snap);
        gradings.Add(snap.Grading.Value);
      }
    }
  }

  public void AddIntersection(CEdge? edge, List<CObject> objects)
  {
    if (Object == null || objects.Count == 0) return;

    var grads = new List<Vector2d>();
    // When an edge is given, intersections come from that edge instead of the whole object.
    var results = edge == null
      ? Object.GetIntersection(objects, out List<CObject>? others, out List<CObject>? crossed, true)
      : edge.GetIntersection(objects, out crossed, out others, true);
    foreach (var result in results)
    {
      // Drops results that lie within ErrAccuracy of an already recorded position; intersection
      // results are not added to gradings themselves.
      if (gradings.Contains(result, ErrAccuracy)) continue;
      grads.Add(result);
    }

    for (int i = 0; i < grads.Count; i++)
    {
      var position = grads[i];
      var snap = new CSnap()
      {
        Object = Object,
        Vertex = Object.GetVertex(position),
        Thick = Object.GetLength(),
        SnapType = SnapType.Intersection,
        Outer = IsStart,
        Grading = position,
        GradingValue = Object.GetLength(position, out var origin, true),
        GradingOrigin = origin,
      };
      Snaps.Add(snap);
    }
  }

  public void AddNear()
  {
    var snap = CreateNear();
    if (snap == null) return;
    Snaps.Add(snap);
  }

  /// <summary>
  /// Returns the nearest-point snap without adding it to Snaps, so a caller can inspect it first;
  /// AddNear is the storing variant.
  /// </summary>
  public CSnap? CreateNear()
  {
    if (Object == null || Pointer == null)
      return null;

    // Projects Pointer onto the object and reports whether a nearest point was found.
    bool near = Object.GetNearest(Pointer.Value, out var point, out var grading, out var isStart, false);
    if (Object is CBitmap)
    {
      // For a bitmap, the result is replaced by the nearest point on the Line segment.
      near = Pointer.Value.GetNearest(Line.Item1, Line.Item2, ErrAccuracy, out _, out point, out grading, out _, out _);
    }
    if (!near || point == null) return null;

    // Unlike the other snaps, GradingValue here is measured with IsStart and an explicit
    // ErrAccuracy tolerance instead of a fixed true.
    return new CSnap()
    {
      Object = Object,
      Vertex = Object.GetVertex(point.Value),
      Thick = Object.GetLength(),
      SnapType = SnapType.Near,
      Outer = IsStart,
      Grading = point,
      GradingValue = Object.GetLength(point.Value, out var origin, IsStart, ErrAccuracy),
      GradingOrigin = origin,
    };
  }
}
