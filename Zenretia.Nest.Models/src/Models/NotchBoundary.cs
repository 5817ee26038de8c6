namespace Zenretia.Nest.Models;

#region Enums
public enum MkNotchBelonging:int {
  None,
  Boundary
}
public enum MkNotchType:int {
  None,
  /// <summary>I slit.</summary>
  Slit,
  V,
  VReverse,
  /// <summary>T dovetail(Fish Tail).</summary>
  T,
  /// <summary>Castle slot(Concave Rectangle).</summary>
  Castle,
  /// <summary>Diode-ish polygon.</summary>
  Check,
  /// <summary>U button or box.</summary>
  U,
  Wedge,
  ThroatRectangle,
  ThroatCircle,
  Tab,
  Pocket,
  Custom,
  Left,
  Right,
  Top,
  Bottom,
  TopCenter,
  BottomCenter,
  CenterEdge,
  Unknown,
}
#endregion
