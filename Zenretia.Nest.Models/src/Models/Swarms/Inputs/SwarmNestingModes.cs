/*
 * String values for the swarm nesting modes and region kinds, all in lower snake case, plus
 * SwarmPlacedHint. That struct holds one item's position, rotation in radians, freeze flag and
 * stripe intervals, and attributes fix its JSON property names instead of taking them from the C#
 * names.
 */
namespace Zenretia.Nest.Models.Swarms.Inputs;
public static class SwarmNestingModes {
  public const string AllItems = "all_items";
  public const string SizeRegions = "size_regions";
}
public static class SwarmRegionKinds {
  public const string SizeGroup = "size_group";
  public const string SizeBundle = "size_bundle";
  public const string Remainder = "remainder";
}

public struct SwarmPlacedHint {
  [System.Text.Json.Serialization.JsonPropertyName("ver")]
  public int Ver { get; set; }
  [System.Text.Json.Serialization.JsonPropertyName("item_id")]
  public long ItemId { get; set; }
  /// <summary>
  /// This is an int rather than a bool, so System.Text.Json expects a JSON number here and fails on
  /// true or false.
  /// </summary>
  [System.Text.Json.Serialization.JsonPropertyName("is_freeze")]
  public int IsFreeze { get; set; }
  [System.Text.Json.Serialization.JsonPropertyName("tr_x")]
  public float TrX { get; set; }
  [System.Text.Json.Serialization.JsonPropertyName("tr_y")]
  public float TrY { get; set; }
  [System.Text.Json.Serialization.JsonPropertyName("rot_angle_in_rad")]
  public float RotAngleInRad { get; set; }
  [System.Text.Json.Serialization.JsonPropertyName("stripe_interval_y")]
  public float StripeIntervalY { get; set; }
  [System.Text.Json.Serialization.JsonPropertyName("stripe_interval_x")]
  public float StripeIntervalX { get; set; }
}
