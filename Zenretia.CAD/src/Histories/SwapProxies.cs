using System.Collections.Generic;
using Zenretia.CAD.Models;

namespace Zenretia.CAD.Histories;

// Each class stands for one call on its arguments, worked out from SwapEntities, which hands the
// design's entities over from the new set back to the old one and returns the swap the other way.

internal static class DesignItemSource { public static CCollection<CEntity> mog(CDesign design) => design.Entities; }

internal static class EntityReplacer { public static void moq(CCollection<CEntity> entities, List<CEntity> removed, List<CEntity> added) => entities.Replace(added, removed); }

internal static class SwapMementoFactory { public static IMemento mos(CDesign design, List<CEntity> oldEntities, List<CEntity> newEntities) => new SwapEntities(design, oldEntities, newEntities); }
