using System.Collections.Generic;

internal sealed record PartRecord(
    string Name,
    string Code,
    double Width,
    double Height,
    IReadOnlyList<PartIdentity> Outline,
    double Clearance,
    double Weight,
    bool AllowRotation,
    bool AllowMirror,
    bool Locked);
