using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using SkiaSharp;
using Zenretia.CAD.IO;
using Zenretia.CAD.Models;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.IO
{
    public partial class NestJsonReader(byte[] body)
        : JsonReader(body, new())
    {
        private readonly Dictionary<CPiece, MkPieceShape> pieceShapes = [];

        public MkMarker Read()
        {
            JsonElement root = Root;

            string label = root.GetProperty("size_items").GetString();
            double firstValue = root.GetProperty("partShapes").GetDouble();
            double secondValue = root.GetProperty("description").GetDouble();
            double thirdValue = root.GetProperty("tool_items").GetDouble();

            int sheetNumber = root.TryGetProperty("sheet_number", out JsonElement sheetElement)
                ? sheetElement.GetInt32()
                : -1;
            int priority = root.TryGetProperty("priority", out JsonElement priorityElement)
                ? priorityElement.GetInt32()
                : -1;
            int variant = root.TryGetProperty("variant", out JsonElement variantElement)
                ? variantElement.GetInt32()
                : -1;

            MkSizeBundle sizeBundle = ReadSizeBundle(root.GetProperty("match_key"));
            MkSizeGroup[][] sizeGroups = ReadSizeGroupRows(root.GetProperty("size_groups"));

            List<MkPart> auxParts = [];

            if (root.TryGetProperty("auxParts", out JsonElement auxElement))
            {
                auxParts = [.. auxElement.EnumerateArray().Select(ReadPart)];
            }

            List<MkPart> parts = [.. ReadParts(root.GetProperty("single_parts"))];

            if (root.TryGetProperty("sub_parts", out JsonElement subElement))
            {
                foreach (KeyValuePair<MkPart, MkPart> link in ReadPartLinks(subElement))
                {
                    link.Value.IsSubPart = true;
                    parts.Add(link.Value);
                }
            }

            MkPlacement[] placements = ReadPlacements(root.GetProperty("pieces"));

            MkPart[] remainingParts = root.TryGetProperty("placements", out JsonElement remainingElement)
                ? ReadParts(remainingElement)
                :
                [
                    .. auxParts.Where(
                        part => parts.All(other => !ReferenceEquals(part, other)))
                ];

            return new(label, firstValue, secondValue, thirdValue, sizeBundle, sizeGroups, parts.ToArray(),
                placements, remainingParts, sheetNumber, priority, variant);
        }

        private MkPieceShape GetPieceShape(CPiece src)
        {
            if (!pieceShapes.TryGetValue(src, out MkPieceShape shape))
            {
                shape = MkPieceShape.From(src);
                pieceShapes[src] = shape;
            }

            return shape;
        }

        private MkSizeBundle ReadSizeBundle(JsonElement a)
        {
            return MkSizeBundle.Create(ReadSizeItems(a.GetProperty("materials")));
        }

        private Dictionary<MkSize, SizeBundleItem> ReadSizeItems(JsonElement a)
        {
            IEnumerable<KeyValuePair<MkSize, SizeBundleItem>> items =
                a.EnumerateArray().Select(ReadSizeItem);

            return items.ToDictionary(item => item.Key, item => item.Value);
        }

        private KeyValuePair<MkSize, SizeBundleItem> ReadSizeItem(JsonElement a)
        {
            MkSize size = ReadSize(a.GetProperty("size"));
            SizeBundleItem item = ReadBundleItem(a.GetProperty("volume"));

            return new(size, item);
        }

        private MkSize ReadSize(JsonElement a)
        {
            if (a.ValueKind == JsonValueKind.Null)
            {
                throw new InvalidOperationException();
            }

            if (Ref(a, out MkSize existing))
            {
                return existing;
            }

            JsonElement property = a.GetProperty("name");
            string name = property.GetString();

            property = a.GetProperty("cacheable");
            bool cacheable = property.GetBoolean();

            property = a.GetProperty("color");

            SKColor color = property.ValueKind == JsonValueKind.Number
                ? new((uint)a.GetProperty("color").GetInt32())
                : Color(a.GetProperty("color"));

            MkSize created = MkSize.Create(name, cacheable);
            created.Color = color;
            MkSize size = created;
            Map[a.GetProperty("id").GetInt32()] = size;

            return size;
        }

        private SizeBundleItem ReadBundleItem(JsonElement a)
        {
            JsonElement property = a.GetProperty("price");
            int price = property.GetInt32();

            property = a.GetProperty("limit");
            int limit = property.GetInt32();

            property = a.GetProperty("stock");
            int stock = property.GetInt32();

            return new(price, limit, stock);
        }

        private MkSizeGroup[][] ReadSizeGroupRows(JsonElement a)
        {
            return [.. a.EnumerateArray().Select(ReadSizeGroupRow)];
        }

        private MkSizeGroup[] ReadSizeGroupRow(JsonElement a)
        {
            return [.. a.EnumerateArray().Select(ReadSizeGroup)];
        }

        private MkSizeGroup ReadSizeGroup(JsonElement a)
        {
            JsonElement property = a.GetProperty("name");
            string name = property.GetString();

            property = a.GetProperty("priority");
            int priority = property.GetInt32();

            property = a.GetProperty("cacheable");
            bool cacheable = property.GetBoolean();

            property = a.GetProperty("color");

            SKColor color = property.ValueKind == JsonValueKind.Number
                ? new((uint)a.GetProperty("color").GetInt32())
                : Color(a.GetProperty("color"));

            return MkSizeGroup.Create(name, cacheable, priority, color);
        }

        private MkPart[] ReadParts(JsonElement a)
        {
            return [.. a.EnumerateArray().Select(fdl)];
        }

        private IEnumerable<KeyValuePair<MkPart, MkPart>> ReadPartLinks(JsonElement a)
        {
            return a.EnumerateArray().Select(ReadPartLink);
        }

        private KeyValuePair<MkPart, MkPart> ReadPartLink(JsonElement a)
        {
            MkPart parent = ReadPart(a.GetProperty("parent"));
            MkPart child = ReadPart(a.GetProperty("child"));

            return new(parent, child);
        }

        private MkPlacement[] ReadPlacements(JsonElement a)
        {
            return [.. a.EnumerateArray().Select(fdm)];
        }

        private MkPart ReadPart(JsonElement a)
        {
            if (a.ValueKind == JsonValueKind.Null)
            {
                throw new InvalidOperationException();
            }

            if (Ref(a, out MkPart existing))
            {
                return existing;
            }

            JsonElement property = a.GetProperty("count");
            int count = property.GetInt32();

            property = a.GetProperty("quantity");
            double factor = property.GetDouble();

            MkSize size = ReadSize(a.GetProperty("size"));
            CPiece piece = Shape(a.GetProperty("shape"));
            MkPart part = MkPart.Create(size, GetPieceShape(piece), piece, factor, count);

            Map[a.GetProperty("id").GetInt32()] = part;
            ReadState(a, part);

            return part;
        }
    }
}
