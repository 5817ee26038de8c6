using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenretia.CAD.IO;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.IO;

public partial class NestJsonWriter(Stream stream) : JsonWriter(stream)
{
    public void Write(MkMarker marker)
    {
        Writer.WriteStartObject();

        WriteProperty("size_items", marker.Material);
        WriteProperty("partShapes", marker.Width);
        WriteProperty("description", marker.MaxLength);
        WriteProperty("tool_items", marker.Margin);
        WriteProperty("sheet_number", marker.WidthUnit);
        WriteProperty("priority", marker.MaxLengthUnit);
        WriteProperty("variant", marker.MarginUnit);
        Write("match_key", marker.SizeBundle);
        WriteProperty("size_groups", marker.SizeGroups);
        WriteArray("single_parts", marker.Parts.Where(p => p.IsMaster).ToArray());
        WriteArray("pieces", marker.Places);
        WriteArray("placements", marker.ExcludedParts.ToArray());
        Writer.WriteEndObject();
    }

    bool WriteIndexOrDefinition(string? name, object? value)
    {
        if (string.IsNullOrEmpty(name))
        {
            Writer.WriteStartObject();
        }
        else
        {
            Writer.WriteStartObject(name);
        }

        if (Map.TryGetValue(value, out var index))
        {
            WriteProperty("index", index);
            Writer.WriteEndObject();
            return true;
        }
        else
        {
            WriteProperty("id", Map.Count);
            WriteProperty("objectType", GetPartOrSizeType(value));
            Map[value] = Map.Count;
            return false;
        }
    }

    NestObjectType GetPartOrSizeType(object item) =>
        item is MkPart ? NestObjectType.Part :
        item is MkSize ? NestObjectType.Size :
        item is MkPieceShape ? NestObjectType.Piece :
        throw new InvalidOperationException();

    void WriteArray(string name, MkPart[] parts)
    {
        Writer.WritePropertyName(name);

        Writer.WriteStartArray();
        parts.ForEach(Write);
        Writer.WriteEndArray();
    }

    void WriteArray(string name, IEnumerable<MkPart> parts)
    {
        Writer.WritePropertyName(name);

        Writer.WriteStartArray();
        parts.ForEach(WriteInstance);
        Writer.WriteEndArray();
    }

    void Write(string? name, MkPart part)
    {
        if (WriteIndexOrDefinition(name, part))
            return;

        WriteProperty("count", part.Multiplicity);
        WriteProperty("quantity", part.DefaultAngle);
        Write("size", part.Size);
        WriteShape("shape", part);
        WriteState(part);
        Writer.WriteEndObject();
    }

    void WriteInstance(MkPart part)
    {
        Writer.WriteStartObject();

        WriteProperty("id", Map.Count);
        Map[new object()] = Map.Count;
        WriteProperty("objectType", NestObjectType.Place);
        Write("part", part.Master);
        WriteProperty("angle", part.PlaceAngle);
        WriteProperty("x", part.Offset64.X);
        WriteProperty("y", part.Offset64.Y);
        WriteProperty("locked", part.IsLocked);
        WriteProperty("region", part.RegionIndex);
        WriteProperty("partIndex", part.PartIndex);
        WriteProperty("placeIndex", part.PlaceIndex);
        WriteProperty("manual", part.IsPlaceAngleManual);
        WriteProperty("flipped", part.IsPlaceFlipped);

        Writer.WriteEndObject();
    }

    void WriteProperty(string name, MkSizeGroup[][] sizeGroup)
    {
        Writer.WritePropertyName(name);

        Writer.WriteStartArray();
        sizeGroup.ForEach(Write);
        Writer.WriteEndArray();
    }

    void Write(MkSizeGroup[] sizeGroup)
    {
        Writer.WriteStartArray();
        sizeGroup.ForEach(Write);
        Writer.WriteEndArray();
    }

    void Write(MkSizeGroup sizeGroup)
    {
        Writer.WriteStartObject();
        WriteProperty("name", sizeGroup.Size);
        WriteProperty("priority", sizeGroup.Quantity);
        WriteProperty("cacheable", sizeGroup.IsNormal);
        WriteProperty("color", sizeGroup.Color);
        Writer.WriteEndObject();
    }

    void Write(string name, MkSizeBundle sizeBundle)
    {
        Writer.WritePropertyName(name);

        Writer.WriteStartObject();
        WriteProperty("materials", sizeBundle.Items);
        Writer.WriteEndObject();
    }

    void WriteProperty(string name, Dictionary<MkSize, SizeBundleItem> sizeBundle)
    {
        Writer.WritePropertyName(name);

        Writer.WriteStartArray();
        sizeBundle.ForEach(Write);
        Writer.WriteEndArray();
    }

    void Write(KeyValuePair<MkSize, SizeBundleItem> sizeBundle)
    {
        Writer.WriteStartObject();
        Write("size", sizeBundle.Key);
        Write("volume", sizeBundle.Value);
        Writer.WriteEndObject();
    }

    void Write(string? name, MkSize size)
    {
        if (WriteIndexOrDefinition(name, size))
            return;

        WriteProperty("name", size.Name);
        WriteProperty("cacheable", size.IsSample);
        WriteProperty("color", size.Color);
        Writer.WriteEndObject();
    }

    void Write(string name, SizeBundleItem item)
    {
        Writer.WritePropertyName(name);

        Writer.WriteStartObject();
        WriteProperty("price", item.Total);
        WriteProperty("limit", item.Normal);
        WriteProperty("stock", item.Reverse);
        Writer.WriteEndObject();
    }

    void Write(MkPart part) => Write(null, part);
}
