using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
  public partial class CPath : CCurve, IDirectionObject
  {
    /// <summary>
    /// Divide the curve path by a section
    /// </summary>
    /// <param name="section">The split location at which the curve path is divided</param>
    /// <returns>The divided curve path, or null if the section does not belong to the curve path or none is found</returns>

    public CPath Divide(CSection section)
    {
      // Step 0. Check if the section belongs to this drawing
      if (this != section.Path)
      {
        // A section owned by another path is rejected.
        return null;
      }

      // Step 1. Find the start/end points of the section
      CVertex vStart = section.Edges[0].StartVertex;
      CVertex vEnd = section.Edges[^1].EndVertex;
      if (vStart == null || vEnd == null)
      {
        return null;
      }

      // Step 2. Check if the start and end points of the section coincide
      if (GLocation(vStart).IsEqual(GLocation(vEnd), IndexConstants.DoubleConstant(2)))
      {
        return null;
      }

      // Step 3. Find a point offsetted from the section
      Vector2d? perp = section.GetPosition(section.Length * IndexConstants.DoubleConstant(6), out _, out var sectionNormal, out _, out _) is { } sectionMiddle && sectionNormal is { } normalAtMiddle
        ? sectionMiddle + normalAtMiddle * (StrokeWidth * IndexConstants.DoubleConstant(6)) : null;
      if (perp == null)
      {
        return null;
      }

      // Step 4. Determine the curve path with a point offsetted from the section
      CPath cur = null;
      // The starting value caps the accepted distance: only a candidate whose offset point lies
      // closer than this is chosen, so the method returns null when none qualifies. The nearest
      // candidate wins, and on a tie the earlier one is kept.
      double distM = IndexConstants.DoubleConstant(18);
      foreach (CPath path in ConnectedPaths([GLocation(vStart), GLocation(vEnd)], false).Cast<CPath>())
      {
        // Step 4-1. Find start and end points of the curve path to offset
        CVertex cvs = path.Segments[0].Edges[0].StartVertex;
        CVertex cve = path.Segments[^1].Edges[^1].EndVertex;
        if (cvs == null || cve == null)
        {
          continue;
        }

        // Step 4-2. Check if the curve path consists of a single section
        if (path.Sections.Count != 1)
        {
          continue;
        }

        // Step 4-3. Check if the curve path to offset has the same end points as the section
        if (!(GLocation(vStart), GLocation(vEnd)).IsEqual((GLocation(cvs), GLocation(cve)), IndexConstants.DoubleConstant(2)))
        {
          continue;
        }

        // Step 4-4. Find the perpendicular offset from the curve path
        Vector2d? offset = path.PerpendicularOffset(path.StrokeWidth * IndexConstants.DoubleConstant(6), true);
        if (offset == null)
        {
          continue;
        }

        // Step 4-5. Calculate perpendicular distance between both lines
        double dist = Vector2d.Distance(perp.Value, offset.Value);
        if (dist < distM)
        {
          distM = dist;
          cur = path;
        }
      }

      return cur;
    }

    /// <summary>
    /// Divide the curve path by intersect positions
    /// </summary>
    /// <param name="intersects">The intersect positions at which the curve path is divided</param>
    /// <returns>If no divided object is found, null</returns>

    public CPath DivideTrim(List<Vector2d> intersects)
    {
      // Step 1. Determine the divided curve path
      foreach (CPath path in ConnectedPaths(intersects, false).Cast<CPath>())
      {
        // Step 1-1. Find the start and end points of the divided path
        CVertex vStart = path.Segments[0].Edges[0].StartVertex;
        CVertex vEnd = path.Segments[^1].Edges[^1].EndVertex;
        if (vStart == null || vEnd == null)
        {
          continue;
        }

        // Step 1-2. Check whether the start and end points match the intersect positions
        if ((GLocation(vStart), GLocation(vEnd)).IsEqual(intersects, IndexConstants.DoubleConstant(2)))
        {
          return path;
        }
      }

      return null;
    }

    /// <summary>
    /// Splits a CPath into multiple subpaths by a CPath (tool) who has more than two intersections with the original path
    /// </summary>
    /// <param name="toolPath">The path used to split the given path</param>
    /// <returns>The list of split paths</returns>

    public List<CPath> SplitByInternalLine(CPath toolPath, bool isClosed, out CPath extendToolPath, int sampleIndex = -1)
    {
      // This is assigned first because every return must set it. Failures after Step 1-6 return an
      // empty list but leave the extended tool in place.
      extendToolPath = null;

      // Step 0. Initialize locals
      CVertex vsTool, veTool;

      // Step 1-1. Check validity of the given paths
      if ((Count == 0 || toolPath.Count == 0))
      {
        return [];
      }
      // Only a closed outline can be split, and only by an open tool.
      if (!IsClosed || toolPath.IsClosed)
      {
        return [];
      }

      // Step 1-2. Check validity of the first vertex of the original path
      CVertex vsOrg = Segments[0].Edges[0].StartVertex;
      if (vsOrg == null)
      {
        return [];
      }

      // Step 1-3. Get the first segment of the original path
      CSegment start = FirstSegment;
      // end is the same segment as start, so osP and oeP are the two ends of the first segment.
      CSegment end = start;

      // Step 1-4. Get the start/end positions of the segment
      Vector2d? osP = start?.Edges[0].StartVertex is CVertex osV ? GLocation(osV) : null;
      Vector2d? oeP = end?.Edges[^1].EndVertex is CVertex oeV ? GLocation(oeV) : null;

      // Step 1-5. Determine validity of the start/end vertex of the tool path
      vsTool = toolPath.Segments[0].Edges[0].StartVertex;
      veTool = toolPath.Segments[^1].Edges[^1].EndVertex;
      if (vsTool == null || veTool == null)
      {
        return [];
      }

      // Step 1-6. Extend the tool only when its end points are not on the path
      if (ContainsPosition(GLocation(vsTool)) && ContainsPosition(GLocation(veTool)))
      {
        extendToolPath = toolPath.Clone(false);
      }
      else
      {
        extendToolPath = toolPath.ExtendBothSideInternalLine(this, sampleIndex);
        if (extendToolPath == null)
        {
          return [];
        }
      }

      // Step 1-7. Determine validity of the start/end position of the tool path
      vsTool = extendToolPath.Segments[0].Edges[0].StartVertex;
      veTool = extendToolPath.Segments[^1].Edges[^1].EndVertex;
      if (vsTool == null || veTool == null)
      {
        return [];
      }
      // A tool whose ends coincide cannot cut the outline into two parts.
      if (GLocation(vsTool).IsEqual(GLocation(veTool), IndexConstants.DoubleConstant(2)))
      {
        return [];
      }

      // Step 1-8. Collect the inner positions of the tool path and create the copy of the given path
      List<Vector2d> intLoc;
      intLoc = [];
      foreach (CPosition loc in extendToolPath.GetVertexGPositions())
      {
        // The tool's two end vertices are skipped, so intLoc holds only inner positions, whose
        // directions are reset after joining.
        if (loc == vsTool || loc == veTool)
        {
          continue;
        }
        intLoc.Add(GLocation(loc));
      }
      CPath clone = this.Clone(false);
      CVertex coT = clone.CloseVertex(GLocation(vsTool), false);
      CVertex coP = clone.CloseVertex(GLocation(veTool), false);
      clone.CloseVertex(this, sampleIndex);

      // Step 2. Find the start and end position of the original path
      if (coT == null || coP == null)
      {
        return [];
      }

      // Step 2-2. Determine the start and end intersects
      List<Vector2d> startPos;
      startPos = [GLocation(coT), GLocation(coP)];

      // Step 2-3. Split the path with start/end position of the tool path
      List<CPath> pathDivided = [.. clone.Clone(false).Divide(startPos, false).OfType<CPath>()];
      List<CPath> dlPath;
      dlPath = [];

      // Step 3. Close each split path with the tool path
      if (isClosed)
      {
        foreach (CPath path in pathDivided)
        {
          // Step 3-1. Find the start/end point of the path
          CVertex mvs = path.Segments[0].Edges[0].StartVertex;
          CVertex mve = path.Segments[^1].Edges[^1].EndVertex;
          if (mvs == null || mve == null)
          {
            continue;
          }

          // Step 3-2. Align the tool path with the end of the path
          CPath tool = extendToolPath.Clone(false);
          // The tool is reversed unless it already starts where this piece ends, so the joined
          // outline runs continuously.
          if (!GLocation(mve).IsEqual(GLocation(vsTool), IndexConstants.DoubleConstant(2)))
          {
            tool.Reverse();
          }

          // Step 3-3. Join the path and the tool path
          List<CPath> bp = [path, tool];
          CPath joined = bp.DivideByInternalPaths(UGeo.Tolerance, beClosed: true);

          // Step 3-4. Add the joined path when it is closed
          if (joined.IsClosed)
          {
            // Each closed result is rotated to begin at the original outline's first vertex.
            joined = joined.TrimAt(GLocation(vsOrg), false);
            joined.LinkNestingPath(this);
            // The start/end direction is applied only when the first segment has both vertices.
            if (osP != null && oeP != null)
            {
              joined.SetStartEndDir(osP.Value, oeP.Value);
            }
            dlPath.Add(joined);
          }

          // Step 3-5. Reset the direction at the start/end of the path
          joined.FindVertex(GLocation(mvs), IndexConstants.DoubleConstant(2))?.SetStartDirAngle(IndexConstants.DoubleConstant(0));
          joined.FindVertex(GLocation(mve), IndexConstants.DoubleConstant(2))?.SetEndDirAngle(IndexConstants.DoubleConstant(0));

          // Step 3-6. Reset the direction at the inner positions of the tool path
          foreach (Vector2d locP in intLoc)
          {
            joined.FindVertex(locP, IndexConstants.DoubleConstant(2))?.ResetDirAngle();
          }
        }
      }
      // Step 4. Otherwise take the split paths as they are
      else if (pathDivided.Count == 2)
      {
        dlPath.AddRange(pathDivided);
      }

      // Step 5. If the # of split path is not two, not valid
      if (dlPath.Count != 2)
      {
        return [];
      }

      // Step 6. Link the end vertices of the tool path to the split positions
      vsTool.LinkTo(coT);
      veTool.LinkTo(coP);

      // Step 7. Copy the direction of the split positions to the split paths
      foreach (CPath p in dlPath)
      {
        p.FindVertex(GLocation(coT), IndexConstants.DoubleConstant(2))?.CopyDirAngle(coT);
        p.FindVertex(GLocation(coP), IndexConstants.DoubleConstant(2))?.CopyDirAngle(coP);
      }

      return dlPath;
    }

    /// <summary>
    /// Splits a CPath into multiple subpaths by a CPaths (tool) who has more than two intersections with the original path
    /// </summary>
    /// <param name="linePaths">The paths used to split the given path</param>
    /// <returns>The list of split paths</returns>

    public List<CPath> SplitByInternalLines(List<CPath> linePaths, bool isNormal, bool isClosed)
    {
      List<CPath> pDivided;

      // Step 0. Check the validity operation
      if (!IsClosed)
      {
        return [];
      }

      // Step 1. Copy a path to divided
      CPath pDived = this;

      // Step 2. Initialize an divided path
      List<CPath> completed = [];

      // Step 3. Divide path with tool paths
      for (int i = 0; i < linePaths.Count; i++)
      {
        // Step 3-1. Find a tool path to use to split the path
        CPath toolP = linePaths[i];

        // Step 3-2. Check validity of the path object
        if (toolP.Count == 0 || toolP.IsClosed)
        {
          // One invalid tool aborts the whole operation and discards the pieces already completed.
          return [];
        }

        // Step 3-3. Find the start and end position of a path to split
        CVertex sPos = toolP.Segments[0].Edges[0].StartVertex;
        CVertex ePos = toolP.Segments[^1].Edges[^1].EndVertex;
        if (sPos == null || ePos == null)
        {
          return [];
        }

        // Step 3-4. Generate a point beside the line path toward the outside direction
        Vector2d dev = (GLocation(sPos) + GLocation(ePos)) * IndexConstants.DoubleConstant(6) + Vector2d.Normalize((GLocation(ePos) - GLocation(sPos)).Normal(isNormal));

        // Step 3-5. Find the divided paths
        pDivided = pDived.SplitByInternalLine(toolP, isClosed, out _);

        // Step 3-6. Check validity of the dividion result
        if (pDivided.Count != 2)
        {
          return [];
        }
        else if ((pDivided[0].SampleLine(IndexConstants.DoubleConstant(8))).ContainsPoint(dev))
        {
          completed.Add(pDivided[0]);
          // On the last tool both pieces are complete. Otherwise the piece on the far side from
          // dev is split again by the next tool, so n tools give n + 1 pieces.
          if (i == linePaths.Count - 1)
          {
            completed.Add(pDivided[1]);
          }
          else
          {
            pDived = pDivided[1];
          }
        }
        else
        {
          completed.Add(pDivided[1]);
          if (i == linePaths.Count - 1)
          {
            completed.Add(pDivided[0]);
          }
          else
          {
            pDived = pDivided[0];
          }
        }
      }

      // Step 4. Return the divided paths
      return completed;
    }
  }
}
