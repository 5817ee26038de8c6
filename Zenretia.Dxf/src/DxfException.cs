using System;

namespace Zenretia.Dxf;

/// <summary>
/// Thrown when a DXF file holds a group that can't be read.
/// </summary>
public class DxfException : Exception {

    public DxfException(DxfData data)
        : base($"Invalid DXF group at line {data.Line}: {data}") {
    }

}
