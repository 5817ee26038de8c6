/*
 * Draws a scissors symbol from one Length, an angle and a position. Create lays out a bounding box
 * scaled from Length, draws two crossing diagonals with two blade lines, and trims them against
 * each other and against the handle rings. It then joins the trimmed segments into paths with
 * CSegment.GetPath and adds four rings. Finally it rotates every entity about the local origin and
 * moves it to Position. Setting Length rebuilds the drawing, and the Scale overloads and Clone
 * change Length or copy state while locked.
 */
using Zenretia.Geometrics;
using Zenretia.Numerics;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Zenretia.CAD.Models
{
    public class CScissors : CSymbol
    {
        #region Member Variables
        /// <summary>
        /// Zero is allowed, but Create then draws nothing and leaves the existing entities
        /// untouched.
        /// </summary>
        private double mLength;
        #endregion

        #region Constructors
        public CScissors(Vector2d position, double length, double angle = 0, bool bCreate = true, CHandle handle = null)
            : base(CSymbolType.Scissors, position, angle, handle)
        {
            this.mLength = length;

            // With bCreate false the object is locked before Create runs, and the finally Unlock
            // releases it even if Create throws.
            if (!bCreate) this.Lock();
            try
            {
                this.Create();
            }
            finally
            {
                this.Unlock();
            }
        }
        #endregion

        #region Properties
        public double Length
        {
            get => this.mLength;
            // SetProperty returns true only when the value really changes, so assigning the
            // current Length does not rebuild the drawing.
            set { if (this.SetProperty(ref this.mLength, value)) this.Create(); }
        }
        #endregion

        #region Overridden Properties
        /// <summary>
        /// Only Length is serialized, as a bare JSON number; position and angle are not part of
        /// Data.
        /// </summary>
        public override string Data => JsonSerializer.Serialize(this.Length);
        #endregion

        #region Public functions
        protected override void Create()
        {
            // Returning before Lock keeps a rebuild from starting while another is under way, and
            // skips a zero Length that would give a zero-size box.
            if (this.IsCreating || this.Length == 0) return;

            this.Lock();
            try
            {
                // Clearing first means each rebuild replaces the previous segments and rings
                // instead of adding to them.
                this.Entities.Clear();

                // For Length 10 this gives x = 4, xmin = -4 - 8.5 = -12.5, ymin = -10, xmax = -2.5
                // and ymax = 15. The box is therefore one Length wide and 2.5 Lengths tall, and it
                // lies left of the local origin.
                var x = this.Length / 2.5;
                var xmin = -x - (this.Length * 0.85);
                var ymin = -x * 2.5;
                var xmax = xmin + this.Length;
                var ymax = ymin + (this.Length * 2.5);
                var bounds = new BoundsD(xmin, ymin, xmax, ymax);

                // Blades
                CSegment diagonal1 = CSegment.Create([bounds.TopLeft, bounds.BottomRight], true);
                // The second blade line starts 0.6 Length along the top edge and ends 0.12 Length
                // off the bottom-right corner, so it runs beside diagonal1 rather than on top of
                // it.
                CSegment blade1 = CSegment.Create([bounds.TopLeft + new Vector2d(this.Length * 0.6, 0), bounds.BottomRight + new Vector2d(0, this.Length * 0.120)], true);
                CSegment diagonal2 = CSegment.Create([bounds.BottomLeft, bounds.TopRight], true);
                CSegment blade2 = CSegment.Create([bounds.BottomLeft + new Vector2d(this.Length * 0.6, 0), bounds.TopRight - new Vector2d(0, this.Length * 0.120)], true);

                // Both trims of diagonal2 must use the untrimmed segment. The result is held in a
                // temporary until handle1 has also been cut from the original, so assigning it
                // straight back to diagonal2 would make handle1 come from an already shortened
                // line.
                var trimmed = TrimSegmentAt(diagonal2, diagonal1, diagonal2.EndPoint.Value);
                CSegment handle1 = TrimSegmentAt(diagonal2, blade1, diagonal2.StartPoint.Value);
                diagonal2 = trimmed;

                // Same ordering as for diagonal2: blade2 is cut against diagonal1 and against
                // blade1 from its original shape, and is replaced only afterwards.
                trimmed = TrimSegmentAt(blade2, diagonal1, blade2.EndPoint.Value);
                CSegment handle2 = TrimSegmentAt(blade2, blade1, blade2.StartPoint.Value);
                blade2 = trimmed;

                // These short edges run 0.6 Length along the top and bottom of the box, matching
                // the offsets at which the blade lines start.
                CSegment edge1 = CSegment.Create([bounds.TopLeft, bounds.TopLeft + new Vector2d(this.Length * 0.6, 0)], true);
                CSegment edge2 = CSegment.Create([bounds.BottomLeft, bounds.BottomLeft + new Vector2d(this.Length * 0.6, 0)], true);

                // Handles
                var ringTop = new CCircle { Center = bounds.TopRight, Radius = this.Length * 0.28 };
                // Each corner gets an inner ring of 0.28 Length and an outer ring of 0.69 Length;
                // for Length 10 the radii are 2.8 and 6.9.
                var ringTopOuter = new CCircle { Center = bounds.TopRight, Radius = this.Length * 0.69 };
                var ringBottom = new CCircle { Center = bounds.BottomRight, Radius = this.Length * 0.28 };
                var ringBottomOuter = new CCircle { Center = bounds.BottomRight, Radius = this.Length * 0.69 };

                // Only the lines that reach the bottom-right corner are cut back to ringBottom,
                // and only the handles are cut back to ringTop.
                diagonal1 = TrimSegmentAt(diagonal1, ringBottom, diagonal1.EndPoint.Value);
                blade1 = TrimSegmentAt(blade1, ringBottom, blade1.EndPoint.Value);

                // The null check guards against Trim returning no segment; if there is no
                // intersection, TrimSegmentAt returns handle1 unchanged.
                if (handle1 != null)
                    handle1 = TrimSegmentAt(handle1, ringTop, handle1.EndPoint.Value);

                if (handle2 != null)
                    handle2 = TrimSegmentAt(handle2, ringTop, handle2.EndPoint.Value);

                CSegment[] candidates = [
                                    diagonal1,
                                    blade1,
                                    diagonal2,
                                    blade2,
                                    handle1,
                                    handle2,
                                    edge1,
                                    edge2,
                                    ];

                // OfType drops any null entries from the array before GetPath joins the segments.
                var entities = CSegment.GetPath(candidates
                    .OfType<CSegment>()
                    .ToList(), false, true);

                this.Entities.AddRange(entities);

                this.Entities.Add(ringTop);
                this.Entities.Add(ringTopOuter);
                this.Entities.Add(ringBottom);
                this.Entities.Add(ringBottomOuter);

                // Rotation is about the local origin and has to come before the offset; doing them
                // the other way round would swing the symbol around the world origin.
                this.Entities.ForEach((entity) => entity.Rotate(default, this.Angle));
                this.Entities.ForEach((entity) => entity.Offset(this.Position));
            }
            finally
            {
                this.Unlock();
            }

            // OnCreated runs only after a full rebuild, outside the try, so it is skipped when
            // Create returns early or throws.
            this.OnCreated();
        }

        public override CEntity Clone(bool isPicking = false)
        {
            // Passing false makes the constructor call Create with the new object locked, and
            // CopyTo then copies the source's state onto it, also while locked.
            var newEntity = new CScissors(this.Position, this.Length, this.Angle, false);
            newEntity.Lock();
            try
            {
                this.CopyTo(newEntity, isPicking);
            }
            finally
            {
                newEntity.Unlock();
            }
            return newEntity;
        }

        public override void Scale(double scale)
        {
            this.Lock();
            try
            {
                // The new Length is assigned while the object is locked, and base.Scale runs only
                // after Unlock.
                this.Length = this.Length * scale;
            }
            finally
            {
                this.Unlock();
            }
            base.Scale(scale);
        }

        public override void Scale(Vector2d scale)
        {
            this.Lock();
            try
            {
                // Only the X component is used, so a non-uniform scale resizes the symbol by its
                // horizontal factor alone.
                this.Length = this.Length * scale.X;
            }
            finally
            {
                this.Unlock();
            }
            base.Scale(scale);
        }
        #endregion

        #region Privates
        /// <summary>
        /// Only the first intersection found is used; if the segment meets obj more than once, the
        /// later points are ignored.
        /// </summary>
        internal static CSegment TrimSegmentAt(CSegment segment, CObject obj, Vector2d ptNear)
        {
            List<Vector2d> autoPicks = segment.GetIntersection(obj, out _, out _);
            if (autoPicks.Count == 0)
                return segment;

            return segment.Trim(autoPicks[0], ptNear);
        }
        #endregion
    }
}
