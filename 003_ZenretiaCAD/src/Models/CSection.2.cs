using System;
using System.Collections.Generic;
using System.Linq;

using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// Represents a section of a path, made up of edges.
/// </summary>
public partial class CSection : CObject, IDirectionObject
{
    /// <summary>
    /// Converts vertices within the section to points based on parameters.
    /// </summary>
    /// <param name="isEqual">True to use count-based equal division, false to use tolerance-based sampling.</param>
    /// <param name="count">Target number of sampled edge points.</param>
    /// <param name="tolerance">Tolerance length for sampling or checking.</param>
    /// <param name="removePoints">Outputs the positions of inner non-notch vertices that are not among the sampled points.</param>
    /// <returns>The sampled points, without the first and the last one.</returns>
    public List<Vector2d> GetConvertPoints(bool isEqual, int count, double tolerance, out List<Vector2d> removePoints)
    {
        removePoints = [];

        CVertex? leftmostV = Edges[0].Vertex;
        CVertex? rightmostV = Edges[^1].Vertex;

        if (leftmostV == null || rightmostV == null)
        {
            return [];
        }

        List<Vector2d> results;
        if (isEqual)
        {
            results = [.. ConvertPointsEdges(count)];
        }
        else
        {
            results = ConvertPoints(tolerance);
        }

        // With more than one sample, the first and last are trimmed because they lie on the
        // section's end vertices. A single sample is kept.
        if (results.Count > 1)
        {
            results = [.. results.Skip(1).SkipLast(1)];
        }

        // Collect inner vertices that are not notches and are not among the sampled points
        foreach (var vertex in Vertices())
        {
            // End vertices and notches are never reported as removed.
            if (vertex == leftmostV || vertex == rightmostV)
            {
                continue;
            }
            if (vertex is CNotch)
            {
                continue;
            }
            var v = vertex.Position();
            if (!results.Exists(x => x.Equals(v, eqDecimal)))
            {
                removePoints.Add(v);
            }
        }
        return results;
    }

    /// <summary>
    /// Enumerates all vertices (main section vertices and all vertices inside internal notches).
    /// </summary>
    public IEnumerable<CVertex> Vertices()
    {
        foreach (var v in Edges)
        {
            if (isMainSection())
            {
                if (mainSectionAllMatch(v))
                {
                    continue;
                }

                if (vertexMatch(v))
                {
                    continue;
                }

                yield return v.Vertex;
            }
            else
            {
                yield return v.Vertex;
            }

            // A notch's inner vertices follow it directly. On a main section, a skipped edge also
            // skips its notch's inner vertices.
            var notch = v.Vertex as CNotch;
            if (notch != null && notch.Vertices != null)
            {
                using var notchVertex = notch.Vertices.Vertices();
                while (notchVertex.MoveNext())
                {
                    yield return notchVertex.Current;
                }
            }
        }
    }

    /// <summary>
    /// Calculates the angle, in degrees, of the line from the first to the last vertex of the section.
    /// </summary>
    public double GetAngle()
    {
        var leftmostV = Edges[0].Vertex;
        var rightmostV = Edges[^1].Vertex;

        if (leftmostV == null || rightmostV == null)
        {
            return 0;
        }

        var vector = rightmostV.Position() - leftmostV.Position();
        // Atan2 gives (-180°, 180°]. For example, a vector of (0, 1) gives 90°.
        var angle = Math.Atan2(vector.y, vector.x);
        return angle.RadiansToDegrees();
    }

    public CSection? Reverse()
    {
        if (path == null)
        {
            return null;
        }
        if (path.Segments.Count == 0)
        {
            return null;
        }
        int maxIndex = path.Segments.Count - 1;
        int index = path.Segments.IndexOf(this);
        if (index < 0)
        {
            return null;
        }
        if (index > maxIndex)
        {
            return null;
        }
        // This reverses the whole owning path in place. The index was taken beforehand, so its
        // mirror is returned. For example, with 4 segments, index 1 becomes 4 - 1 - 1 = 2.
        path.Reverse();
        return path.Segments[maxIndex - index];
    }

    public CSection? Clone(bool isPicking = false)
    {
        if (path == null)
        {
            return null;
        }
        // The whole path is cloned, and the section at the same index in the copy is returned.
        var last = path.Clone(false);
        CSection? result;
        int maxIndex = path.Segments.Count - 1;
        int index = path.Segments.IndexOf(this);
        if (index < 0)
        {
            return null;
        }
        if (index > maxIndex)
        {
            return null;
        }
        result = last.Segments[index];

        // When picking, the copy keeps its own Lineament and Color instead of taking this
        // section's.
        if (!isPicking)
        {
            result.Lineament = this.Lineament;
            result.Color = this.color;
        }
        return result;
    }

    /// <summary>
    /// Checks if this section duplicates another section.
    /// </summary>
    /// <param name="section">The section to compare with.</param>
    /// <param name="tolerance">Comparison tolerance.</param>
    public bool IsDuplicate(CSection section, double tolerance = 0.0001)
    {
        if (this == null || section == null)
        {
            return false;
        }
        if (this == section)
        {
            return false;
        }
        if (Type != section.Type)
        {
            return false;
        }

        if (path != null && path.Vertices.Count == path.Segments.Count
            && section.path != null && section.path.Vertices.Count == section.path.Segments.Count)
        {
            CVertex? leftmost = path.Vertices[0];
            CVertex? rightmost = section.path.Vertices[0];
            CVertex? leftmostV = Edges[0].Vertex;
            CVertex? rightmostV = section.Edges[0].Vertex;
            if (leftmost == null || leftmostV == null || rightmost == null || rightmostV == null)
            {
                return false;
            }
            else
            {
                return leftmostV.IsEqual2d(leftmost, tolerance) && rightmostV.IsEqual2d(rightmost, tolerance);
            }
        }

        // Edges are compared pairwise in order, so the same edges in reverse order do not count as
        // a duplicate.
        if (Edges.Count != section.Edges.Count)
        {
            return false;
        }
        for (int i = 0; i < Edges.Count; i++)
        {
            var a = Edges[i];
            var b = section.Edges[i];
            if (a.Vertex == null || b.Vertex == null)
            {
                return false;
            }
            if (!a.IsEqual2d(a.Vertex, b.Vertex, tolerance))
            {
                return false;
            }
        }
        return true;
    }

    public void Transform(Matrix3x2d m)
    {
        // Vertices() includes notch inner vertices, so notches move with the section.
        // ResetVertices then refreshes the path.
        Vertices().ForEach(v =>
        {
            v.Position(v.Position() * m);
        });
        if (path == null)
        {
            return;
        }
        path.ResetVertices();
    }

    public void Translate(Vector2d v)
    {
        Vertices().ForEach(v1 =>
        {
            v1.Position(v1.Position() + v);
        });
        if (path == null)
        {
            return;
        }
        path.ResetVertices();
    }

    public void Rotate(Vector2d v, double r)
    {
        Vertices().ForEach(v1 =>
        {
            var m = Matrix3x2d.CreateRotation(r, v);
            v1.Position(v1.Position() * m);
        });
        if (path == null)
        {
            return;
        }
        path.ResetVertices();
    }

    public void Mirror(Vector2d v0, Vector2d v1)
    {
        Vertices().ForEach(v =>
        {
            v.Position(v.Position().Mirror(v0, v1));
        });
        if (path == null)
        {
            return;
        }
        path.ResetVertices();
    }

    public void Scale(double scale)
    {
        Vertices().ForEach(v =>
        {
            // Coordinates are multiplied, so scaling is about the origin. For example, (2, 3)
            // scaled by 2 becomes (4, 6).
            v.Position(v.Position() * scale);
        });
        if (path == null)
        {
            return;
        }
        path.ResetVertices();
    }

    public void Scale(Vector2d scale)
    {
        Vertices().ForEach(v =>
        {
            v.Position(v.Position() * scale);
        });
        if (path == null)
        {
            return;
        }
        path.ResetVertices();
    }

    public void SelectedGlobalTranslate(Vector2d v)
    {
        if (path == null)
        {
            return;
        }
        path.CoordGlobalTranslate(v);
    }

    public void SelectedLocalTranslate(Vector2d v)
    {
        if (path == null)
        {
            return;
        }
        // Only vertices drawn with viewBrush move. If none match, the path is not notified.
        var list = Vertices().Where((v) => v.Outline == viewBrush).ToList();
        if (list.Count == 0)
        {
            return;
        }
        list.ForEach(v1 =>
        {
            v1.Position(v1.Position() + v);
        });
        path.OnLocalTransform();
    }

    public List<CPath> EqualDivideLine(CSection section, List<bool> isStarts, int count)
    {
        if (this.Match(section, ProperByte.Nine))
        {
            return [];
        }
        // Exactly two entries must be true. Only the first two decide orientation: false swaps
        // that section's ends. A list with fewer than two entries fails here, so the indexing
        // below stays in range.
        if (isStarts.NumberOfTrue() != 2)
        {
            return [];
        }
        if (count < 2)
        {
            return [];
        }

        var s = Edges[0].Vertex;
        var e = Edges[^1].Vertex;
        var s_ = section.Edges[0].Vertex;
        var e_ = section.Edges[^1].Vertex;
        if (s == null || e == null || s_ == null || e_ == null)
        {
            return [];
        }

        bool q = isStarts[0];
        bool r = isStarts[1];

        var s0 = s.Position();
        var e0 = e.Position();
        var s1 = s_.Position();
        var e1 = e_.Position();
        if (!q)
        {
            (s0, e0) = (e0, s0);
        }
        if (!r)
        {
            (s1, e1) = (e1, s1);
        }

        // A section of zero length, or two sections that coincide in the same or the opposite
        // direction, cannot bound a fill.
        if (s0.IsEqual(e0, ProperByte.Nine) || s1.IsEqual(e1, ProperByte.Nine))
        {
            return [];
        }
        if (s0.IsEqual(s1, ProperByte.Nine) && e0.IsEqual(e1, ProperByte.Nine))
        {
            return [];
        }
        if (s0.IsEqual(e1, ProperByte.Nine) && e0.IsEqual(s1, ProperByte.Nine))
        {
            return [];
        }

        List<(Vector2d, Vector2d)> lines = [];
        var s00 = Util.Segments.Get2LinesIntersection((s0, e0), s1, e1);
        if (s00.HasValue)
        {
            var s00v = s00.Value;
            // Rays are measured from the intersection point. If it coincides with a start point,
            // that direction would have zero length, so the end points are used instead.
            var a0 = s0;
            var a1 = s1;
            if (s00v.IsEqual(s0, ProperByte.Nine) || s00v.IsEqual(s1, ProperByte.Nine) || a0.IsEqual(a1, ProperByte.Nine))
            {
                (a0, a1) = (e0, e1);
            }

            // The fan turns from a0 in equal steps of the smaller absolute direction angle divided
            // by count. For example, directions of 30° and 90° with count 3 give steps of 10°, so
            // lines are placed at 10° and 20°.
            var o = (a0 - s00v).Dot(a1 - s00v);
            var dirValue = true;
            if (o < 0)
            {
                dirValue = false;
            }
            var leftAngle = (a0 - s00v).Angle().RadiansToDegrees();
            var rightAngle = (a1 - s00v).Angle().RadiansToDegrees();
            var angle = Math.Min(leftAngle, rightAngle) / count;

            for (int i = 1; i < count; i++)
            {
                var v = s00v + (a0 - s00v).Rotate((angle * i).DegreesToRadians());
                Vector2d? a00;
                // When the start points coincide, the line through them is undefined, so the
                // shared point is used directly.
                if (s0.IsEqual(s1, ProperByte.Nine))
                {
                    a00 = s0;
                }
                else
                {
                    a00 = Util.Segments.Get2LinesIntersection((s00v, v), s0, s1);
                }
                Vector2d? a11;
                if (e0.IsEqual(e1, ProperByte.Nine))
                {
                    a11 = e0;
                }
                else
                {
                    a11 = Util.Segments.Get2LinesIntersection((s00v, v), e0, e1);
                }
                // When a rotated ray is parallel to a side, that line is dropped, so fewer than
                // count - 1 lines can come back.
                if (a00.HasValue && a11.HasValue)
                {
                    lines.Add((a00.Value, a11.Value));
                }
            }
        }
        else
        {
            // Opposite directions are aligned first so the connecting lines pair start with start
            // and do not cross.
            if ((e0 - s0).Dot(e1 - s1) < 0)
            {
                (s1, e1) = (e1, s1);
            }
            // Both sides are divided into count parts, and only the inner division points (indexes
            // 1 to count-1) become lines.
            var pt0 = Util.Segments.Segmentation((s0, s1), count).ToList();
            var pt1 = Util.Segments.Segmentation((e0, e1), count).ToList();
            for (int i = 1; i < count; i++)
            {
                lines.Add((pt0[i], pt1[i]));
            }
        }

        var results = AboutCPath.Empty();

        // Each line becomes its own CPath.
        foreach (var item in lines)
        {
            var l = item.ToV2LL().CreateSegmentPath().ConvertToCPath();
            results.Add(l);
        }

        return results;
    }
}
