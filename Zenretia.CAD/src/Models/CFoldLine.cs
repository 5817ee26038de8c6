/*
 * Builds a fold-line symbol from a position and two endpoints. Its geometry is two arcs: one made
 * by Arc.Create from the position and both endpoints, and a clone of it whose radius is the first
 * radius negated and divided by a constant. Assigning either endpoint through its property
 * triggers a geometry recalculation, and Data exposes both endpoints as JSON. Every transform
 * holds IsCreating while it moves the base symbol and the endpoints, so Create, which returns
 * early while that flag is set, does not rebuild once per setter; the geometry is recalculated
 * after the flag is cleared.
 */
using System.Text.Json;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public class CFoldLine : CSymbol
    {
        private Vector2d startPoint;
        private Vector2d endPoint;

        public Vector2d StartPoint
        {
            get
            {
                return this.startPoint;
            }
            set
            {
                // Geometry is recalculated only when SetProperty returns true for the new start
                // point.
                if (this.SetProperty(ref this.startPoint, value, ResourceStrings.GetString("", 60441)))
                {
                    this.RecalculateGeometry();
                }
            }
        }

        public Vector2d EndPoint
        {
            get
            {
                return this.endPoint;
            }
            set
            {
                if (this.SetProperty(ref this.endPoint, value, ResourceStrings.GetString("", 61594)))
                {
                    this.RecalculateGeometry();
                }
            }
        }

        public override string Data
        {
            get
            {
                // The start point is element 0 and the end point element 1 of the serialized
                // array, written with the Dxf options.
                var points = new[] { this.StartPoint, this.EndPoint };
                return JsonSerializer.Serialize(points, JsonOptions.Dxf);
            }
        }

        public CFoldLine(
            Vector2d position, Vector2d startPoint, Vector2d endPoint,
            double angle = 0, bool bCreate = true, CHandle? handle = null) :
            base(CSymbolType.FoldingLine, position, angle, handle)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;

            // With bCreate false the flag is true during this first recalculation, so Create
            // returns at once and no arcs are built; Clone relies on this before it calls CopyTo.
            this.IsCreating = !bCreate;
            try
            {
                this.RecalculateGeometry();
            }
            finally
            {
                this.IsCreating = false;
            }
        }

        protected override void Create()
        {
            // This guard is what lets constructors, Clone and the transforms suppress rebuilding
            // while they change several values.
            if (this.IsCreating)
            {
                return;
            }

            this.IsCreating = true;
            try
            {
                // Clearing first makes each call replace the two arcs instead of adding more.
                this.Segments.Clear();

                var foldLineArc = Arc.Create(this.Position, this.StartPoint, this.EndPoint, true);
                var mirrorArc = (Arc)foldLineArc.Clone(false);
                // The second arc keeps the first arc's other settings, but its radius is the first
                // radius negated and divided by the constant, so it has the opposite sign.
                mirrorArc.Radius = -foldLineArc.Radius / IntConstants.DoubleConstant(17);

                this.Segments.Add(foldLineArc);
                this.Segments.Add(mirrorArc);
            }
            finally
            {
                this.IsCreating = false;
            }


            // Update runs after the flag is cleared and only when Create got past its guard.
            this.Update();
        }

        public override CEntity Clone(bool isPicking = false)
        {
            // Passing false builds no arcs, and the flag is held on the clone while CopyTo runs,
            // so Create stays suppressed.
            var res = new CFoldLine(this.Position, this.StartPoint, this.EndPoint, this.Angle, false);
            res.IsCreating = true;
            try
            {
                this.CopyTo(res, isPicking);
            }
            finally
            {
                res.IsCreating = false;
            }
            return res;
        }
        public override void Transform(Matrix3x2d m)
        {
            this.IsCreating = true;
            try
            {
                // The base symbol moves first, then both endpoints go through the same matrix, so
                // position and endpoints stay in one frame.
                base.Transform(m);


                this.StartPoint = this.StartPoint * m;
                this.EndPoint = this.EndPoint * m;
            }
            finally
            {
                this.IsCreating = false;
            }

            this.RecalculateGeometry();
        }
        public override void Translate(Vector2d v)
        {
            this.IsCreating = true;
            try
            {
                base.Translate(v);

                this.StartPoint = this.StartPoint + v;
                this.EndPoint = this.EndPoint + v;
            }
            finally
            {
                this.IsCreating = false;
            }

            this.RecalculateGeometry();
        }
        public override void Rotate(Vector2d v, double r)
        {
            this.IsCreating = true;
            try
            {
                base.Rotate(v, r);


                // Each endpoint is shifted so v is the origin, rotated by r, and shifted back,
                // which rotates it about v.
                this.StartPoint = (this.StartPoint - v).Rotate(r) + v;
                this.EndPoint = (this.EndPoint - v).Rotate(r) + v;
            }
            finally
            {
                this.IsCreating = false;
            }

            this.RecalculateGeometry();
        }
        public override void Scale(double scale)
        {
            this.IsCreating = true;
            try
            {
                // The endpoints are scaled about the origin; base.Scale runs after the flag is
                // cleared, and there is no separate RecalculateGeometry call here.
                this.StartPoint = this.StartPoint * scale;
                this.EndPoint = this.EndPoint * scale;
            }
            finally
            {
                this.IsCreating = false;
            }

            base.Scale(scale);
        }
        public override void Scale(Vector2d scale)
        {
            this.IsCreating = true;
            try
            {
                this.StartPoint = this.StartPoint.Scale(scale);
                this.EndPoint = this.EndPoint.Scale(scale);
            }
            finally
            {
                this.IsCreating = false;
            }

            base.Scale(scale);
        }
        public override void Mirror(Vector2d v0, Vector2d v1)
        {
            Vector2d startPoint = default;
            Vector2d endPoint = default;

            this.IsCreating = true;
            try
            {
                base.Mirror(v0, v1);
                // The mirrored endpoints are swapped, so the new start is the image of the old end
                // and the new end is the image of the old start.
                endPoint = this.EndPoint.Mirror(v0, v1);
                startPoint = this.StartPoint.Mirror(v0, v1);

                this.EndPoint = startPoint;
                this.StartPoint = endPoint;
            }
            finally
            {
                this.IsCreating = false;
            }

            this.RecalculateGeometry();
        }
    }
}
