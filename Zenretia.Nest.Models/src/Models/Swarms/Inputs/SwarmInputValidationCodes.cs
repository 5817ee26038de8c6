/*
 * Error code strings for validating swarm input, covering the schema version, nesting mode, worker
 * and timing settings, gap, item ids, hints, freeze flags, place groups and regions. Each value is
 * its field name in upper snake case, so a code seen in output maps straight back to its constant.
 */
using Zenretia.Nest.Models.Nesting;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models.Swarms.Inputs;

/// <summary>
/// Because these are const, the strings are copied into each calling assembly at compile time, so a
/// changed value only reaches callers once they are rebuilt.
/// </summary>
public static class SwarmInputValidationCodes {
  public const string InvalidSchemaVersion = "INVALID_SCHEMA_VERSION";
  public const string InvalidNestingMode = "INVALID_NESTING_MODE";
  public const string InvalidGroupWorkers = "INVALID_GROUP_WORKERS";
  public const string InvalidQuantumMs = "INVALID_QUANTUM_MS";
  public const string InvalidGap = "INVALID_GAP";
  public const string DuplicateItemId = "DUPLICATE_ITEM_ID";
  public const string UnsupportedDemand = "UNSUPPORTED_DEMAND";
  public const string HintItemIdMismatch = "HINT_ITEM_ID_MISMATCH";
  public const string InvalidFreezeFlag = "INVALID_FREEZE_FLAG";
  public const string InvalidPlaceGroupId = "INVALID_PLACE_GROUP_ID";
  public const string DuplicatePlaceGroupId = "DUPLICATE_PLACE_GROUP_ID";
  public const string PlaceGroupTooSmall = "PLACE_GROUP_TOO_SMALL";
  public const string PlaceGroupMemberUnknown = "PLACE_GROUP_MEMBER_UNKNOWN";
  public const string PlaceGroupMemberDuplicated = "PLACE_GROUP_MEMBER_DUPLICATED";
  public const string PlaceGroupMemberHintRequired = "PLACE_GROUP_MEMBER_HINT_REQUIRED";
  public const string PlaceGroupLockedMemberHintRequired = "PLACE_GROUP_LOCKED_MEMBER_HINT_REQUIRED";
  public const string UnexpectedRegions = "UNEXPECTED_REGIONS";
  public const string DuplicateRegionId = "DUPLICATE_REGION_ID";
  public const string EmptyRegion = "EMPTY_REGION";
  public const string RegionItemUnknown = "REGION_ITEM_UNKNOWN";
  public const string RegionItemDuplicated = "REGION_ITEM_DUPLICATED";
  public const string RegionItemUnassigned = "REGION_ITEM_UNASSIGNED";
  public const string PlaceGroupCrossesRegions = "PLACE_GROUP_CROSSES_REGIONS";
  public const string PlaceGroupIncomplete = "PLACE_GROUP_INCOMPLETE";
}
