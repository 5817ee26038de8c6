/*
 * Holds a pleat's input lines and panel geometry and, in Excute, folds it. For each fold it builds
 * mirrored copies of the reference, tool and (for inverted pleats) inverted lines, and puts them
 * and the mirrored panel edges into the output lists. It then moves everything beyond that fold by
 * an offset and a turn about a pivot. Folds are worked outward from the fixed one, so each step
 * reads lines already placed by the steps before it. Each move is recorded in TransformData so
 * that Reset can replay the records backward with inverse steps and then clear all outputs.
 */
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// The pleat type given here is fixed for the object's life and picks which fold routine Excute
/// runs.
/// </summary>
public class CPleatData(PleatType type)
{
    private PleatType pleatType = type;
    
    /// <summary>
    /// Indexed per fold: ToolLines, ReferenceLines and InvertedLines must hold an entry for each
    /// fold index the loops reach, because they are read by index without bounds checks.
    /// </summary>
    public List<CPath> ToolLines { get; set; } = new();
    public List<CPath> ReferenceLines { get; set; } = new();
    public List<CPath> InvertedLines { get; set; } = new();
    /// <summary>
    /// TopPaths and BottomPaths are indexed per panel; fold i lies between panel i and panel i + 1,
    /// so inverted pleats need one more entry here than there are tool lines.
    /// </summary>
    public List<CPath> TopPaths { get; set; } = new();
    public List<CPath> BottomPaths { get; set; } = new();
    /// <summary>
    /// Extra entities per panel that move with their panel; its Count, not ToolLines.Count, bounds
    /// the panel loops in CollectFollowing.
    /// </summary>
    public List<List<CEntity>> EntityData { get; set; } = new();
    /// <summary>
    /// One-based index of the fold the others are worked outward from; fixedIndex = FixedNumber -
    /// 1, so the default 1 means every fold is handled by the ascending loops and no fold by the
    /// descending ones.
    /// </summary>
    public int FixedNumber { get; set; } = 1;
    
    /// <summary>
    /// One record per applied move, in the order applied: Point1 holds the offset and Point2 the
    /// pivot, as ApplyTransform stores them.
    /// </summary>
    public List<(List<CObject> Data, Vector2d Point1, Vector2d Point2, double Angle)> TransformData { get; } = new();

    /// <summary>
    /// Output lists are only added to during Excute and only emptied by OutputClear, so running
    /// Excute twice without Reset layers new results onto geometry that is already moved.
    /// </summary>
    public List<CPath> MirrorTopPaths { get; } = new();
    public List<CPath> MirrorBottomPaths { get; } = new();
    public List<CPath> MirrorReferenceLines { get; } = new();
    public List<CPath> MirrorToolMiddleLines { get; } = new();
    public List<CPath> MirrorInvertedLines { get; } = new();
    public List<CPath> MirrorToolLines { get; } = new();
    public List<CPath> SlashLines { get; } = new();
    /// <summary>
    /// Maps each slash line to the two lines it joins; inverted pleats add the second slash of each
    /// pair here against the outer tool copy and the middle tool.
    /// </summary>
    public Dictionary<CPath, (CPath one, CPath two)> SlashToConnectedLines { get; } = new();

    /// <summary>
    /// Empties only the outputs and the move records; it does not undo any move, so calling it
    /// instead of Reset leaves the input geometry in its folded place.
    /// </summary>
    public void OutputClear()
    {
        TransformData.Clear();
        MirrorTopPaths.Clear();
        MirrorBottomPaths.Clear();
        MirrorReferenceLines.Clear();
        MirrorToolMiddleLines.Clear();
        MirrorInvertedLines.Clear();
        MirrorToolLines.Clear();
        SlashLines.Clear();
        SlashToConnectedLines.Clear();
    }

    /// <summary>
    /// Undoes every recorded move and then clears the outputs. Slash lines and moved inverted
    /// pieces were never recorded, so they are not moved back; they are only dropped by
    /// OutputClear.
    /// </summary>
    public void Reset()
    {
        if (TransformData.Count == 0)
        {
            OutputClear();
            return;
        }

        // Records are undone last-first because the entity lists overlap: step i+1 moved objects
        // already moved by step i, so its move has to be reversed before step i's.
        for (int i = TransformData.Count - 1; i >= 0; i--)
        {
            var entities = TransformData[i].Data;
            var ponit1 = TransformData[i].Point1;
            var ponit2 = TransformData[i].Point2;
            var angle = TransformData[i].Angle;
            // Inverse of ApplyTransform's Move-then-Transform: first Transform about the same
            // pivot with the negated angle, then Move by the negated offset.
            entities.Transform(ponit2, -angle);
            entities.Move(-ponit1);
        }
        
        OutputClear();
    }

    /// <summary>
    /// Dispatches on the pleat type given at construction; any PleatType value without a case here
    /// does nothing.
    /// </summary>
    public void Excute()
    {
        switch (pleatType)
        {
            case PleatType.Oneway:
                OnewayExcute();
                break;
            case PleatType.Inverted:
                InvertedExcute();
                break;
            case PleatType.Pivot:
                PivotExcute();
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Each fold mirrors the reference across the tool line and then mirrors the tool across that
    /// mirrored reference. It doubly mirrors the panel section between reference and tool, adds
    /// slash lines, and moves all geometry beyond the fold so the old tool end lands on the
    /// mirrored tool's end.
    /// </summary>
    private void OnewayExcute()
    {
        int fixedIndex = FixedNumber - 1;
        // Ascending order matters: CollectFollowing moves ToolLines and ReferenceLines past i, so
        // the next fold reads lines already carried by this step's move.
        for (int i = fixedIndex; i < ToolLines.Count; i++)
        {
            var toolLine = ToolLines[i];
            var toolStart = GetStartVertex(toolLine);
            var toolEnd = GetEndVertex(toolLine);
            // A fold whose line has a null end vertex is skipped entirely, producing no output and
            // no move, and the loop goes on with the next fold.
            if (toolStart == null || toolEnd == null)
                continue;

            var referenceLine = ReferenceLines[i];
            var referenceStart = GetStartVertex(referenceLine);
            var referenceEnd = GetEndVertex(referenceLine);
            if (referenceStart == null || referenceEnd == null)
                continue;

            var mirrorReference = MirrorCopy(referenceLine, toolStart.Location, toolEnd.Location);
            var mirrorReferenceStart = GetStartVertex(mirrorReference);
            var mirrorReferenceEnd = GetEndVertex(mirrorReference);
            if (mirrorReferenceStart == null || mirrorReferenceEnd == null)
                continue;
            MirrorReferenceLines.Add(mirrorReference);

            var mirrorTool = MirrorCopy(toolLine, mirrorReferenceStart.Location, mirrorReferenceEnd.Location);
            var mirrorToolStart = GetStartVertex(mirrorTool);
            var mirrorToolEnd = GetEndVertex(mirrorTool);
            if (mirrorToolStart == null || mirrorToolEnd == null)
                continue;
            MirrorToolLines.Add(mirrorTool);

            // The section comes from panel i, the panel on the fixed side of the fold, taken
            // between the reference and tool start points (bottom: between their end points).
            var topSection = TopPaths[i].GetSubPath((referenceStart.Location, toolStart.Location));
            var bottomSection = BottomPaths[i].GetSubPath((referenceEnd.Location, toolEnd.Location));
            // The offset carries the old tool end onto the mirrored tool end: e.g. toolEnd (10,0)
            // and mirrorToolEnd (14,3) give offset (4,3), and (10,0)+(4,3) = (14,3), which is also
            // the pivot used below.
            var offset = mirrorToolEnd.Location - toolEnd.Location;
            // Both directions run from the end vertex toward the start vertex, so AngleABC is
            // given the two lines measured from the shared pivot end.
            var toolDirection = (toolStart.Location - toolEnd.Location).Normalized();
            var mirrorToolDirection = (mirrorToolStart.Location - mirrorToolEnd.Location).Normalized();
            double angle = Vector2d.AngleABC(Vector2d.UnitX, toolDirection, mirrorToolDirection);

            // A null section just omits that mirrored edge; the fold's move still happens.
            if (topSection != null)
            {
                AddJoined(MirrorTopPaths, MirrorAcross(topSection, toolStart.Location, toolEnd.Location,
                    mirrorReferenceStart.Location, mirrorReferenceEnd.Location));
            }

            if (bottomSection != null)
            {
                AddJoined(MirrorBottomPaths, MirrorAcross(bottomSection, toolStart.Location, toolEnd.Location,
                    mirrorReferenceStart.Location, mirrorReferenceEnd.Location));
            }

            AddOnewaySlashLines(toolLine, mirrorTool);

            var entities = new List<CObject>();
            CollectFollowing(entities, i, false);
            ApplyTransform(entities, offset, mirrorToolEnd.Location, angle);
        }

        // Earlier folds are worked from fixedIndex-1 down to 0 so that each step reads lines
        // already moved by the step nearer the fixed fold; with FixedNumber 3 the ascending loop
        // handles 2, 3, … and this one handles 1 then 0.
        for (int i = fixedIndex - 1; i >= 0; i--)
        {
            var toolLine = ToolLines[i];
            var toolStart = GetStartVertex(toolLine);
            var toolEnd = GetEndVertex(toolLine);
            if (toolStart == null || toolEnd == null)
                continue;

            var referenceLine = ReferenceLines[i];
            var referenceStart = GetStartVertex(referenceLine);
            var referenceEnd = GetEndVertex(referenceLine);
            if (referenceStart == null || referenceEnd == null)
                continue;

            var mirrorReference = MirrorCopy(referenceLine, toolStart.Location, toolEnd.Location);
            var mirrorReferenceStart = GetStartVertex(mirrorReference);
            var mirrorReferenceEnd = GetEndVertex(mirrorReference);
            if (mirrorReferenceStart == null || mirrorReferenceEnd == null)
                continue;
            MirrorReferenceLines.Add(mirrorReference);

            var mirrorTool = MirrorCopy(toolLine, mirrorReferenceStart.Location, mirrorReferenceEnd.Location);
            var mirrorToolStart = GetStartVertex(mirrorTool);
            var mirrorToolEnd = GetEndVertex(mirrorTool);
            if (mirrorToolStart == null || mirrorToolEnd == null)
                continue;
            MirrorToolLines.Add(mirrorTool);

            // Going backward, the fixed side of fold i is panel i + 1, so the section comes from
            // that panel and CollectPreceding moves panels i down to 0.
            var topSection = TopPaths[i + 1].GetSubPath((referenceStart.Location, toolStart.Location));
            var bottomSection = BottomPaths[i + 1].GetSubPath((referenceEnd.Location, toolEnd.Location));
            var offset = mirrorToolEnd.Location - toolEnd.Location;
            var toolDirection = (toolStart.Location - toolEnd.Location).Normalized();
            var mirrorToolDirection = (mirrorToolStart.Location - mirrorToolEnd.Location).Normalized();
            double angle = Vector2d.AngleABC(Vector2d.UnitX, toolDirection, mirrorToolDirection);

            if (topSection != null)
            {
                AddJoined(MirrorTopPaths, MirrorAcross(topSection, toolStart.Location, toolEnd.Location,
                    mirrorReferenceStart.Location, mirrorReferenceEnd.Location));
            }

            if (bottomSection != null)
            {
                AddJoined(MirrorBottomPaths, MirrorAcross(bottomSection, toolStart.Location, toolEnd.Location,
                    mirrorReferenceStart.Location, mirrorReferenceEnd.Location));
            }

            AddOnewaySlashLines(toolLine, mirrorTool);

            var entities = new List<CObject>();
            CollectPreceding(entities, i, false);
            ApplyTransform(entities, offset, mirrorToolEnd.Location, angle);
        }
    }
    
    /// <summary>
    /// Like the one-way fold, but the tool is mirrored twice: across the mirrored reference (middle
    /// copy, which stays put) and across the mirrored inverted line (inner copy). The geometry
    /// beyond the fold, including the mirrored inverted line and the outer copy, is then moved so
    /// the inner copy's end meets the middle copy's end.
    /// </summary>
    private void InvertedExcute()
    {
        int fixedIndex = FixedNumber - 1;
        for (int i = fixedIndex; i < ToolLines.Count; i++)
        {
            var toolLine = ToolLines[i];
            var toolStart = GetStartVertex(toolLine);
            var toolEnd = GetEndVertex(toolLine);
            if (toolStart == null || toolEnd == null)
                continue;

            var referenceLine = ReferenceLines[i];
            var referenceStart = GetStartVertex(referenceLine);
            var referenceEnd = GetEndVertex(referenceLine);
            if (referenceStart == null || referenceEnd == null)
                continue;

            var mirrorReference = MirrorCopy(referenceLine, toolStart.Location, toolEnd.Location);
            var mirrorReferenceStart = GetStartVertex(mirrorReference);
            var mirrorReferenceEnd = GetEndVertex(mirrorReference);
            if (mirrorReferenceStart == null || mirrorReferenceEnd == null)
                continue;
            MirrorReferenceLines.Add(mirrorReference);

            // InvertedLines is read by the same fold index, so inverted pleats need one entry per
            // fold as well.
            var invertedLine = InvertedLines[i];
            var invertedStart = GetStartVertex(invertedLine);
            var invertedEnd = GetEndVertex(invertedLine);
            if (invertedStart == null || invertedEnd == null)
                continue;

            // The reference and inverted lines are both mirrored across the unmoved tool line; the
            // middle and inner tool copies below are built from these two mirrored lines.
            var mirrorInverted = MirrorCopy(invertedLine, toolStart.Location, toolEnd.Location);
            var mirrorInvertedStart = GetStartVertex(mirrorInverted);
            var mirrorInvertedEnd = GetEndVertex(mirrorInverted);
            if (mirrorInvertedStart == null || mirrorInvertedEnd == null)
                continue;
            MirrorInvertedLines.Add(mirrorInverted);

            var middleTool = MirrorCopy(toolLine, mirrorReferenceStart.Location, mirrorReferenceEnd.Location);
            var middleStart = GetStartVertex(middleTool);
            var middleEnd = GetEndVertex(middleTool);
            if (middleStart == null || middleEnd == null)
                continue;
            MirrorToolMiddleLines.Add(middleTool);

            // The inner copy only serves to find the offset, angle and slash points; it is not
            // stored in any output list.
            var innerTool = MirrorCopy(toolLine, mirrorInvertedStart.Location, mirrorInvertedEnd.Location);
            var innerStart = GetStartVertex(innerTool);
            var innerEnd = GetEndVertex(innerTool);
            if (innerStart == null || innerEnd == null)
                continue;

            // The outer copy is taken from the inner copy across the same mirrored inverted line;
            // it, not the middle copy, goes into MirrorToolLines and later moves with the
            // following geometry.
            var outerTool = MirrorCopy(innerTool, mirrorInvertedStart.Location, mirrorInvertedEnd.Location);
            if (GetStartVertex(outerTool) == null || GetEndVertex(outerTool) == null)
                continue;
            MirrorToolLines.Add(outerTool);

            var topSection = TopPaths[i].GetSubPath((referenceStart.Location, toolStart.Location));
            var bottomSection = BottomPaths[i].GetSubPath((referenceEnd.Location, toolEnd.Location));
            // The adjacent section comes from panel i + 1, the moving side, between the inverted
            // and tool points; it is given the same move as that panel, inside
            // MirrorInvertedSections.
            var nextTopSection = TopPaths[i + 1].GetSubPath((invertedStart.Location, toolStart.Location));
            var nextBottomSection = BottomPaths[i + 1].GetSubPath((invertedEnd.Location, toolEnd.Location));
            // The offset carries the inner copy's end onto the middle copy's end: innerEnd (2,1)
            // and middleEnd (5,5) give offset (3,4), landing on (5,5), the pivot.
            var offset = middleEnd.Location - innerEnd.Location;
            var middleDirection = (middleStart.Location - middleEnd.Location).Normalized();
            var innerDirection = (innerStart.Location - innerEnd.Location).Normalized();
            double angle = Vector2d.AngleABC(Vector2d.UnitX, innerDirection, middleDirection);
            var pivot = middleEnd.Location;

            // Both the fixed-side section and the adjacent section must exist; if either is null,
            // no mirrored edge is added for that side.
            if (topSection != null && nextTopSection != null)
            {
                AddJoined(MirrorTopPaths, MirrorInvertedSections(topSection, nextTopSection,
                    (toolStart.Location, toolEnd.Location),
                    (mirrorReferenceStart.Location, mirrorReferenceEnd.Location),
                    (mirrorInvertedStart.Location, mirrorInvertedEnd.Location),
                    offset, pivot, angle));
            }

            if (bottomSection != null && nextBottomSection != null)
            {
                AddJoined(MirrorBottomPaths, MirrorInvertedSections(bottomSection, nextBottomSection,
                    (toolStart.Location, toolEnd.Location),
                    (mirrorReferenceStart.Location, mirrorReferenceEnd.Location),
                    (mirrorInvertedStart.Location, mirrorInvertedEnd.Location),
                    offset, pivot, angle));
            }

            AddInvertedSlashLines(toolLine, middleTool, innerTool, outerTool, offset, pivot, angle);

            // The mirrored inverted line and the outer tool copy are placed first so that they are
            // moved and recorded together with the following panels, and Reset can bring them
            // back.
            List<CObject> entities = [mirrorInverted, outerTool];
            CollectFollowing(entities, i, true);
            ApplyTransform(entities, offset, pivot, angle);
        }

        for (int i = fixedIndex - 1; i >= 0; i--)
        {
            var toolLine = ToolLines[i];
            var toolStart = GetStartVertex(toolLine);
            var toolEnd = GetEndVertex(toolLine);
            if (toolStart == null || toolEnd == null)
                continue;

            var referenceLine = ReferenceLines[i];
            var referenceStart = GetStartVertex(referenceLine);
            var referenceEnd = GetEndVertex(referenceLine);
            if (referenceStart == null || referenceEnd == null)
                continue;

            var mirrorReference = MirrorCopy(referenceLine, toolStart.Location, toolEnd.Location);
            var mirrorReferenceStart = GetStartVertex(mirrorReference);
            var mirrorReferenceEnd = GetEndVertex(mirrorReference);
            if (mirrorReferenceStart == null || mirrorReferenceEnd == null)
                continue;
            MirrorReferenceLines.Add(mirrorReference);

            var invertedLine = InvertedLines[i];
            var invertedStart = GetStartVertex(invertedLine);
            var invertedEnd = GetEndVertex(invertedLine);
            if (invertedStart == null || invertedEnd == null)
                continue;

            var mirrorInverted = MirrorCopy(invertedLine, toolStart.Location, toolEnd.Location);
            var mirrorInvertedStart = GetStartVertex(mirrorInverted);
            var mirrorInvertedEnd = GetEndVertex(mirrorInverted);
            if (mirrorInvertedStart == null || mirrorInvertedEnd == null)
                continue;
            MirrorInvertedLines.Add(mirrorInverted);

            var middleTool = MirrorCopy(toolLine, mirrorReferenceStart.Location, mirrorReferenceEnd.Location);
            var middleStart = GetStartVertex(middleTool);
            var middleEnd = GetEndVertex(middleTool);
            if (middleStart == null || middleEnd == null)
                continue;
            MirrorToolMiddleLines.Add(middleTool);

            var innerTool = MirrorCopy(toolLine, mirrorInvertedStart.Location, mirrorInvertedEnd.Location);
            var innerStart = GetStartVertex(innerTool);
            var innerEnd = GetEndVertex(innerTool);
            if (innerStart == null || innerEnd == null)
                continue;

            var outerTool = MirrorCopy(innerTool, mirrorInvertedStart.Location, mirrorInvertedEnd.Location);
            if (GetStartVertex(outerTool) == null || GetEndVertex(outerTool) == null)
                continue;
            MirrorToolLines.Add(outerTool);

            // Mirrors the forward loop with the panel roles swapped: the fixed-side section comes
            // from panel i + 1 and the adjacent moving section from panel i.
            var topSection = TopPaths[i + 1].GetSubPath((referenceStart.Location, toolStart.Location));
            var bottomSection = BottomPaths[i + 1].GetSubPath((referenceEnd.Location, toolEnd.Location));
            var previousTopSection = TopPaths[i].GetSubPath((invertedStart.Location, toolStart.Location));
            var previousBottomSection = BottomPaths[i].GetSubPath((invertedEnd.Location, toolEnd.Location));
            var offset = middleEnd.Location - innerEnd.Location;
            var middleDirection = (middleStart.Location - middleEnd.Location).Normalized();
            var innerDirection = (innerStart.Location - innerEnd.Location).Normalized();
            double angle = Vector2d.AngleABC(Vector2d.UnitX, innerDirection, middleDirection);
            var pivot = middleEnd.Location;

            if (topSection != null && previousTopSection != null)
            {
                AddJoined(MirrorTopPaths, MirrorInvertedSections(topSection, previousTopSection,
                    (toolStart.Location, toolEnd.Location),
                    (mirrorReferenceStart.Location, mirrorReferenceEnd.Location),
                    (mirrorInvertedStart.Location, mirrorInvertedEnd.Location),
                    offset, pivot, angle));
            }

            if (bottomSection != null && previousBottomSection != null)
            {
                AddJoined(MirrorBottomPaths, MirrorInvertedSections(bottomSection, previousBottomSection,
                    (toolStart.Location, toolEnd.Location),
                    (mirrorReferenceStart.Location, mirrorReferenceEnd.Location),
                    (mirrorInvertedStart.Location, mirrorInvertedEnd.Location),
                    offset, pivot, angle));
            }

            AddInvertedSlashLines(toolLine, middleTool, innerTool, outerTool, offset, pivot, angle);

            List<CObject> entities = [mirrorInverted, outerTool];
            CollectPreceding(entities, i, true);
            ApplyTransform(entities, offset, pivot, angle);
        }
    }
    
    /// <summary>
    /// Does no mirroring: each fold swings the geometry beyond it so that the tool line's end lands
    /// on the reference line's end and is turned about that point. Straight top and bottom edges
    /// join the tool and reference start points and the tool and reference end points.
    /// </summary>
    private void PivotExcute()
    {
        int fixedIndex = FixedNumber - 1;
        for (int i = fixedIndex; i < ToolLines.Count; i++)
        {
            var toolLine = ToolLines[i];
            var toolStart = GetStartVertex(toolLine);
            var toolEnd = GetEndVertex(toolLine);
            if (toolStart == null || toolEnd == null)
                continue;

            var referenceLine = ReferenceLines[i];
            var referenceStart = GetStartVertex(referenceLine);
            var referenceEnd = GetEndVertex(referenceLine);
            if (referenceStart == null || referenceEnd == null)
                continue;

            // The input reference line itself, not a copy, is listed here, so later moves of that
            // object also show in this list.
            MirrorReferenceLines.Add(referenceLine);
            MirrorTopPaths.Add(new CPath(toolStart.Location, referenceStart.Location));
            MirrorBottomPaths.Add(new CPath(toolEnd.Location, referenceEnd.Location));

            // Example: toolEnd (4,0) and referenceEnd (6,2) give offset (2,2), so the moved tool
            // end sits on referenceEnd, the pivot.
            var offset = referenceEnd.Location - toolEnd.Location;
            var toolDirection = (toolStart.Location - toolEnd.Location).Normalized();
            var referenceDirection = (referenceStart.Location - referenceEnd.Location).Normalized();
            double angle = Vector2d.AngleABC(Vector2d.UnitX, toolDirection, referenceDirection);

            var entities = new List<CObject>();
            CollectFollowing(entities, i, false);
            ApplyTransform(entities, offset, referenceEnd.Location, angle);
        }

        for (int i = fixedIndex - 1; i >= 0; i--)
        {
            var toolLine = ToolLines[i];
            var toolStart = GetStartVertex(toolLine);
            var toolEnd = GetEndVertex(toolLine);
            if (toolStart == null || toolEnd == null)
                continue;

            var referenceLine = ReferenceLines[i];
            var referenceStart = GetStartVertex(referenceLine);
            var referenceEnd = GetEndVertex(referenceLine);
            if (referenceStart == null || referenceEnd == null)
                continue;

            MirrorReferenceLines.Add(referenceLine);
            MirrorTopPaths.Add(new CPath(toolStart.Location, referenceStart.Location));
            MirrorBottomPaths.Add(new CPath(toolEnd.Location, referenceEnd.Location));

            var offset = referenceEnd.Location - toolEnd.Location;
            var toolDirection = (toolStart.Location - toolEnd.Location).Normalized();
            var referenceDirection = (referenceStart.Location - referenceEnd.Location).Normalized();
            double angle = Vector2d.AngleABC(Vector2d.UnitX, toolDirection, referenceDirection);

            var entities = new List<CObject>();
            CollectPreceding(entities, i, false);
            ApplyTransform(entities, offset, referenceEnd.Location, angle);
        }
    }

    /// <summary>
    /// Reads the start vertex of the first edge of the first segment; a path with no segments or
    /// edges is not handled here, and a null vertex makes the caller skip the fold.
    /// </summary>
    private static CVertex? GetStartVertex(CPath path)
    {
        return path.Segments[0].Edges[0].StartVertex;
    }

    /// <summary>
    /// Reads the end vertex of the last edge of the last segment, the counterpart of
    /// GetStartVertex.
    /// </summary>
    private static CVertex? GetEndVertex(CPath path)
    {
        var segments = path.Segments;
        var edges = segments[segments.Count - 1].Edges;
        return edges[edges.Count - 1].EndVertex;
    }

    /// <summary>
    /// Builds a new CPath from the source with the flag false and mirrors that new path across the
    /// line through the two points.
    /// </summary>
    private static CPath MirrorCopy(CPath source, Vector2d lineStart, Vector2d lineEnd)
    {
        var copy = new CPath(source, false);
        copy.Mirror(lineStart, lineEnd);
        return copy;
    }

    /// <summary>
    /// Returns two pieces: the section mirrored across the first line, and that result mirrored
    /// again across the second line; both go to AddJoined to be chained.
    /// </summary>
    private static List<CPath> MirrorAcross(CPath section, Vector2d firstStart, Vector2d firstEnd,
        Vector2d secondStart, Vector2d secondEnd)
    {
        var first = MirrorCopy(section, firstStart, firstEnd);
        var second = MirrorCopy(first, secondStart, secondEnd);
        return [first, second];
    }

    /// <summary>
    /// Returns four pieces: the fixed-side section mirrored across tool then reference, and the
    /// adjacent section mirrored across tool then inverted line. The adjacent pieces are then given
    /// the fold's move so that they join the geometry that moves with them.
    /// </summary>
    private static List<CPath> MirrorInvertedSections(CPath section, CPath adjacentSection,
        (Vector2d Start, Vector2d End) toolLine, (Vector2d Start, Vector2d End) referenceLine,
        (Vector2d Start, Vector2d End) invertedLine, Vector2d offset, Vector2d pivot, double angle)
    {
        var pieces = MirrorAcross(section, toolLine.Start, toolLine.End, referenceLine.Start, referenceLine.End);
        // The adjacent pieces are put in a CObject list because Move and Transform are called on
        // List<CObject>; they are cast back to CPath after.
        List<CObject> moved = [.. MirrorAcross(adjacentSection, toolLine.Start, toolLine.End, invertedLine.Start, invertedLine.End)];
        // This move is not recorded in TransformData; these pieces live only in the output lists
        // that OutputClear empties.
        moved.Move(offset);
        moved.Transform(pivot, angle);
        pieces.AddRange(moved.Cast<CPath>());
        return pieces;
    }

    /// <summary>
    /// Chains the pieces with CPath.GetGroup and adds a single path only when they form exactly one
    /// chain whose third item is false; any other grouping adds nothing to the target.
    /// </summary>
    private static void AddJoined(List<CPath> target, List<CPath> pieces)
    {
        var chains = CPath.GetGroup(pieces);
        if (chains.Count == 1 && !chains[0].Item3)
        {
            target.Add(new CPath(chains[0].Item1, chains[0].Item2, chains[0].Item3));
        }
    }

    /// <summary>
    /// Adds one slash between the point at toolLine.Length / IntConstants.DoubleConstant(8) along
    /// the tool and the point at mirrorTool.Length / IntConstants.DoubleConstant(7) along the
    /// mirrored tool. A second slash, shifted by IntConstants.DoubleConstant(8) along each line, is
    /// added only when the tool is longer than the threshold tested below.
    /// </summary>
    private void AddOnewaySlashLines(CPath toolLine, CPath mirrorTool)
    {
        AddSlashLine(toolLine, mirrorTool,
            toolLine.Length / IntConstants.DoubleConstant(8),
            mirrorTool.Length / IntConstants.DoubleConstant(7));

        if (toolLine.Length > toolLine.Length / IntConstants.DoubleConstant(7) + IntConstants.DoubleConstant(8))
        {
            AddSlashLine(toolLine, mirrorTool,
                toolLine.Length / IntConstants.DoubleConstant(8) + IntConstants.DoubleConstant(8),
                mirrorTool.Length / IntConstants.DoubleConstant(7) + IntConstants.DoubleConstant(8));
        }
    }

    /// <summary>
    /// Adds nothing when either point lookup returns no value; otherwise the slash is listed and
    /// mapped to the two lines it joins.
    /// </summary>
    private void AddSlashLine(CPath toolLine, CPath mirrorTool, double toolDistance, double mirrorDistance)
    {
        var toolPoint = toolLine.GetPointAtLength(toolDistance, true);
        var mirrorPoint = mirrorTool.GetPointAtLength(mirrorDistance, true);
        if (toolPoint.HasValue && mirrorPoint.HasValue)
        {
            var slash = new CPath(toolPoint.Value, mirrorPoint.Value);
            SlashLines.Add(slash);
            SlashToConnectedLines.Add(slash, (toolLine, mirrorTool));
        }
    }

    /// <summary>
    /// Builds up to two slash pairs at the same spacing as the one-way slashes, then moves only the
    /// second slash of each pair with the fold's offset, pivot and angle so that it stays with the
    /// moved outer copy.
    /// </summary>
    private void AddInvertedSlashLines(CPath toolLine, CPath middleTool, CPath innerTool, CPath outerTool,
        Vector2d offset, Vector2d pivot, double angle)
    {
        // These slash moves are not recorded in TransformData; Reset drops the slashes via
        // OutputClear instead of moving them back.
        var movedSlashes = new List<CObject>();

        var slash = AddInvertedSlashPair(toolLine, middleTool, innerTool, outerTool,
            toolLine.Length / IntConstants.DoubleConstant(8),
            middleTool.Length / IntConstants.DoubleConstant(7),
            innerTool.Length / IntConstants.DoubleConstant(7));
        if (slash != null)
            movedSlashes.Add(slash);

        if (toolLine.Length > toolLine.Length / IntConstants.DoubleConstant(7) + IntConstants.DoubleConstant(8))
        {
            slash = AddInvertedSlashPair(toolLine, middleTool, innerTool, outerTool,
                toolLine.Length / IntConstants.DoubleConstant(8) + IntConstants.DoubleConstant(8),
                middleTool.Length / IntConstants.DoubleConstant(7) + IntConstants.DoubleConstant(8),
                innerTool.Length / IntConstants.DoubleConstant(7) + IntConstants.DoubleConstant(8));
            if (slash != null)
                movedSlashes.Add(slash);
        }

        // Skipped when no pair was built, for instance when a point lookup gave no value.
        if (movedSlashes.Count > 0)
        {
            movedSlashes.Move(offset);
            movedSlashes.Transform(pivot, angle);
        }
    }

    /// <summary>
    /// Both slashes start at the same tool point: the first ends on the middle copy and is mapped
    /// to (tool, middle); the second ends on the inner copy and is mapped to (outer, middle).
    /// Returns the second slash for the caller to move, or null if any point lookup fails.
    /// </summary>
    private CPath? AddInvertedSlashPair(CPath toolLine, CPath middleTool, CPath innerTool, CPath outerTool,
        double toolDistance, double middleDistance, double innerDistance)
    {
        var toolPoint = toolLine.GetPointAtLength(toolDistance, true);
        var middlePoint = middleTool.GetPointAtLength(middleDistance, true);
        var innerPoint = innerTool.GetPointAtLength(innerDistance, true);
        if (!toolPoint.HasValue || !middlePoint.HasValue || !innerPoint.HasValue)
            return null;

        var first = new CPath(toolPoint.Value, middlePoint.Value);
        SlashToConnectedLines.Add(first, (toolLine, middleTool));
        var second = new CPath(toolPoint.Value, innerPoint.Value);
        SlashToConnectedLines.Add(second, (outerTool, middleTool));
        SlashLines.AddRange([first, second]);
        return second;
    }

    /// <summary>
    /// Gathers the geometry beyond fold index: fold lines from index + 1 to the last tool line,
    /// then panels from index + 1 to the last EntityData entry with their top and bottom paths.
    /// With index 2 and five panels, that is folds 3 onward and panels 3 and 4.
    /// </summary>
    private void CollectFollowing(List<CObject> entities, int index, bool withInvertedLines)
    {
        for (int i = index + 1; i < ToolLines.Count; i++)
        {
            entities.Add(ToolLines[i]);
            entities.Add(ReferenceLines[i]);
            if (withInvertedLines)
                entities.Add(InvertedLines[i]);
        }

        // The panel loop reads TopPaths and BottomPaths at each EntityData index, so those lists
        // must be at least as long as EntityData.
        for (int i = index + 1; i < EntityData.Count; i++)
        {
            entities.AddRange(EntityData[i]);
            entities.Add(TopPaths[i]);
            entities.Add(BottomPaths[i]);
        }
    }

    /// <summary>
    /// Gathers the geometry before fold index: fold lines from index - 1 down to 0 and panels from
    /// index down to 0, since panel index lies on the earlier side of fold index.
    /// </summary>
    private void CollectPreceding(List<CObject> entities, int index, bool withInvertedLines)
    {
        for (int i = index - 1; i >= 0; i--)
        {
            entities.Add(ToolLines[i]);
            entities.Add(ReferenceLines[i]);
            if (withInvertedLines)
                entities.Add(InvertedLines[i]);
        }

        for (int i = index; i >= 0; i--)
        {
            entities.AddRange(EntityData[i]);
            entities.Add(TopPaths[i]);
            entities.Add(BottomPaths[i]);
        }
    }

    /// <summary>
    /// Moves the entities by the offset and then applies Transform about the pivot with the angle,
    /// and records the move for Reset. An empty list is neither moved nor recorded, so Reset has
    /// nothing to undo for that fold.
    /// </summary>
    private void ApplyTransform(List<CObject> entities, Vector2d offset, Vector2d pivot, double angle)
    {
        if (entities.Count > 0)
        {
            entities.Move(offset);
            entities.Transform(pivot, angle);
            // The list object itself is stored, not a copy of it, so Reset acts on exactly these
            // objects.
            TransformData.Add((entities, offset, pivot, angle));
        }
    }
}
