using Clipper2Lib;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Nest.Nesting;
using Zenretia.Nest.Painting;
using Zenretia.Nesting;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models;

public partial class MkMarker : ReactiveObject {
	const int CACHE_SIZE = 2048;
	readonly string _material;
	string _savePath;
	readonly NestCache _cache;
	readonly List<MkPart> _excludedParts = [];
	readonly NfpCachingWorker _nfpWorker;
	readonly MkProject.PartCollection _parts;
	FileInfo _fileInfo;
	readonly long _id = DateTime.Now.Ticks;
	long _lastModified;
	readonly MkPlaceSelection _placeSelection;
	NestShape _shape64;
	MkPlaceCounter _counter;
	MkMeasure _nesting;

	[Reactive]
	public partial string Name { get; set; }

	public string Material {
		get => _material;
		init => _material = value;
	}
	public string SavePath {
		get => _savePath;
		set => _savePath = value;
	}
	public string FullPath =>
		Path.Combine(SavePath, Name + "");

	[Reactive]
	public partial MkSizeBundle SizeBundle { get; set; }
	[Reactive]
	public partial MkSizeGroup[][] SizeGroups { get; set; }
	public List<MkSize> Sizes =>
		SizeBundle.Can.Keys.ToList();

	public NestCache Cache {
		get => _cache;
	}

	public List<MkPart> ExcludedParts {
		get => _excludedParts;
	}

	public NfpCachingWorker NfpWorker {
		get { return _nfpWorker; }
	}

	public MkProject.PartCollection Parts {
		get => _parts;
	}

	public FileInfo FileInfo { get => _fileInfo; set => _fileInfo = value; }

	public MkMarker(
		string name, string material, string savePath,
		double width, double maxLength, double margin,
		MkSizeBundle sizeBundle, MkSizeGroup[][] sizeGroup,
		List<MkPart> masters,
		int widthUnit, int maxLengthUnit, int marginUnit) {
		Name = name;
		Material = material;
		SavePath = savePath;

		Width = width;
		MaxLength = maxLength;
		Margin = margin;

		WidthUnit = widthUnit;
		MaxLengthUnit = maxLengthUnit;
		MarginUnit = marginUnit;

		SizeBundle = sizeBundle;
		SizeGroups = sizeGroup;
		_cache = new(new NestSource(this));
		_nfpWorker = new(_cache);
		_parts = new();
		_placeSelection = new(this);
		BuildParts(masters);

		this.WhenAnyValue(x => x.Width, x => x.MaxLength, x => x.Margin)
			.Subscribe(OnContainerChanged);
	}

	public MkMarker(
		string material,
		double width, double maxLength, double margin,
		MkSizeBundle sizeBundle, MkSizeGroup[][] sizeGroup,
		MkPart[] parts, MkPlacement[] places,
		MkPart[] excludedParts = null,
		int widthUnit = -1, int maxLengthUnit = -1, int marginUnit = -1) {
		Material = material;
		Width = width;
		MaxLength = maxLength;
		Margin = margin;

		WidthUnit = widthUnit < 0
			? UnitConverter.None.Id : widthUnit;
		MaxLengthUnit = maxLengthUnit < 0
			? UnitConverter.None.Id : maxLengthUnit;
		MarginUnit = marginUnit < 0
			? UnitConverter.None.Id : marginUnit;

		SizeBundle = sizeBundle;
		SizeGroups = sizeGroup;
		_cache = new(new NestSource(this));
		_nfpWorker = new(_cache);
		MkProject.PartCollection partsCol = new();
		partsCol.AddRange(parts);
		_parts = partsCol;
		_placeSelection = new(this);
		_parts.ForEach(p => { p.Marker = this; p.Label = p.Piece.Info.PieceName; });

		places = ResolvePlacements(places);
		foreach (var placement in places) {
			placement.Apply();
			Place(placement.Part);
		}

		if (excludedParts is not null) {
			excludedParts.ForEach(p => p.Marker = this);
			_excludedParts.AddRange(excludedParts);
		}

		bool layoutChanged = false;
		foreach (var master in _parts.Where(p => p.IsMaster).ToList()) {
			var lastLayout = (master.LayoutRows, master.LayoutColumns);
			RefreshLayout(master);

			if (lastLayout.LayoutRows != master.LayoutRows ||
				lastLayout.LayoutColumns != master.LayoutColumns)
				layoutChanged = true;
		}

		SyncPartUnits();
		foreach (var master in Places.Select(p => p.Master).Distinct().ToList()) {
			if (master.FrontPlaced > master.FrontQuantity || master.ReversePlaced > master.ReverseQuantity)
				TrimOverflowPlaces(master);
		}

		if (layoutChanged) {
			foreach (var master in _parts.Where(p => p.IsMaster).ToList()) {
				BalanceSides(master);
			}

			SyncPartUnits();
			foreach (var master in Places.Select(p => p.Master).Distinct().ToList()) {
				RebalancePlaceCounts(master);
			}
		}

		StartNfpCaching();
		this.WhenAnyValue(x => x.Width, x => x.MaxLength, x => x.Margin)
			.Subscribe(OnContainerChanged);
	}

	public long ID => _id;

	public long LastModified {
		get => _lastModified;
		private set => _lastModified = value;
	}

	public void TouchLastModified() {
		LastModified = DateTime.Now.Ticks;
	}

	MkPlacement[] ResolvePlacements(MkPlacement[] placements) {
		var used = new HashSet<MkPart>();
		var result = new MkPlacement[placements.Length];
		for (int i = 0; i < placements.Length; i++) {
			var placement = placements[i];

			if (used.Add(placement.Part))
				result[i] = placement;
			else {
				MkPart part = _parts.FirstOrDefault(p =>
					p.Master == placement.Part.Master &&
					p.IsReverse == placement.Part.IsReverse &&
					!used.Contains(p));

				if (part is null) {
					part = CreateCopy(placement.Part);
					_parts.AddRange([part]);
				}

				used.Add(part);
				var tmp = placement;
				tmp = tmp with { Part = part };
				result[i] = tmp;
			}
		}

		return result;
	}

	public void BuildParts(List<MkPart> masters) {
		if (_nfpWorker.IsRunning)
			_nfpWorker.Stop();

		_cache.Clear();
		foreach (var part in Places.ToList()) {
			Unplace(part, true);
		}

		_parts.Clear();
		InvalidateCounter();
		InvalidateGeometry();
		TouchLastModified();
		_excludedParts.Clear();

		foreach (var master in masters) {
			master.Marker = this;

			if (master.IsExcluded)
				_excludedParts.Add(master);
			else
				AddMaster(master);
		}

		StartNfpCaching();
	}

	private void AddMaster(MkPart master) {
		if (master.PieceShape is null || master.PieceShape.Outline.Area.IsNearZero())
			return;

		master.Label = master.Piece.Info.PieceName;
		master.Quantity = master.Multiplicity * (int)Math.Round(SizeBundle.GetRatio(master.Size));
		_parts.AddRange([master]);
		RebalanceGroup(master);

		if (master.NeedsMirror) {
			var mirror = master.CreateMirror();
			_parts.AddRange([mirror]);
			RebalanceGroup(mirror);
		}
	}

	public MkPart GetReversePart(MkPart part) {
		return _parts.FirstOrDefault(p => p.Master == part.Master && p.IsReverse);
	}

	public IEnumerable<MkPart> GetUsedParts() =>
		_parts.Where(p => p.IsUsed);

	public IEnumerable<MkPart> GetGroupParts() {
		foreach (var master in _parts.Where(p => p.IsMaster).ToList()) {
			yield return master;

			var reverse = GetReversePart(master);
			if (reverse is not null)
				yield return reverse;
		}
	}

	public void SyncPartUnits() {
		foreach (var master in _parts.Where(p => p.IsMaster).ToList())
			RebalanceGroup(master);
	}

	internal void RebalanceGroup(MkPart part) {
		var master = part.Master;
		var frontCount = Math.Max(1, master.FrontQuantity);
		var fronts = _parts.Where(p => p.Master == master && p.IsFront).ToList();

		for (int i = fronts.Count; i < frontCount; i++) {
			_parts.AddRange([CreateCopy(master)]);
		}

		if (fronts.Count > frontCount) {
			var surplus = fronts
				.Where(p => !p.IsMaster && !p.IsPlaced)
				.Reverse()
				.Take(fronts.Count - frontCount)
				.ToList();
			TransferSelection(surplus, fronts);
			surplus.ForEach(p => _parts.Remove(p));
		}

		var reverses = _parts.Where(p => p.Master == master && p.IsReverse).ToList();
		var reverseCount = master.ReverseQuantity;

		foreach (var reverse in reverses.Where(p => p.IsFlipped != master.IsFlipped)) {
			reverse.IsFlipped = master.IsFlipped;
			reverse.InvalidateShape();

			if (reverse.IsPlaced) {
				reverse.InvalidatePlacement();
				reverse.ClearPosition();
			}
		}

		if (reverses.Count == 0 && reverseCount > 0) {
			var reverse = master.CreateReversePart();
			_parts.AddRange([reverse]);
			reverses.Add(reverse);
		}

		for (int i = reverses.Count; i < reverseCount; i++) {
			_parts.AddRange([CreateCopy(reverses[0])]);
		}

		if (reverses.Count > reverseCount) {
			var surplus = reverses
				.Where(p => !p.IsPlaced)
				.Reverse()
				.Take(reverses.Count - reverseCount)
				.ToList();
			TransferSelection(surplus, reverses);
			surplus.ForEach(p => _parts.Remove(p));
		}
	}

	private static void TransferSelection(List<MkPart> removed, List<MkPart> remaining) {
		if (!removed.Any(p => p.IsSelected))
			return;

		var next = remaining.FirstOrDefault(p => !removed.Contains(p));
		if (next is not null)
			next.IsSelected = true;

		removed.ForEach(p => p.IsSelected = false);
	}

	public void TrimOverflowPlaces(MkPart master) {
		foreach (
			var group in Places
				.Where(p => p.Master == master)
				.GroupBy(p => p.IsFront)
				.ToList()
				) {
			int limit = group.Key ? master.FrontQuantity : master.ReverseQuantity;
			var excess = group.Count() - limit;

			if (excess <= 0) continue;

			foreach (var item in group.TakeLast(excess))
				Unplace(item);
		}

		RebalanceGroup(master);
		RebalancePlaceCounts(master);
	}

	private static void RefreshLayout(MkPart part) {
		part.Layout = part.BuildLayout();
	}

	private static MkPart CreateCopy(MkPart part) {
		var step = Math.Sign(part.OffsetX) != 0 ? Math.Sign(part.OffsetX) : 1;
		var copy = new MkPart(part, part.IsFlipped, part.Angle, part.Master) { IsReverse = part.IsReverse, OffsetX = part.OffsetX + 34 * step };
		copy.IsCopy = true;
		return copy;
	}

	public List<MkPart> GetPlaceableUnits(
		IEnumerable<MkPart> candidates = null,
		IReadOnlyCollection<MkPart> occupied = null,
		int? limit = null,
		bool substituteReverse = false) {
		var results = new List<MkPart>();
		IReadOnlyCollection<MkPart> present = occupied ?? [.. Places];
		var taken = present.ToHashSet();
		var frontCounts = new Dictionary<MkPart, int>();
		var reverseCounts = new Dictionary<MkPart, int>();

		foreach (var candidate in candidates ?? _parts) {
			if (limit.HasValue && results.Count >= limit.Value)
				break;

			if ((int)Math.Round(SizeBundle.GetRatio(candidate.Size)) <= 0)
				continue;

			var master = candidate.Master;

			var reusable = taken.Contains(candidate)
				? _parts.FirstOrDefault(p =>
					p.Master == master &&
					p.IsFront == candidate.IsFront &&
					!taken.Contains(p))
				: candidate;

			if (reusable is not null && reusable.IsFront &&
				RemainingCount(frontCounts, present, master, true) > 0) {
				frontCounts[master]--;
				taken.Add(reusable);
				results.Add(reusable);
				continue;
			}

			if (reusable is not null && reusable.IsReverse &&
				RemainingCount(reverseCounts, present, master, false) > 0) {
				reverseCounts[master]--;
				taken.Add(reusable);
				results.Add(reusable);
				continue;
			}

			// Substitute a front part with a free reverse part of the same master
			if (substituteReverse && candidate.IsFront &&
				RemainingCount(reverseCounts, present, master, false) > 0) {
				var existing = _parts.FirstOrDefault(p =>
					p.Master == master &&
					p.IsReverse &&
					!taken.Contains(p));

				if (existing is not null) {
					reverseCounts[master]--;
					taken.Add(existing);
					results.Add(existing);
				}
			}
		}

		return results;
	}

	private static int RemainingCount(
		Dictionary<MkPart, int> counts,
		IReadOnlyCollection<MkPart> occupied,
		MkPart master, bool front) {
		if (!counts.TryGetValue(master, out var remaining)) {
			int quantity = front ? master.FrontQuantity : master.ReverseQuantity;
			remaining = quantity - occupied.Count(p => p.Master == master && p.IsFront == front);
			counts[master] = remaining;
		}

		return remaining;
	}

	public List<List<MkPart>> GetSizeGroupUnits(IReadOnlyCollection<MkPart> pool) {
		if (SizeGroups.Length == 0) {
			var sizeOrder = SizeBundle.Can.Keys
				.Select((size, index) => (size, index))
				.ToDictionary(t => t.size, t => t.index);

			return pool
				.GroupBy(p => p.Size)
				.OrderBy(g => sizeOrder.TryGetValue(g.Key, out var order) ? order : 35)
				.Select(g => g.ToList())
				.ToList();
		}

		var groups = new List<List<MkPart>>();
		var remaining = pool.ToList();

		foreach (var axis in SizeGroups) {
			var temp = new List<MkPart>();

			foreach (var group in axis.Where(g => g.Count > 0)) {
				var masters = remaining
					.Where(p =>
						string.Equals(p.Size.Name, group.SizeName) &&
						p.IsFront == group.IsFront)
					.Select(p => p.Master)
					.Distinct()
					.ToList();

				foreach (var master in masters) {
					var units = remaining
						.Where(p => p.Master == master && p.IsFront == group.IsFront)
						.Take(group.Count * master.Multiplicity)
						.ToList();

					temp.AddRange(units);
					units.ForEach(p => remaining.Remove(p));
				}
			}

			groups.Add(temp);
		}

		if (remaining.Count > 0)
			groups.Add(remaining);

		return groups;
	}

	public void UpdatePiece(List<CPiece> zenretiaPieces) {
		var masters = _parts
			.Where(p => p.IsMaster)
			.Concat(_excludedParts)
			.ToLookup(p => p.Piece, p => p);
		var partsByPiece = _parts.ToLookup(p => p.Piece, p => p);

		foreach (var piece in zenretiaPieces) {
			var pieceMasters = masters[piece].ToList();
			var oldShape = pieceMasters.FirstOrDefault()?.PieceShape;
			var newShape = MkPieceShape.From(piece);
			pieceMasters.ForEach(p => p.PieceShape = newShape);

			if (oldShape is not null &&
				Math.Abs(Math.Abs(oldShape.Outline.Area) - Math.Abs(newShape.Outline.Area)) > 25)
				_cache.Remove(oldShape.Key);

			if (piece.Info.Exclude) {
				foreach (var part in partsByPiece[piece]) {
					if (part.IsPlaced)
						Unplace(part, true);
					_parts.Remove(part);
				}

				var visible = pieceMasters.FirstOrDefault(p => !p.IsFlipped);
				if (visible is not null && !_excludedParts.Contains(visible))
					_excludedParts.Add(visible);
				continue;
			}

			var excluded = _excludedParts.FirstOrDefault(p => p.Piece == piece);
			if (excluded is not null) {
				_excludedParts.Remove(excluded);
				AddMaster(excluded);
				continue;
			}

			foreach (var part in partsByPiece[piece]) {
				part.Label = piece.Info.PieceName;
				part.Quantity = piece.Info.Quantity * (int)Math.Round(SizeBundle.GetRatio(part.Size));

				if (part.IsMaster)
					RefreshLayout(part);

				if (part.IsPlaced && part.Sequence >= part.Quantity)
					Unplace(part, true);
			}

			var flippedMaster = pieceMasters.FirstOrDefault(p => p.IsFlipped);

			if (piece.Info.Flip) {
				if (flippedMaster is null) {
					foreach (var master in pieceMasters.Where(p => !p.IsFlipped).ToList()) {
						var mirror = master.CreateMirror();
						_parts.AddRange([mirror]);
						RebalanceGroup(mirror);
					}
				}
				continue;
			}

			if (flippedMaster is null)
				continue;

			foreach (var part in _parts.Where(p => p.Master == flippedMaster).ToList()) {
				if (part.IsPlaced)
					Unplace(part, true);
				_parts.Remove(part);
			}
		}

		SyncPartUnits();
		_parts.ForEach(p => p.InvalidateShape());
		Places.ForEach(p => p.InvalidatePlacement());

		foreach (var master in Places.Select(p => p.Master).Distinct()) {
			RebalancePlaceCounts(master);
		}

		InvalidateCounter();
		InvalidateGeometry();
		TouchLastModified();
		StartNfpCaching();
	}

	private void StartNfpCaching() {
		var groups = _parts
			.Where(p => p.Size != null)
			.GroupBy(p => p.Size)
			.Where(g => g.Count() >= 2)
			.ToList();

		if (groups.Count == 0) return;

		if (!_nfpWorker.IsRunning)
			_nfpWorker.Start();

		foreach (var group in groups) {
			var keys = new List<ShapeKey>();

			foreach (var part in group) {
				foreach (var angle in part.Angles) {
					var key = part.GetShapeKey(angle);
					if (!keys.Contains(key))
						keys.Add(key);
				}
			}

			if (keys.Count >= 2)
				_nfpWorker.Enqueue(keys);
		}
	}

	[Reactive]
	public partial double Width { get; set; }

	[Reactive]
	public partial double MaxLength { get; set; }

	[Reactive]
	public partial double Margin { get; set; }

	[Reactive]
	public partial int WidthUnit { get; set; }

	[Reactive]
	public partial int MaxLengthUnit { get; set; }

	[Reactive]
	public partial int MarginUnit { get; set; }

	[Browsable(false)]
	public IEnumerable<MkPart> Places => _parts.PlacedParts;
	[Browsable(false)]
	public MkPlaceSelection PlaceSelection {
		get { return _placeSelection; }
	}

	public void Place(MkPart part) {
		part.IsSelected = false;
		part.IsPlaced = true;
		part.PlaceCount++;

		if (part.IsFront) {
			part.FrontPlaced++;
		} else {
			part.ReversePlaced++;
		}

		InvalidateMeasure();
		RebalancePlaceCounts(part.Master);
	}

	public void AcceptNonComputePlacements(IEnumerable<MkPart> parts) {
		var targets = parts.Distinct().ToArray();
		var masters = new HashSet<MkPart>();
		foreach (var p in targets) {
			if (p.IsPlaced) continue;

			p.IsSelected = false;
			p.IsPlaced = true;
			p.PlaceCount++;

			if (p.IsFront) {
				p.FrontPlaced++;
			} else {
				p.ReversePlaced++;
			}

			masters.Add(p.Master);
		}

		InvalidateMeasure();
		foreach (var master in masters) {
			RebalancePlaceCounts(master);
		}

		foreach (var p in targets) p.AcceptPlacement();
	}

	public void Unplace(MkPart part, bool resetPlaceFlip = true) {
		part.InvalidateParts();
		part.IsPlaced = false;
		part.PlaceMirror = false;
		if (resetPlaceFlip) part.IsPlaceFlipped = false;

		part.PlaceCount--;

		if (part.IsFront) {
			part.FrontPlaced--;
		} else {
			part.ReversePlaced--;
		}

		part.ClearPosition();
		InvalidateMeasure();
	}

	internal void RebalancePlaceCounts(MkPart master) {
		if (master.Outline is null)
			return;

		var fronts = Places.Where(p => p.Master == master && p.IsFront).ToList();
		var reverses = Places.Where(p => p.Master == master && !p.IsFront).ToList();

		for (int i = 0; i < fronts.Count; i++) {
			fronts[i].Index = i;
		}

		for (int i = 0; i < reverses.Count; i++) {
			reverses[i].Index = i;
		}

		var frontQuantity = master.FrontQuantity;
		var reverseQuantity = master.ReverseQuantity;

		// Interleave front and reverse copies in the place sequence
		foreach (var part in fronts) {
			part.Sequence = reverseQuantity > 0
				? part.Index + Math.Min(part.Index, reverseQuantity)
				: part.Index;
		}

		foreach (var part in reverses) {
			part.Sequence = frontQuantity > 0
				? part.Index + Math.Min(part.Index + 1, frontQuantity)
				: part.Index;
		}
	}

	/// <summary>
	/// Returns the bounds of the marker
	/// </summary>
	/// <returns></returns>
	public BoundsD GetBounds() {
		return new BoundsD(0, 0, MaxLength, Width);
	}

	public void InvalidateGeometry() {
		_shape64 = null;
		_cache.ClearBin(ID);
		_nesting = null;
	}

	public override string ToString() {
		return Name;
	}

	public ShapeKey GetShapeKey() {
		return new ShapeKey(ID, false, 0.0, 0.0);
	}

	public NestShape Shape64 => _shape64 ??= CreateShape64();

	internal Rect64 GetClipBounds() {
		var bounds = GetBounds().ToRect64();
		var maxLength = (long)Math.Round(MaxLength * 20.0, MidpointRounding.AwayFromZero);
		return new Rect64(bounds.left * 20, bounds.top * 20, maxLength, bounds.bottom * 20);
	}

	private NestShape CreateShape64() {
		return _cache.GetBinShape64(ID);
	}

	public MkPlaceCounter Counter => _counter ??= MkPlaceCounter.Calculate(this);

	public void InvalidateCounter() {
		_counter = null;
	}

	public MkMeasure Measure {
		get {
			if (_nesting is null) {
				var places = new List<NestPlace>();
				places.AddRange(Places.Select(p => p.ToNestPlace()));
				_nesting = MkMeasure.Create(Width, Margin, places.ToArray());
			}
			return _nesting;
		}
	}

	public void InvalidateMeasure() {
		_nesting = null;
	}

	public MkPart HitTestPlace(Vector2d pos) {
		var clipPos = pos.ToPoint64();

		foreach (var p in Places) {
			var bounds = p.PlaceBounds.ToRect64();

			if (!bounds.Contains(clipPos)) continue;

			if (Clipper.PointInPolygon(clipPos, p.PlaceBounds.ToPath64()) != PointInPolygonResult.IsInside)
				continue;

			return p;
		}
		return null;
	}

	public MkMarker HitTestMarker(Vector2d pos) {
		var bounds = GetBounds();
		return bounds.Contains(pos) ? this : null;
	}

	public SKBitmap ScreenShot() {
		int w, h;
		SKBitmap map;
		SKImageInfo info;
		SKMatrix mat;
		MkPainter screenShotPainter;

		var length = Math.Round(this.GetUsedLength());
		var destX = 0.0;
		var destY = 0.0;
		var destW = length == 0 ? MaxLength : length;
		var destH = Width;
		var dest = new BoundsD(destX, destY, destW, destH);
		dest = dest.Inflate(10);

		if (dest.IsEmpty)
			return null;

		if (dest.Height < dest.Width / 15) {
			var val = dest.Width / 18;
			dest = new BoundsD(dest.Left, dest.CenterY - val, dest.Right, dest.CenterY + val);
		}

		if (!double.IsFinite(dest.Width) || !double.IsFinite(dest.Height) ||
			dest.Width <= 0 || dest.Height <= 0) return null;

		var res = Math.Min(1, 36 / Math.Max(dest.Width, dest.Height));
		w = Math.Max(1, (int)Math.Ceiling(dest.Width * res));
		h = Math.Max(1, (int)Math.Ceiling(dest.Height * res));

		map = new SKBitmap();
		info = new SKImageInfo(w, h, SKImageInfo.PlatformColorType, SKAlphaType.Premul);

		if (!map.TryAllocPixels(info)) {
			map.Dispose();
			map = null;
			return null;
		}

		using var skCanvas = new SKCanvas(map);
		var bounds = new BoundsD(0, 0, w, h);
		mat = ViewTransform.Fit(dest, bounds, true, 0).ToSKMatrix();
		screenShotPainter = new();

		using (skCanvas.PushMatrix(mat)) {
			screenShotPainter.DrawBackground(skCanvas, Width, Margin);
			screenShotPainter.DrawBorder(skCanvas, this);
			screenShotPainter.DrawGrid(skCanvas, this);
			screenShotPainter.DrawPlaces(skCanvas, this);
			screenShotPainter.DrawLabels(skCanvas, this);
			screenShotPainter.DrawOverlaps(skCanvas, this);
			screenShotPainter.DrawSelection(skCanvas, this);
			screenShotPainter.DrawLength(skCanvas, this);
		}

		return map;
	}

	public void UpdateSizeBundle(MkSizeBundle sizeBundle) {
		SizeBundle = sizeBundle;

		foreach (var part in _parts) {
			part.Quantity = part.Multiplicity * (int)Math.Round(SizeBundle.GetRatio(part.Size));
		}

		foreach (var master in _parts.Where(p => p.IsMaster).ToList()) {
			RefreshLayout(master);
		}

		SyncPartUnits();

		foreach (var master in _parts.Where(p => p.IsMaster).ToList()) {
			BalanceSides(master);
		}

		foreach (var gr in Places.GroupBy(p => (p.Master, p.IsFront)).ToList()) {
			var master = gr.Key.Master;
			var limit = gr.Key.IsFront ? master.FrontQuantity : master.ReverseQuantity;
			var rem = gr.Count() - limit;

			if (rem <= 0) continue;

			foreach (var item in gr.TakeLast(rem)) {
				Unplace(item, true);
			}
		}

		SyncPartUnits();

		foreach (var part in _parts) {
			part.InvalidateShape();
		}

		foreach (var part in Places) {
			part.InvalidatePlacement();
		}

		foreach (var master in Places.Select(p => p.Master).Distinct()) {
			RebalancePlaceCounts(master);
		}

		InvalidateCounter();
		InvalidateGeometry();
		TouchLastModified();
		StartNfpCaching();
	}

	public void UpdateSizeGroup(MkSizeGroup[][] sizeGroups) {
		SizeGroups = sizeGroups;
	}

	private void BalanceSides(MkPart master) {
		var reverse = GetReversePart(master);
		if (reverse is null) return;

		var fronts = Places
			.Where(p => p.Master == master && p.IsFront)
			.OrderBy(p => p.IsMaster)
			.ToList();
		var reverses = Places
			.Where(p => p.Master == master && p.IsReverse)
			.ToList();

		if (fronts.Count + reverses.Count == 0) return;

		var frontExcess = fronts.Count - master.FrontQuantity;
		var reverseExcess = reverses.Count - master.ReverseQuantity;

		if (frontExcess > 0 && reverseExcess < 0) {
			var moves = Math.Min(frontExcess, -reverseExcess);
			for (int i = 0; i < moves; i++) {
				MovePlacement(fronts[i], reverse);
			}
			return;
		}

		if (reverseExcess > 0 && frontExcess < 0) {
			var moves = Math.Min(reverseExcess, -frontExcess);
			for (int i = 0; i < moves; i++) {
				MovePlacement(reverses[i], master);
			}
		}
	}

	private void MovePlacement(MkPart placed, MkPart side) {
		var target = _parts.FirstOrDefault(p =>
			p.Master == side.Master &&
			p.IsReverse == side.IsReverse &&
			!p.IsPlaced);

		if (target is null) return;

		target.X = placed.X + (target.OffsetX - placed.OffsetX);
		target.Y = placed.Y;
		target.IsPlaceFlipped = placed.IsPlaceFlipped;
		target.PlaceMirror = placed.PlaceMirror;
		target.Rotation = placed.Rotation;
		target.Angle = placed.Angle;
		target.Tilt = placed.Tilt;
		target.Layer = placed.Layer;
		Place(target);
		Unplace(placed, true);
	}

	private void OnContainerChanged((double, double, double) _) {
		InvalidateGeometry();

		foreach (var part in Places) {
			part.InvalidateNfp();
		}
	}
}
