/*
 * Builds a punch-hole symbol whose geometry is a single circle of radius Radius, placed by Angle
 * and Position, on a layer of type Penetration. Setting Radius triggers a geometry recalculation,
 * Data serializes only the radius, and both Scale overloads change Radius while IsCreating is held
 * before calling the base scale. Shapes and GetShape both expose the symbol's Entities collection.
 */
using System.Text.Json;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public class CPunchHole : CSymbol
    {
        private double radius;

        public double Radius
        {
            get
            {
                return this.radius;
            }
            set
            {
                if (this.SetProperty(ref this.radius, value, ResourceStrings.GetString("", 63641)))
                {
                    this.RecalculateGeometry();
                }
            }
        }

        public override string Data
        {
            get
            {
                return JsonSerializer.Serialize(this.Radius);
            }
        }

        public CPunchHole(
            Vector2d position, double radius,
            double angle = 0, bool bCreate = true, CHandle? handle = null) :
            base(CSymbolType.PunchHole, position, angle, handle)
        {
            this.radius = radius;
            // A new CLayer built from the current layer, with Type set to Penetration, replaces
            // the layer before the first geometry recalculation.
            this.Layer = new CLayer(this.Layer) { Type = CLayerType.Penetration };

            // With bCreate false the flag is set during this recalculation, so Create returns
            // early and no circle is built.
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
            // A zero radius returns before Segments is cleared, so any earlier circle stays in
            // place.
            if (this.IsCreating || this.Radius == 0.0)
            {
                return;
            }

            this.IsCreating = true;
            try
            {
                this.Segments.Clear();

                var circle = new CCircle(null);
                circle.Radius = this.Radius;

                // The circle is rotated about the origin by Angle and then moved by Position, the
                // same order CPerpendicular uses.
                circle.Rotate(default, this.Angle);
                circle.Translate(this.Position);

                this.Segments.Add(circle);
            }
            finally
            {
                this.IsCreating = false;
            }

            this.Update();
        }

        public override CEntity Clone(bool isPicking = false)
        {
            var res = new CPunchHole(this.Position, this.Radius,
                this.Angle, false);

            // The flag is held on the clone while CopyTo runs, so Create stays suppressed during
            // the copy.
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
        public override void Scale(double scale)
        {
            this.IsCreating = true;
            try
            {
                // The radius is multiplied directly; for example, a radius of 2 scaled by 3
                // becomes 6.
                this.Radius = this.Radius * scale;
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
                // Only the X factor is used, so a scale of (2,5) doubles Radius and ignores Y.
                this.Radius = this.Radius * scale.X;
            }
            finally
            {
                this.IsCreating = false;
            }

            base.Scale(scale);
        }

        /// <summary>
        /// Shapes and GetShape both return the same Entities collection, once as a list and once as
        /// an enumerable.
        /// </summary>
        public IList<CEntity> Shapes => this.Entities;

        public IEnumerable<CEntity> GetShape() => this.Entities;
    }
