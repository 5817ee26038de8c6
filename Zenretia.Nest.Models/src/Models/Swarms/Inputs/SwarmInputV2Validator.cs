using System.Diagnostics.CodeAnalysis;

namespace Zenretia.Nest.Models.Swarms.Inputs;

public static class SwarmInputV2Validator {
	public static void NormalizeAndValidate(SwarmInputV2 input) {
		ArgumentNullException.ThrowIfNull(input);
		if (input.Version != 2) {
			ThrowInvalidPayload("version", "swarm input version must be 2");
		}

		if (input.Settings is null) {
			ThrowInvalidPayload("settings", "settings is required");
		}
		if (input.Scene is null) {
			ThrowInvalidPayload("scene", "scene is required");
		}

		Validate(input.Settings);
		var items = input.Scene.Items;
		if (items is null) {
			throw new ArgumentException("scene.items is required.", "scene");
		}

		var itemById = new Dictionary<long, SwarmInputItem>();
		foreach (var item in items) {
			if (itemById.ContainsKey(item.ItemId)) {
				ThrowInvalidPayload("scene.items.itemId", $"duplicate itemId {item.ItemId}");
			} else if (item.FileIndex != 1) {
				ThrowInvalidPayload("scene.items.fileIndex", $"fileIndex must be 1 in item {item.ItemId}");
			} else {
				SwarmPlacedHint? placedHint = item.PlacedHint;
				if (placedHint.HasValue) {
					SwarmPlacedHint hint = placedHint.GetValueOrDefault();
					if (hint.ItemId != item.ItemId) {
						ThrowInvalidPayload("scene.items.placedHint.itemId", $"placedHint.itemId mismatch, {item.ItemId}!={hint.ItemId}");
					}
					switch (hint.IsFreeze) {
						default:
							ThrowInvalidPayload("scene.items.placedHint.isFreeze", $"placedHint.isFreeze must be 1 or 0 in item {item.ItemId}");
							break;
						case 0:
						case 1:
							break;
					}
				}
				itemById.Add(item.ItemId, item);
			}
		}
		var placeGroups = input.Scene.PlaceGroups ?? (new List<SwarmPlaceGroup>());
		SwarmInputV2Validator.ValidateUniqueGroupIds(placeGroups, itemById);
		var regions = input.Scene.Regions ?? (new List<SwarmRegion>());
		if (string.Equals(input.Settings.MkPartGroup, "None")) {
			if (regions.Count != 0) {
				ThrowInvalidPayload("scene.regions", "scene.regions requires MkPartGroup to be NoneColorFillRegion and VirtualGroupRegion");
			}
			return;
		}
		SwarmInputV2Validator.ValidateUniqueRegionIds(regions, itemById, placeGroups);
	}

	private static void Validate(SwarmNestingOptions options) {
		string mkPartGroup = options.MkPartGroup;
		if (!string.Equals(mkPartGroup, "VirtualGroupRegion") && !string.Equals(mkPartGroup, "None")) {
			ThrowInvalidPayload("settings.MkPartGroup", $"settings.MkPartGroup must be VirtualGroupRegion or None, got {options.MkPartGroup}");
		}

		if (options.GridSize < 1) {
			ThrowInvalidPayload("settings.gridSize", "settings.gridSize must be greater than 0");
		}
		if (options.MaxVertexEdgeLength < 1) {
			ThrowInvalidPayload("settings.maxVertexEdgeLength", "settings.maxVertexEdgeLength must be greater than 0");
		}

		SwarmInputV2Validator.ValidateRange(options.CurveTolerance, "settings.curveTolerance");
	}

	private static void ValidateUniqueGroupIds(IReadOnlyCollection<SwarmPlaceGroup> groups, IReadOnlyDictionary<long, SwarmInputItem> itemById) {
		var groupIds = new HashSet<long>();
		var usedItemIds = new HashSet<long>();
		foreach (var group in groups) {
			if (group.GroupId <= 0) {
				ThrowInvalidPayload("scene.placeGroups.groupId", $"placeGroup.groupId must be greater than 0 ({group.GroupId})");
			}
			if (groupIds.Contains(group.GroupId)) {
				ThrowInvalidPayload("scene.placeGroups.groupId", $"duplicate groupId {group.GroupId}");
			}
			if (group.ItemIds is null || group.ItemIds.Count < 2) {
				ThrowInvalidPayload("scene.placeGroups.itemIds", $"place group {group.GroupId} must contain at least 2 items");
			}
			var groupItems = new List<SwarmInputItem>(group.ItemIds.Count);
			var seenItemIds = new HashSet<long>();
			foreach (var itemId in group.ItemIds) {
				if (!seenItemIds.Add(itemId) || !usedItemIds.Add(itemId)) {
					ThrowInvalidPayload("scene.placeGroups.itemIds", $"item {itemId} cannot be used in multiple place groups");
				}
				if (!itemById.TryGetValue(itemId, out var item)) {
					ThrowInvalidPayload("scene.placeGroups.itemIds", $"place group {group.GroupId}: graphic {itemId} is not found");
				}
				groupItems.Add(item);
			}
			bool anyFrozen = groupItems.Any((SwarmInputItem item) => item.PlacedHint.HasValue && item.PlacedHint.GetValueOrDefault().IsFreeze == 1);
			foreach (var groupItem in groupItems) {
				SwarmPlacedHint? placedHint = groupItem.PlacedHint;
				if (!placedHint.HasValue) {
					string key = (anyFrozen ? "scene.placeGroups.itemIds" : "scene.items.placedHint");
					ThrowInvalidPayload(key, $"placedHint is required for all items in this group.(GroupId:{group.GroupId},ItemId:{groupItem.ItemId}),");
				}
			}

			if (anyFrozen) {
				foreach (var groupItem in groupItems) {
					var hint = groupItem.PlacedHint.GetValueOrDefault() with {
						IsFreeze = 1
					};
					groupItem.PlacedHint = hint;
					groupItem.PlacementNames = new();
				}
			}

			groupIds.Add(group.GroupId);
		}
	}

	private static void ValidateUniqueRegionIds(IReadOnlyCollection<SwarmRegion> regions, IReadOnlyDictionary<long, SwarmInputItem> itemById, IReadOnlyCollection<SwarmPlaceGroup> groups) {
		var regionIdByItemId = new Dictionary<long, string>();
		var regionIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		foreach (var region in regions) {
			if (string.IsNullOrWhiteSpace(region.RegionId) || !regionIds.Add(region.RegionId)) {
				ThrowInvalidPayload("scene.regions.region", $"regionId '{region.RegionId}' is empty or duplicated");
			}
			string kind = region.Kind;
			if (!string.Equals(kind, "None") && !string.Equals(kind, "ColorFill") && !string.Equals(kind, "VirtualGroup")) {
				ThrowInvalidPayload("scene.regions.region", $"region {region.RegionId} has unsupported kind {region.Kind}");
			}
			if (region.ItemIds is null || region.ItemIds.Count == 0) {
				ThrowInvalidPayload("scene.regions.itemIds", $"region {region.RegionId} must contain at least one item");
			}
			ValidateRange(region.Amount, $"region {region.RegionId} amount");
			foreach (var itemId in region.ItemIds) {
				if (!itemById.ContainsKey(itemId)) {
					ThrowInvalidPayload("scene.regions.itemIds.itemId", $"region {region.RegionId}: item {itemId} is not found");
				}
				if (!regionIdByItemId.TryAdd(itemId, region.RegionId)) {
					ThrowInvalidPayload("scene.regions.itemIds.duplicate", $"item {itemId} cannot be used in multiple regions");
				}
			}
		}
		var ungroupedItemIds = itemById.Keys.Where((long itemId) => !regionIdByItemId.ContainsKey(itemId)).ToList();
		if (ungroupedItemIds.Count > 0) {
			ThrowInvalidPayload("scene.placeGroups", "ungrouped parts: " + string.Join(",", ungroupedItemIds));
		}
		foreach (var group in groups) {
			var regionNames = group.ItemIds.Select((long itemId) => regionIdByItemId[itemId]).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
			if (regionNames.Count > 1) {
				ThrowInvalidPayload("scene.placeGroups.regions", $"place group {group.GroupId} spans multiple regions: {string.Join(",", regionNames)}");
			}
		}
	}

	private static void ValidateRange(double paramValue, string paramName) {
		if (double.IsNaN(paramValue) || paramValue < 0.0) {
			ThrowInvalidPayload("settings.curveTolerance", $"{paramName} must be greater than 0");
		}
	}

	[DoesNotReturn]
	private static void ThrowInvalidPayload(string paramName, string message) {
		throw new ArgumentException(message, paramName);
	}
}
