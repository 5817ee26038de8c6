using Zenretia.CAD.Models;

namespace Zenretia.Nest.IO;

/// <summary>How the ends of a path connect: one straight line, or a closed outline.</summary>
public static class Connects
{
    public static bool IsLine(CPath path) => path.IsLine;

    public static bool IsPolygon(CPath path) => path.IsClosed;
}
