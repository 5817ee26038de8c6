using Clipper2Lib;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Zenretia.Geometrics;

namespace Zenretia.Nesting
{
	public class NestCache
	{
		private readonly INestSource source;
		private readonly ConcurrentDictionary<long, NestShape> kuadoutlineCache = new();
		private readonly ConcurrentDictionary<ShapeKey, NestShape> shapeCache = new();
		private readonly ConcurrentDictionary<BinNfpKey, Paths64> binNfpCache = new();
		private readonly ConcurrentDictionary<NfpKey, Paths64> nfpCache = new();

		/// <summary>
		/// Provides access to the source in order to get pieces.
		/// </summary>
		public INestSource Source => source;

		public NestCache(INestSource source) 
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			this.source = source;
		}

		public int ShapeCount => shapeCache.Count;
		public int ShapeHitCount { get; private set; }

		public int NfpCount => nfpCache.Count;
		public int NfpHitCount { get; private set; }
		public int NfpRevHitCount { get; private set; }

		public void Clear() 
		{
			kuadoutlineCache.Clear();
			shapeCache.Clear();
			binNfpCache.Clear();
			nfpCache.Clear();
			ShapeHitCount = 0;
			NfpHitCount = 0;
			NfpRevHitCount = 0;
		}

		public void ClearShape(ShapeKey shapeKey)
		{
			NestShape shape;
			foreach (var key in shapeCache.Keys)
			{
				if (key != shapeKey)
					continue;

				shapeCache.TryRemove(key, out shape);
			}

			foreach (var nfpKey in nfpCache.Keys)
			{
				if (nfpKey.A != shapeKey && nfpKey.B != shapeKey)
					continue;

				nfpCache.TryRemove(nfpKey, out _);
			}
		}

		public void ClearPieceShape(long uid)
		{
			NestShape shape;
			foreach (var key in shapeCache.Keys)
			{
				if (key.UID != uid)
					continue;

				shapeCache.TryRemove(key, out shape);
			}

			foreach (var nfpKey in nfpCache.Keys)
			{
				ShapeKey key = nfpKey.A;
				if (key.UID != uid)
				{
					key = nfpKey.B;
					if (key.UID != uid)
						continue;
				}

				nfpCache.TryRemove(nfpKey, out _);
			}
		}

		public void ClearBin(long binId)
		{
			NestShape binShape;
			kuadoutlineCache.TryRemove(binId, out binShape);
			foreach (var key in binNfpCache.Keys)
			{
				Paths64 binNfp;
				if (key.MarkerId == binId)
					binNfpCache.TryRemove(key, out binNfp);
			}
		}

		public NestShape GetShape64(ShapeKey shapeKey)
		{
			if (shapeCache.TryGetValue(shapeKey, out NestShape shape))
			{
				ShapeHitCount++;
				return shape;
			}

			shape = source.GetPoints(shapeKey);
			shapeCache.TryAdd(shapeKey, shape);

			return shape;
		}

		public Paths64 GetNfp(ShapeKey aKey, ShapeKey bKey)
		{
			Paths64 nfp;
			NfpKey key = new NfpKey(aKey, bKey);
			if (nfpCache.TryGetValue(key, out nfp))
			{
				NfpHitCount++;
				return nfp;
			}
            else
            {
				nfp = CalculateNfp(key);
				if (!nfpCache.TryAdd(key, nfp))
					return nfpCache[key];

				return nfp;
            }
		}

		public bool HasNfp(NfpKey nfpKey)
		{
			if (nfpCache.ContainsKey(nfpKey))
				return true;

			var subKey = nfpKey.Reversed();
			return nfpCache.ContainsKey(subKey);
		}

		private Paths64 CalculateNfp(NfpKey key)
		{
			Paths64 nfp;
			var primaryKey = key.Reversed();
			if (nfpCache.TryGetValue(primaryKey, out nfp))
			{
				// calculate reverse of key
				NfpRevHitCount++;
				return nfp.Reversed();
			}

			var aShape = GetShape64(key.B);
			var bShape = GetShape64(key.A);

			var aPts = aShape.Outline;
			var bPts = bShape.Outline;

			var mPath = Clipper2Lib.Minkowski.Diff(aPts, bPts, true);
			var clean = Clipper2Lib.Clipper.Union(mPath, FillRule.Positive);
			
			nfp = new Paths64();
			foreach (var poly in clean.Where(a => a.Area() > 0))
				nfp.Add(poly);

			return nfp;
		}

		public void BuildNfp(ShapeKey[] placeKeys, ShapeKey partKey)
		{
			// parallel compute all Nfps required to place parts next to each other
			var nfpsToCalculate = placeKeys.Distinct().Select(a => new NfpKey(a, partKey)).Where(a => !nfpCache.ContainsKey(a)).ToArray();
			var numCalc = nfpsToCalculate.Length;
			if (numCalc == 0)
				return;

			if (numCalc == 1)
			{
				var thisNfp = nfpsToCalculate[0];
				var paths = CalculateNfp(thisNfp);
				nfpCache.TryAdd(thisNfp, paths);
				return;
			}

			Parallel.ForEach(nfpsToCalculate, a =>
			{
				var paths = CalculateNfp(a);
				nfpCache.TryAdd(a, paths);
			});
		}
		public NestShape GetBinShape64(long markerId)
		{
			if (kuadoutlineCache.TryGetValue(markerId, out NestShape shape))
			{
				return shape;
			}

			shape = source.GetBinShape(markerId);
			kuadoutlineCache.TryAdd(markerId, shape);

			return shape;
		}

		private Paths64 CalculateInsidePaths(long markerId, ShapeKey shapeKey)
		{
			Paths64 nfp;
			var key = new BinNfpKey(markerId, shapeKey);
			if (binNfpCache.TryGetValue(key, out nfp))
			{
				NfpHitCount++;
				return nfp;
			}
			try
			{
				var aShapeOutline = GetBinShape64(markerId);
				var bShapeOutline = GetShape64(shapeKey);

				var aPts = aShapeOutline.Outline;
				var bPts = bShapeOutline.Outline;
				nfp = Clipper2Lib.Minkowski.Diff(bPts, aPts, true);
				nfp = new Paths64(nfp.Where(a => a.Area() <= 0));
				binNfpCache.TryAdd(key, nfp);
			}
			catch (Exception ex)
			{
				Trace.TraceError(string.Format("Error valculating binnfp: {0}", ex.Message));
				Trace.TraceError(ex.ToString());
				throw;
			}

			return nfp;
		}

		public Paths64 CalculatePositions(long markerId, IList<PlaceKey> placeKeys, ShapeKey partKey)
		{
			var remainingPositions = CalculateInsidePaths(markerId, partKey);
			if (remainingPositions == null)
				return null;

			if (placeKeys.Count == 0)
				return remainingPositions;

			var unique = new HashSet<ShapeKey>(placeKeys.Count);
			for (int i = 0; i < placeKeys.Count; i++)
				unique.Add(placeKeys[i].ShapeKey);

			var shapesToBeIntersected = unique.ToArray();
			var insidePathGroups = new Paths64(placeKeys.Count);

			BuildNfp(shapesToBeIntersected, partKey);

			for (int i = 0; i < placeKeys.Count; i++)
			{
				var placeKey = placeKeys[i];
				var nfp = GetNfp(placeKey.ShapeKey, partKey);
				var offset = nfp.Translate(placeKey.Position.X, placeKey.Position.Y);
				insidePathGroups.AddRange(offset);
			}

			var combinedGroup = Clipper2Lib.Clipper.Union(insidePathGroups, FillRule.NonZero);

			var permitted = Clipper2Lib.Clipper.Difference(remainingPositions, combinedGroup, FillRule.NonZero);

			if (permitted.Count > 0)
				permitted = Clipper2Lib.Clipper.InflatePaths(permitted, 0, JoinType.Bevel, EndType.Polygon);

			return permitted;
		}

	}
}
