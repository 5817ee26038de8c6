using System.ComponentModel;
using Zenretia.Common;
using Zenretia.Geometrics;

namespace Zenretia.CAD.Models;

public abstract class CCurve : CEntity {
    private double? cachedLength;

    // The stroke and arrow settings that paths and conics carry.
    public double Thickness { get; set; }
    public double FrontArrowSize { get; set; }
    public double FrontArrowAngle { get; set; }
    public ARROW_TYPE FrontArrowSymbol { get; set; }
    public double BackArrowSize { get; set; }
    public double BackArrowAngle { get; set; }
    public ARROW_TYPE BackArrowSymbol { get; set; }

    [CategoryAttribute("Geometry")]
    [System.ComponentModel.DataAnnotations.DisplayAttribute(Order = 11)]
    public double Length {
        // Computed once by GetLength, then served from the cache until InvalidateGeometry clears
        // it.
        get {
            var n = cachedLength;
            var m = 0.0;
            if (!n.HasValue) {
                        m = this.GetLength();
                        cachedLength = new double?(m);
                        return m;
                    }
            return n.GetValueOrDefault();
        }
    }
    protected internal override void InvalidateGeometry() {
        // Geometry changed, so the next Length read recomputes.
        cachedLength = default(double?);
        base.InvalidateGeometry();
    }
    protected abstract double GetLength();
    public abstract bool IsClosed {
        get;
    }

    /// <summary>The flattening step the edges of this curve are drawn with; null takes the caller's scale.</summary>
    public double? MaxFlatness { get; set; }

    /// <summary>Reverses segment when it runs the other way along the same route as reference.</summary>
    public static void RefreshDirection(CSegment segment, CSegment reference)
    {
        if (segment.Start is { } s && reference.End is { } e && reference.Start is { } rs
            && (s - e).Length <= IntConstants.DoubleConstant(9) && (s - rs).Length > IntConstants.DoubleConstant(9))
            segment.Reverse();
    }
}
