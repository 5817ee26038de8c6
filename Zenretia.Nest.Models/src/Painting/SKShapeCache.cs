/*
 * Builds and caches the SkiaSharp paths of a part's piece: boundary, internals, grainline, sew
 * lines, notches and internal cuts, bundled in an SKPieceShape. One static MemoryCache is shared
 * by every SKShapeCache instance, keyed by piece and folder count, and an entry is dropped two
 * seconds after its last access. TryGet also creates on a miss, exactly like TryGetOrCreate.
 */
using Microsoft.Extensions.Caching.Memory;
using SkiaSharp;
using Zenretia.Common;
using Zenretia.Nest.Models;
using Zenretia.Numerics;

namespace Zenretia.Nest.Painting
{
	public class SKShapeCache
	{
		private static readonly MemoryCache cache = new(new MemoryCacheOptions());

		private static readonly TimeSpan expirationTimeSpan = 2.Seconds();

		private static MemoryCache Cache => cache;

		/// <summary>
		/// The cache is static, so clearing through any instance empties it for all instances.
		/// </summary>
		public void Clear()=> Cache.Clear();

		public bool TryGetOrCreate(MkPart part, out SKPieceShape shape)
		{
			shape = null;
			// A null part or a part without a piece returns false with shape null, and nothing is
			// cached.
			if (part?.PieceID == null)
			{
				return false;
			}

			// The tuple key gives one piece separate entries per FolderCount, because the
			// internals path depends on it.
			shape = Cache.GetOrCreate((part.PieceID, part.FolderCount), _ =>
			{
				_.SlidingExpiration = expirationTimeSpan;
				return CreateShapeFrom(part);
			});
			return true;
		}

		public bool TryGet(MkPart part, out SKPieceShape shape) => TryGetOrCreate(part, out shape);

		private SKPieceShape CreateShapeFrom(MkPart part)
		{
			return new SKPieceShape
			{
				Boundary = part.PieceID.GetSKPath(),
				Internals = CreateInternalsPath(part),
				Grainline=part.PieceID.MkGrainline.GetSKPath(),
				SewLines=part.PieceID.MkSewLines.GetSKPath(),
				Notches = BuildNotchPath(part.PieceID.MkNotches.Where(x => x.NotchType!=MkNotchType.None)),
				InternalCuts=part.PieceID.MkInternalCuts.GetSKPath(),
			};
		}

		/// <summary>
		/// Only a single internal line is drawn: as an arrow when FolderCount is 1 or 6, and as a
		/// plain line when it is 7. No internals, several internals or any other count gives an
		/// empty path from the builder.
		/// </summary>
		private SKPath CreateInternalsPath(MkPart part)
		{
			using var builder = new SKPathBuilder();
			if (part.PieceID.MkInternals.Count > 0)
			{
				if (part.PieceID.MkInternals.Count == 1 && part.FolderCount == 1)
				{
					return SKPathArrowBuilder.CreateArrowPath(part.PieceID.MkInternals[0].Start.AsSKPoint(), part.PieceID.MkInternals[0].End.AsSKPoint());
				}
				if (part.PieceID.MkInternals.Count == 1 && part.FolderCount == 6)
				{
					return SKPathArrowBuilder.CreateArrowPath(part.PieceID.MkInternals[0].Start.AsSKPoint(), part.PieceID.MkInternals[0].End.AsSKPoint());
				}
				if (part.PieceID.MkInternals.Count == 1 && part.FolderCount == 7)
				{
					return SKPathArrowBuilder.CreateLinePath(part.PieceID.MkInternals[0].Start.AsSKPoint(), part.PieceID.MkInternals[0].End.AsSKPoint());
				}
			}
			return builder.Detach();
		}

		private static SKPath BuildNotchPath(IEnumerable<MkNotch> notches)
		{
			using var builder = new SKPathBuilder();
			foreach (var notch in notches)
			{					
				// Every notch passed in, which excludes None types, is appended into one combined
				// path.
				builder.AddPath(notch.GetSKPath());
			}
			return builder.Detach();
		}
	}

	/// <summary>
	/// Holds the six paths of one piece; each ...Path property returns the same object as its
	/// init-only counterpart, so ClipPath is Boundary.
	/// </summary>
	public class SKPieceShape
	{
		private readonly SKPath _boundary;

		private readonly SKPath _grainline;

		private readonly SKPath _internals;

		private readonly SKPath _internalCuts;

		private readonly SKPath _sewLines;

		private readonly SKPath _notches;

		public SKPath ClipPath => _boundary;
		public SKPath GrainlinePath => _grainline;
		public SKPath InternalPath => _internals;
		public SKPath InternalCutPath => _internalCuts;
		public SKPath SewLinePath => _sewLines;
		public SKPath NotchPath => _notches;

		public required SKPath Boundary
		{
			get => _boundary;
			init => _boundary = value;
		}

		public required SKPath Grainline
		{
			get => _grainline;
			init => _grainline = value;
		}

		public required SKPath Internals
		{
			get => _internals;
			init => _internals = value;
		}

		public required SKPath InternalCuts
		{
			get => _internalCuts;
			init => _internalCuts = value;
		}

		public required SKPath SewLines
		{
			get => _sewLines;
			init => _sewLines = value;
		}
		public required SKPath Notches
		{
			get => _notches;
			init => _notches = value;
		}
	}
}
