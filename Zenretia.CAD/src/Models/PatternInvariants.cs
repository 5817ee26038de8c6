/*
 * Checks CAD pattern pieces, whole designs and single entities against structural rules, and
 * returns every breach found as a list of violations instead of stopping at the first. Each public
 * Check overload creates a fresh list and hands it down to CheckPiece, CheckRuleVI and the path
 * helpers, which only append to it. A design check builds an identity set of the design's entities
 * so each piece can confirm its entities are also registered there. Piece checks sort paths by
 * layer, count and close them, compare areas, and then run the per-entity rules on every entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public static class PatternInvariants
    {
        /// <summary>
        /// Thread-static, so each thread sees its own builder, and it starts as null on every
        /// thread until that thread assigns one.
        /// </summary>
        [ThreadStatic]
        private static StringBuilder diagnostics;

        public static StringBuilder Diagnostics
        {
            get => diagnostics;
            set => diagnostics = value;
        }

        /// <summary>
        /// An ordinary static field, so unlike the diagnostics builder this flag is shared by all
        /// threads.
        /// </summary>
        private static bool assertOnViolation;

        public static bool AssertOnViolation
        {
            get => assertOnViolation;
            set => assertOnViolation = value;
        }

        /// <summary>
        /// Compared against areas, not lengths: a section whose area is under half its boundary's
        /// area draws a size warning.
        /// </summary>
        internal const double HalfLengthRatio = 0.5;

        /// <summary>
        /// Runs the piece rules with default options and no owning design, so the
        /// diagram-membership check is skipped.
        /// </summary>
        public static IReadOnlyList<InvariantViolation> Check(CPiece piece)
        {
            return Check(piece, new InvariantOptions());
        }

        public static IReadOnlyList<InvariantViolation> Check(CPiece piece, InvariantOptions options)
        {
            List<InvariantViolation> list = new List<InvariantViolation>();
            CheckPiece(piece, options, null, null, list);
            return list;
        }

        public static IReadOnlyList<InvariantViolation> Check(CDesign design)
        {
            return Check(design, new InvariantOptions());
        }

        /// <summary>
        /// Piece entities are checked through CheckPiece; entities with no owner piece are only
        /// checked when CheckDiagram is set, so loose diagram entities are otherwise never
        /// examined.
        /// </summary>
        public static IReadOnlyList<InvariantViolation> Check(CDesign design, InvariantOptions options)
        {
            List<InvariantViolation> list = new List<InvariantViolation>();
            // Reference equality makes membership depend on the object instance, so an overridden
            // Equals on entities cannot make a foreign entity look registered.
            HashSet<CEntity> hashSet = new HashSet<CEntity>(design.Entities, ReferenceEqualityComparer.Instance);
            foreach (CPiece pieces in design.Pieces)
            {
                CheckPiece(pieces, options, design, hashSet, list);
            }
            if (options.CheckDiagram)
            {
                foreach (CEntity entity in design.Entities)
                {
                    if (entity.OwnerPiece == null)
                    {
                        CheckRuleVI(entity, options, list);
                    }
                }
            }
            return list;
        }

        public static IReadOnlyList<InvariantViolation> Check(CEntity entity)
        {
            return Check(entity, new InvariantOptions());
        }

        public static IReadOnlyList<InvariantViolation> Check(CEntity entity, InvariantOptions options)
        {
            List<InvariantViolation> list = new List<InvariantViolation>();
            CheckRuleVI(entity, options, list);
            return list;
        }

        /// <summary>
        /// The order matters: entities are sorted into boundary, shape and section lists first,
        /// then counts, closure, section agreement and area are checked, and only then are
        /// ownership and per-entity rules applied.
        /// </summary>
        private static void CheckPiece(CPiece piece, InvariantOptions options, CDesign owningDesign, HashSet<CEntity> diagramEntities, List<InvariantViolation> violations)
        {
            // Holds both Section and Guide paths, so the "at most one section ring" count also
            // counts guide paths.
            List<CPath> list = new List<CPath>();
            List<CPath> list2 = new List<CPath>();
            List<CPath> list3 = new List<CPath>();
            foreach (CEntity entity in piece.Entities)
            {
                // Only reports the missing layer; the entity still goes on through the layer
                // switch and the later ownership checks.
                if (entity.Layer == CLayerType.None)
                {
                    violations.Add(new InvariantViolation(
                        InvariantRule.EntityHasNoLayer,
                        InvariantSeverity.Error,
                        entity,
                        $"Piece #{piece.CursorKey} contains an entity that is on no layer: {Describe(entity)}"));
                }
                CPath cPath = entity as CPath;
                if (cPath != null)
                {
                    switch (cPath.Layer.Type)
                    {
                        case CLayerType.PatternBoundary:
                            list3.Add(cPath);
                            break;
                        case CLayerType.Shape:
                            list2.Add(cPath);
                            break;
                        case CLayerType.Section:
                        case CLayerType.Guide:
                            list.Add(cPath);
                            break;
                    }
                }
            }
            // Zero and two or more boundaries are both errors; the message reports the actual
            // count.
            if (list3.Count != 1)
            {
                violations.Add(new InvariantViolation(
                    InvariantRule.PieceBoundaryCount,
                    InvariantSeverity.Error,
                    piece,
                    $"Piece #{piece.CursorKey} has {list3.Count} boundary paths. A piece owns exactly one boundary path on L.PatternBoundary."));
            }
            if (list2.Count != 1)
            {
                violations.Add(new InvariantViolation(
                    InvariantRule.PieceShapeCount,
                    InvariantSeverity.Error,
                    piece,
                    $"Piece #{piece.CursorKey} has {list2.Count} shape rings. The shape is an open chain of its own and the piece carries exactly one."));
            }
            if (list.Count > 1)
            {
                violations.Add(new InvariantViolation(
                    InvariantRule.PieceSectionCount,
                    InvariantSeverity.Error,
                    piece,
                    $"Piece #{piece.CursorKey} has {list.Count} section rings. A piece carries at most one section ring."));
            }
            foreach (CPath boundaryPath in list3)
            {
                if (!boundaryPath.IsClosed)
                {
                    violations.Add(new InvariantViolation(
                        InvariantRule.PieceBoundaryNotClosed,
                        InvariantSeverity.Error,
                        boundaryPath,
                        $"Piece #{piece.CursorKey} boundary {Describe(boundaryPath)} is open. A well-formed piece has every one of its paths close on itself."));
                }
                else if (IsRectangle(boundaryPath))
                {
                    violations.Add(new InvariantViolation(
                        InvariantRule.PieceBoundaryIsRectangle,
                        InvariantSeverity.Warning,
                        boundaryPath,
                        $"Piece #{piece.CursorKey} boundary {Describe(boundaryPath)} is a plain rectangle."));
                }
            }
            // Guide paths share the list but do not count here; only a ring on the Section layer
            // satisfies a boundary that expects a section.
            bool hasSection = list.Any((CPath p) => p.Layer == CLayerType.Section);
            // The section agreement and area tests need one definite boundary; with zero or
            // several boundaries they are skipped, since the count error already covers the piece.
            if (list3.Count == 1)
            {
                bool expectsSection = list3[0].HasSection;
                // The severities differ: a missing section is a warning, while a section the
                // boundary does not expect is an error.
                if (expectsSection && !hasSection)
                {
                    violations.Add(new InvariantViolation(
                        InvariantRule.PieceSectionMismatch,
                        InvariantSeverity.Warning,
                        piece,
                        $"Piece #{piece.CursorKey} boundary expects a section, but the piece has no section ring."));
                }
                else if (!expectsSection && hasSection)
                {
                    violations.Add(new InvariantViolation(
                        InvariantRule.PieceSectionMismatch,
                        InvariantSeverity.Error,
                        piece,
                        $"Piece #{piece.CursorKey} has a section ring, but its boundary does not expect a section."));
                }
            }
            foreach (CPath sectionPath in list)
            {
                if (!sectionPath.IsClosed)
                {
                    violations.Add(new InvariantViolation(
                        InvariantRule.PieceSectionNotClosed,
                        InvariantSeverity.Error,
                        sectionPath,
                        $"Piece #{piece.CursorKey} section {Describe(sectionPath)} is open. A well-formed piece has every one of its paths close on itself."));
                }
                else if (sectionPath.Layer == CLayerType.Section && list3.Count == 1 && list3[0].IsClosed && IsShortRelativeTo(sectionPath, list3[0]))
                {
                    violations.Add(new InvariantViolation(
                        InvariantRule.PieceSizeConcerning,
                        InvariantSeverity.Warning,
                        sectionPath,
                        $"Piece #{piece.CursorKey} section {Describe(sectionPath)} is small against its boundary: section area {MeasureArea(sectionPath):F4}, boundary area {MeasureArea(list3[0]):F4}, expected ratio at least {HalfLengthRatio}."));
                }
            }
            // When called for a lone piece, the design is taken from the first entity that reports
            // one; if none does, design stays null and any entity that names a design is flagged
            // as foreign.
            CDesign owningDesign2 = owningDesign;
            if (owningDesign2 == null)
            {
                owningDesign2 = piece.Entities.Select((CEntity e) => e.OwnerDesign).FirstOrDefault((CDesign d) => d != null);
            }
            CDesign design = owningDesign2;
            foreach (CEntity entity in piece.Entities)
            {
                // Path and position rules run for every entity in the piece, including those then
                // flagged as belonging elsewhere.
                CheckRuleVI(entity, options, violations);
                if (entity.OwnerPiece != piece)
                {
                    violations.Add(new InvariantViolation(
                        InvariantRule.PieceForeignEntityInEntities,
                        InvariantSeverity.Error,
                        entity,
                        $"Piece #{piece.CursorKey} contains {Describe(entity)}, but the entity's OwnerPiece is another piece. CADFile.persistSegments will skip it; this entity effectively belongs to another piece."));
                }
                // The diagram-membership test runs only when the design matches and a design-level
                // call supplied the entity set; a lone-piece call passes null and skips it.
                if (entity.OwnerDesign != design)
                {
                    violations.Add(new InvariantViolation(
                        InvariantRule.PieceForeignEntityInEntities,
                        InvariantSeverity.Error,
                        entity,
                        $"Piece #{piece.CursorKey} contains {Describe(entity)} of another design."));
                }
                else if (diagramEntities != null && !diagramEntities.Contains(entity))
                {
                    violations.Add(new InvariantViolation(
                        InvariantRule.PieceForeignEntityInEntities,
                        InvariantSeverity.Error,
                        entity,
                        $"Piece #{piece.CursorKey} contains {Describe(entity)} but that entity is not in CDesign.Diagram.Entities. Diagram.Render will silently skip it, breaking shift operations and leaving the entity invisible in CAD output."));
                }
            }
        }

        /// <summary>
        /// A boundary with zero or negative area gives false, so degenerate boundaries never
        /// produce size warnings against their sections.
        /// </summary>
        internal static bool IsShortRelativeTo(CPath path, CPath reference)
        {
            double num = MeasureArea(reference);
            if (num <= 0.0)
            {
                return false;
            }
            return MeasureArea(path) < num * HalfLengthRatio;
        }

        /// <summary>
        /// Fewer than four vertices counts as zero area. The ring is closed by repeating the first
        /// point when needed. Example: unit-square corners (0,0),(1,0),(1,1),(0,1) get (0,0)
        /// appended, and the shoelace terms 0+1+1+0 halve to 1.
        /// </summary>
        private static double MeasureArea(CPath path)
        {
            IEnumerable<CVertex> chain = path.Vertices();
            List<Vector2d> list = chain.Select((CVertex v) => v.Position).ToList();
            if (list.Count < 4)
            {
                return 0.0;
            }
            if (list[0] != list[list.Count - 1])
            {
                list.Add(list[0]);
            }
            return Math.Abs(CADGeometry.SignedArea(list));
        }

        /// <summary>
        /// The same ring building as MeasureArea; a path with four distinct corners becomes five
        /// points, which CADGeometry.IsRectangle needs to see exactly four corners.
        /// </summary>
        private static bool IsRectangle(CPath path)
        {
            IEnumerable<CVertex> chain = path.Vertices();
            List<Vector2d> list = chain.Select((CVertex v) => v.Position).ToList();
            if (list.Count < 4)
            {
                return false;
            }
            if (list[0] != list[list.Count - 1])
            {
                list.Add(list[0]);
            }
            return CADGeometry.IsRectangle(list);
        }

        /// <summary>
        /// Paths get the structural closure rules; any other entity only has to supply at least one
        /// position.
        /// </summary>
        private static void CheckRuleVI(CEntity entity, InvariantOptions options, List<InvariantViolation> violations)
        {
            if (entity is CPath path)
            {
                CheckPathClosure(path, options, violations);
            }
            else
            {
                if (!entity.Positions().Any())
                {
                    violations.Add(new InvariantViolation(
                        InvariantRule.DiagramOrphanPathNoPositions,
                        InvariantSeverity.Warning,
                        entity,
                        $"{Describe(entity)} is in Diagram.Entities but Positions is empty. Diagram.Render's range-based segmentation cannot draw it."));
                }
            }
        }

        private static void CheckPathClosure(CPath path, InvariantOptions options, List<InvariantViolation> violations)
        {
            // Returning here is required, because the open-end test below indexes the first edge
            // of the first segment.
            if (path.Segments.Count == 0 || path.Segments[0].Edges.Count == 0)
            {
                violations.Add(new InvariantViolation(
                    InvariantRule.PathIsEmpty,
                    InvariantSeverity.Error,
                    path,
                    $"{Describe(path)} has no segments or edges. Path is empty."));
                return;
            }
            // Counts turn vertices over the whole path; fewer than two is reported, but checking
            // goes on, so one path can report several problems.
            int num = 0;
            foreach (CVertex item in path.Vertices())
            {
                if (item.IsTurn)
                {
                    num++;
                }
            }
            if (num < 2)
            {
                violations.Add(new InvariantViolation(
                    InvariantRule.PathIsEmpty,
                    InvariantSeverity.Error,
                    path,
                    $"{Describe(path)} has {num} absolute vertices and cannot form area."));
            }
            // An open path is allowed only if both its first and last vertices exist and are turn
            // vertices.
            if (!path.IsClosed)
            {
                CVertex cVertex = path.Segments[0].Edges[0].PrevVertex;
                EdgeCollection lastEdges = path.Segments[path.Segments.Count - 1].Edges;
                CVertex cVertex2 = lastEdges[lastEdges.Count - 1].NextVertex;
                if (cVertex == null || !cVertex.IsTurn || cVertex2 == null || !cVertex2.IsTurn)
                {
                    violations.Add(new InvariantViolation(
                        InvariantRule.PathOpenEndpointNotAbsolute,
                        InvariantSeverity.Error,
                        path,
                        $"{Describe(path)} is open, but its end vertices are not both absolute."));
                }
            }
            foreach (CSegment segment in path.Segments)
            {
                foreach (CEdge edge in segment.Edges)
                {
                    CVertex start = edge.PrevVertex;
                    if (start == null)
                    {
                        continue;
                    }
                    CVertex end = edge.NextVertex;
                    // Skips edges with a missing end and edges whose ends are farther apart than
                    // SmallTolerance; only edges whose ends coincide go on to the knob test.
                    if (end == null || !start.Position.IsEqual(end.Position, Tolerance.SmallTolerance))
                    {
                        continue;
                    }
                    // An edge with coinciding ends still counts as curved if either knob sits off
                    // its vertex, such as a loop, and then no zero-length warning is raised.
                    bool curved;
                    Knob startKnob = edge.PrevKnob;
                    if (startKnob != null && !startKnob.Position.IsEqual(start.Position, Tolerance.SmallTolerance))
                    {
                        curved = true;
                    }
                    else
                    {
                        Knob endKnob = edge.NextKnob;
                        curved = endKnob != null && !endKnob.Position.IsEqual(end.Position, Tolerance.SmallTolerance);
                    }
                    if (!curved)
                    {
                        violations.Add(new InvariantViolation(
                            InvariantRule.PathHasZeroLengthEdge,
                            InvariantSeverity.Warning,
                            path,
                            $"{Describe(path)} has a zero-length edge at ({start.Position.X:F4}, {start.Position.Y:F4})."));
                    }
                }
            }
            // Comparing section groups is optional and runs only after all the closure and edge
            // rules.
            if (options.CheckSectionEdges)
            {
                CheckSections(path, violations);
            }
        }

        /// <summary>
        /// Recomputes the section grouping from the edges and compares it with the stored sections.
        /// Both must have the same count, and each section must hold the same edge instances in the
        /// same order. The loop stops at the first mismatch.
        /// </summary>
        private static void CheckSections(CPath path, List<InvariantViolation> violations)
        {
            List<List<CEdge>> groups = path.ComputeSectionEdges();
            List<CSection> sections = path.Sections;
            bool matches = sections.Count == groups.Count;
            int i = 0;
            while (matches && i < sections.Count)
            {
                matches = sections[i].Edges.SequenceEqual<object>(groups[i], ReferenceEqualityComparer.Instance);
                i++;
            }
            if (!matches)
            {
                violations.Add(new InvariantViolation(
                    InvariantRule.PathSectionsOutOfSync,
                    InvariantSeverity.Warning,
                    path,
                    $"{Describe(path)} has {sections.Count} section(s), but its edges form {groups.Count} group(s)."));
            }
        }

        /// <summary>
        /// Builds labels such as "CPath#12 on Shape"; the layer part appears only for entities.
        /// </summary>
        private static string Describe(CObject obj)
        {
            string text = $"{obj.GetType().Name}#{obj.CursorKey}";
            CEntity cEntity = obj as CEntity;
            return text + ((cEntity == null) ? string.Empty : $" on {cEntity.Layer}");
        }
    }

    /// <summary>
    /// Plane measures of a closed ring of points, the last point repeating the first.
    /// </summary>
    internal static class CADGeometry
    {
        /// <summary>The shoelace area, positive for a counter-clockwise ring.</summary>
        public static double SignedArea(IReadOnlyList<Vector2d> ring)
        {
            // Needs the closing point repeated; the loop pairs each point with the next, so a list
            // with fewer than two points gives 0.
            double sum = 0.0;
            for (int i = 0; i + 1 < ring.Count; i++)
                sum += ring[i].X * ring[i + 1].Y - ring[i + 1].X * ring[i].Y;
            return sum / 2.0;
        }

        /// <summary>Four corners, each a right angle.</summary>
        public static bool IsRectangle(IReadOnlyList<Vector2d> ring)
        {
            // Drops the repeated closing point, so only a ring of exactly five points, with four
            // corners, can pass.
            var corners = ring.Take(ring.Count - 1).ToList();
            if (corners.Count != 4)
                return false;
            for (int i = 0; i < 4; i++)
            {
                // For each corner, a points to the previous corner and b to the next, with the
                // indices wrapping around.
                Vector2d a = corners[(i + 3) % 4] - corners[i], b = corners[(i + 1) % 4] - corners[i];
                // A zero-length side fails the test, and the dot-product bound means the cosine of
                // each corner angle must be at most 1e-6, so near-right angles within that
                // tolerance are accepted.
                if (a.Length <= 0 || b.Length <= 0 || Math.Abs(Vector2d.Dot(a, b)) > 1e-6 * a.Length * b.Length)
                    return false;
            }
            return true;
        }
    }
}
