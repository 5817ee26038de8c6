using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zenretia.Dxf;

/// <summary>
/// A DXF file read into its header values, blocks (the pieces of an AAMA/ASTM file) and entities.
/// </summary>
public class DxfDocument {

    public DxfDocument(StreamReader reader) {
        var records = new List<DxfEntity>();
        var line = 0;
        while (true) {
            var data = DxfData.Read(reader, ref line);
            if (data.Code == 999) {
                if (DxfVender.Length == 0) {
                    DxfVender = data.StringValue;
                }
            } else if (data.Code == 0) {
                if (data.StringValue == "EOF") {
                    break;
                }
                records.Add(new DxfEntity(data.StringValue));
            } else if (records.Count > 0) {
                records[^1].Add(data);
            } else {
                throw new DxfException(data);
            }
        }

        var section = string.Empty;
        var blockRecords = new Dictionary<string, DxfEntity>();
        DxfBlock? block = null;
        DxfEntity? polyline = null;
        foreach (var record in records) {
            switch (record.Type) {
                case "SECTION":
                    section = record.Name;
                    if (section == "HEADER") {
                        ReadHeader(record);
                    }
                    continue;
                case "ENDSEC":
                    section = string.Empty;
                    continue;
                case "BLOCK":
                    block = new DxfBlock(record);
                    continue;
                case "ENDBLK":
                    if (block != null) {
                        if (blockRecords.TryGetValue(block.Name, out var blockRecord)) {
                            block.Record = blockRecord;
                        }
                        BlocksSection.DxfBlockss[block.Name] = block;
                    }
                    block = null;
                    continue;
                case "VERTEX":
                    polyline?.Points.AddRange(record.Points);
                    continue;
                case "SEQEND":
                    polyline = null;
                    continue;
                case "POLYLINE":
                    polyline = record;
                    polyline.Points.Clear();
                    break;
            }
            if (section == "TABLES" && record.Type == "BLOCK_RECORD") {
                blockRecords[record.Name] = record;
            } else if (block != null) {
                block.Entities.Add(record);
            } else if (section == "ENTITIES") {
                EntitiesSection.Entities.Add(record);
            }
        }
        StyleData = new DxfStyleData(EntitiesSection.Entities);
    }

    /// <summary>
    /// The AutoCAD release that $ACADVER names, less 1000: 9 for AC1009 (R12), 0 where the file names none.
    /// </summary>
    public int Version { get; private set; }

    /// <summary>
    /// The program that wrote the file, as its first comment names it.
    /// </summary>
    public string DxfVender { get; private set; } = string.Empty;

    public DxfEntitiesSection EntitiesSection { get; } = new();

    public DxfBlocksSection BlocksSection { get; } = new();

    public DxfStyleData StyleData { get; }

    private void ReadHeader(DxfEntity header) {
        for (var i = 0; i + 1 < header.Data.Count; i += 1) {
            if (header.Data[i].Code != 9) {
                continue;
            }
            var value = header.Data[i + 1].Value?.ToString() ?? string.Empty;
            switch (header.Data[i].StringValue) {
                case "$ACADVER" when value.StartsWith("AC", StringComparison.OrdinalIgnoreCase) && int.TryParse(value[2..], out var version):
                    Version = version - 1000;
                    break;
                case "$DWGCODEPAGE":
                    EntitiesSection.StandardEncoding = value;
                    break;
            }
        }
    }

}
