/*
 * Computes control points (knobs) for a chain of Bezier nodes so that each node's two knobs lie on
 * one line through the node. ComputeNobs picks a wrap-around pass for closed curves or an
 * end-aware pass for open ones, and both write into each node's Knobs array in place. The passes
 * rely on the static ratios, tolerances and the sentinel loaded from ResourceAccess, and on the
 * nested CurveMath helpers for resizing the end knobs. Positions then reads the nodes back as
 * knob, location, knob triples.
 */
using System;
using System.Collections.Generic;
using Zenretia.Numerics;

#nullable enable
namespace Zenretia.Geometrics {
    public class BezierCurve {
        /// <summary>
        /// Two ratios filled by the static constructor: index 0 sets knob lengths at the ends of
        /// open curves, and index 1 sets the tension for nodes with two neighbours.
        /// </summary>
        private static readonly double[] KnobRatios;
        private static readonly double One = ResourceAccess.GetDoubleValue(0);
        private static readonly double Half = ResourceAccess.GetDoubleValue(5);
        private static readonly double Epsilon = ResourceAccess.GetDoubleValue(7);
        private static readonly double Zero = ResourceAccess.GetDoubleValue(16);
        /// <summary>
        /// A neighbour whose X equals this value marks a missing neighbour, which is how the open
        /// pass tells the smoothing routines that a node is an endpoint.
        /// </summary>
        private static readonly double Sentinel = ResourceAccess.GetDoubleValue(17);
        private static readonly double MaxRatio = ResourceAccess.GetDoubleValue(18);
        private static readonly double DefaultRatio = ResourceAccess.GetDoubleValue(19);
        private bool closed;
        /// <summary>
        /// Callers add and order nodes here; the knob passes treat list order as curve order.
        /// </summary>
        public readonly List<BezierNode> Nodes = new List<BezierNode>();
        public BezierCurve(bool isClosed = false) {
            IsClosed = isClosed;
        }
        /// <summary>
        /// Yields three points per node, in the order incoming knob, location, outgoing knob, so n
        /// nodes give 3n points; the knobs are whatever was last stored in each node.
        /// </summary>
        public IEnumerable<Vector2d> Positions() {
            foreach (BezierNode node in Nodes) {
                yield return node.Knobs[0];
                yield return node.Location;
                yield return node.Knobs[1];
            }
        }
        public bool IsClosed {
            get {
                return closed;
            }
            set {
                closed = value;
            }
        }
        /// <summary>
        /// Leaves all knobs untouched when there are fewer than three nodes.
        /// </summary>
        public void ComputeNobs() {
            if (Nodes.Count >= 3) {
                if (IsClosed) {
                    ComputeClosedKnobs();
                    return;
                }
                ComputeOpenKnobs();
            }
        }
        private void ComputeOpenKnobs() {
            if (Nodes.Count < 3) {
                return;
            }
            // The X field of this pair is compared with Sentinel to stand for the neighbour that
            // is absent before the first node and after the last.
            double sentinel = Sentinel;
            Vector2d none = new Vector2d(sentinel, sentinel);
            // Any ratio below Zero or above MaxRatio is replaced by DefaultRatio, and rest is its
            // complement, so the two weights always sum to One.
            double ratio = KnobRatios[0];
            if (ratio < Zero || ratio > MaxRatio) {
                ratio = DefaultRatio;
            }
            double rest = One - ratio;
            // The first and last nodes get one-sided knobs from ComputeSmoothKnobs, and each
            // interior node gets collinear knobs from ComputeTensionKnobs using both neighbours.
            for (int i = 0; i < Nodes.Count; i++) {
                if (i == 0) {
                    BezierNode first = Nodes[i];
                    BezierNode following = Nodes[i + 1];
                    ComputeSmoothKnobs(none, first.Location, following.Location, first.Knobs);
                    continue;
                }
                if (i == Nodes.Count - 1) {
                    BezierNode previous = Nodes[i - 1];
                    BezierNode last = Nodes[i];
                    ComputeSmoothKnobs(previous.Location, last.Location, none, last.Knobs);
                } else {
                    BezierNode previous = Nodes[i - 1];
                    BezierNode current = Nodes[i];
                    BezierNode next = Nodes[i + 1];
                    ComputeTensionKnobs(previous.Location, current.Location, next.Location, current.Knobs);
                }
            }
            // Rescales the second node's incoming knob to ratio times its distance from the start,
            // then moves the start's outgoing knob between the start and that knob, so the first
            // segment is set by its neighbour rather than left one-sided.
            BezierNode second = Nodes[1];
            BezierNode start = Nodes[0];
            AlignKnob(0, second, start, ratio);
            start.Knobs[1] = Interpolate(start.Location, second.Knobs[0], ratio, rest);
            // Mirrors the start adjustment for the last segment, using the second-to-last node's
            // outgoing knob.
            BezierNode beforeLast = Nodes[Nodes.Count - 2];
            BezierNode end = Nodes[Nodes.Count - 1];
            AlignKnob(1, beforeLast, end, ratio);
            end.Knobs[0] = Interpolate(end.Location, beforeLast.Knobs[1], ratio, rest);
        }
        private void ComputeClosedKnobs() {
            if (Nodes.Count < 3) {
                return;
            }
            for (int i = 0; i < Nodes.Count; i++) {
                // Adding Count before taking the modulus keeps the index non-negative, so with
                // four nodes node 0 uses 3 as previous and 1 as next.
                int previousIndex = (i - 1 + Nodes.Count) % Nodes.Count;
                int nextIndex = (i + 1) % Nodes.Count;
                BezierNode previous = Nodes[previousIndex];
                BezierNode current = Nodes[i];
                BezierNode next = Nodes[nextIndex];
                ComputeTensionKnobs(previous.Location, current.Location, next.Location, current.Knobs);
            }
        }
        /// <summary>
        /// Keeps the knob's direction from the node but sets its length to ratio times the distance
        /// to neighbour; for example, a distance of 10 and a ratio of 0.3 gives a knob 3 units out.
        /// </summary>
        private static void AlignKnob(int index, BezierNode node, BezierNode neighbour, double ratio) {
            Vector2d offset = node.Location - neighbour.Location;
            double distance = offset.Length;
            distance *= ratio;
            double[] line = new double[3];
            // Fills line with the unit normal form of the line from the node to its current knob;
            // if the two points are closer than Tolerance, line stays all zeros and the knob
            // collapses onto the node.
            CurveMath.IntersectLines(node.Location, node.Knobs[index], line);
            node.Knobs[index] = CurveMath.OffsetPoint(node.Location, line, distance);
        }
        /// <summary>
        /// Puts the two knobs on a shared direction, the mean of the unit vectors toward and away
        /// from current, and keeps the incoming and outgoing lengths each derived from its own
        /// neighbour.
        /// </summary>
        private static void ComputeSmoothKnobs(Vector2d previous, Vector2d current, Vector2d next, Vector2d[] knobs) {
            double one = One;
            double half = Half;
            // At an endpoint, the knob on the missing side sits on the node itself, and only the
            // other knob is interpolated toward the neighbour.
            if (previous.X == Sentinel) {
                knobs[0] = current;
                knobs[1] = Interpolate(current, next, one, half);
                return;
            }
            if (next.X == Sentinel) {
                knobs[0] = Interpolate(previous, current, half, one);
                knobs[1] = current;
                return;
            }
            // Components below Epsilon are snapped to Zero before normalizing, so near-coincident
            // points do not add noise to the direction.
            Vector2d before = Interpolate(previous, current, half, one);
            Vector2d after = Interpolate(current, next, one, half);
            Vector2d incoming = current - before;
            Vector2d outgoing = after - current;
            if (Math.Abs(incoming.X) < Epsilon && Math.Abs(incoming.Y) < Epsilon) {
                incoming.X = Zero;
                incoming.Y = Zero;
            }
            if (Math.Abs(outgoing.X) < Epsilon && Math.Abs(outgoing.Y) < Epsilon) {
                outgoing.X = Zero;
                outgoing.Y = Zero;
            }
            Vector2d incomingUnit = Vector2d.Normalize(new Vector2d(incoming.X, incoming.Y));
            Vector2d outgoingUnit = Vector2d.Normalize(new Vector2d(outgoing.X, outgoing.Y));
            Vector2d direction = (incomingUnit + outgoingUnit) * half;
            if (Math.Abs(direction.X) < Epsilon && Math.Abs(direction.Y) < Epsilon) {
                direction.X = Zero;
                direction.Y = Zero;
            }
            double incomingLength = incoming.Length;
            double outgoingLength = outgoing.Length;
            Vector2d unit = Vector2d.Normalize(new Vector2d(direction.X, direction.Y));
            incoming = new Vector2d(unit.X * incomingLength, unit.Y * incomingLength);
            outgoing = new Vector2d(unit.X * outgoingLength, unit.Y * outgoingLength);
            knobs[0] = new Vector2d(current.X - incoming.X, current.Y - incoming.Y);
            knobs[1] = new Vector2d(current.X + outgoing.X, current.Y + outgoing.Y);
        }
        /// <summary>
        /// Uses the sum of the incoming and outgoing vectors as the tangent, so a longer side pulls
        /// the direction toward itself more than in ComputeSmoothKnobs.
        /// </summary>
        private static void ComputeTensionKnobs(Vector2d previous, Vector2d current, Vector2d next, Vector2d[] knobs) {
            double ratio = KnobRatios[1];
            if (ratio < Zero || ratio > MaxRatio) {
                ratio = DefaultRatio;
            }
            double rest = One - ratio;
            if (previous.X == Sentinel) {
                knobs[0] = current;
                knobs[1] = Interpolate(current, next, ratio, rest);
                return;
            }
            if (next.X == Sentinel) {
                knobs[0] = Interpolate(previous, current, rest, ratio);
                knobs[1] = current;
                return;
            }
            // With Interpolate's weighting, before lies a share rest/(rest+ratio) of the way from
            // previous to current, and after a share ratio/(ratio+rest) of the way from current to
            // next.
            Vector2d before = Interpolate(previous, current, rest, ratio);
            Vector2d after = Interpolate(current, next, ratio, rest);
            Vector2d incoming = current - before;
            Vector2d outgoing = after - current;
            double incomingLength = incoming.Length;
            double outgoingLength = outgoing.Length;
            if (Math.Abs(incoming.X) < Epsilon && Math.Abs(incoming.Y) < Epsilon) {
                incoming.X = Zero;
                incoming.Y = Zero;
            }
            if (Math.Abs(outgoing.X) < Epsilon && Math.Abs(outgoing.Y) < Epsilon) {
                outgoing.X = Zero;
                outgoing.Y = Zero;
            }
            Vector2d direction = incoming + outgoing;
            direction = Vector2d.Normalize(direction);
            if (Math.Abs(direction.X) < Epsilon && Math.Abs(direction.Y) < Epsilon) {
                direction.X = Zero;
                direction.Y = Zero;
            }
            // Both knobs share one direction but keep the original lengths, which places them on a
            // single line through current on opposite sides.
            incoming = incomingLength * direction;
            outgoing = outgoingLength * direction;
            knobs[0] = current - incoming;
            knobs[1] = current + outgoing;
        }
        /// <summary>
        /// Returns the weighted average (from*fromWeight + to*toWeight)/total; for example,
        /// toWeight 1 and fromWeight 3 give a point a quarter of the way from from to to.
        /// </summary>
        private static Vector2d Interpolate(Vector2d from, Vector2d to, double toWeight, double fromWeight) {
            double total = toWeight + fromWeight;
            // Falls back to from when the weights cancel, which avoids dividing by a near-zero
            // total.
            if (Math.Abs(total) < Epsilon) {
                return from;
            }
            return new Vector2d((from.X * fromWeight + to.X * toWeight) / total, (from.Y * fromWeight + to.Y * toWeight) / total);
        }
        /// <summary>
        /// Static field initializers run before this body, so the tolerance and ratio bounds are
        /// already loaded when KnobRatios is set.
        /// </summary>
        static BezierCurve() {
            double[] ratios = new double[2];
            ratios[0] = ResourceAccess.GetDoubleValue(20);
            ratios[1] = ResourceAccess.GetDoubleValue(21);
            KnobRatios = ratios;
        }
        private static class CurveMath {
            /// <summary>
            /// Writes the line through the two points as a*x + b*y = c, scaled so that (a, b) has
            /// unit length; for example, (0,0) and (3,4) give a = -0.8, b = 0.6, c = 0.
            /// </summary>
            public static bool SolveLinearSystem(double x1, double y1, double x2, double y2, double[] line) {
                double a = y1 - y2;
                double b = x2 - x1;
                double length = Math.Sqrt(a * a + b * b);
                // The negated comparison also returns false for a NaN length, and in either case
                // line keeps its previous contents.
                if (!(length >= Tolerance)) {
                    return false;
                }
                double c = x2 * y1 - y2 * x1;
                line[2] = c / length;
                line[1] = b / length;
                line[0] = a / length;
                return true;
            }
            public static bool IntersectLines(Vector2d first, Vector2d second, double[] line) {
                return SolveLinearSystem(first.X, first.Y, second.X, second.Y, line);
            }
            /// <summary>
            /// Since (line[1], -line[0]) equals the unit direction from the line's first point to
            /// its second, the point moves that far along it; for the (0,0) to (3,4) line, distance
            /// 5 lands on (3,4).
            /// </summary>
            public static Vector2d OffsetPoint(Vector2d point, double[] line, double distance) {
                double dx = line[1];
                double dy = -line[0];
                return new Vector2d(point.X + distance * dx, point.Y + distance * dy);
            }
            private static double Tolerance = ResourceAccess.GetDoubleValue(7);
        }
    }
    /// <summary>
    /// Knobs[0] is the incoming control point and Knobs[1] the outgoing one, both filled by
    /// BezierCurve's knob passes.
    /// </summary>
    public class BezierNode {
        public Vector2d Location;
        public Vector2d[] Knobs = new Vector2d[2];
        public BezierNode() {
        }
        public BezierNode(Vector2d location) {
            Location = location;
        }
    }
}
