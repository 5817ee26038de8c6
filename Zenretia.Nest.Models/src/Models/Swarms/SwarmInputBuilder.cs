using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Nest.Models.Swarms.Coordinates;
using Zenretia.Nest.Models.Swarms.Inputs;
using Zenretia.Nest.Models.Swarms.Shapes;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models.Swarms
{
    public class SwarmInputBuilder
    {
        private const int DefaultGroupWorkers = 0;
        private const int DefaultQuantumMs = 1000;

        public SwarmInput BuildAll(MkMarker Marker,
            IReadOnlyList<MkPart> Unplaces,
            IReadOnlyList<MkPart> UnlockPlaces,
            IReadOnlyList<MkPart> LockPlaces)
        {
            var margin = MkMarkerExtensions.GetMargin(Marker);
            var allPlaces = UnlockPlaces.Concat(LockPlaces).ToArray();
            bool isNeedExpand = false;
            if (allPlaces.Length != 0)
            {
                var minX = allPlaces.Min((MkPart p) => PartExtensions.GetBounds(p).MinX);
                var maxX = allPlaces.Max((MkPart p) => PartExtensions.GetBounds(p).MaxX);
                var rangeLeft = margin;
                var rangeRight = MkMarkerExtensions.GetLength(Marker) - margin;
                if (minX < rangeLeft || maxX > rangeRight)
                    isNeedExpand = true;
            }

            var inputItems = new List<SwarmInputItem>(Unplaces.Count + UnlockPlaces.Count + LockPlaces.Count);
            int newIndex = 0;
            for (var index = 0; index < Unplaces.Count; index++)
            {
                var place = Unplaces[index];
                var itemId = newIndex++;
                var item = new SwarmInputItem();
                item.Id = itemId;
                item.RepeatQuantity = 1;
                item.Rotations = BuildRotations(place, PartExtensions.GetBaseAngle(place));
                item.Shape = ToSimplePolygon(place, PartExtensions.GetBaseAngle(place));
                inputItems.Add(item);
            }

            if (isNeedExpand)
            {
                for (var index = 0; index < UnlockPlaces.Count; index++)
                {
                    var place = UnlockPlaces[index];
                    var itemId = newIndex++;
                    var item = new SwarmInputItem();
                    item.Id = itemId;
                    item.RepeatQuantity = 1;
                    item.Rotations = BuildRotations(place, PartExtensions.GetAngle(place));
                    item.Shape = ToSimplePolygon(place, PartExtensions.GetAngle(place));
                    inputItems.Add(item);
                }
            }
            else
            {
                for (var index = 0; index < UnlockPlaces.Count; index++)
                {
                    var place = UnlockPlaces[index];
                    var (polygon, hint) = ToAnchoredPolygon(place, PartExtensions.GetAngle(place));
                    var itemId = newIndex++;
                    var item = new SwarmInputItem();
                    item.Id = itemId;
                    item.RepeatQuantity = 1;
                    item.Rotations = BuildRotations(place, PartExtensions.GetAngle(place));
                    item.Shape = polygon;
                    item.PlacedHint = new SwarmPlacedHint
                    {
                        ItemId = itemId,
                        IsFreeze = 0,
                        TrX = (float)(place.Anchor.X - margin + hint.X),
                        TrY = (float)(place.Anchor.Y - margin + hint.Y),
                        RotAngleInRad = DataTables.GetFloat(4),
                        StripeIntervalY = DataTables.GetFloat(4),
                        StripeIntervalX = DataTables.GetFloat(4)
                    };
                    inputItems.Add(item);
                }
            }

            for (var index = 0; index < LockPlaces.Count; index++)
            {
                var place = LockPlaces[index];
                var (polygon, hint) = ToAnchoredPolygon(place, PartExtensions.GetAngle(place));
                var itemId = newIndex++;
                var item = new SwarmInputItem();
                item.Id = itemId;
                item.RepeatQuantity = 1;
                item.Rotations = new List<double>();
                item.Shape = polygon;
                item.PlacedHint = new SwarmPlacedHint
                {
                    ItemId = itemId,
                    IsFreeze = 1,
                    TrX = (float)(place.Anchor.X - margin + hint.X),
                    TrY = (float)(place.Anchor.Y - margin + hint.Y),
                    RotAngleInRad = DataTables.GetFloat(4),
                    StripeIntervalY = DataTables.GetFloat(4),
                    StripeIntervalX = DataTables.GetFloat(4)
                };
                inputItems.Add(item);
            }

            var result = new SwarmInput();
            result.BaseBounds = MkMarkerExtensions.GetBounds(Marker);
            result.MaxLength = MkMarkerExtensions.GetLength(Marker) - margin * DataTables.GetDouble(15);
            result.Items = inputItems;
            return result;
        }

        public SwarmInput BuildOnce(MkMarker Marker, IReadOnlyList<MkPart> Unplaces, IReadOnlyList<MkPart> Places)
        {
            var margin = MkMarkerExtensions.GetMargin(Marker);
            var list = new List<SwarmInputItem>(Unplaces.Count + Places.Count);
            int newIndex = 0;
            for (var index = 0; index < Unplaces.Count; index++)
            {
                var part = Unplaces[index];
                var itemId = newIndex++;
                var item = new SwarmInputItem();
                item.Id = itemId;
                item.RepeatQuantity = 1;
                item.Rotations = BuildRotations(part, PartExtensions.GetBaseAngle(part));
                item.Shape = ToSimplePolygon(part, PartExtensions.GetBaseAngle(part));
                item.PlacedHint = null;
                list.Add(item);
            }

            for (var index = 0; index < Places.Count; index++)
            {
                var place = Places[index];
                var itemId = newIndex++;
                var (polygon, hint) = ToAnchoredPolygon(place, PartExtensions.GetAngle(place));
                var item = new SwarmInputItem();
                item.Id = itemId;
                item.RepeatQuantity = 1;
                item.Rotations = [0.0];
                item.Shape = polygon;
                item.PlacedHint = new SwarmPlacedHint
                {
                    ItemId = itemId,
                    IsFreeze = 1,
                    TrX = (float)(place.Anchor.X - margin + hint.X),
                    TrY = (float)(place.Anchor.Y - margin + hint.Y),
                    RotAngleInRad = DataTables.GetFloat(4),
                    StripeIntervalY = DataTables.GetFloat(4),
                    StripeIntervalX = DataTables.GetFloat(4)
                };
                list.Add(item);
            }

            var result = new SwarmInput();
            result.BaseBounds = MkMarkerExtensions.GetBounds(Marker);
            result.MaxLength = MkMarkerExtensions.GetLength(Marker) - margin * DataTables.GetDouble(15);
            result.Items = list;
            return result;
        }

        public SwarmInputV2 BuildV2AllItems(MkMarker Marker,
            IReadOnlyList<MkPart> Unplaces,
            IReadOnlyList<MkPart> UnlockPlaces,
            IReadOnlyList<MkPart> LockPlaces,
            int groupWorkers = DefaultGroupWorkers,
            int quantumMs = DefaultQuantumMs)
        {
            var (a, placeQuantityMap) = Build(Marker, Unplaces, UnlockPlaces, LockPlaces);

            var swarmInputV2 = new SwarmInputV2();
            var options = new SwarmNestingOptions();
            options.Mode = TextResources.DecodeText("", 59771);
            options.GroupWorkers = ResolveGroupWorkers(groupWorkers, 1);
            options.QuantumMs = quantumMs;
            options.LockedPrefixGapMm = 0.0;
            swarmInputV2.Options = options;
            swarmInputV2.Core = a;
            swarmInputV2.PlaceGroups = BuildPlaceGroups(placeQuantityMap);
            swarmInputV2.ComputeHash();
            return swarmInputV2;
        }

        public SwarmInputV2 BuildV2SizeRegions(MkMarker Marker, double groupSpacingMm)
        {
            return BuildV2SizeRegions(
                Marker,
                Marker.GetUnplaceds().ToList(),
                Marker.GetUnlockPlaces().ToList(),
                Marker.GetLockPlaces().ToList(),
                groupSpacingMm,
                0,
                DataTables.GetInt(32),
                groupSpacingMm);
        }

        public SwarmInputV2 BuildV2SizeRegions(
            MkMarker Marker,
            IReadOnlyList<MkPart> Unplaces,
            IReadOnlyList<MkPart> UnlockPlaces,
            IReadOnlyList<MkPart> LockPlaces,
            double groupSpacingMm,
            int groupWorkers = DefaultGroupWorkers,
            int quantumMs = DefaultQuantumMs,
            double? lockedPrefixGapMm = null)
        {
            var valueTuple = Build(Marker, Unplaces, UnlockPlaces, LockPlaces);
            var a = valueTuple.Item1;
            var allParts = Unplaces.Concat(UnlockPlaces).Concat(LockPlaces).ToList();
            var groups = MkMarkerExtensions.GetSizeRegionGroups(Marker, allParts);
            var regions = new List<SwarmRegion>(groups.Count);
            var placeQuantityMap = valueTuple.Item2;

            for (int index = 0; index < groups.Count; index++)
            {
                var group = groups[index];
                if (group.Count == 0)
                    continue;

                string regionName;
                string regionId;
                var sizeNames = MkMarkerExtensions.GetSizeNames(Marker);
                if (sizeNames.Length == 0)
                {
                    regionName = TextResources.DecodeText("", 62723);
                    regionId = $"{TextResources.DecodeText("", 61800)}{index + 1}";
                }
                else if (index < sizeNames.Length)
                {
                    regionName = TextResources.DecodeText("", 61900);
                    regionId = $"{TextResources.DecodeText("", 62467)}{index + 1}";
                }
                else
                {
                    regionName = TextResources.DecodeText("", 62313);
                    regionId = TextResources.DecodeText("", 62313);
                }

                var swarmRegion = new SwarmRegion();
                swarmRegion.RegionId = regionId;
                swarmRegion.RegionName = regionName;
                swarmRegion.ItemIds = group.Select((MkPart part) => placeQuantityMap[part]).ToList();
                swarmRegion.SpacingMm = groupSpacingMm;
                regions.Add(swarmRegion);
            }

            if (regions.Count > 0)
                regions[regions.Count - 1].SpacingMm = 0.0;

            var swarmInputV2 = new SwarmInputV2();
            var options = new SwarmNestingOptions();
            options.Mode = TextResources.DecodeText("", 60518);
            options.GroupWorkers = ResolveGroupWorkers(groupWorkers, regions.Count);
            options.QuantumMs = quantumMs;
            options.LockedPrefixGapMm = lockedPrefixGapMm.GetValueOrDefault(groupSpacingMm);
            swarmInputV2.Options = options;
            swarmInputV2.Core = a;
            swarmInputV2.Regions = regions;
            swarmInputV2.PlaceGroups = BuildPlaceGroups(placeQuantityMap);
            swarmInputV2.ComputeHash();
            return swarmInputV2;
        }

        private static int ResolveGroupWorkers(int groupWorkers, int groupCount)
        {
            if (groupWorkers != 0)
            {
                return groupWorkers;
            }

            int processorCount = Math.Max(1, Environment.ProcessorCount);
            return Math.Max(1, Math.Min(groupCount, processorCount));
        }

        public static Dictionary<long, int> BuildRegionIndexMap(IReadOnlyList<SwarmRegion> regions)
        {
            var map = new Dictionary<long, int>();
            for (int regionIndex = 0; regionIndex < regions.Count; regionIndex++)
            {
                int regionNumber = regionIndex + 1;
                foreach (long item in regions[regionIndex].ItemIds)
                {
                    if (!map.TryAdd(item, regionNumber))
                        throw new InvalidOperationException($"duplicate item {item} across regions");
                }
            }

            return map;
        }

        private (SwarmInput, Dictionary<MkPart, long>) Build(MkMarker Marker,
            IReadOnlyList<MkPart> Unplaces,
            IReadOnlyList<MkPart> UnlockPlaces,
            IReadOnlyList<MkPart> LockPlaces)
        {
            var inputItems = new List<SwarmInputItem>(Unplaces.Count + UnlockPlaces.Count + LockPlaces.Count);
            var dictionary = new Dictionary<MkPart, long>(ReferenceEqualityComparer.Instance);
            long num = 0;
            foreach (MkPart unplace in Unplaces)
            {
                this.setItemsWithPlacedHint(inputItems,
                    dictionary,
                    unplace,
                    num++,
                    PartExtensions.GetBaseAngle(unplace),
                    MkMarkerExtensions.GetMargin(Marker),
                    false,
                    false);
            }

            foreach (MkPart unlockPlace in UnlockPlaces)
            {
                this.setItemsWithPlacedHint(inputItems,
                    dictionary,
                    unlockPlace,
                    num++,
                    PartExtensions.GetAngle(unlockPlace),
                    MkMarkerExtensions.GetMargin(Marker),
                    true,
                    false);
            }

            foreach (MkPart lockPlace in LockPlaces)
            {
                this.setItemsWithPlacedHint(inputItems,
                    dictionary,
                    lockPlace,
                    num++,
                    PartExtensions.GetAngle(lockPlace),
                    MkMarkerExtensions.GetMargin(Marker),
                    true,
                    true);
            }

            var swarmInput = new SwarmInput();
            swarmInput.BaseBounds = MkMarkerExtensions.GetBounds(Marker);
            swarmInput.MaxLength = MkMarkerExtensions.GetLength(Marker) - MkMarkerExtensions.GetMargin(Marker) * DataTables.GetDouble(15);
            swarmInput.Items = inputItems;
            return (swarmInput, dictionary);
        }

        private void setItemsWithPlacedHint(List<SwarmInputItem> items, Dictionary<MkPart, long> placeQuantityMap,
            MkPart part, long itemId, double baseAngle, double margin, bool hasHint, bool isFreeze)
        {
            if (!placeQuantityMap.TryAdd(part, itemId))
            {
                throw new InvalidOperationException("Duplicate part map can not be added in Unplaces or UnlockPlaces or LockPlaces");
            }

            var (simplePolygonShape, value) = ToAnchoredPolygon(part, baseAngle);
            var item1 = new SwarmInputItem();
            item1.Id = itemId;
            item1.RepeatQuantity = 1;
            item1.Rotations = isFreeze ? new List<double>() : BuildRotations(part, baseAngle);
            item1.Shape = simplePolygonShape;
            if (hasHint)
            {
                item1.PlacedHint = new SwarmPlacedHint
                {
                    ItemId = itemId,
                    IsFreeze = isFreeze ? 1 : 0,
                    TrX = (float)(part.Anchor.X - margin + value.X),
                    TrY = (float)(part.Anchor.Y - margin + value.Y),
                    RotAngleInRad = DataTables.GetFloat(4),
                    StripeIntervalY = DataTables.GetFloat(4),
                    StripeIntervalX = DataTables.GetFloat(4)
                };
            }
            else
            {
                item1.PlacedHint = null;
            }

            items.Add(item1);
        }

        private static List<SwarmPlaceGroup> BuildPlaceGroups(IReadOnlyDictionary<MkPart, long> placeQuantityMap)
        {
            return placeQuantityMap
                .Where((KeyValuePair<MkPart, long> kv) => kv.Key.PlaceGroup > 0)
                .GroupBy((KeyValuePair<MkPart, long> kv) => kv.Key.PlaceGroup)
                .Where(g => g.Count() >= DataTables.GetInt(9))
                .OrderBy(g => g.Key)
                .Select(g =>
                {
                    var swarmPlaceGroup = new SwarmPlaceGroup();
                    swarmPlaceGroup.Quantity = g.Key;
                    swarmPlaceGroup.Items = g.Select(kv => kv.Value).Order().ToList();
                    return swarmPlaceGroup;
                })
                .ToList();
        }

        public static SimplePolygonShape ToSimplePolygon(MkPart part, double baseAngle)
        {
            return ToAnchoredPolygon(part, baseAngle).Item1;
        }

        public static (SimplePolygonShape, Vector2d) ToAnchoredPolygon(MkPart part, double baseAngle)
        {
            var geometry = PartExtensions.GetGeometry(part).GetOutline();
            var polygon = geometry is MultiPolygon mp
                ? mp.Geometries
                    .OfType<Polygon>()
                    .OrderByDescending(p => p.Area)
                    .First()
                : (Polygon)geometry;

            var angle = PartExtensions.GetImage(part);
            if (angle != 0.0)
                polygon = (Polygon)polygon.Rotate(angle);

            if (!polygon.Shell.IsCCW)
                polygon = (Polygon)polygon.Reverse();

            if (polygon.Holes.Length != 0)
                polygon = new Polygon(polygon.Shell);

            Coordinate[] coords = polygon.Shell.Coordinates;
            int count = coords.Length;
            if (count > 1 && coords[0].Equals2D(coords[coords.Length - 1]))
                count -= 1;

            Matrix3x2d transform = PartExtensions.GetTransform(part, PartExtensions.GetPivot(part), angle, baseAngle);
            var rotated = new Vector2d[count];
            double minX = DataTables.GetDouble(42);
            double minY = DataTables.GetDouble(42);

            for (int num = 0; num < count; num++)
            {
                var point = Vector2d.Transform(new Vector2d(coords[num].X, coords[num].Y), transform);
                rotated[num] = point;
                if (point.X < minX)
                {
                    minX = point.X;
                }

                if (point.Y < minY)
                {
                    minY = point.Y;
                }
            }

            Vector2d anchor = (angle == 0.0) ? Vector2d.Empty : new Vector2d(minX, minY);

            var points = new List<SwarmPoint2D>(count);
            for (int num = 0; num < count; num++)
            {
                points.Add(new SwarmPoint2D(rotated[num].X - anchor.X, rotated[num].Y - anchor.Y));
            }

            var shape = new SimplePolygonShape();
            shape.Geometry = points;
            return (shape, anchor);
        }

        public static Vector2d ShapeAnchor(MkPart part, double baseAngle)
        {
            if (PartExtensions.GetImage(part) != 0.0)
            {
                return ToAnchoredPolygon(part, baseAngle).Item2;
            }

            return Vector2d.Empty;
        }

        private static List<double> BuildRotations(MkPart part, double baseAngle)
        {
            if (PartExtensions.IsRotationLocked(part) && PartExtensions.HasFixedOrientation(part))
            {
                return [0.0];
            }

            return part.RotateRange.Select((double rot) => BoundsUtil.NormalizeAngle(rot - baseAngle)).ToList();
        }

        public SwarmInputBuilder()
        {
        }
    }
}
