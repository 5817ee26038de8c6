using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenretia.Dxf;

/// <summary>
/// One DXF record: the group "0 Type" and the groups that follow it
/// (an entity, a block or table entry, or a section mark).
/// </summary>
public class DxfEntity {

    public DxfEntity(string type) {
        Type = type;
    }

    public string Type { get; }

    public List<DxfData> Data { get; } = [];

    public List<(double X, double Y)> Points { get; } = [];

    public string Layer => Get(8) ?? DxfAstmLayers.None;

    public string Name => Get(2) ?? string.Empty;

    public string Text => Get(1) ?? string.Empty;

    public bool Closed => Data.FirstOrDefault(d => d.Code == 70)?.Value is short flags && (flags & 1) != 0;

    public string? Get(short code) =>
        Data.FirstOrDefault(d => d.Code == code)?.Value?.ToString();

    public void Add(DxfData data) {
        Data.Add(data);
        if (data.Code is 10 or 11) {
            Points.Add((data.DoubleValue, 0));
        } else if (data.Code is 20 or 21 && Points.Count > 0) {
            Points[^1] = (Points[^1].X, data.DoubleValue);
        }
    }

    /// <summary>
    /// The value at <paramref name="index"/> of the extended data that application <paramref name="app"/> wrote
    /// (the groups after its 1001 group); an empty group where there is none.
    /// </summary>
    public DxfData GetXData(string app, int index) {
        var start = Data.FindIndex(d => d.Code == 1001 && string.Equals(d.StringValue, app, StringComparison.OrdinalIgnoreCase));
        if (start >= 0) {
            var values = Data.Skip(start + 1).TakeWhile(d => d.Code != 1001).ToList();
            if (index >= 0 && index < values.Count) {
                return values[index];
            }
        }
        return new DxfData();
    }

}
