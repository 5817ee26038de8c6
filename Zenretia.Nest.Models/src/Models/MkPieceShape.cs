using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models;

public class MkPieceShape
{
    public long ID { get; } = UniqueID.Generate();

    public MkSurface Surface { get; private set; }
    public List<LineSegment> GrainLines { get; private set; }
    public List<LineSegment> MirrorLines { get; private set; }
    public List<MkNotch> Notches { get; private set; }
    public List<MkDrillHole> DrillHoles { get; private set; }
    public List<Geometry> Internals { get; private set; }
    public List<Geometry> InternalCuts { get; private set; }
    public List<Geometry> SewLines { get; private set; }
    public List<MkAnnotation> Annotations { get; private set; }
    public BoundsD Bounds { get; private set; }
    public bool IsValid { get; }

    public MkPieceShape(
        MkSurface surface,
        IEnumerable<LineSegment> grainlines,
        IEnumerable<LineSegment> mirrorLines,
        IEnumerable<MkNotch> notches,
        IEnumerable<MkDrillHole> drillHoles,
        IEnumerable<Geometry> internals,
        IEnumerable<Geometry> internalCuts,
        IEnumerable<Geometry> sewLines,
        IEnumerable<MkAnnotation> annotations)
    {
        ArgumentNullException.ThrowIfNull(surface, nameof(surface));

        Surface = surface;
        GrainLines = [.. grainlines];
        MirrorLines = [.. mirrorLines];
        Notches = [.. notches];
        DrillHoles = [.. drillHoles];
        Internals = [.. internals];
        InternalCuts = [.. internalCuts];
        SewLines = [.. sewLines];
        Annotations = [.. annotations];

        SetNotchBelonging();
        Bounds = UpdateBounds();
        IsValid = UpdateIsValid();
    }

    public MkPieceShape(double width, double height)
    {
        Coordinate[] defaultshel =
        [
            new(0, 0),
            new(width, 0),
            new(width, height),
            new(0, height),
            new(0,0)
        ];

        Polygon defaultshape = new Polygon(new LinearRing(defaultshel));

        Surface = new(defaultshape);
        GrainLines = [];
        MirrorLines = [];
        Notches = [];
        DrillHoles = [];
        Internals = [];
        InternalCuts = [];
        SewLines = [];
        Annotations = [];

        SetNotchBelonging();
        Bounds = UpdateBounds();
        IsValid = UpdateIsValid();
    }

    private bool UpdateIsValid()
    {
        if (Surface.Shape.IsEmpty)
        {
            return false;
        }

        if (!Surface.Shape.IsValid)
        {
            return false;
        }

        return true;
    }

    private BoundsD UpdateBounds()
    {
        var result = Surface.Shape.GetBounds();

        foreach (var i in GrainLines)
        {
            result.Expand(i.GetBounds());
        }

        foreach (var i in MirrorLines)
        {
            result.Expand(i.GetBounds());
        }

        foreach (var i in Notches)
        {
            result.Expand(i.Shape.GetBounds());
        }

        foreach (var i in DrillHoles)
        {
            result.Expand(i.Shape.GetBounds());
        }

        foreach (var i in Internals)
        {
            result.Expand(i.GetBounds());
        }

        foreach (var i in InternalCuts)
        {
            result.Expand(i.GetBounds());
        }

        foreach (var i in SewLines)
        {
            result.Expand(i.GetBounds());
        }

        return result;
    }

    private void SetNotchBelonging()
    {
        LineString shelledge = Surface.Shape.ExteriorRing;

        foreach (var i in Notches)
        {
            if (i.Point.ToPoint().IsWithinDistance(shelledge, 1))
            {
                i.Belonging = MkNotchBelonging.Boundary;
            }
            else
            {
                i.Belonging = MkNotchBelonging.None;
            }
        }
    }

    public void ApplyTransform(Matrix3x2d m)
    {
        AffineTransformation transformConverter = m.ToAffineTransformation();
        Surface.ApplyTransform(transformConverter);

        GrainLines = [.. GrainLines.Select(i => i.Transform(m))];
        MirrorLines = [.. MirrorLines.Select(i => i.Transform(m))];
        DrillHoles = [.. DrillHoles.Select(i => i.Transform(m))];
        Internals = [.. Internals.Select(i => i.Transform(m))];
        InternalCuts = [.. InternalCuts.Select(i => i.Transform(m))];
        SewLines = [.. SewLines.Select(i => i.Transform(m))];
        Annotations = [.. Annotations.Select(i => i.Transform(m))];

        foreach (var i in Notches)
        {
            i.Transform(m);
        }

        Bounds = UpdateBounds();
    }

    public double GetInitialAngle(double? sampleAngle)
    {
        if (GrainLines.Count > 0)
        {
            return AngleUtility.ToDegrees(-AngleUtility.Normalize(GrainLines[0].Angle));
        }

        if (sampleAngle.HasValue)
        {
            return sampleAngle.Value;
        }

        return 90d;
    }

    public double GetRotationStep()
    {
        if (GrainLines.Count == 0)
        {
            return 90d;
        }
        else if (GrainLines.Count == 1)
        {
            return 90d;
        }
        else if (GrainLines.Count == 2)
        {
            return 90d;
        }

        return 90d;
    }

    public MkSurface Polygon => Surface;

    public MkSurface Outline => Surface;

    public Geometry Geometry => Surface.Polygon;

    public long Key => ID;

    public List<LineSegment> MkGrainline => GrainLines;

    /// <summary>The lines drawn inside the piece: its grain lines, drawn as arrows.</summary>
    public List<LineSegment> MkInternals => GrainLines;

    public List<Geometry> MkSewLines => SewLines;

    public List<Geometry> MkInternalCuts => InternalCuts;

    public List<MkNotch> MkNotches => Notches;

    /// <summary>The lines cut inside the piece.</summary>
    public List<Geometry> IntoBoudariesAndInternalLinesIntoArray() => Internals;

    /// <summary>The outline of the piece.</summary>
    public SkiaSharp.SKPath GetSKPath() => Zenretia.Nest.Painting.PaintingExtensions.GetSKPath([Surface.Polygon]);

    /// <summary>The area of this shape over the area of the sample size's shape.</summary>
    public double GetGradeFactor(MkPiece? sample) => sample?.Shape is { } s && s.Surface.Area > 0 ? Surface.Area / s.Surface.Area : 1.0;

    public void Transform(Matrix3x2d m) => ApplyTransform(m);

    /// <summary>The initial angle of a graded piece, from the sample's when its shape has no grain line.</summary>
    public double GetWeight(double? sampleAngle) => GetInitialAngle(sampleAngle);

    public static MkPieceShape From(Zenretia.CAD.Models.CPiece piece) => Zenretia.Nest.IO.MkPieceShapeBuilder.MakePieceShape(piece);
}
