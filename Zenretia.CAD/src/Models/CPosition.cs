/*
 * Holds one 2D point of a CAD model together with its grading data: an optional rule ID, an angle,
 * a piece ID and a list of CGRule entries, one per size, each with an X and a Y vector. IsGrading
 * and GRuleID share one field, and clearing the ID zeroes the rule vectors through ResetGRules.
 * The GRules methods build, realign, flip, copy and reset that list. SetGRules stores translations
 * as Y and derives X as the step from the neighbour nearer the sample size, and UpdateGRules
 * realigns existing rules around the sample. GetRatioGRules and the static ExtractGradingRule
 * derive a point's rules from graded positions before and after it, through GetPointOnLine.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public abstract class CPosition : CObject
    {
        /// <summary>
        /// Null means the position is not graded; -1 is what IsGrading stores when it switches
        /// grading on and no ID is set yet.
        /// </summary>
        private int? gRuleID;
        private double gRuleAngle;
        /// <summary>
        /// Starts empty; several methods replace the list object instead of changing it, so a
        /// reference taken earlier can go stale.
        /// </summary>
        private List<CGRule> gRules = new List<CGRule>();
        private int gPieceID;

        #region Attribute

        [Display(Order = 2), Editable(false), Category("Attribute")]
        public abstract Vector2d Position { get; set; }

        #endregion

        #region Grading

        [Display(Name = "Grading", Order = 0), Editable(false), Category("Grading")]
        public bool IsGrading
        {
            get => GRuleID.HasValue;
            set
            {
                // Switching on keeps an existing ID and only sets -1 when there is none; switching
                // off sets GRuleID to null, which zeroes every rule's vectors but keeps the list
                // and its types.
                if (value)
                {
                    if (GRuleID == null)
                    {
                        GRuleID = -1;
                        return;
                    }
                }

                if (!value)
                {
                    if (GRuleID != null)
                    {
                        GRuleID = null;
                    }
                }
            }
        }

        [Display(Name = "GRule ID", Order = 1), Editable(false), Category("Grading")]
        public int? GRuleID
        {
            get => gRuleID;
            set
            {
                gRuleID = value;
                // Any non-null ID returns here; only null goes on to the reset, so the rules are
                // zeroed, not removed.
                if (!(value == null))
                {
                    return;
                }

                ResetGRules();
            }
        }

        [Display(Name = "GRule Angle", Order = 2), Editable(false), Category("Grading")]
        public double GRuleAngle
        {
            get => gRuleAngle;
            set => gRuleAngle = value;
        }

        [Display(Name = "Has Grading", Order = 3), Editable(false), Category("Grading")]
        public bool HasGrading => GRules.Any(te => te.HasGrading);

        [Display(Name = "GRule Data", Order = 4), Editable(false), Category("Grading")]
        public List<CGRule> GRules
        {
            get => gRules;
            set => gRules = value;
        }

        [Display(Name = "Grading Piece ID", Order = 5), Editable(false), Category("Grading")]
        public int GPieceID
        {
            get => gPieceID;
            set => gPieceID = value;
        }

        #endregion

        public override IEnumerable<CPosition> Positions()
        {
            yield return this;
        }

        public override IEnumerable<CPosition> GradingPositions()
        {
            yield return this;
        }

        /// <summary>
        /// Matches on the piece ID alone; GRuleID is not consulted.
        /// </summary>
        public override CPosition GetGradingPosition(int id)
        {
            return GPieceID == id ? this : null;
        }

        #region Geometry

        [Display(Name = "Bounds", Order = 0), Category("Geometry")]
        public BoundsD Bounds
        {
            get
            {
                return GetBounds();
            }
        }

        private BoundsD GetBounds()
        {
            // Goes through the implicit conversion below, so the bounds come from Position alone.
            return ((Vector2d)this).GetBounds();
        }

        public static implicit operator Vector2d(CPosition position)
        {
            return position.Position;
        }

        #endregion

        #region GRules

        public void InitializeGRules(List<string> sizes)
        {
            // Order matters: the same sizes in another order fail SequenceEqual and the list is
            // rebuilt with new rules that carry only their types, discarding all old vectors.
            if (GRules.Select(te => te.Type).SequenceEqual(sizes))
            {
                return;
            }

            GRules = sizes.Select(te => new CGRule { Type = te }).ToList();
        }

        /// <summary>
        /// Copies vectors from another rule list by index, not by Type, flipping them first if
        /// asked; copyType picks which coordinates are taken. If the lengths differ, even after an
        /// empty list was first sized to the source, the rules stay unchanged.
        /// </summary>
        public void CopyGRules(List<CGRule> grules, CCopyType copyType, CFlipType flipType = CFlipType.None)
        {
            if (copyType == CCopyType.None)
            {
                return;
            }

            // An empty source zeroes the current vectors rather than leaving them as they were.
            if (grules.Count == 0)
            {
                ResetGRules();
                return;
            }

            if (GRules.Count == 0)
            {
                InitializeGRules(grules.Select(te => te.Type).ToList());
            }

            if (GRules.Count != grules.Count)
            {
                return;
            }

            // Flip factors: (-1, 1) for X, (1, -1) for Y and (-1, -1) for XY; any other flip type
            // copies the vectors as they are. The source rules themselves are not modified.
            var flags = new List<CGRule>();
            var value = new Vector2d(-1, 1);
            var value2 = new Vector2d(1, -1);
            var value3 = new Vector2d(-1, -1);
            foreach (var item in grules)
            {
                var cGRule = new CGRule();
                cGRule.Type = item.Type;
                if (flipType == CFlipType.X)
                {
                    cGRule.SetX(item.X * value);
                    cGRule.SetY(item.Y * value);
                }
                else
                {
                    if (flipType == CFlipType.Y)
                    {
                        cGRule.SetX(item.X * value2);
                        cGRule.SetY(item.Y * value2);
                    }
                    else if (flipType == CFlipType.XY)
                    {
                        cGRule.SetX(item.X * value3);
                        cGRule.SetY(item.Y * value3);
                    }
                    else
                    {
                        cGRule.SetX(item.X);
                        cGRule.SetY(item.Y);
                    }
                }

                flags.Add(cGRule);
            }

            for (int i = 0; i < GRules.Count; i++)
            {
                // RightToLeft takes the x coordinates of the flipped source's X and Y vectors and
                // keeps this rule's y coordinates; LeftToRight does the opposite. Example: own X
                // (5, 6), flipped source X (1, 2) gives (1, 6) for RightToLeft, (5, 2) for
                // LeftToRight and (1, 2) for All.
                if (copyType == CCopyType.RightToLeft)
                {
                    GRules[i].SetX(new Vector2d(flags[i].X.X, GRules[i].X.Y));
                    GRules[i].SetY(new Vector2d(flags[i].Y.X, GRules[i].Y.Y));
                }
                else if (copyType == CCopyType.LeftToRight)
                {
                    GRules[i].SetX(new Vector2d(GRules[i].X.X, flags[i].X.Y));
                    GRules[i].SetY(new Vector2d(GRules[i].Y.X, flags[i].Y.Y));
                }
                else if (copyType == CCopyType.All)
                {
                    GRules[i].SetX(new Vector2d(flags[i].X.X, flags[i].X.Y));
                    GRules[i].SetY(new Vector2d(flags[i].Y.X, flags[i].Y.Y));
                }
            }
        }

        /// <summary>
        /// Applies the same flip factors as CopyGRules to this position's own rules; an empty list
        /// or CFlipType.None changes nothing.
        /// </summary>
        public void FlipGRules(CFlipType flipType)
        {
            if (GRules.Count == 0)
            {
                return;
            }

            if (flipType == CFlipType.None)
            {
                return;
            }

            var flags = new List<CGRule>();
            var value = new Vector2d(-1, 1);
            var value2 = new Vector2d(1, -1);
            var value3 = new Vector2d(-1, -1);
            foreach (var item in GRules)
            {
                var cGRule = new CGRule();
                cGRule.Type = item.Type;
                if (flipType == CFlipType.X)
                {
                    cGRule.SetX(item.X * value);
                    cGRule.SetY(item.Y * value);
                }
                else
                {
                    if (flipType == CFlipType.Y)
                    {
                        cGRule.SetX(item.X * value2);
                        cGRule.SetY(item.Y * value2);
                    }
                    else if (flipType == CFlipType.XY)
                    {
                        cGRule.SetX(item.X * value3);
                        cGRule.SetY(item.Y * value3);
                    }
                    else
                    {
                        cGRule.SetX(item.X);
                        cGRule.SetY(item.Y);
                    }
                }

                flags.Add(cGRule);
            }

            // New CGRule objects replace the list, so anything still holding the previous list or
            // its rules keeps the unflipped values.
            GRules = flags;
        }

        public void ResetGRules(CResetValueType type = CResetValueType.XY)
        {
            // XY zeroes both vectors, while X and Y multiply by (0, 1) or (1, 0) to zero one
            // coordinate of each vector. The list keeps its length and types, and other reset
            // types do nothing.
            if (type == CResetValueType.XY)
            {
                foreach (var gRule in GRules)
                {
                    gRule.SetX(Vector2d.Zero);
                    gRule.SetY(Vector2d.Zero);
                }

                return;
            }

            if (type == CResetValueType.X)
            {
                var keepY = new Vector2d(0, 1);
                foreach (var gRule2 in GRules)
                {
                    gRule2.SetX(gRule2.X * keepY);
                    gRule2.SetY(gRule2.Y * keepY);
                }

                return;
            }

            if (type != CResetValueType.Y)
            {
                return;
            }

            var keepX = new Vector2d(1, 0);
            foreach (var gRule3 in GRules)
            {
                gRule3.SetX(gRule3.X * keepX);
                gRule3.SetY(gRule3.Y * keepX);
            }
        }

        /// <summary>
        /// Rebuilds the rules for a new size list so the old sample's values land on the new
        /// sample's index, extrapolating sizes beyond the old range. If oldSize is not among the
        /// rules or sampleSize not among the sizes, the rules are rebuilt with their values lost.
        /// </summary>
        public void UpdateGRules(List<string> sizes, string sampleSize, string oldSize)
        {
            if (GRules.Count == 0)
            {
                return;
            }

            var num = GRules.FindIndex(te => te.Type == oldSize);
            if (num == -1)
            {
                InitializeGRules(sizes);
                return;
            }

            var num2 = sizes.FindIndex(se => se == sampleSize);
            if (num2 == -1)
            {
                InitializeGRules(sizes);
                return;
            }

            // NaN marks entries not yet filled; the local IsEmpty tests for it.
            var empty = new Vector2d(double.NaN, double.NaN);
            var list = sizes.Select((se, i) =>
            {
                // New index i maps to old index num - num2 + i. Example: old [S, M, L] with
                // oldSize M (num 1) and new [XS, S, M, L, XL] with sample M (num2 2) give -1, 0,
                // 1, 2, 3, so XS and XL start empty. The sample maps to num and is always filled.
                var num3 = num - num2 + i;
                if (num3 >= 0 && num3 < GRules.Count)
                {
                    return new CGRule { Type = se, X = GRules[num3].X, Y = GRules[num3].Y };
                }

                // Reached only when num3 is num + 1 past the end, meaning the old sample was the
                // last rule; the size after it gets the negated vectors of the rule before the
                // sample. The next branch mirrors this when the old sample was the first rule.
                if (num3 - num == 1 && num > 0)
                {
                    return new CGRule { Type = se, X = -GRules[num - 1].X, Y = -GRules[num - 1].Y };
                }

                if (num3 - num == -1 && num < GRules.Count - 1)
                {
                    return new CGRule { Type = se, X = -GRules[num + 1].X, Y = -GRules[num + 1].Y };
                }

                return new CGRule { Type = se, X = empty, Y = empty };
            }).ToList();

            // Walks from the sample toward the first size, so list[i + 1] is filled before list[i]
            // reads it; an empty entry copies its neighbour's X and adds that X to the neighbour's
            // Y.
            for (int i = num2 - 1; i > -1; i--)
            {
                if (IsEmpty(list[i].X) || IsEmpty(list[i].Y))
                {
                    list[i].X = list[i + 1].X;
                    list[i].Y = list[i + 1].Y + list[i + 1].X;
                }
            }

            // Example of the outward fill: L with X (1, 0) and Y (2, 0) gives an empty XL an X of
            // (1, 0) and a Y of (3, 0), repeating L's step.
            for (int i = num2 + 1; i < list.Count; i++)
            {
                if (IsEmpty(list[i].X) || IsEmpty(list[i].Y))
                {
                    list[i].X = list[i - 1].X;
                    list[i].Y = list[i - 1].Y + list[i - 1].X;
                }
            }

            // Entries still holding NaN, for example from a copied vector that already held NaN,
            // fall back to zero.
            foreach (var gRule in list)
            {
                if (IsEmpty(gRule.X) || IsEmpty(gRule.Y))
                {
                    gRule.X = Vector2d.Zero;
                    gRule.Y = Vector2d.Zero;
                }
            }

            GRules = list;

            static bool IsEmpty(Vector2d value) => double.IsNaN(value.X) || double.IsNaN(value.Y);
        }

        /// <summary>
        /// Reads alternating x and y numbers split at ']', parsed with the invariant culture and
        /// scaled by unitFactor, one pair per size in order. Example: sizes [S, M] and "1]2]3]4"
        /// give (1, 2) and (3, 4). Any other part count leaves the array at its default elements,
        /// and text that is not a number makes double.Parse throw.
        /// </summary>
        public void SetGRules(List<string> sizes, string sampleSize, string rules, double unitFactor = 1.0)
        {
            var array = new Vector2d[sizes.Count];

            string[] source = null;
            int num = 0;
            double y = 0.0;
            source = rules.Split(new[] { ']' }, System.StringSplitOptions.TrimEntries);
            if (sizes.Count * 2 == source.Length)
            {
                for (num = 0; num < source.Length; num += 2)
                {
                    var x = double.Parse(source[num], System.Globalization.CultureInfo.InvariantCulture) * unitFactor;
                    y = double.Parse(source[num + 1], System.Globalization.CultureInfo.InvariantCulture) * unitFactor;
                    array[num / 2] = new Vector2d(x, y);
                }
            }

            SetGRules(sizes, sampleSize, array);
        }

        /// <summary>
        /// Stores each translation as a rule's Y and derives X as the difference from the neighbour
        /// nearer the sample size. If sizes and translates differ in length, the list stays empty
        /// and that empty list replaces GRules.
        /// </summary>
        public void SetGRules(List<string> sizes, string sampleSize, Vector2d[] translates)
        {
            var list = new List<CGRule>();
            if (sizes.Count == translates.Length)
            {
                for (int i = 0; i < translates.Length; i++)
                {
                    var value = sizes.ElementAt(i);
                    var item = new CGRule
                    {
                        Type = value,
                        Y = translates[i]
                    };
                    list.Add(item);
                }
            }

            // list2 takes the sample and the sizes before it in reverse order, list3 the sample
            // and the sizes after it. Both hold the same rule objects as list, so setting X
            // through them updates list. Without the sample size, list3 stays empty and list2
            // holds every rule reversed.
            var list2 = new List<CGRule>();
            bool flag = false;
            var list3 = new List<CGRule>();
            foreach (var item2 in list)
            {
                if (item2.Type == sampleSize)
                {
                    list3.Add(item2);
                    list2.Insert(0, item2);
                    flag = true;
                    continue;
                }

                if (flag)
                {
                    list3.Add(item2);
                }
                else
                {
                    list2.Insert(0, item2);
                }
            }

            // Example: sizes [S, M, L] with Y (-2, 0), (0, 0), (3, 1) and sample M give S an X of
            // (-2, 0) and L an X of (3, 1). The sample's own X is never set here.
            for (int j = 1; j < list2.Count; j++)
            {
                var start = list2[j].Y;
                var start2 = list2[j - 1].Y;
                var vector2d = Vector2d.Subtract(start, start2);
                list2[j].X = vector2d;
            }

            for (int k = 1; k < list3.Count; k++)
            {
                var start = list3[k].Y;
                var start2 = list3[k - 1].Y;
                var vector2d = Vector2d.Subtract(start, start2);
                list3[k].X = vector2d;
            }

            GRules = list;
        }

        /// <summary>
        /// Derives rules for this position from graded neighbours: each size's Y is this position's
        /// move from GetPointOnLine, and X is the step from the entry nearer sampleIndex. A failed
        /// check, or a size with no point found, yields an empty list.
        /// </summary>
        public List<CGRule> GetRatioGRules(CPosition prevPosition, CPosition nextPosition, int sampleIndex = -1)
        {
            if (prevPosition == null || nextPosition == null)
            {
                return new List<CGRule>();
            }

            if (sampleIndex < 0)
            {
                return new List<CGRule>();
            }

            if (prevPosition.GRules.Count == 0 || nextPosition.GRules.Count == 0)
            {
                return new List<CGRule>();
            }

            if (prevPosition.GRules.Count != nextPosition.GRules.Count)
            {
                return new List<CGRule>();
            }

            if (prevPosition.GRules.Count < sampleIndex + 1)
            {
                return new List<CGRule>();
            }

            // Only the types are copied, and this method never sets the sample entry's vectors, so
            // the first step on each side subtracts whatever Y a new CGRule holds.
            var list = prevPosition.GRules.Select(te => new CGRule { Type = te.Type }).ToList();
            // Walks down from the sample so list[i + 1].Y is set before X is computed; the upward
            // loop below relies on list[i - 1] the same way.
            for (int i = sampleIndex - 1; i > -1; i--)
            {
                var vector2d = GetPointOnLine(i, prevPosition, nextPosition);
                if (vector2d == null)
                {
                    list = new List<CGRule>();
                    break;
                }

                list[i].SetY(vector2d.Value);
                list[i].SetX((vector2d.Value - list[i + 1].Y));
            }

            if (list.Count == 0)
            {
                return new List<CGRule>();
            }

            for (int i = sampleIndex + 1; i < list.Count; i++)
            {
                var vector2d = GetPointOnLine(i, prevPosition, nextPosition);
                if (vector2d == null)
                {
                    list = new List<CGRule>();
                    break;
                }

                list[i].SetY(vector2d.Value);
                list[i].SetX((vector2d.Value - list[i - 1].Y));
            }

            return list;
        }

        /// <summary>
        /// Finds where this position C moves for one size, given neighbours P (stdPositon) and N
        /// (ePosition) and their graded points P' = P + rule Y and N' = N + rule Y, and returns
        /// that move as C' - C.
        /// </summary>
        private Vector2d? GetPointOnLine(int index, CPosition stdPositon, CPosition ePosition)
        {
            var value = stdPositon.Position;
            var value2 = ePosition.Position;
            var value3 = Position;
            var length = (value2 - value).GetLength();
            var length2 = (value - value3).GetLength();
            var length3 = (value2 - value3).GetLength();
            var value4 = value + stdPositon.GRules[index].Y;
            var value5 = value2 + ePosition.GRules[index].Y;
            // Compares the graded span |N' - P'| with the base span |N - P|. Example: a base of 10
            // and a graded span of 12 give 1.2, and C's distances to P and N are scaled by that
            // below.
            var ratio = (value5 - value4).GetLength() / length;
            Vector2d? vector2d = null;
            // Exact comparison: only a ratio of exactly 1 takes P's translation as it is, while a
            // nearly equal ratio goes on to GetIntersection.
            if (ratio == 1.0)
            {
                return stdPositon.GRules[index].Y;
            }

            // GetIntersection gets P' with ratio times |P - C| and N' with ratio times |N - C|; no
            // candidate gives null, and a single candidate is used directly.
            var list = (value4, ratio * length2).GetIntersection(value5, ratio * length3).ToList();
            if (list.Count == 0)
            {
                return null;
            }

            if (list.Count == 1)
            {
                vector2d = list.ElementAt(0);
            }
            else
            {
                // With several candidates, a is the unit direction from C's projection on line P-N
                // to C, showing which side of that line C lies on; NaN components end the method
                // with null.
                var projection = value3.GetProjection(value, value2);
                var a = Vector2d.Normalize((value3 - projection));
                if (double.IsNaN(a.X) || double.IsNaN(a.Y))
                {
                    return null;
                }

                // Among candidates that lie on the same side of line P'-N' as C does of P-N
                // (positive dot product), the one nearest C wins; this is the starting bound on
                // that distance.
                double num = Vector2d.One.GetLength() * 10000.0;
                foreach (var item in list)
                {
                    var projection2 = item.GetProjection(value4, value5);
                    var value7 = Vector2d.Normalize((item - projection2));
                    if (double.IsNaN(value7.X) || double.IsNaN(value7.Y))
                    {
                        return null;
                    }

                    if (!(Vector2d.Dot(a, value7) > 0.0))
                    {
                        continue;
                    }

                    var length4 = (item - value3).GetLength();
                    if (length4 < num)
                    {
                        num = length4;
                        vector2d = item;
                    }
                }
            }

            // Null when every candidate was on the other side or beyond the bound.
            if (!vector2d.HasValue)
            {
                return null;
            }

            return vector2d.Value - value3;
        }

        #endregion

        /// <summary>
        /// Empties the list in place, so any other holder of this list object sees it empty;
        /// GRuleID is left as it is.
        /// </summary>
        public void ClearGRules()
        {
            GRuleAngle = 0.0;
            GRules.Clear();
            GPieceID = 0;
        }

        /// <summary>
        /// Strict bound: a distance equal to maxDistance misses, and a hit reports this position
        /// itself as the nearest point.
        /// </summary>
        public virtual bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint)
        {
            bool result = false;
            var value = position - Position;
            if (value.GetLength() < maxDistance)
            {
                result = true;
                nearestPoint = Position;
            }
            else
            {
                nearestPoint = null;
            }

            return result;
        }

        /// <summary>
        /// Only a CVertex with a path has sections. Whichever of its previous and next edges exist
        /// are passed to the path, and every other case returns an empty list.
        /// </summary>
        public List<CSection> GetSections()
        {
            var vertex = this as CVertex;
            if (vertex == null)
            {
                return new List<CSection>();
            }

            var path = vertex.Path;
            if (path == null)
            {
                return new List<CSection>();
            }

            var cEdges = new List<CEdge>();
            var value = vertex.PrevEdge;
            if (value != null)
            {
                cEdges.Add(value);
            }

            var value2 = vertex.NextEdge;
            if (value2 != null)
            {
                cEdges.Add(value2);
            }

            return path.GetSections(cEdges);
        }

        /// <summary>
        /// Setting IsGrading first may set GRuleID to -1 or null before the origin's ID overwrites
        /// it, and a null ID zeroes the old rules, which are then replaced. The rules are copied
        /// into new CGRule objects in a new list, so the two positions share neither.
        /// </summary>
        public void CopyGrading(CPosition origin)
        {
            if (origin == null)
            {
                return;
            }

            IsGrading = origin.IsGrading;
            GRuleID = origin.GRuleID;
            GRuleAngle = origin.GRuleAngle;
            GRules = origin.GRules.Select(te => new CGRule { Type = te.Type, X = te.X, Y = te.Y }).ToList();
            GPieceID = origin.GPieceID;
        }

        /// <summary>
        /// Snaps this position and last onto two points that IsMatchEqual accepts within tolerance,
        /// first in the given order and then swapped. Exactly two points are required, and no match
        /// leaves both positions unchanged.
        /// </summary>
        public bool ChangePosition(CPosition last, List<Vector2d> points, double tolerance = 1e-2)
        {
            if (points.Count != 2)
            {
                return false;
            }

            if ((Position, last.Position).IsMatchEqual((points[0], points[1]), tolerance))
            {
                Position = points[0];
                last.Position = points[1];
                return true;
            }

            if ((Position, last.Position).IsMatchEqual((points[1], points[0]), tolerance))
            {
                Position = points[1];
                last.Position = points[0];
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rules reads and writes GRules; AsVector, GetPosition, GetLocation, ToVector2d, P, Model,
        /// ToPoint and Vector return Position, and Location can also set it.
        /// </summary>
        [Browsable(false)]
        public List<CGRule> Rules { get => GRules; set => GRules = value; }

        [Browsable(false)]
        public bool IsNotch => this is CNotch;

        public Vector2d AsVector() => Position;

        /// <summary>
        /// Recomputed through GetSections on every read.
        /// </summary>
        [Browsable(false)]
        public List<CSection> Sections => GetSections();

        public Vector2d GetPosition() => Position;

        public Vector2d GetLocation() => Position;

        public Vector2d ToVector2d() => Position;

        [Browsable(false)]
        public Vector2d P => Position;

        [Browsable(false)]
        public Vector2d Model => Position;

        public Vector2d ToPoint() => Position;

        [Browsable(false)]
        public Vector2d Vector => Position;

        [Browsable(false)]
        public Vector2d Location { get => Position; set => Position = value; }

        /// <summary>Marks an end position of an open path after vertices are removed.</summary>
        [Browsable(false)]
        public bool IsClosed { get; set; }

        public bool HasGRules => GRules.Count > 0;

        /// <summary>A vertex that is no corner: it is graded between the sections around it.</summary>
        public bool IsBiasVertex() => this is CVertex { IsCorner: false };

        /// <summary>
        /// Delegates to GetRatioGRules on position and returns the same empty lists on failure.
        /// </summary>
        public static List<CGRule> ExtractGradingRule(CPosition position, CPosition prev, CPosition next, int sampleIndex)
            => position.GetRatioGRules(prev, next, sampleIndex);

        /// <summary>
        /// The rules of each point on the path, in proportion to the graded positions before and
        /// after it along the path; on a closed path the ends wrap round. Points that get no rule are left out.
        /// </summary>
        public static Dictionary<Vector2d, List<CGRule>> ExtractGradingRule(CPath path, List<Vector2d> positions, int sampleIndex)
        {
            var result = new Dictionary<Vector2d, List<CGRule>>();
            // Graded positions are sorted by their length along the path. A point lying exactly at
            // a graded position's length takes it as prev, because prev uses <= and next uses >.
            var graded = path.GetPositions().Where(p => p.GRules.Count > 0)
                .Select(p => (Position: p, Length: path.GetLength(p.Position))).OrderBy(p => p.Length).ToList();
            if (graded.Count == 0) return result;
            // Distinct drops repeated points, so each dictionary key is computed once.
            foreach (var position in positions.Distinct())
            {
                var length = path.GetLength(position);
                // A search with no match yields a default tuple whose Position is null, so ??
                // applies. Example: graded at lengths 10 and 50, a point at 60 gets prev 50 and
                // next null on an open path, which yields no rules, or next at length 10 when
                // closed.
                var prev = graded.LastOrDefault(p => p.Length <= length).Position ?? (path.IsClosed ? graded[^1].Position : null);
                var next = graded.FirstOrDefault(p => p.Length > length).Position ?? (path.IsClosed ? graded[0].Position : null);
                // A temporary CVertex at the point gives GetPointOnLine the position it measures
                // from.
                var rules = new CVertex(position).GetRatioGRules(prev, next, sampleIndex);
                if (rules.Count > 0) result[position] = rules;
            }
            return result;
        }
    }
}
