using System.Collections.Generic;

internal sealed record PartRecord(
    string Id,
    string Name,
    double Width,
    double Margin,
    IReadOnlyList<PartIdentity> Sizes,
    double Length,
    double Yield,
    bool IsComplete,
    bool HasOverlap,
    bool HasOutOfMarkerPiece);
