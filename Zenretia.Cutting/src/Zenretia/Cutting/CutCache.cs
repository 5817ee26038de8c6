/*
 * Builds and holds, for one CutRoot, the cut lines of each block, the outline geometry and Skia
 * path of each piece, a move list and a center for each piece. Build fills these in a fixed order:
 * block cuts first, because the piece loop reads them, then outlines and paths, then moves, then
 * centers. Build always starts from Clear. The dictionaries are exposed directly to callers.
 */
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using SkiaSharp;
using Zenretia.Numerics;

namespace Zenretia.Cutting
{
    public class CutCache
    {
        public CutRoot Root => root;
        public Dictionary<CutBlock, List<LineString>> BlockCuts => blockCuts;
        public List<LineString> Moves => moves;
        public Dictionary<CutPiece, Geometry> Outlines => outlines;
        public Dictionary<CutPiece, SKPath> OutlinePaths => outlinePaths;
        public Dictionary<CutPiece, Vector2d> Centers => centers;

        private readonly CutRoot root;
        private readonly Dictionary<CutBlock, List<LineString>> blockCuts = new();
        private readonly List<LineString> moves = new();
        private readonly Dictionary<CutPiece, Geometry> outlines = new();
        private readonly Dictionary<CutPiece, SKPath> outlinePaths = new();
        private readonly Dictionary<CutPiece, Vector2d> centers = new();

        public CutCache(CutRoot root)
        {
            this.root = root;
        }

        public void Clear()
        {
            Outlines.Clear();
            OutlinePaths.Clear();
            Moves.Clear();
            BlockCuts.Clear();
            Centers.Clear();
        }

        /// <summary>
        /// The center of a piece's outline, as the sequence optimizer measures from it.
        /// </summary>
        public Vector2d GetCachedDataOf(CutPiece piece) => Centers.GetValueOrDefault(piece);

        /// <summary>
        /// Rebuilds the whole cache. A piece whose outline yields no coordinates gets no center, so
        /// GetCachedDataOf returns the default Vector2d for it.
        /// </summary>
        public void Build()
        {
            Geometry inner = default!;

            // Moves is only appended to, so without this each rebuild would add another copy of
            // the route.
            Clear();

            // Blocks.
            foreach (var block in Root.Blocks<CutBlock>())
            {
                var cuts = block.OfCuts().ToList();
                BlockCuts[block] = cuts;
            }

            // Pieces.
            foreach (var piece in Root.Pieces())
            {
                // Outlines.
                var localMoves = piece.Blocks().SelectMany(x => BlockCuts[x]);
                // The BlockCuts lookup is deferred until the sequence is enumerated. It throws
                // KeyNotFoundException if a piece holds a block that the CutBlock loop did not
                // record.
                var lines = localMoves.OfLines();
                inner = lines.OfGeometry();
                Outlines[piece] = inner;

                // Outline paths.
                var outline = inner.OfGeometry();
                OutlinePaths[piece] = outline;
            }

            // Moves.
            var pieceMoves = Root.Blocks().OfRoute(new(0, 0));
            Moves.AddRange(pieceMoves);

            // Centers from outlines.
            foreach (var piece in Root.Pieces())
            {
                var coordinates = piece.OfOutline().Select(x => x.OfCoordinate()).ToList();

                // An empty outline leaves the piece without a Centers entry.
                if (coordinates.Count != 0)
                {
                    var coordinateCenter = coordinates.OfCenter();
                    Centers[piece] = coordinateCenter;
                }
            }
        }
    }
}
