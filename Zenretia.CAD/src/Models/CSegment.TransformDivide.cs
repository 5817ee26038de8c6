/*
 * Lets a segment move, rotate, mirror and scale by rewriting each vertex position in place, with
 * every operation ending in InvalidateGeometry. Selection variants move either the whole segment
 * or only its selected vertices. Positions come from the Source of each edge, and grading lookups
 * search that sequence. Division first finds where each requested position lies along the edge
 * chain. It measures this as a distance from the segment start, then passes the positions to a
 * line or curve split depending on IsLine.
 */
namespace Zenretia.CAD.Models {

    using Zenretia.Common;
    using Zenretia.Numerics;

    public partial class CSegment : CObject, IDirectionObject, ISegmentSelect, ITransform {

        #region Transformations

        /// <summary>
        /// InvalidateGeometry runs once, after all vertices have moved, so nothing derived from
        /// positions is read in a half-updated state.
        /// </summary>
        public void Transform(Matrix3x2d m) {
            this.Vertices.ForEach(x => {
                x.Position = m.Transform(x.Position);
            });
            this.InvalidateGeometry();
        }
        public void Translate(Vector2d v) {
            this.Vertices.ForEach(x => {
                x.Position += v;
            });
            this.InvalidateGeometry();
        }
        /// <summary>
        /// Pivot rotation works by shifting each point so that v is at the origin, rotating by r,
        /// then shifting back, so v itself stays fixed.
        /// </summary>
        public void Rotate(Vector2d v, double r) {
            this.Vertices.ForEach(x => {
                x.Position = (x.Position - v).Rotate(r) + v;
            });
            this.InvalidateGeometry();
        }
        public void Mirror(Vector2d v0, Vector2d v1) {
            this.Vertices.ForEach(x => {
                x.Position = x.Position.Mirror(v0, v1);
            });
            this.InvalidateGeometry();
        }
        /// <summary>
        /// This scales about the origin, not the segment's centre: (2, 3) scaled by 2 becomes (4,
        /// 6).
        /// </summary>
        public void Scale(double scale) {
            this.Vertices.ForEach(x => {
                x.Position *= scale;
            });
            this.InvalidateGeometry();
        }
        public void Scale(Vector2d scale) {
            this.Vertices.ForEach(x => {
                x.Position *= scale;
            });
            this.InvalidateGeometry();
        }

        #endregion

        #region ISegmentSelect Implementation

        public void SelectedGlobalTranslate(Vector2d v) {
            // The segment's own IsSelected flag decides whether it moves; the selection state of
            // its vertices is ignored here.
            if (!this.IsSelected) return;
            this.Translate(v);
        }

        public void SelectedLocalTranslate(Vector2d v) {
            var vertices = this.Vertices
                .Where(x => x.IsSelected)
                .ToList();
            // When no vertex is selected, it returns early, so the geometry is not invalidated.
            if (vertices.Count == 0) return;
            vertices.ForEach(x => x.Position += v);
            this.InvalidateGeometry();
        }

        #endregion

        #region IGradingSelect Implementation

        /// <summary>
        /// Only edge sources are yielded, so the Target of the final edge never appears unless it
        /// is also some edge's Source.
        /// </summary>
        public override IEnumerable<CPosition> Positions() {
            foreach (var edge in this.Edges)
                yield return edge.Source!;
        }

        public override IEnumerable<CPosition> GradingPositions() {
            foreach (var edge in this.Edges)
                if (edge.Source!.IsGrading)
                    yield return edge.Source;
        }

        /// <summary>
        /// The search covers all Positions, not only grading ones, and returns null when no Id
        /// matches.
        /// </summary>
        public override CPosition GetGradingPosition(int id) {
            CPosition result = default;
            foreach (var item in this.Positions()) {
                if (item.Id == id) {
                    result = item;
                    break;
                }
            }
            return result;
        }

        #endregion

        #region Divide

        /// <summary>
        /// Each position is located along the chain by tracking z, the length summed through the
        /// current edge. A hit at an edge's source uses the edge's start distance, a hit at its
        /// target uses z, and a hit inside it adds theta from GetNearest. For edges of length 3 and
        /// 4, a point 1 unit into the second edge gives 7 - 4 + 1 = 4.
        /// </summary>
        public Dictionary<CEdge, List<Vector2d>> GetEdgeToDividePositions(
            List<Vector2d> positions) {
            if (this.IsEmpty) return [];
            var start = this.Edges[0].Source;
            var end = this.Edges[this.Edges.Count - 1].Target;
            if (start == null || end == null) return [];

            var vertices = new List<Tuple<double, CEdge, Vector2d>>();
            var divided_z = new List<double>();

            foreach (var position in positions) {
                double z = 0;
                for (int i = 0; i < this.Edges.Count; i++) {
                    var e = this.Edges[i];
                    var startVert = e.Source;
                    // The length is added before the null check, so a skipped edge still counts
                    // toward later distances.
                    z += e.GetLength();
                    var endVert = e.Target;
                    if (startVert == null || endVert == null) continue;

                    Vector2d? found = null;
                    double divided = 0;

                    if (position.IsNear(startVert.Position)) {
                        found = startVert.Position;
                        divided = (i == 0) ? 0 : z - e.GetLength();
                    }
                    else if (position.IsNear(endVert.Position)) {
                        found = endVert.Position;
                        divided = z;
                    }
                    else {
                        if (!e.GetNearest(position, ComparisonThreshold,
                            out found, out _, out _, out _, out _, out double theta)) continue;
                        if (!found.HasValue) continue;

                        var diff = position - found.Value;
                        if (diff.Norm() > ComparisonThreshold) continue;

                        divided = z - e.GetLength() + theta;
                    }

                    if (found.HasValue) {
                        // A shared vertex matches as the target of one edge and the source of the
                        // next, both at the same distance, so only the first record is kept.
                        if (!divided_z.Contains(divided)) {
                            divided_z.Add(divided);
                            vertices.Add(new Tuple<double, CEdge, Vector2d>(
                                item1: divided, item2: e, item3: found.Value));
                        }
                    }
                }
            }
            // Sorting by distance puts each edge's point list in order from the segment start.
            vertices.Sort((x, y) => x.Item1.CompareTo(y.Item1));

            var dictionary = new Dictionary<CEdge, List<Vector2d>>();
            foreach (var vertex in vertices) {
                CEdge? ex = vertex.Item2;
                var p = vertex.Item3;
                var source_vert = ex.Source;
                var target_vert = ex.Target;
                if (source_vert == null || target_vert == null) continue;

                // A point at an edge's source is reassigned to that vertex's NextEdge; if there is
                // none, the point is not recorded.
                if (source_vert.Position.IsNear(p)) {
                    ex = source_vert.NextEdge;
                }
                if (ex != null) {
                    if (dictionary.TryGetValue(ex, out var value)) {
                        // Points closer than ComparisonThreshold to one already listed for the
                        // edge are not added twice.
                        if (!value.Contains(p, ComparisonThreshold)) {
                            value.Add(p);
                        }
                    }
                    else {
                        dictionary.Add(ex, [p]);
                    }
                }
            }
            return dictionary.Where(
                x => x.Value != default).ToDictionary(
                    x => x.Key, x => x.Value);
        }

        /// <summary>
        /// The position splits the segment, and the first piece with one vertex at reference is
        /// returned; null means no piece matched.
        /// </summary>
        public CSegment? Divide(Vector2d position, Vector2d reference) {
            foreach (var res in this.Divide(position)) {
                if (res.HasOneVertexAt(reference)) {
                    return res;
                }
            }
            return null;
        }

        public List<CSegment> Divide(Vector2d position) => this.Divide(
            new List<Vector2d>([position]));

        public List<CSegment> Divide(List<Vector2d> positions) {
            // A line is split by DivideLine and a curve by DivideCurve; an empty segment gives
            // an empty list.
            return !this.IsEmpty
                ? this.IsLine
                ? this.DivideLine(positions)
                : this.DivideCurve(positions)
                : [];
        }

        #endregion

        /// <summary>
        /// Distance within which a position counts as lying on the segment when it is divided.
        /// </summary>
        private const double ComparisonThreshold = 0.01;
    }
}
