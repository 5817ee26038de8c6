using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenretia.CAD.IO;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.IO;

public class NestJsonWriter(Stream stream) : JsonWriter(stream)
{
    public void Write(MkMarker marker)
    {
        Writer.WriteStartObject();

        WriteProperty("shapeType", marker.ShapeType);
        WriteArray("parts", marker.Parts);
        WriteArray("labels", marker.Labels);
        WriteProperty(nameof(marker.Pos), marker.Pos);
        WriteProperty(nameof(marker.Radius), marker.Radius);
        WriteProperty(nameof(marker.Rotation), marker.Rotation);
        WriteProperty(nameof(marker.Destinations), marker.Destinations);
        WriteProperty(nameof(marker.Width), marker.Width);
        WriteProperty(nameof(marker.Length), marker.Length);
        WriteProperty("sizeGroups", marker.SizeGroups);
        Write("size", marker.Size);
        WriteArray("items", marker.Items.ToArray());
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

        WriteProperty(nameof(part.Labels), part.Labels);
        WriteProperty(nameof(part.Name), part.Name);
        WriteProperty(nameof(part.Width), part.Width);
        WriteProperty(nameof(part.Height), part.Height);
        Write("date", part.Date);
        Write("size", part.Size);
        WriteProperty("destination", part.Destination);
        WriteProperty("webbing", part.Webbing);
        WriteProperty("meta", part.Meta);
        WriteProperty(nameof(part.Glazing), part.Glazing);
        WriteProperty(nameof(part.Polygon), part.Polygon);
        if (part.IsOriginal)
            WriteProperty("original", (object?)null);
        else
            Write("original", part.Original);
        Writer.WriteEndObject();
    }

    void WriteInstance(MkPart part)
    {
        Writer.WriteStartObject();

        WriteProperty("id", Map.Count);
        Map[new object()] = Map.Count;
        WriteProperty("objectType", NestObjectType.Instance);
        Write("part", part);
        WriteProperty(nameof(part.Pos), part.Pos);
        WriteProperty(nameof(part.Rotation), part.Rotation);
        WriteProperty(nameof(part.IsFlipped), part.IsFlipped);
        WriteProperty(nameof(part.Count), part.Count);
        WriteProperty(nameof(part.IsLocked), part.IsLocked);
        WriteProperty(nameof(part.Priority), part.Priority);
        WriteProperty(nameof(part.Margin), part.Margin);
        WriteProperty(nameof(part.AllowFlip), part.AllowFlip);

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
        WriteProperty("part", sizeGroup.MkPart);
        WriteProperty("line", sizeGroup.Width);
        WriteProperty("thickness", sizeGroup.Height);
        WriteProperty(nameof(sizeGroup.Count), sizeGroup.Count);
        Writer.WriteEndObject();
    }

    void Write(string name, MkSizeBundle sizeBundle)
    {
        Writer.WritePropertyName(name);

        Writer.WriteStartObject();
        WriteProperty("items", sizeBundle.Items);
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
        Write("value", sizeBundle.Value);
        Writer.WriteEndObject();
    }

    void Write(string? name, MkSize size)
    {
        if (WriteIndexOrDefinition(name, size))
            return;

        WriteProperty(nameof(size.Name), size.Name);
        WriteProperty("sizeGroup", size.SizeGroup);
        WriteProperty(nameof(size.Options), size.Options);
        Writer.WriteEndObject();
    }

    void Write(string name, SizeBundleItem item)
    {
        Writer.WritePropertyName(name);

        Writer.WriteStartObject();
        WriteProperty(nameof(item.Count), item.Count);
        WriteProperty(nameof(item.OrderPriorityDate), item.OrderPriorityDate);
        WriteProperty(nameof(item.ArrivalDate), item.ArrivalDate);
        Writer.WriteEndObject();
    }

    void Write(MkPart part) => Write(null, part);
}
