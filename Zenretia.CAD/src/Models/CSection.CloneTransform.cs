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
            results = [.. GetDividePoints(count)];
        }
        else
        {
            results = GetDivideBezierPoints(tolerance);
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
            var v = vertex.Position;
            if (!results.Exists(x => x.Equals(v, tolerance)))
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
        // Each edge gives its start; the last edge adds its end unless the section closes on its
        // first vertex.
        foreach (var v in Edges)
        {
            if (v.Vertex is not null)
            {
                yield return v.Vertex;
            }
        }

        if (Edges.Count > 0 && Edges[^1].EndVertex is { } last && !ReferenceEquals(last, Edges[0].Vertex))
        {
            yield return last;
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

        var vector = rightmostV.Position - leftmostV.Position;
        // Atan2 gives (-180°, 180°]. For example, a vector of (0, 1) gives 90°.
        var angle = Math.Atan2(vector.Y, vector.X);
        return angle.ToDegree();
    }

    public CSection? Reverse()
    {
        if (Path == null)
        {
            return null;
        }
        if (Path.Sections.Count == 0)
        {
            return null;
        }
        int maxIndex = Path.Sections.Count - 1;
        int index = Path.Sections.IndexOf(this);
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
        Path.Reverse();
        return Path.Sections[maxIndex - index];
    }

    public CSection? Clone(bool isPicking = false)
    {
        if (Path == null)
        {
            return null;
        }
        // The whole path is cloned, and the section at the same index in the copy is returned.
        var last = (CPath)Path.Clone(false);
        CSection? result;
        int maxIndex = Path.Sections.Count - 1;
        int index = Path.Sections.IndexOf(this);
        if (index < 0)
        {
            return null;
        }
        if (index > maxIndex)
        {
            return null;
        }
        result = last.Sections[index];

        // When picking, the copy keeps its own Lineament and Color instead of taking this
        // section's.
        if (!isPicking)
        {
            result.Lineament = this.Lineament;
            result.Color = this.Color;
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
        if (SectionType != section.SectionType)
        {
            return false;
        }

        if (Path != null && Path.Vertices().Count() == Path.Segments.Count
            && section.Path != null && section.Path.Vertices().Count() == section.Path.Segments.Count)
        {
            CVertex? leftmost = Path.Vertices().First();
            CVertex? rightmost = section.Path.Vertices().First();
            CVertex? leftmostV = Edges[0].Vertex;
            CVertex? rightmostV = section.Edges[0].Vertex;
            if (leftmost == null || leftmostV == null || rightmost == null || rightmostV == null)
            {
                return false;
            }
            else if (!(leftmostV.IsEqual2d(leftmost, tolerance) && rightmostV.IsEqual2d(rightmost, tolerance)))
            {
                return false;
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
        // The path is then marked for a refresh.
        Vertices().ForEach(v =>
        {
            v.Position = v.Position * m;
        });
        if (Path == null)
        {
            return;
        }
        Path.MarkGeometryPending();
    }

    public void Translate(Vector2d v)
    {
        Vertices().ForEach(v1 =>
        {
            v1.Position = v1.Position + v;
        });
        if (Path == null)
        {
            return;
        }
        Path.MarkGeometryPending();
    }

    public void Rotate(Vector2d v, double r)
    {
        Vertices().ForEach(v1 =>
        {
            var m = Matrix3x2d.CreateRotation(r, v);
            v1.Position = v1.Position * m;
        });
        if (Path == null)
        {
            return;
        }
        Path.MarkGeometryPending();
    }

    public void Mirror(Vector2d v0, Vector2d v1)
    {
        Vertices().ForEach(v =>
        {
            v.Position = v.Position.Mirror(v0, v1);
        });
        if (Path == null)
        {
            return;
        }
        Path.MarkGeometryPending();
    }

    public void Scale(double scale)
    {
        Vertices().ForEach(v =>
        {
            // Coordinates are multiplied, so scaling is about the origin. For example, (2, 3)
            // scaled by 2 becomes (4, 6).
            v.Position = v.Position * scale;
        });
        if (Path == null)
        {
            return;
        }
        Path.MarkGeometryPending();
    }

    public void Scale(Vector2d scale)
    {
        Vertices().ForEach(v =>
        {
            v.Position = v.Position * scale;
        });
        if (Path == null)
        {
            return;
        }
        Path.MarkGeometryPending();
    }

    public void SelectedGlobalTranslate(Vector2d v)
    {
        if (Path == null)
        {
            return;
        }
        Path.SelectedGlobalTranslate(v);
    }

    public void SelectedLocalTranslate(Vector2d v)
    {
        if (Path == null)
        {
            return;
        }
        // Only the selected vertices move. If none is selected, the path is not notified.
        var list = Vertices().Where((v) => v.IsSelected).ToList();
        if (list.Count == 0)
        {
            return;
        }
        list.ForEach(v1 =>
        {
            v1.Position = v1.Position + v;
        });
        Path.MarkGeometryPending();
    }

    public List<CPath> EqualDivideLine(CSection section, List<bool> isStarts, int count)
    {
        if (this.IsDuplicate(section, IndexConstants.DoubleConstant(9)))
        {
            return [];
        }
        // Exactly two entries, one a section: false swaps that section's ends. Any other count
        // fails here, so the indexing below stays in range.
        if (isStarts.Count != 2)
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

        var s0 = s.Position;
        var e0 = e.Position;
        var s1 = s_.Position;
        var e1 = e_.Position;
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
        if (s0.IsEqual(e0, IndexConstants.DoubleConstant(9)) || s1.IsEqual(e1, IndexConstants.DoubleConstant(9)))
        {
            return [];
        }
        if (s0.IsEqual(s1, IndexConstants.DoubleConstant(9)) && e0.IsEqual(e1, IndexConstants.DoubleConstant(9)))
        {
            return [];
        }
        if (s0.IsEqual(e1, IndexConstants.DoubleConstant(9)) && e0.IsEqual(s1, IndexConstants.DoubleConstant(9)))
        {
            return [];
        }

        List<(Vector2d, Vector2d)> lines = [];
        var s00 = (s0, e0).GetIntersection(s1, e1);
        if (s00.HasValue)
        {
            var s00v = s00.Value;
            // Rays are measured from the intersection point. If it coincides with a start point,
            // that direction would have zero length, so the end points are used instead.
            var a0 = s0;
            var a1 = s1;
            if (s00v.IsEqual(s0, IndexConstants.DoubleConstant(9)) || s00v.IsEqual(s1, IndexConstants.DoubleConstant(9)) || a0.IsEqual(a1, IndexConstants.DoubleConstant(9)))
            {
                (a0, a1) = (e0, e1);
            }

            // The fan turns from a0 toward a1 in equal steps of the signed angle between the rays
            // divided by count. For example, directions of 30° and 90° with count 3 give steps of
            // 20°, so lines are placed at 50° and 70°.
            var o = (a0 - s00v).Dot(a1 - s00v);
            var dirValue = true;
            if (o < 0)
            {
                dirValue = false;
            }
            var angle = s00v.Angle(a0, a1).ToDegree() / count;

            for (int i = 1; i < count; i++)
            {
                var v = s00v + (a0 - s00v).Rotate((angle * i).ToRadian());
                Vector2d? a00;
                // When the start points coincide, the line through them is undefined, so the
                // shared point is used directly.
                if (s0.IsEqual(s1, IndexConstants.DoubleConstant(9)))
                {
                    a00 = s0;
                }
                else
                {
                    a00 = (s00v, v).GetIntersection(s0, s1);
                }
                Vector2d? a11;
                if (e0.IsEqual(e1, IndexConstants.DoubleConstant(9)))
                {
                    a11 = e0;
                }
                else
                {
                    a11 = (s00v, v).GetIntersection(e0, e1);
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
            var pt0 = s0.DividedLine(s1, count).ToList();
            var pt1 = e0.DividedLine(e1, count).ToList();
            for (int i = 1; i < count; i++)
            {
                lines.Add((pt0[i], pt1[i]));
            }
        }

        var results = new List<CPath>();

        // Each line becomes its own CPath.
        foreach (var item in lines)
        {
            var l = new CPath(CSegment.CreateLine(item.Item1, item.Item2));
            results.Add(l);
        }

        return results;
    }
}
