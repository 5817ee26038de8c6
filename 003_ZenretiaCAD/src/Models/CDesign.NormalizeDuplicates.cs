using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using Zenretia.SkiaSharp;
using Zenretia.SystemEx;

namespace Zenretia.CAD.Models;

partial class CDesign {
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

                if (!path.IsNotch && ArePathsCoincident(path, keep))
                    remove.Add(path);
                else
                    others.Add(path);
            }

            changed++;
            if (remove.Count > 0) {
                piece.RemoveChildren([.. remove]);
                Shapes.RemoveChildren([.. remove]);
            }

            foreach (var path in others)
                path.Layout(Layout.StandardLayer.CreateDye());

            if (others.Count > 0)
                piece.ReverseChildrenSequentials();
        }

        return changed;
    }

    public int NormalizeSeamDuplicates() {
        int changed = 0;

        foreach (var piece in Pieces) {
            var matcher = new PathPathMatcher();
            matcher.path = piece.Path;
            if (matcher.path == null)
                continue;

            var paths = piece.Children.OfType<CPath>().Where(DelegateCache.Instance.IsPathKindTwo).ToList();
            if (paths.Count == 0)
                continue;

            var candidates = piece.Children.OfType<CPath>().Where(DelegateCache.Instance.IsPathKindFour).ToList();
            bool outOfRange = matcher.path.Vertices.Any(DelegateCache.Instance.IsVertexOutOfRange);
            var remove = new List<CPath>();
            var separate = new List<CPath>();

            if (!outOfRange) {
                remove.AddRange(paths);
                remove.AddRange(candidates.Where(matcher.PathEquals));
            } else {
                var stroke = new PathIdentityFilter();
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

            if (remove.Count == 0 && separate.Count == 0)
                continue;

            changed++;
            if (remove.Count > 0) {
                piece.RemoveChildren([.. remove]);
                Shapes.RemoveChildren([.. remove]);
            }

            foreach (var path in separate)
                path.Layout(Layout.StandardLayer.CreateDye());

            if (separate.Count > 0)
                piece.ReverseChildrenSequentials();
        }

        return changed;
    }

    static bool ArePathsCoincident(CPath first, CPath second) {
        if (Math.Abs(first.Length - second.Length) > 2.0)
            return false;

        // Every vertex of the first path must lie on the second one.
        foreach (var vertex in first.Vertices) {
            if (!second.IsNearPoint(vertex.Point, 2.0))
                return false;
        }
        return true;
    }

    public int NormalizeCollapsedSeams() {
        Vector2d? minPoint = null, maxPoint = null;
        int changed = 0;

        foreach (var piece in Pieces) {
            var outline = piece.Path;
            if (outline == null)
                continue;

            var basePath = piece.BasePath;
            if (basePath == null || basePath.Layer.Type != LayerType.Seam)
                continue;
            if (!outline.IsClosed || !basePath.IsClosed)
                continue;
            if (!basePath.Encloses(outline))
                continue;

            try {
                var seed = outline.Clone(false).FitTo(piece);
                if (seed == null)
                    continue;

                foreach (var notch in seed.Notches)
                    AccumulateNotchBounds(notch, ref minPoint, ref maxPoint);

                seed.Index = basePath.Index;
                piece.RemoveChildren([basePath]);
                piece.AddChildren([seed]);

                var index = Shapes.IndexOf(basePath);
                if (index >= 0)
                    Shapes[index] = seed;

                changed++;
            } catch { }
        }

        return changed;
    }

    public bool NormalizeOnLoad() {
        try {
            return ApplyPendingMerges();
        } finally {
            UpdateCascades();
        }
    }

    bool ApplyPendingMerges() {
        var table = new DesignPieceTable();
        table.Design = this;
        NormalizeBoundaryDuplicates();
        NormalizeSeamDuplicates();
        NormalizeCollapsedSeams();

        Version? version = null;
        if (string.Equals(Header.Application, ResourceStrings.Get("", 63423), StringComparison.CurrentCultureIgnoreCase)) {
            if (!Version.TryParse(Header.Version, out version))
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
        Parallel.For(0, Pieces.Count, table.RebuildPiece);

        var allVertices = new List<CPath>();
        foreach (var entry in table.Pieces2) {
            var paths = entry.Item3;
            if (paths != null && paths.Count > 0) {
                allVertices.AddRange(paths);
            }
        }

        var ordered = allVertices.Select(DelegateCache.Instance.PathIndex).ToArray();
        Array.Sort(ordered);

        for (int i = 0; i < allVertices.Count; i++) {
            allVertices[i].Index = ordered[i];
        }

        foreach (var (piece, before, after) in table.Pieces2) {
            if (before == null || before.Count == 0)
                continue;

            piece.RemoveChildren([.. before]);
            if (after != null && after.Count > 0)
                piece.AddChildren([.. after]);

            for (int i = 0; i < before.Count; i++) {
                var index = Shapes.IndexOf(before[i]);
                if (index < 0)
                    continue;

                if (after != null && i < after.Count)
                    Shapes[index] = after[i];
                else
                    Shapes.RemoveAt(index);
            }
        }

        return true;
    }

	public SKBitmap? ScreenShot() {
		var drawer = new PieceDrawer();
		var bounds = Bounds.Inflate(8.0);

		if (!bounds.IsEmpty) {
			// Very flat bounds are widened vertically so the image keeps a usable height.
			if (bounds.Height < bounds.Width / 17.0) {
				var inflate = bounds.Width / 17.0 / 17.0;
				bounds = new BoundsD(bounds.Left, bounds.Top - inflate, bounds.Right, bounds.Top + inflate);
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

				drawer.Canvas = SkiaEx.Create(bitmap);
				try {
					var gMatrix = bounds.GetTransformMatrix(new BoundsD(0, 0, width, height), true).AsSkMatrix();
					drawer.Painter = SkiaHelper.CreateContext();

					using (var context = SkiaHelper.RestoreSave(drawer.Canvas, gMatrix)) {
						drawer.Painter.Attach(drawer.Canvas);
						RenderUtil.RenderEntities(drawer.Painter, drawer.Canvas, [.. Shapes]);
						Pieces.ForEach(drawer.DrawPiece);
					}

					return bitmap;
				} finally {
					drawer.Canvas?.Dispose();
				}
			}
		}

		return null;
	}

	internal static void RecordVertexPair(CVertex first, CVertex second, ref DetachedEndpointState state) {
		var offset = first.Point - second.Point;
		var distance = offset.Length;

		if (distance < 2.0)
			return;

		if (distance > state.Weight)
			return;

		state.Objects.Add(first);
		state.Objects.Add(second);
	}
}
