namespace Zenretia.Nest.Models;

/// <summary>According to mirror axis.</summary>
public enum DrillHoleMirrorType:int {
  None, NoMirror, OnlyMirror,
  Sides, Ends
}
