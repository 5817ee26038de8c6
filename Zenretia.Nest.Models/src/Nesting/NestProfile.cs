using Zenretia.Nesting;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Nesting
{
	public class NestProfile
	{
		private int _iteration = 0;
		private TimeSpan _ellipsed = TimeSpan.Zero;
		private int _regionIndex = 0;

		private readonly long _markerID;


		private readonly NestShape _outlineShape;
		private readonly double _width;
		private readonly double _margin;


		private readonly IReadOnlyCollection<NestPlace> _fixedPlaces;
		private readonly IReadOnlyCollection<MkPart> _partsTodo;

		private readonly List<NestPlace> _successfullyPlaces;
		private readonly List<MkPart> _failedParts;
		private readonly List<MkPart> _partsRemain;

		private MkMeasure? _measure;
		private double _fixedPlacesArea = 0.0;


		public int Iteration
		{
			get => _iteration;
			set => _iteration = value;
		}

		public TimeSpan Ellipsed
		{
			get => _ellipsed;
			set => _ellipsed = value;
		}

		public int RegionIndex
		{
			get => _regionIndex;
			set => _regionIndex = value;
		}
		public long MarkerID => _markerID;
		public NestShape MarkerShape64 => _outlineShape;
		public double MarkerWidth => _width;
		public double MarkerMargin => _margin;
		public double Width => _width;
		public Clipper2Lib.Path64 MarkerPath64 => _outlineShape.Boundary;


		public IReadOnlyCollection<NestPlace> PlacesFixed => _fixedPlaces;
		public IReadOnlyCollection<MkPart> PartsTodo => _partsTodo;

		public List<NestPlace> PlacesSuccess => _successfullyPlaces;
		public List<MkPart> PartsFailed => _failedParts;


		public IEnumerable<NestPlace> Places()
		{
			return PlacesFixed.Concat(PlacesSuccess);
		}

		public List<MkPart> PartsRemains => _partsRemain;

		public MkMeasure Measure => _measure ??= MkMeasure.Calculate(
			MarkerWidth,
			MarkerMargin,
			Places().ToList());

		public void InvalidateMeasure() => _measure = null;

		public double FixedPlacesArea
		{
			get => _fixedPlacesArea;
			private set => _fixedPlacesArea = value;
		}

		public NestProfile(
			long markerID,
			double markerWidth,
			double markerMargin,
			NestShape markerShape64,

			IReadOnlyCollection<NestPlace> fixedPlaces,
			IReadOnlyCollection<MkPart> partsTodo)
		{
			_markerID = markerID;

			_outlineShape = markerShape64;
			_width = markerWidth;
			_margin = markerMargin;


			_fixedPlaces = [.. fixedPlaces];
			_partsTodo = [.. partsTodo];

			_successfullyPlaces = [];
			_failedParts = [];
			_partsRemain = [.. partsTodo];

			FixedPlacesArea = PlacesFixed.Sum(_ => _.GetArea());
		}

		public NestProfile(NestProfile src)
		{
			this.Iteration = src.Iteration;

			this._markerID = src.MarkerID;

			this._outlineShape = src.MarkerShape64;
			this._width = src.MarkerWidth;
			this._margin = src.MarkerMargin;


			this._fixedPlaces = src.PlacesFixed;
			this._partsTodo = src.PartsTodo;

			this._successfullyPlaces = [.. src.PlacesSuccess];
			this._failedParts = src.PartsFailed.ToList();
			this._partsRemain = src.PartsRemains.ToList();

			this.FixedPlacesArea = src.FixedPlacesArea;

			this.RegionIndex = src.RegionIndex;
		}

		public void Reset()
		{
			this._successfullyPlaces.Clear();
			this._failedParts.Clear();
			this._partsRemain.Clear();
			this._partsRemain.AddRange(this.PartsTodo);
			this.InvalidateMeasure();
		}

		public void PlaceSuccess(NestPlace place)
		{
			this._successfullyPlaces.Add(place);
			this._partsRemain.Remove(place.ToPart());
			this.InvalidateMeasure();
		}
		public void PlaceFailed(MkPart part)
		{
			this._failedParts.Add(part);
			this._partsRemain.Remove(part);
			this.InvalidateMeasure();
		}
	}
}
