using System.Collections.Generic;
using System.Linq;

namespace Zenretia.Dxf;

/// <summary>
/// The ENTITIES section: the entities outside blocks (inserts and the style's texts).
/// </summary>
public class DxfEntitiesSection {

    public List<DxfEntity> Entities { get; } = [];

    /// <summary>
    /// The code page that the header's $DWGCODEPAGE names, as "ANSI_1252".
    /// </summary>
    public string? StandardEncoding { get; set; }

    public int GetCodepage() =>
        int.TryParse(new string((StandardEncoding ?? string.Empty).Reverse().TakeWhile(char.IsDigit).Reverse().ToArray()), out var codepage) ? codepage : 0;

}

/// <summary>
/// The BLOCKS section: the blocks by name.
/// </summary>
public class DxfBlocksSection {

    public Dictionary<string, DxfBlock> DxfBlockss { get; } = [];

}
