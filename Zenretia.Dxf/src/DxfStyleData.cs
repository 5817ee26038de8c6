using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zenretia.Dxf;

/// <summary>
/// The style's system text of an AAMA/ASTM file: the "Key: value" texts of the ENTITIES section.
/// </summary>
public class DxfStyleData {

    public DxfStyleData(IEnumerable<DxfEntity> entities) {
        var list = entities.ToList();
        string Text(string key) => Annotation(list, key) ?? string.Empty;
        StyleName = Text("Style Name");
        var date = $"{Text("Creation Date")} {Text("Creation Time")}".Trim();
        if (DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTime)) {
            CreationDateTime = dateTime;
        }
        Author = Text("Author");
        Website = Text("Website");
        Designer = Text("Designer");
        Product = Text("Product");
        Version = Text("Version");
        GradeRuleTable = Text("Grading Rule Table");
        SizeList = Text("Size List");
        SampleSize = Text("Sample Size");
        Units = Text("Units");
        ASTMVersion = list.Where(e => e.Type == "TEXT").Select(e => e.Text)
            .FirstOrDefault(t => t.StartsWith("ASTM", StringComparison.OrdinalIgnoreCase)) ?? string.Empty;
        CurveTolerance = Text("Curve Tolerance");
        TextEncoding = Text("Text Encoding");
        MaterialList = Text("Material List");
    }

    public string StyleName { get; set; }

    public DateTime CreationDateTime { get; set; } = DateTime.Now;

    public string Author { get; set; }

    public string Website { get; set; }

    public string Designer { get; set; }

    public string Product { get; set; }

    public string Version { get; set; }

    public string GradeRuleTable { get; set; }

    public string SizeList { get; set; }

    public string SampleSize { get; set; }

    public string Units { get; set; }

    public string ASTMVersion { get; set; }

    public string CurveTolerance { get; set; }

    public string TextEncoding { get; set; }

    public string MaterialList { get; set; }

    /// <summary>
    /// The value of the first TEXT "<paramref name="key"/>: value" among <paramref name="entities"/>.
    /// </summary>
    public static string? Annotation(IEnumerable<DxfEntity> entities, string key) =>
        entities.Where(e => e.Type == "TEXT").Select(e => e.Text)
            .Where(t => t.StartsWith(key + ":", StringComparison.OrdinalIgnoreCase))
            .Select(t => t[(key.Length + 1)..].Trim())
            .FirstOrDefault();

}
