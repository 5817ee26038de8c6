/*
 * Builds a perpendicular symbol: an L-shaped polyline whose two arms, each Length long, meet at
 * the symbol's Position, turned by Angle. Setting Length triggers a geometry recalculation, and
 * Data gives Length alone as JSON. Both Scale overloads change Length while IsCreating is held and
 * then call the base scale.
 */
using System.Text.Json;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public class CPerpendicular : CSymbol
{
    private double length;

    public double Length
    {
        get
        {
            return this.length;
        }
        set
        {
            if (this.SetProperty(ref this.length, value, ResourceStrings.GetString("", 60720)))
            {
                this.RecalculateGeometry();
            }
        }
    }

    public override string Data
    {
        get
        {
            return JsonSerializer.Serialize(this.Length);
        }
    }

    public CPerpendicular(
        Vector2d position, double length,
        double angle = 0, bool bCreate = true, CHandle? handle = null) :
        base(CSymbolType.Perpendicular, position, angle, handle)
    {
        this.length = length;

        // With bCreate false the flag is set during this recalculation, so Create returns early
        // and no polyline is built.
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
        // A zero length returns before Segments is cleared, so any earlier segments stay in place.
        if (this.IsCreating || this.Length == 0.0)
        {
            return;
        }

        this.IsCreating = true;
        try
        {
            this.Segments.Clear();

            // The vertices run from the end of the horizontal arm to the corner, down the vertical
            // arm and back to the corner; for Length 5, Angle 0 and Position (10,10) they end at
            // (15,10), (10,10), (10,5), (10,10).
            var v = new[]{
                        new Vector2d(this.Length, 0),
                        default,
                        new Vector2d(0, -this.Length),
                        default
                    };
            var path = CPath.CreatePolyline(v, false);

            // Rotating about the origin before translating makes the corner the pivot, and the
            // corner then lands on Position.
            path.Rotate(default, this.Angle);
            path.Translate(this.Position);

            this.Segments.Add(path);
        }
        finally
        {
            this.IsCreating = false;
        }

        this.Update();
    }

    public override CEntity Clone(bool isPicking = false)
    {
        var res = new CPerpendicular(this.Position, this.Length,
            this.Angle, false);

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
            this.Length = this.Length * scale;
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
            // Only the X factor is used, so a scale of (2,3) doubles Length.
            this.Length = this.Length * scale.X;
        }
        finally
        {
            this.IsCreating = false;
        }

        base.Scale(scale);
    }
}
