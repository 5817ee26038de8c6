/*
 * Cleans up each piece's child paths and keeps the design's flat Entities list matched to every
 * change made to a piece. NormalizeBoundaryDuplicates and NormalizeSeamDuplicates remove
 * coinciding paths and move the remaining duplicates to an InternalLine layer, and
 * NormalizeCollapsedSeams swaps a sew base path for a fitted copy of the outline. NormalizeOnLoad
 * runs these three and then, for files whose StyleData product and version qualify, rebuilds
 * pieces in parallel and renumbers the new paths. It always finishes with UpdateCascades. The file
 * also renders a small thumbnail bitmap and holds geometry helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using Zenretia.CAD.Painting;

namespace Zenretia.CAD.Models;

partial class CDesign {
    /// <summary>
    /// Picks one IsPathKindOne path to keep per piece: a notched path beats an unnotched one, and
    /// among paths with equal IsNotch the highest Index wins, with later paths winning ties. For
    /// (notch, index) pairs (false,3), (true,1), (true,5), keep becomes (true,1) and then (true,5).
    /// The count includes every piece that has two or more such paths.
    /// </summary>
    public int NormalizeBoundaryDuplicates() {
        int changed = 0;

        foreach (var piece in Pieces) {
            var paths = piece.Children.OfType<CPath>().Where(DelegateCache.Instance.IsPathKindOne).ToList();
            if (paths.Count <= 1)
                continue;

            var keep = paths[0];
            foreach (var path in paths) {
                if (path.IsNotch && !keep.IsNotch) {
                    keep = path;
                    continue;
                }
                if (path.IsNotch == keep.IsNotch && path.Index >= keep.Index)
                    keep = path;
            }

            var remove = new List<CPath>();
            var others = new List<CPath>();
            foreach (var path in paths) {
                if (path == keep)
                    continue;

                // Only unnotched paths that coincide with the kept one are dropped; notched or
                // differing paths stay and are relayered.
                if (!path.IsNotch && ArePathsCoincident(path, keep))
                    remove.Add(path);
                else
                    others.Add(path);
            }

            changed++;
            if (remove.Count > 0) {
                // Each removal is repeated on Entities so the piece and the design list hold the
                // same paths.
                piece.RemoveChildren([.. remove]);
                Entities.RemoveRange([.. remove]);
            }

            foreach (var path in others)
                path.Layer = new CLayer(path.Layer) { Type = CLayerType.InternalLine };

            if (others.Count > 0)
                piece.ReverseChildrenSequentials();
        }

        return changed;
    }

    /// <summary>
    /// With no outline vertex out of range, every IsPathKindTwo path is removed, along with the
    /// IsPathKindFour candidates that PathEquals matches to the outline. Otherwise only the paths
    /// matching the highest-Index kind-two path are removed. Candidates lying on the outline are
    /// removed and the rest are relayered.
    /// </summary>
    public int NormalizeSeamDuplicates() {
        int changed = 0;

        foreach (var piece in Pieces) {
            // A new matcher is made for each piece because its path field holds that piece's
            // outline, which PathEquals reads.
            var matcher = new PathPathMatcher();
            matcher.path = piece.Path;
            if (matcher.path == null)
                continue;

            var paths = piece.Children.OfType<CPath>().Where(DelegateCache.Instance.IsPathKindTwo).ToList();
            if (paths.Count == 0)
                continue;

            var candidates = piece.Children.OfType<CPath>().Where(DelegateCache.Instance.IsPathKindFour).ToList();
            bool outOfRange = matcher.path.Vertices().Any(DelegateCache.Instance.IsVertexOutOfRange);
            var remove = new List<CPath>();
            var separate = new List<CPath>();

            if (!outOfRange) {
                remove.AddRange(paths);
                remove.AddRange(candidates.Where(matcher.PathEquals));
            } else {
                var stroke = new PathIdentityFilter();
                // paths[0] exists because pieces with no kind-two paths were skipped above.
                stroke.path = paths[0];
                foreach (var path in paths) {
                    if (path.Index >= stroke.path.Index)
                        stroke.path = path;
                }

                remove.AddRange(paths.Where(stroke.IsSamePath));
                foreach (var path in candidates) {
                    if (ArePathsCoincident(path, matcher.path))
                        remove.Add(path);
                    else
                        separate.Add(path);
                }
            }

            // Pieces with nothing to remove or relayer are skipped and not counted.
            if (remove.Count == 0 && separate.Count == 0)
                continue;

            changed++;
            if (remove.Count > 0) {
                piece.RemoveChildren([.. remove]);
                Entities.RemoveRange([.. remove]);
            }

            foreach (var path in separate)
                path.Layer = new CLayer(path.Layer) { Type = CLayerType.InternalLine };

            if (separate.Count > 0)
                piece.ReverseChildrenSequentials();
        }

        return changed;
    }

    /// <summary>
    /// The test runs one way: only the vertices of first are checked against second, so swapping
    /// the arguments can change the result. With lengths 100 and 101.5 the length check passes, but
    /// with 100 and 103 it returns false.
    /// </summary>
    internal static bool ArePathsCoincident(CPath first, CPath second) {
        if (Math.Abs(first.Length - second.Length) > 2.0)
            return false;

        // Every vertex of the first path must lie on the second one.
        foreach (var vertex in first.Vertices()) {
            if (!second.GetNearest(vertex.Position, 2.0, out _))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Runs only when the outline and a Sew-layer BasePath are both closed and the base path
    /// encloses the outline. The fitted clone takes the base path's Index and its slot in Entities.
    /// </summary>
    public int NormalizeCollapsedSeams() {
        Vector2d? minPoint = null, maxPoint = null;
        int changed = 0;

        foreach (var piece in Pieces) {
            var outline = piece.Path;
            if (outline == null)
                continue;

            var basePath = piece.BasePath;
            if (basePath == null || basePath.Layer.Type != CLayerType.Sew)
                continue;
            if (!outline.IsClosed || !basePath.IsClosed)
                continue;
            if (!basePath.Encloses(outline))
                continue;

            // An exception in any step abandons that piece without counting it, and the loop goes
            // on with the rest.
            try {
                var seed = outline.Clone(false).FitTo(piece);
                if (seed == null)
                    continue;

                foreach (var notch in seed.Notches)
                    AccumulateNotchBounds(notch, ref minPoint, ref maxPoint);

                seed.Index = basePath.Index;
                piece.RemoveChildren([basePath]);
                piece.AddChildren([seed]);

                // Writing into the same slot keeps the order of Entities. If basePath is not
                // listed, the seed is only added to the piece.
                var index = Entities.IndexOf(basePath);
                if (index >= 0)
                    Entities[index] = seed;

                changed++;
            } catch { }
        }

        return changed;
    }

    /// <summary>
    /// UpdateCascades runs whether the merge returns true, returns false or throws.
    /// </summary>
    public bool NormalizeOnLoad() {
        try {
            return ApplyPendingMerges();
        } finally {
            UpdateCascades();
        }
    }

    /// <summary>
    /// The three normalisations always run first, and their counts are discarded. Only a matching
    /// product with a parsable version below the first resource version reaches the rebuild and
    /// returns true. Versions from that one up to below the second get UpgradeLegacyPaths instead.
    /// </summary>
    bool ApplyPendingMerges() {
        var table = new DesignPieceTable();
        table.Design = this;
        NormalizeBoundaryDuplicates();
        NormalizeSeamDuplicates();
        NormalizeCollapsedSeams();

        Version? version = null;
        if (string.Equals(StyleData.Product, ResourceStrings.Get("", 63423), StringComparison.CurrentCultureIgnoreCase)) {
            if (!Version.TryParse(StyleData.Version, out version))
                return false;
        }

        if (version == null)
            return false;

        if (version >= new Version(ResourceStrings.Get("", 60571))) {
            if (version < new Version(ResourceStrings.Get("", 61761)))
                UpgradeLegacyPaths();
            return false;
        }

        table.Pieces2 = new (CPiece, List<CPath>, List<CPath>)[Pieces.Count];
        // Parallel.For returns only after every index from 0 to Pieces.Count - 1 has been passed
        // to RebuildPiece, so the slots are read afterwards.
        Parallel.For(0, Pieces.Count, table.RebuildPiece);

        var allVertices = new List<CPath>();
        foreach (var entry in table.Pieces2) {
            var paths = entry.Item3;
            if (paths != null && paths.Count > 0) {
                allVertices.AddRange(paths);
            }
        }

        // The Index values of all new paths are sorted and handed back in collection order. For
        // collected indices 7, 2, 5, the paths get 2, 5, 7.
        var ordered = allVertices.Select(DelegateCache.Instance.PathIndex).ToArray();
        Array.Sort(ordered);

        for (int i = 0; i < allVertices.Count; i++) {
            allVertices[i].Index = ordered[i];
        }

        // before[i] is replaced by after[i] at its position in Entities, and before paths beyond
        // after.Count are removed. Extra after paths are added to the piece only.
        foreach (var (piece, before, after) in table.Pieces2) {
            if (before == null || before.Count == 0)
                continue;

            piece.RemoveChildren([.. before]);
            if (after != null && after.Count > 0)
                piece.AddChildren([.. after]);

            for (int i = 0; i < before.Count; i++) {
                var index = Entities.IndexOf(before[i]);
                if (index < 0)
                    continue;

                if (after != null && i < after.Count)
                    Entities[index] = after[i];
                else
                    Entities.RemoveAt(index);
            }
        }

        return true;
    }

	/// <summary>
	/// The longer side maps to about 75 pixels, and the scale is capped at 4. For 300 by 100 bounds
	/// the scale is 0.25, giving 75 by 25; for 10 by 5 it is 4, giving 40 by 20. Returns null for
	/// empty or non-finite bounds or a failed allocation; the caller owns the bitmap.
	/// </summary>
	public SKBitmap? ScreenShot() {
		var drawer = new PieceDrawer();
		var bounds = Bounds.Inflate(8.0);

		if (!bounds.IsEmpty) {
			// Very flat bounds are widened vertically so the image keeps a usable height.
			if (bounds.Height < bounds.Width / 17.0) {
				// For a width of 340 and a height of 10, each side grows by 340 / 289, about 1.18.
				var inflate = bounds.Width / 17.0 / 17.0;
				bounds = new BoundsD(bounds.Left, bounds.Top - inflate, bounds.Right, bounds.Bottom + inflate);
			}

			if (double.IsFinite(bounds.Width) && double.IsFinite(bounds.Height) && !(bounds.Width <= 0) && !(bounds.Height <= 0)) {
				var scale = Math.Min(4f, 75f / System.Math.Max(bounds.Width, bounds.Height));
				int width = Math.Max(1, (int)Math.Ceiling(bounds.Width * scale));
				int height = Math.Max(1, (int)Math.Ceiling(bounds.Height * scale));
				var info = new SKImageInfo(width, height, SKImageInfo.PlatformColorType, SKAlphaType.Premul);

				var bitmap = new SKBitmap();
				if (!bitmap.TryAllocPixels(info)) {
					bitmap.Dispose();

					return null;
				}

				drawer.Canvas = new SKCanvas(bitmap);
				try {
					// The uniform mapping keeps the aspect ratio and centres the drawing in the
					// pixel rectangle.
					var gMatrix = bounds.GetTransformMatrix(new BoundsD(0, 0, width, height), true).AsSKMatrix();
					drawer.Painter = new CPainter();

					using (var context = SkiaHelper.RestoreSave(drawer.Canvas, gMatrix)) {
						drawer.Painter.DrawStrokeEntities(drawer.Canvas, [.. Entities], null);
						Pieces.ForEach(drawer.DrawPiece);
					}

					return bitmap;
				} finally {
					// Only the canvas is disposed here; the returned bitmap stays alive.
					drawer.Canvas?.Dispose();
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Both vertices are added only when their distance is at least 2.0 and at most state.Weight.
	/// With a Weight of 5, a distance of 3 is recorded, but 1.5 and 6 are not.
	/// </summary>
	internal static void RecordVertexPair(CVertex first, CVertex second, ref DetachedEndpointState state) {
		var offset = first.Position - second.Position;
		var distance = offset.Length;

		if (distance < 2.0)
			return;

		if (distance > state.Weight)
			return;

		state.Objects.Add(first);
		state.Objects.Add(second);
	}

	/// <summary>
	/// Paths of files written before the current version carry zero-length sections.
	/// </summary>
	void UpgradeLegacyPaths() => NormalizeZeroLengthSections();

	/// <summary>
	/// The pieces and the design measure themselves anew after a normalisation.
	/// </summary>
	void UpdateCascades() {
		foreach (var piece in Pieces)
			piece.InvalidateGeometry();
		bounds = null;
	}

	static void AccumulateNotchBounds(CNotch notch, ref Vector2d? minPoint, ref Vector2d? maxPoint) {
		var p = notch.Position;
		// A null bound starts at the notch position; after that each bound takes the per-axis
		// minimum or maximum.
		minPoint = minPoint is { } min ? new Vector2d(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y)) : p;
		maxPoint = maxPoint is { } max ? new Vector2d(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y)) : p;
	}

	static void PaintPiece(CPainter painter, SKCanvas canvas, CPiece piece, SKPaint? paint, bool isSelected) =>
		painter.DrawStrokeEntities(canvas, piece.Entities, paint);
}

internal static class BoundsTransform {
	/// <summary>
	/// The matrix that maps these bounds into <paramref name="target"/>: scaled, and centred when
	/// <paramref name="isUniform"/> keeps the aspect ratio.
	/// </summary>
	public static Matrix3x2d GetTransformMatrix(this BoundsD bounds, BoundsD target, bool isUniform) {
		// For bounds (10,10) to (110,60) mapped uniformly into 200 by 200, sx and sy become 2, dx
		// becomes -20 and dy becomes 30, so (10,10) maps to (0,50). When the mapping is not
		// uniform the centring term is zero. Zero-size bounds divide by zero.
		double sx = target.Width / bounds.Width, sy = target.Height / bounds.Height;
		if (isUniform)
			sx = sy = Math.Min(sx, sy);
		double dx = target.MinX + (target.Width - bounds.Width * sx) / 2 - bounds.MinX * sx;
		double dy = target.MinY + (target.Height - bounds.Height * sy) / 2 - bounds.MinY * sy;
		return Matrix3x2d.CreateScale(sx, sy) * Matrix3x2d.CreateTranslation(dx, dy);
	}
}
