/*
 * Models a CAD symbol drawn along an ordered list of handles, exposed as a read-only list but also
 * changeable through the add, clear, remove and indexer members. OffsetPath builds a generated
 * outline from the handles and stores it in the base Entities collection. The _offsetting flag
 * stops that rebuild while it is already running or while transforms and grading move handles.
 * Grading splits the handles into runs between notch handles and moves each run's interior by the
 * transform that carries its endpoints to their new places. Handle-collection changes, geometric
 * operations and grading all end in InvalidateGeometry.
 */
using Zenretia.Geometrics;
using Zenretia.Numerics;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Zenretia.CAD.Models
{
    /// <summary>
    /// Base for symbols whose shape follows a chain of handles; the first handle doubles as the
    /// symbol's Location.
    /// </summary>
    public abstract class CLineSymbol : CSymbol, IReadOnlyList<CHandle>
    {
        /// <summary>
        /// Drops each handle that lies within 1e-6 of the handle before it, so later path building
        /// never sees zero-length steps.
        /// </summary>
        protected void ClearPoint()
        {
            for (int index = 1; index < Count; index++)
            {
                if (_handles[index - 1].ToPoint().IsNear(_handles[index].ToPoint(), 1e-6))
                {
                    // The post-decrement makes the loop test the same slot again after the
                    // removal, so runs of three or more coincident handles shrink to one:
                    // (0,0),(0,0),(0,0),(5,0) becomes (0,0),(5,0).
                    _handles.RemoveAt(index--);
                }
            }
        }

        /// <summary>
        /// Rebuilds the single generated entity as a zigzag. It samples the path between the
        /// handles and pushes every other sample to the opposite side of the outline's normal, then
        /// hands the point list to func to turn into the final path.
        /// </summary>
        private protected void OffsetPath(
            double offsetDistance,
            double tolerance,
            Func<Vector2d[], CPath> func)
        {
            // Also returns when a transform or grading pass is already moving handles, so handle
            // moves made while _offsetting is set never trigger a nested rebuild.
            if (_offsetting || offsetDistance == 0.0 || tolerance == 0.0)
            {
                return;
            }

            try
            {
                _offsetting = true;

                ClearPoint();
                // The old outline is removed before any early return, so a symbol with too few or
                // too close handles ends up with no generated entity.
                _entities.Clear();

                // A single handle has nothing to offset.
                if (this.Count < 2)
                {
                    if (this.Count == 1)
                    {
                        this.Location = _handles.First().ToPoint();
                    }
                    return;
                }

                CPath outline;
                if (this.Count == 2)
                {
                    outline = ToPath(_handles.First().ToPoint(), _handles.Last().ToPoint());
                    outline.Close();
                }
                else
                {
                    outline = ToPath(this.Select(item => item.ToPoint()).ToArray());
                    outline.Close();
                }

                // An outline shorter than the tolerance is too short to sample, so no zigzag is
                // built.
                if (outline.Distance < tolerance)
                {
                    if (this.Count == 1)
                    {
                        this.Location = _handles.First().ToPoint();
                    }
                    return;
                }
                // One point is taken for each value of the flag, both at half the tolerance; if
                // they coincide, the zigzag collapses to a single apex.
                var sp = outline.NearestPoint(tolerance / 2.0, true);
                var ep = outline.NearestPoint(tolerance / 2.0, false);

                if (sp == null || ep == null)
                {
                    if (this.Count == 1)
                    {
                        this.Location = _handles.First().ToPoint();
                    }
                    return;
                }

                List<Vector2d> pts = [];
                if (sp.Value.IsNear(ep.Value, 1e-6))
                {
                    // Only the normal at sp is used; the apex sits half the offset distance out
                    // from sp, between the two end handles.
                    outline.Closest(sp.Value, 1e-3, out _, out _, out var normal, out _, out _, out _, out _, out _);
                    pts = new(1) { _handles[0].ToPoint() };
                    pts.Add(sp.Value + normal.Value * (offsetDistance / 2.0));
                    pts.Add(this[^1].ToPoint());
                }
                else
                {
                    // The sampled path runs from sp through the interior handles to ep, so the end
                    // handles themselves are never offset.
                    CPath path;
                    if (this.Count == 2)
                    {
                        path = ToPath(sp.Value, ep.Value);
                    }
                    else
                    {
                        List<Vector2d> points = [sp.Value];
                        points.AddRange(this.Skip(1).SkipLast(1).Select(item => item.ToPoint()));
                        points.Add(ep.Value);
                        path = ToPath(points.ToArray());
                    }

                    // The division count is the rounded path length over the tolerance: a length
                    // of 10.4 with tolerance 2 rounds to 10 and asks for 5 divisions.
                    var samples = path.GetDivisions((int)(Math.Round(path.Distance, 0) / tolerance));

                    pts = new(1) { _handles[0].ToPoint() };
                    // Samples alternate sides, starting on the normal's side. With offset distance
                    // 4, each sample moves 2 units, first along the normal and then against it.
                    var flip = true;
                    foreach (var sample in samples)
                    {
                        outline.Closest(sample, 1e-3, out _, out _, out var normal, out _, out _, out _, out _, out _);
                        if (flip)
                        {
                            pts.Add(sample + normal.Value * (offsetDistance / 2.0));
                        }
                        else
                        {
                            pts.Add(sample + (-normal.Value) * (offsetDistance / 2.0));
                        }
                        flip = !flip;
                    }
                    // The point list always starts at the first handle and ends at the last, so
                    // the zigzag stays anchored to the symbol's ends.
                    pts.Add(this[^1].ToPoint());
                }

                var offset = func.Invoke(pts.ToArray());
                offset.Close();
                _entities.Add(offset);
                this.Location = _handles[0].ToPoint();
            }
            finally
            {
                _offsetting = false;
            }
            // Only a completed build reaches this point; the early returns inside the try leave
            // after the finally without invalidating.
            InvalidateVisual();
            return;
        }

        /// <summary>
        /// Rebuilds the outline from the handles, unless the symbol is locked while it is built or
        /// copied.
        /// </summary>
        private protected void CreateCurveLine(double height, double width, Func<Vector2d[], CPath> func)
        {
            // height becomes the offset distance and width the sampling tolerance, so a zero for
            // either leaves the outline cleared.
            if (!IsCreating) OffsetPath(height, width, func);
        }

        public CLineSymbol(CSymbolType type, IEnumerable<Vector2d> points) : base(type)
        {
            // Handles are added before the change handler is attached, so building the initial
            // list raises no invalidation.
            Add(points);
            _handles.CollectionChanged += OnHandlesChanged;

        }

        public CLineSymbol(CSymbolType type, IEnumerable<CHandle> handles) : base(type)
        {
            // Handles passed in are taken over: each one's Owner is pointed at this symbol before
            // it joins the list.
            handles.ForEach(item => item.Owner = this);

            _handles.AddRange(handles);
            _handles.CollectionChanged += OnHandleCollectionChanged;
        }

        /// <summary>
        /// Copies the handle list into the target symbol, replacing whatever handles it had, with
        /// each clone made for the target.
        /// </summary>
        protected override void BaseClone(CSymbol symbol, bool isPicking = false)
        {
            base.BaseClone(symbol, isPicking);

            var value = symbol as CLineSymbol;
            if (value == null) return;

            value.Clear();
            value.Add(_handles.Select(item => item.Clone(value, isPicking)));
        }

        /// <summary>
        /// Hides the base enumerator so that enumerating a line symbol yields its handles.
        /// </summary>
        public new IEnumerator<CHandle> GetEnumerator()
        {
            return _handles.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => _handles.GetEnumerator();

        public void Add(Vector2d item) => _handles.Add(_NewHandle(item));

        public void Add(CHandle item) => _handles.Add(item);

        public void Add(IEnumerable<Vector2d> item) => item.ForEach(Add);

        public void Add(IEnumerable<CHandle> item) => item.ForEach(Add);

        public void Clear() => _handles.Clear();

        public void RemoveAt(int index) => _handles.RemoveAt(index);

        public int IndexOf(CHandle item) => _handles.IndexOf(item);
        public int Count => _handles.Count;

        #region IReadOnlyList

        /// <summary>
        /// Ordered handles that define the symbol; index 0 is the Location, and the first and last
        /// are the path's ends.
        /// </summary>
        private CCollection<CHandle> _handles = [];

        /// <summary>
        /// Returns the handle's point, or a default Vector2d when the handle is not in this symbol.
        /// </summary>
        public Vector2d GetPositon(CHandle handle)
        {
            int index = _handles.IndexOf(handle);

            if (index < 0)
            {
                return new();
            }

            return _handles[index].ToPoint();
        }
        /// <summary>
        /// The setter swaps in another handle object as given; the handle's Owner is left
        /// unchanged.
        /// </summary>
        public new CHandle this[int index]
        {
            get { return _handles[index]; }
            set { _handles[index] = value; }
        }

        /// <summary>
        /// Setting Location moves only the first handle to the new point, not the whole symbol.
        /// CHandle.Translate is given an absolute point everywhere in this class.
        /// </summary>
        public override Vector2d Location
        {
            get { return _handles[0].ToPoint(); }
            protected set 
            {
                if (_handles[0].ToPoint() != value)
                {
                    _handles[0].Translate(value);
                    InvalidateVisual();
                }

            }
        }

        #endregion

        #region Grading

        public override IEnumerable<CPosition> Positions()
        {
            foreach (var item in _handles)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Only notch handles take part in grading rules; the runs between them are reshaped by
        /// transform.
        /// </summary>
        public override IEnumerable<CPosition> GradingPositions()
        {
            foreach (var item in _handles.Where(handle => handle.IsNotch))
            {
                yield return item;
            }
        }

        /// <summary>
        /// Returns the first notch handle with the given ID, or null when none matches.
        /// </summary>
        public override CPosition? GetGradingPosition(int id)
        {
            CPosition? position = null;
            foreach (var item in GradingPositions())
            {
                if (item.ID != id)
                    continue;

                position = item;
                break;
            }

            return position;
        }

        public override CEntity InitializeGradingPositions()
        {
            base.InitializeGradingPositions();

            // With a single handle, that handle is the only anchor.
            if (_handles.Count > 0) _handles[0].IsMethodAnchor = true;
            if (_handles.Count > 1) _handles[^1].IsMethodAnchor = true;

            return this;
        }

        /// <summary>
        /// Applies the rule for one size to every run. Each run's endpoints move by their own
        /// rule's Translate, and the interior follows the transform between the old and new
        /// endpoint frames.
        /// </summary>
        public override void UpdateGrading(int sizeID)
        {
            if (!IsGradable) return;
            if (_handles.Count < 2) return;
            // All targets are computed from the unmoved handles first and applied together, so a
            // notch shared by two runs gets the same value from both.
            var paths = GetPaths();

            try
            {
                _offsetting = true;

                var dict = new Dictionary<CPosition, Vector2d>();
                foreach (var path in paths)
                {
                    UpdateGrading(path, dict, sizeID);
                }

                // Handle moves happen under _offsetting, so they cannot rebuild the outline in the
                // middle of the pass.
                UpdateGrading(dict);
            }
            finally
            {
                _offsetting = false;
            }

            InvalidateSpatialIndexNode(this);
        }

        /// <summary>
        /// Like size grading, but selected run endpoints move by v instead of by a rule, and the
        /// interior handles are carried along.
        /// </summary>
        public override void SelectedGradingTranslate(Vector2d v)
        {
            if (_handles.Count < 2) return;
            var paths = GetPaths();

            try
            {
                _offsetting = true;

                var dict = new Dictionary<CPosition, Vector2d>();
                foreach (var path in paths)
                {
                    var start = path[0];
                    var end = path[^1];
                    var p0 = start.ToPoint();
                    var p1 = end.ToPoint();
                    var q0 = start.ToPoint();
                    var q1 = end.ToPoint();

                    if (start.IsSelected)
                    {
                        q0 += v;
                    }

                    if (end.IsSelected)
                    {
                        q1 += v;
                    }

                    // A notch ends one run and starts the next, so an endpoint may already be in
                    // the map; it is overwritten with the same kind of target.
                    if (!dict.TryAdd(start, q0))
                    {
                        dict[start] = q0;
                    }

                    // Each frame is the segment's two ends plus a third point offset from the
                    // start by the segment's normal. The transform maps the old frame onto the new
                    // one, stretching and turning the interior with the segment.
                    var source = new Matrix3x3d(p0, p1, p0 + (p1 - p0).Normal(true));
                    var target = new Matrix3x3d(q0, q1, q0 + (q1 - q0).Normal(true));
                    Matrix3x3d? m = source.TransformTo(target);

                    if (m.HasValue)
                    {
                        for (int i = 1; i < path.Count - 1; i++)
                        {
                            var point = path[i];
                            var value = m.Value.Apply(point.ToPoint());
                            // Add is used here because each interior handle belongs to one run
                            // only.
                            dict.Add(point, value);
                        }
                    }
                    else
                    {
                        // When no transform exists, the interior handles keep their places while
                        // the endpoints still move.
                        for (int i = 1; i < path.Count - 1; i++)
                        {
                            var point = path[i];
                            dict.Add(point, point.ToPoint());
                        }
                    }

                    if (!dict.TryAdd(end, q1))
                    {
                        dict[end] = q1;
                    }
                }

                foreach (var handle in _handles)
                {
                    if (dict.TryGetValue(handle, out var value))
                    {
                        handle.Translate(value);
                    }
                }
            }
            finally
            {
                _offsetting = false;
            }

            InvalidateSpatialIndexNode(this);
        }

        /// <summary>
        /// Recomputes ratio rules for a notch that lies strictly between two other notches, using
        /// its neighbouring notches.
        /// </summary>
        public override void UpdateGRules(CPosition position, int sampleIndex = -1)
        {
            if (!position.IsNotch) return;

            var list = this.GradingPositions().ToList();
            var index = list.IndexOf(position);

            if (index < 0) return;
            // The first and last notch have no neighbour on one side, so they keep their rules.
            if (index == 0) return;
            if (index == list.Count - 1) return;

            var p = list[index - 1];
            var n = list[index + 1];

            if (p == null || n == null) return;
            // With no grading on either neighbour there is nothing to interpolate from.
            if (!p.HasGrading && !n.HasGrading) return;

            var rules = position.GetRatioGRules(p, n, sampleIndex);
            if (rules.Count == 0) return;

            position.Rules = rules;
        }

        /// <summary>
        /// Splits the handles into runs that share their notch ends: A, B(notch), C, D(notch), E
        /// gives [A,B], [B,C,D], [D,E]. The first and last handles only ever end a run, even when
        /// they are notches.
        /// </summary>
        private List<List<CPosition>> GetPaths()
        {
            List<List<CPosition>> list = [];
            list.Add(new List<CPosition>(1) { _handles[0] });

            foreach (var item in _handles.Skip(1).SkipLast(1))
            {
                list[^1].Add(item);
                if (item.IsNotch)
                {
                    list.Add(new List<CPosition>(1) { item });
                }
            }
            list[^1].Add(_handles[^1]);
            return list;
        }

        /// <summary>
        /// A run is skipped entirely, endpoints included, when the frame transform cannot be built.
        /// </summary>
        private void UpdateGrading(List<CPosition> list, Dictionary<CPosition, Vector2d> dict, int sizeID)
        {
            if (list.Count < 2)
            {
                return;
            }

            var start = list.First();
            var end = list.Last();
            var p0 = start.ToPoint();
            var p1 = end.ToPoint();
            var q0 = p0;
            var q1 = p1;

            // Endpoints without a rule for this size stay where they are.
            if (start.Rules.Count > sizeID)
            {
                q0 += start.Rules[sizeID].Translate;
            }

            if (end.Rules.Count > sizeID)
            {
                q1 += end.Rules[sizeID].Translate;
            }

            var source = new Matrix3x3d(p0, p1, p0 + (p1 - p0).Normal(true));
            var target = new Matrix3x3d(q0, q1, q0 + (q1 - q0).Normal(true));

            Matrix3x3d? m = source.TransformTo(target);

            if (!m.HasValue)
            {
                return;
            }

            dict[start] = q0;

            foreach (var point in list.Skip(1).SkipLast(1))
            {
                dict[point] = m.Value.Apply(point.ToPoint());
            }

            dict[end] = q1;
        }

        /// <summary>
        /// Applies the collected targets; only keys that are handles still in this symbol are
        /// moved.
        /// </summary>
        private void UpdateGrading(Dictionary<CPosition, Vector2d> dict)
        {

            foreach (var item in dict.Where(item => item.Key is CHandle))
            {
                var index = _handles.IndexOf((CHandle)item.Key);
                if (index >= 0)
                {
                    _handles[index].Translate(item.Value);
                }
            }
        }

        #endregion

        #region IGeometricCalculable

        /// <summary>
        /// Moves the handles under the guard and applies the same matrix to the existing outline
        /// instead of rebuilding it.
        /// </summary>
        public override void Transform(Matrix3x2d m)
        {
            _offsetting = true;
            try
            {
                for (int i = 0; i < Count; i++)
                {
                    _handles[i].Translate(_handles[i].ToPoint().Transform(m));
                }
            }
            finally
            {
                _offsetting = false;
            }

            _entities.ForEach(item => ((IDrawable)item).Transform(m));

            InvalidateVisual();

        }

        public override void Translate(Vector2d v)
        {
            _offsetting = true;
            try
            {
                for (int i = 0; i < Count; i++)
                {
                    var point = _handles[i];
                    point.Translate(point.ToPoint() + v);
                }
            }
            finally
            {
                _offsetting = false;
            }

            _entities.ForEach(item => ((IDrawable)item).Translate(v));

            InvalidateVisual();

        }

        public override void Rotate(Vector2d v, double r)
        {
            _offsetting = true;
            try
            {
                for (int i = 0; i < Count; i++)
                {
                    _handles[i].Translate(_handles[i].ToPoint().Rotate(v, r));
                }
            }
            finally
            {
                _offsetting = false;
            }

            _entities.ForEach(item => ((IDrawable)item).Rotate(v, r));

            InvalidateVisual();
        }

        public override void Mirror(Vector2d v0, Vector2d v1)
        {
            _offsetting = true;
            try
            {
                for (int i = 0; i < Count; i++)
                {
                    _handles[i].Translate(_handles[i].ToPoint().Mirror(v0, v1));

                    this[i].Mirror(v0, v1);
                }
            }
            finally
            {
                _offsetting = false;
            }

            _entities.ForEach(item => ((IDrawable)item).Mirror(v0, v1));

            InvalidateVisual();
        }


        /// <summary>
        /// Multiplying coordinates scales about the origin: a handle at (2,3) with scale 2 goes to
        /// (4,6).
        /// </summary>
        public override void Scale(double scale)
        {
            _offsetting = true;
            try
            {
                for (int i = 0; i < Count; i++)
                {
                    _handles[i].Translate(_handles[i].ToPoint() * scale);
                }
            }
            finally
            {
                _offsetting = false;
            }

            InvalidateSpatialIndexNode(this);
            InvalidateVisual();
        }

        /// <summary>
        /// Each axis scales on its own: (2,3) with scale (2,0.5) becomes (4,1.5).
        /// </summary>
        public override void Scale(Vector2d scale)
        {

            _offsetting = true;
            try
            {
                for (int i = 0; i < Count; i++)
                {
                    _handles[i].Translate(new Vector2d(_handles[i].ToPoint().X * scale.X, _handles[i].ToPoint().Y * scale.Y));
                }
            }
            finally
            {
                _offsetting = false;
            }
            InvalidateSpatialIndexNode(this);
            InvalidateVisual();
        }
        #endregion

        /// <summary>
        /// Set while the outline is being built or while handles are moved in bulk; OffsetPath
        /// returns at once while it is set.
        /// </summary>
        private bool _offsetting;

        /// <summary>
        /// Builds a path of one segment through the given points in order.
        /// </summary>
        private static CPath ToPath(params Vector2d[] points) => new([new CSegment(points.Select(p => new CVertex(p)))]);

        /// <summary>
        /// The base Entities collection, which holds the generated outline.
        /// </summary>
        private ObservableCollection<CEntity> _entities => Entities;

        /// <summary>
        /// Grading runs only when this is true; by default it follows GradingIntersect.
        /// </summary>
        protected virtual bool IsGradable => GradingIntersect;

        /// <summary>
        /// New handles are created already owned by this symbol.
        /// </summary>
        private CHandle _NewHandle(Vector2d position) => new(this, position);

        private void InvalidateVisual() => InvalidateGeometry();

        /// <summary>
        /// Both helpers end in InvalidateGeometry; this one takes the entity explicitly.
        /// </summary>
        private static void InvalidateSpatialIndexNode(CEntity entity) => entity.InvalidateGeometry();

        #region Base Event
        /// <summary>
        /// Any add, remove or replace in the handle list invalidates the symbol's geometry.
        /// </summary>
        private void OnHandlesChanged(object? _, NotifyCollectionChangedEventArgs __)
        {
            InvalidateSpatialIndexNode(this);
        }

        #endregion

        #region Event

        /// <summary>
        /// Has the same effect as OnHandlesChanged; the constructor that takes handles attaches
        /// this one.
        /// </summary>
        private void OnHandleCollectionChanged(object? _, NotifyCollectionChangedEventArgs __)
        {
            InvalidateSpatialIndexNode(this);
        }

        #endregion
    }
}
