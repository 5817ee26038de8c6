/*
 * An abstract base for CAD symbols that are built from child entities and placed by a grading
 * handle and an angle. Concrete symbols supply Create, which rebuilds the entities, and Scale
 * calls it after moving Location. Transform, Translate and Rotate move the child entities and the
 * location together, then call OnMove, which invalidates cached geometry. Entities added to the
 * collection are given this symbol as Parent and its LayerID. Bounds, area and nearest-point
 * search derive from the union of the entity bounds.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Numerics;


namespace Zenretia.CAD.Models;

public abstract class CSymbol : CFrame
{
	public abstract string Data { get; }
	/// <summary>
	/// Rebuilds the symbol's entities; Scale, RecalculateGeometry and MarkAsUpdated call it.
	/// </summary>
	protected abstract void Create();

	[Category("Attribute")]
	[Display(Order = 12)]
	[Editable(false)]
	public virtual Vector2d Location
	{
		// Location is stored on the grading handle, so moving the symbol moves its handle.
		get => GradingHandle!.Position;
		protected set
		{
			// An unchanged position returns early, so OnMove does not invalidate geometry for
			// nothing.
			if(GradingHandle!.Position == value) { return; }
			GradingHandle.Position = value;
			OnMove();
		}
	}

	[Category("Attribute")]
	[Display(Order = 13)]
	[Editable(false)]
	public double Angle
	{
		get => angle;
		protected internal set
		{
			if(angle == value) { return; }
			angle = value;
			OnMove();
		}
	}

	private double angle;

	[Category("Attribute")]
	[Display(Order = 14)]
	[Editable(false)]
	public CSymbolType SymbolType { get; init; }

	[Category("Attribute")]
	[Display(Order = 15)]
	[Editable(false)]
	public CHandle? GradingHandle { get; private set; }

	public bool BeginCreate { get; set; }

	[Browsable(false)]
	public ObservableCollection<CEntity> Entities { get; } = new();

	[Browsable(false)]
	public List<Vector2d> BoundsPoints => GetBoundPoints().ToList();

	/// <summary>
	/// Chaining to this(type) first puts the layer and the entity hook in place; a given handle is
	/// retargeted to this symbol, otherwise a new open handle is made at position.
	/// </summary>
	public CSymbol(CSymbolType type, Vector2d position, double angle, CHandle? handle) : this(type)
	{
		this.angle = angle;

		if(handle is not null) { handle.Target = this; }

		GradingHandle = handle ?? new() { Position = position, IsOpen = true };
	}

	public CSymbol(CSymbolType type)
	{
		SymbolType = type;
		Layer = new(SKColors.Black, SKColors.White) { Type = CLayerType.TableHandleLayer };
		// The hook gives each added entity this symbol as Parent and its LayerID.
		Entities.CollectionChanged += OnEntityChanged;
	}

	#region Bounds

	public override BoundsD GetBounds() => Entities.Select(m => m.Bounds).GetBounds();

	/// <summary>
	/// Corners run (min,min), (max,min), (max,max), (min,max), so each point and the next, wrapping
	/// from the last to the first, form the four box edges that GetNearest walks.
	/// </summary>
	public IEnumerable<Vector2d> GetBoundPoints()
	{
		var bounds = Bounds;
		yield return new(bounds.MinX, bounds.MinY);
		yield return new(bounds.MaxX, bounds.MinY);
		yield return new(bounds.MaxX, bounds.MaxY);
		yield return new(bounds.MinX, bounds.MaxY);
	}

	#endregion

	#region Geometory

	protected override double GetArea()
	{
		var bounds = Bounds;
		// Area is that of the bounding box: a 4 by 3 box gives 12, whatever the entities' shape.
		return bounds.Width * bounds.Height;
	}

	#endregion

	#region Methods

	protected virtual void BaseClone(CSymbol symbol, bool isPicking = false)
	{
		symbol.IsVisible = _isVisible;
		symbol.Layer = Layer;
		symbol.Target = Target;
		symbol.Parameter = Parameter;
		symbol.Instance = Instance;
		symbol.LayerID = LayerID;
		symbol.IsLocked = _isLocked;
		symbol.Handle = Handle;
		symbol.Angle = Angle;
		symbol.EntityMark = EntityMark;
		symbol.LineType = LineType;
		symbol.Location = Location;

		if(isPicking)
		{
			// The code lists are carried over only when isPicking is set.
			symbol.RytCodeList = RytCodeList;
			symbol.RytCommonCodeList = RytCommonCodeList;
		}

		// A CLineSymbol keeps its own grading handle; other symbols get a clone of this one bound
		// to the copy.
		if(symbol is not CLineSymbol)
			symbol.GradingHandle = GradingHandle?.Clone(symbol, isPicking)!;

		// Clearing first leaves the copy with only clones of this symbol's entities, and the Add
		// hook re-parents each one to the copy.
		symbol.Entities.Clear();
		foreach(var entity in Entities) symbol.Entities.Add(entity.Clone(isPicking));
	}

	public override bool IsDuplicate(CEntity entity, double tolerance = 1e-4) => false;

	public override void Transform(Matrix3x2d m)
	{
		Entities.ForEach(e => e.Transform(m));
		Location = Location.Transform(m);
		OnMove();
	}

	public override void Translate(Vector2d v)
	{
		Entities.ForEach(m => m.Translate(v));
		Location = Location + v;
		OnMove();
	}

	public override void Rotate(Vector2d v, double r)
	{
		// A zero rotation leaves the symbol as it is.
		if(r == 0) { return; }

		Location = v.Rotate(Location - v, r);
		Entities.ForEach(m => m.Rotate(v, r));
		// The remainder keeps the angle below 360 in size: 350 plus 20 gives 10, and it keeps the
		// sign, so -30 stays -30.
		Angle = (Angle + r) % 360;
		OnMove();
	}

	public override void Mirror(Vector2d v0, Vector2d v1)
	{
		var pos = Location;
		var pos1 = pos.Mirror(v0, v1);

		// Location is written only when the mirrored point differs, which spares a needless
		// OnMove.
		if(!pos.EqualsTo(pos1))
		{
			Location = pos1;
		}

		// Reflecting a direction across an axis at angle a turns θ into 2a − θ; an axis at 45 and
		// an angle of 30 give 60.
		Angle = (v1 - v0).VectorAngle() * 2 - Angle;
		Angle %= 360;

		foreach(var entity in Entities) entity.Mirror(v0, v1);
		if(GradingHandle is null) { return; }
		GradingHandle.Mirror(v0, v1);
	}

	public override void Scale(double scale)
	{
		// The location is scaled about the origin, (10,5) by 2 giving (20,10), and the entities
		// are rebuilt by Create rather than scaled.
		Location = Location * scale;
		Create();
		OnMove();
	}

	public virtual void Scale(Vector2d scale)
	{
		Location = Location * scale;
		Create();
		OnMove();
	}

	/// <summary>
	/// Each kind of selection move shifts the whole symbol.
	/// </summary>
	public override void SelectedGlobalTranslate(Vector2d v) => Translate(v);
	public override void SelectedLocalTranslate(Vector2d v) => Translate(v);
	public override void SelectedGradingTranslate(Vector2d v) => Translate(v);

	#endregion

	#region Positions

	public override IEnumerable<CPosition> Positions()
	{
		if(GradingHandle is not null) { yield return GradingHandle; }
	}

	public override IEnumerable<CPosition> GradingPositions()
	{
		yield return GradingHandle!;
	}

	public override CPosition? GetGradingPosition(int id)
	{
		if(GradingHandle?.ID == id) { return GradingHandle; }

		return null;
	}

	#endregion

	public override bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint)
	{
		// The first entity that reports a point within maxDistance wins, even if a later one is
		// closer.
		foreach(var m in Entities)
		{
			if(!m.GetNearest(position, maxDistance, out nearestPoint)) { continue; }
			return true;
		}

		nearestPoint = null;
		double minimum = maxDistance;
		var points = BoundsPoints;
		// Otherwise each bounding-box edge is tried, i = 3 pairing the last corner with the first,
		// and the closest point under the running minimum is kept.
		for(var i = 0; i < points.Count; i++)
		{
			var (x, y) = (points[i], points[(i + 1) % points.Count]);
			if(!position.GetNearest(x, y, maxDistance, out _, out var sel, out var _, out var _, out var _)) { continue; }
			if(sel is null) { continue; }
			var v = sel.Value - position;
			var length = v.Length;
			if(length >= minimum) { continue; }

			minimum = length;
			nearestPoint = sel;
		}

		return nearestPoint is not null;
	}

	public override bool IsOverlapLine(CObject obj, double tolerance = 0.01d) => false;
	public override bool IsInside(Vector2d v) => BoundsPoints.Contains(v);

	#region Grading

	public override CEntity InitializeGradingPositions()
	{
		if(GradingHandle is not null) { GradingHandle.Position = Location; }
		return this;
	}

	public override void UpdateGrading(int sizeID)
	{
		if(!GradingIntersect) { return; }
		if(GradingHandle is null) { return; }
		// A sizeID past the end of the rules leaves the symbol in place.
		if(GradingHandle.GRules.Count <= sizeID) { return; }
		// The rule's offset is added to where the symbol stands now.
		Translate(GradingHandle.GRules[sizeID].Translate);
	}

	public override void UpdateGRules(CPosition position, int sampleIndex = -1) { }

	#endregion

	/// <summary>
	/// A symbol follows its grading handle from size to size.
	/// </summary>
	public bool GradingIntersect { get; set; } = true;

	/// <summary>
	/// Attributes of the symbol as the file gives them; a clone carries them over.
	/// </summary>
	[Browsable(false)]
	public CEntity? Target { get; set; }

	[Browsable(false)]
	public string? Parameter { get; set; }

	[Browsable(false)]
	public string? Instance { get; set; }

	[Browsable(false)]
	public string? EntityMark { get; set; }

	[Browsable(false)]
	public List<string>? RytCodeList { get; set; }

	[Browsable(false)]
	public List<string>? RytCommonCodeList { get; set; }

	/// <summary>
	/// The symbol moved: its measures are taken anew.
	/// </summary>
	protected virtual void OnMove() => InvalidateGeometry();

	#region Events

	private void OnEntityChanged(object? sender, NotifyCollectionChangedEventArgs e)
	{
		// Only additions are handled; removed entities keep their Parent.
		if(e.Action is not NotifyCollectionChangedAction.Add) { return; }
		if(e.NewItems is null) { return; }
		if(e.NewItems.Count <= 0) { return; }
		foreach(var m in e.NewItems.Cast<CEntity>())
		{
			m.Parent = this;
			m.LayerID = LayerID;
		}
	}

	#endregion

	#region Creation, under the names the symbols use

	/// <summary>
	/// Set while a symbol is built or copied, so that Create does not run on a half-made symbol.
	/// </summary>
	[Browsable(false)]
	public bool IsCreating { get => BeginCreate; set => BeginCreate = value; }

	/// <summary>
	/// These members forward to BeginCreate, Create, InvalidateGeometry or BaseClone; Lock, Unlock
	/// and SetParent set the same flag as SetSymbolCreating.
	/// </summary>
	public void SetSymbolCreating(bool value) => BeginCreate = value;

	public void Lock() => BeginCreate = true;

	public void Unlock() => BeginCreate = false;

	/// <summary>Drops the entities the symbol was built from.</summary>
	public void DeleteAll() => Entities.Clear();

	public void SetParent(bool value) => BeginCreate = value;

	/// <summary>
	/// RecalculateGeometry and MarkAsUpdated rebuild the entities, while OnCreated and Update only
	/// invalidate cached geometry.
	/// </summary>
	public void RecalculateGeometry() => Create();

	public void MarkAsUpdated() => Create();

	public void OnCreated() => InvalidateGeometry();

	public void Update() => InvalidateGeometry();

	public void CopyTo(CSymbol symbol, bool isPicking = false) => BaseClone(symbol, isPicking);

	public void CopyCommonProperties(CSymbol symbol, bool isPicking = false) => BaseClone(symbol, isPicking);

	/// <summary>
	/// Segments and Position are read-only views of Entities and Location.
	/// </summary>
	[Browsable(false)]
	public ObservableCollection<CEntity> Segments => Entities;

	[Browsable(false)]
	public Vector2d Position => Location;

	#endregion
}
