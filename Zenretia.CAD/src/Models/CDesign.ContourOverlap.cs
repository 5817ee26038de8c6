/*
 * Breaks a design's visible, unlocked curve entities into sampled candidate parts and measures how
 * far each part runs along the others within a tolerance. BuildContourParts filters entities by
 * layer type and object kind. SampleCurvePoints turns each object into points, each paired with
 * its running distance along the curve. FindOverlap walks one part's samples against the parts
 * whose bounds meet it, remembering the neighbour last hit. It sums runs that stay on neighbours,
 * skipping runs that end on a neighbour's own endpoints or cross it. The rest of the file exposes
 * the design's collections, settings and cached bounds.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// CDesign
/// デザイン情報を表します。
/// </summary>
public partial class CDesign : CObject {
    
    // Internal

    internal static List<Candidate> BuildContourParts(List<CEntity> entities, double tolerance) {
        // Each CSection, CCircle or Arc object of a qualifying entity becomes its own candidate,
        // so one entity can yield several parts.
        var parts = new List<Candidate>();

        foreach (var entity in entities) {
            // Hidden or locked entities never take part in overlap detection.
            if (!entity.Visible || entity.IsLocked) {
                continue;
            }

            if (entity is not CCurve) {
                continue;
            }

            var layerType = entity.Layer.Type;

            if (layerType is CLayerType.Grain or CLayerType.Remark or CLayerType.Guideline) {
                continue;
            }

            // IsClosed is set true for every remaining layer type except outline, seam and cut,
            // which set it false.
            var local = layerType is not (CLayerType.Outline or CLayerType.Seam or CLayerType.Cut);

            foreach (var obj in entity.GetObjects()) {
                if (obj is not (CSection or CCircle or Arc)) {
                    continue;
                }

                var length = obj.GetLength();

                // Objects of length 2 or less are dropped before sampling. Objects yielding fewer
                // than two samples are dropped after it, since FindOverlap needs distinct start
                // and end samples.
                if (length <= 2) {
                    continue;
                }

                List<(Vector2d, double)> samples = SampleCurvePoints(obj, length, tolerance);

                if (samples.Count < 2) {
                    continue;
                }

                CPath? path = obj is CSection section ? section.Path : null;

                // A section stores its path's length as Offset and the path's Index as Count;
                // other objects use their own length and the owning entity's Index. Tolerance
                // holds the object's own length. Bounds2 boxes the sample points, not the exact
                // curve.
                parts.Add(new() {
                    Owner = obj,
                    Path = path,
                    IsClosed = local,
                    Offset = path != null ? path.GetLength() : length,
                    Tolerance = length,
                    Count = path != null ? path.Index : entity.Index,
                    Bounds2 = samples.Select(s => s.Item1).GetBounds(),
                    Points = samples
                });
            }
        }

        return parts;
    }

    static List<(Vector2d Marking, double Length)> SampleCurvePoints(CObject obj, double length, double tolerance) {
        // The spacing grows with both tolerance and length. With tolerance 0.1 and length 740,
        // step is max(1.7, 10) = 10; with length 37 it is max(1.7, 0.5) = 1.7.
        var step = Math.Max(tolerance * 17, length / 74);

        var points = new List<(Vector2d, double)>();
        var total = 0.0;
        Vector2d? previous = null;

        // The first raw point starts the list at distance 0. Each later point is reached through
        // evenly spaced interpolated samples, so consecutive samples are never more than step
        // apart.
        foreach (var point in GetSectionPoints(obj, length, step)) {
            if (previous is null) {
                points.Add((point, 0));
                previous = point;

                continue;
            }

            Vector2d delta = point - previous.Value;
            var distance = delta.Length;

            // Repeated raw points are skipped, so no zero-length gap or duplicate distance enters
            // the list.
            if (distance <= 0) {
                continue;
            }

            // Example: a gap of 25 with step 10 gives count 3, adding samples at ratios 1/3, 2/3
            // and 1; the last one equals the raw point itself.
            var count = (int)Math.Ceiling(distance / step);

            for (var i = 1; i <= count; i++) {
                var ratio = (double)i / count;
                points.Add((previous.Value + (delta * ratio), total + (distance * ratio)));
            }

            total += distance;
            previous = point;
        }

        return points;
    }

    static IEnumerable<Vector2d> GetSectionPoints(CObject obj, double length, double step) {
        switch (obj) {
            case CSection section: {
                // The requested count is spread across the section's edges and clamped to 6..69.
                // Length 740, step 10 and 4 edges gives ceil(74 / 4) = 19; an edgeless section
                // divides by 1.
                var count = (int)Math.Ceiling((length / step) / Math.Max(1, section.Edges.Count));

                return section.GetDividePoints(Math.Clamp(count, 6, 69));
            }
            case CCircle circle: {
                // Circles and arcs use fixed flatten counts independent of length and step, though
                // SampleCurvePoints still fills long gaps between their points.
                return circle.GetFlattenPoints(69);
            }
            case Arc arc: {
                return arc.GetFlattenPoints(24);
            }
            default: {
                // Any other object yields no points, so BuildContourParts discards it.
                return [];
            }
        }
    }

    internal static LineMatch FindOverlap(Candidate part, IEnumerable<Candidate> others, double tolerance, bool requireAll) {
        // Neighbours must have a different owner object and, when this part has a path, a
        // different path. Each keeps its bounds inflated by tolerance for the per-sample test.
        List<(Candidate, BoundsD)> neighbours = [];

        foreach (var other in others) {
            if (ReferenceEquals(other, part) || ReferenceEquals(other.Owner, part.Owner)) {
                continue;
            }

            if (part.Path != null && ReferenceEquals(other.Path, part.Path)) {
                continue;
            }

            var partBounds = part.Bounds2;

            if (partBounds.IntersectsWith(other.Bounds2, tolerance)) {
                neighbours.Add((other, other.Bounds2.Inflate(tolerance)));
            }
        }

        if (neighbours.Count == 0) {
            return new(false, 0);
        }

        // matched stays true only if every sample hits a neighbour. start marks the first sample
        // of the open run of hits and startNeighbour the neighbour it began on. current is the
        // last neighbour hit, which the next sample tries first.
        var matched = true;
        var current = -1;
        var start = -1;
        var startNeighbour = -1;
        List<(Vector2d, double)> samples = part.Points;
        var overlap = 0.0;

        for (var i = 0; i < samples.Count; i++) {
            // The direction at each sample is the chord between the samples on either side of it,
            // clamped to the sample itself at either end.
            Vector2d direction = samples[Math.Min(i + 1, samples.Count - 1)].Item1 - samples[Math.Max(i - 1, 0)].Item1;
            var hit = false;

            if (current >= 0 && HitTestBounds(neighbours[current], samples[i].Item1, direction, tolerance)) {
                hit = true;
            } else {
                for (var j = 0; j < neighbours.Count; j++) {
                    if (j != current && HitTestBounds(neighbours[j], samples[i].Item1, direction, tolerance)) {
                        hit = true;
                        current = j;

                        break;
                    }
                }
            }

            if (hit) {
                if (start < 0) {
                    start = i;
                    startNeighbour = current;
                }
            } else {
                // A miss closes the open run. Its length, taken from the cumulative distances, is
                // added unless the run begins and ends on neighbour endpoints, or crosses the
                // neighbour it started on.
                matched = false;

                // With requireAll, a single miss makes the whole result false with zero overlap.
                if (requireAll) {
                    return new(false, 0);
                }

                if (start >= 0) {
                    if (!IsSpanCovered(part, neighbours, start, i - 1, startNeighbour, current, tolerance)) {
                        if (!IsCrossing(part, neighbours[startNeighbour].Item1, start, i - 1)) {
                            overlap += samples[i - 1].Item2 - samples[start].Item2;
                        }
                    }

                    start = -1;
                }
            }
        }

        // A run still open after the last sample is closed the same way, ending at the final
        // sample.
        if (start >= 0) {
            if (!IsSpanCovered(part, neighbours, start, samples.Count - 1, startNeighbour, current, tolerance)) {
                if (!IsCrossing(part, neighbours[startNeighbour].Item1, start, samples.Count - 1)) {
                    overlap += samples[samples.Count - 1].Item2 - samples[start].Item2;
                }
            }
        }

        return new(matched, overlap);
    }

    /// <summary>
    /// A span whose first and last samples lie at the ends of the neighbours it runs along is the
    /// whole of those neighbours, which report the overlap themselves.
    /// </summary>
    static bool IsSpanCovered(Candidate part, List<(Candidate, BoundsD)> neighbours, int start, int end, int startNeighbour, int endNeighbour, double tolerance) {
        if (startNeighbour < 0 || endNeighbour < 0) {
            return false;
        }

        // Both ends must lie within tolerance of the first or last sample of their neighbour;
        // either end of that neighbour may match.
        return HitTestPart(neighbours[startNeighbour].Item1, part.Points[start].Item1, tolerance)
            && HitTestPart(neighbours[endNeighbour].Item1, part.Points[end].Item1, tolerance);
    }

    static bool HitTestPart(Candidate part, Vector2d point, double tolerance) {
        // Only the first and last samples are checked, so a point near the middle of the neighbour
        // gives false.
        Vector2d offset = part.Points[0].Item1 - point;

        if (offset.Length <= tolerance) {
            return true;
        }

        List<(Vector2d, double)> samples = part.Points;
        offset = samples[^1].Item1 - point;

        return offset.Length <= tolerance;
    }

    static bool HitTestBounds((Candidate, BoundsD) neighbour, Vector2d point, Vector2d direction, double tolerance) {
        // The inflated-box test comes first, so the nearest-point test and the tangent comparison
        // run only for points inside it.
        if (!neighbour.Item2.Contains(point)) {
            return false;
        }

        if (!HitTestEntity(neighbour.Item1.Owner, point, tolerance)) {
            return false;
        }

        return IsWithinReach(neighbour.Item1, point, direction);
    }

    static bool IsWithinReach(Candidate part, Vector2d point, Vector2d direction) {
        double length = direction.Length;

        // A zero direction gives nothing to compare and counts as a hit.
        if (length <= 0) {
            return true;
        }

        Vector2d tangent = FindClosestPoint(part, point);
        double tangentLength = tangent.Length;

        if (tangentLength <= 0) {
            return true;
        }

        // The absolute cosine between the sample direction and the neighbour's local tangent must
        // reach EndpointTolerance. The sample must therefore run roughly parallel to the
        // neighbour, in either sense.
        return Math.Abs(direction.X * tangent.X + direction.Y * tangent.Y) >= EndpointTolerance * length * tangentLength;
    }

    static bool IsCrossing(Candidate part, Candidate other, int start, int end) {
        List<(Vector2d, double)> samples = part.Points;

        Vector2d span = samples[end].Item1 - samples[start].Item1;
        double spanLength = span.Length;

        // A run whose end samples coincide is never treated as crossing.
        if (spanLength <= 0) {
            return false;
        }

        // The neighbour's tangent is taken near the run's middle sample. A cosine below
        // SegmentTolerance means the run meets the neighbour at a steep angle, so its length is
        // not counted.
        Vector2d tangent = FindClosestPoint(other, samples[(start + end) / 2].Item1);
        double tangentLength = tangent.Length;

        if (tangentLength <= 0) {
            return false;
        }

        return Math.Abs(span.X * tangent.X + span.Y * tangent.Y) < SegmentTolerance * spanLength * tangentLength;
    }

    static Vector2d FindClosestPoint(Candidate part, Vector2d point) {
        List<(Vector2d, double)> samples = part.Points;
        var closest = 0;
        // Only samples closer than 100 can be chosen; if none is, index 0 is used.
        var minimum = 100.0;

        for (var i = 0; i < samples.Count; i++) {
            Vector2d offset = samples[i].Item1 - point;
            var distance = offset.Length;

            if (distance < minimum) {
                minimum = distance;
                closest = i;
            }
        }

        // Returns the chord around the closest sample, a direction rather than a position, which
        // callers use as the local tangent.
        return samples[Math.Min(closest + 1, samples.Count - 1)].Item1 - samples[Math.Max(closest - 1, 0)].Item1;
    }

    /// <summary>
    /// CDesign
    /// 点と曲線の交差判定を行います。
    /// </summary>
    static bool HitTestEntity(CObject obj, Vector2d point, double tolerance) {
        // Objects other than sections, circles and arcs never count as hit.
        return obj switch {
            CSection a => a.GetNearest(point, tolerance),
            CCircle a => a.GetNearest(point, tolerance),
            Arc a => a.GetNearest(point, tolerance),
            _ => false
        };
    }

    /// <summary>
    /// piece
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Pieces", Order = 11)]
    public CCollection<CPiece> Pieces => pieces;

    /// <summary>
    /// entity
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Entities", Order = 12)]
    public CCollection<CEntity> Entities => entities;

    /// <summary>
    /// The pieces, as the import screen lists them.
    /// </summary>
    [Browsable(false)]
    public CCollection<CPiece> Layers => pieces;

    /// <summary>
    /// Grading
    /// Gets or sets the value.
    /// </summary>
    [Browsable(false)]
    public CGrading Grading {
        get => grading;
        set => grading = value;
    }

    /// <summary>
    /// StyleData
    /// Gets or sets the value.
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Style Data", Order = 91)]
    public CStyleData StyleData {
        get => styleData;
        set => styleData = value;
    }

    /// <summary>
    /// デザインに含まれるグレーディングに配置された型紙の有無を取得または設定します。
    /// </summary>
    [Browsable(false)]
    public bool HasGradingPiece {
        get => hasGradingPiece;
        // Only this setter goes through SetProperty; the other setters here assign their field
        // directly.
        set => SetProperty(ref hasGradingPiece, value);
    }

    /// <summary>
    /// digit text
    /// Gets or sets the value.
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Digit Texts", Order = 101)]
    public CCollection<CText> DigitTexts {
        get => digitTexts;
        set => digitTexts = value;
    }

    /// <summary>
    /// guide line
    /// Gets or sets the value.
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Guide Lines", Order = 111)]
    public CCollection<CGuideLine> GuideLines {
        get => guideLines;
        set => guideLines = value;
    }

    /// <summary>
    /// design bounds
    /// 外部矩形を取得します。
    /// </summary>
    [Category("Geometry")]
    [Display(Order = 0)]
    public BoundsD Bounds {
        get {
            // The bounds are computed on the first read and stored in the nullable field; later
            // reads return the stored value without recomputing.
            BoundsD m = bounds.GetValueOrDefault();

            if (!bounds.HasValue) {
                m = CalculateBounds();
                bounds = m;
            }

            return m;
        }
    }
}
