/*
 * Format name strings built from nameof segments; Part evaluates to "Zenretia.Nest.Models.MkPart",
 * and Place is built the same way.
 */
namespace Zenretia.Nest.Models;

public static class MkDataFormats {
  public const string Part = nameof(Zenretia) + "." + nameof(Nest) + "." + nameof(Models) + "." + nameof(MkPart);
  public const string Place = nameof(Zenretia) + "." + nameof(Nest) + "." + nameof(Models) + "." + nameof(MkPlace);
}
