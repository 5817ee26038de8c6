/*
 * Converts NetTopologySuite envelopes and geometries to BoundsD, returning BoundsD.Empty for a
 * null envelope or an empty geometry.
 */
using NetTopologySuite.Geometries;

namespace Zenretia.Geometrics;

public static class GeometryBoundsExtensions
{
    public static BoundsD GetBounds(this Envelope envelope) => envelope.IsNull ? BoundsD.Empty :
        new(envelope.MinX, envelope.MinY, envelope.MaxX, envelope.MaxY);

    public static BoundsD GetBounds(this Geometry geometry) => geometry.IsEmpty ? BoundsD.Empty :
        geometry.EnvelopeInternal.GetBounds();
}
