using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenretia.Dxf;

/// <summary>
/// A block of the BLOCKS section: in an AAMA/ASTM file, one pattern piece and its entities by layer.
/// </summary>
public class DxfBlock {

    public DxfBlock(DxfEntity header) {
        Header = header;
        Record = header;
    }

    public DxfEntity Header { get; }

    /// <summary>
    /// The block's record: its BLOCK_RECORD table entry where the file has one, else its BLOCK group.
    /// </summary>
    public DxfEntity Record { get; set; }

    public string Name => Header.Name;

    public string Layer => Header.Layer;

    public List<DxfEntity> Entities { get; } = [];

    public string Size => DxfStyleData.Annotation(Entities, "Size") ?? string.Empty;

}
