/*
 * Gives lazy, JSON-ignored views over the segment's Vertices (all of them, the locked ones, the
 * CNotch ones) and a static helper that splits a Bezier chain into runs that join smoothly. The
 * views are re-evaluated on each enumeration.
 */
using System.Text.Json.Serialization;
using Zenretia.Common;
using Zenretia.Geometrics;

namespace Zenretia.CAD.Models;

public partial class CSegment:CObject,IDirectionObject,ISegmentSelect,ITransform
{
    [JsonIgnore]
    public IEnumerable<CPosition> Points
    {
        get
        {
            foreach (var item in Vertices)
            {
                yield return item;
            }
        }
    }

    [JsonIgnore]
    public IEnumerable<CPosition> GradingPoints
    {
        get
        {
            // Only locked vertices are returned, in vertex order.
            foreach (var item in Vertices.Where(v => v.IsLocked))
            {
                yield return item;
            }
        }
    }

    [JsonIgnore]
    public IEnumerable<CNotch> Notches
    {
        get
        {
            foreach (var item in Vertices.OfType<CNotch>())
            {
                yield return item;
            }
        }
    }

    public static IEnumerable<IList<CBezier>> SimplyCurvePositions(IList<CBezier> beziers, double tolerance)
    {
        // Null or empty input yields no groups; a single curve yields one group of one.
        if (beziers == null || beziers.Count == 0)
            yield break;
        var bezier = beziers[0];
        List<CBezier> bzs = [bezier];
        for (int i = 1; i < beziers.Count; i++)
        {
            var item = beziers[i];
            var ori1 = (bezier.p3 - bezier.ControlPoint2).Normalize();
            var ori2 = (item.ControlPoint1 - item.p0).Normalize();
            // The current curve is advanced before the test, so each join compares neighbouring
            // curves and a new run starts with this curve.
            bezier = item;
            // Unit tangents (1,0) and (0.99,0.14) differ by about 0.14, so with tolerance 0.2 the
            // curve joins the run.
            if ((ori1 - ori2).Length <= tolerance && (!ori1.IsValid() || ori1.Length != 0))
            {
                bzs.Add(item);
                continue;
            }
            yield return bzs;
            bzs = [bezier];
        }
        yield return bzs;
    }
}
