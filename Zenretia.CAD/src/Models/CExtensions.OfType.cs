/*
 * Flattens CAD objects into their positions and notches through extension members, all written as
 * lazy iterators, so nothing is traversed until the result is enumerated and each enumeration
 * walks the objects again. Notch collection descends from paths through their sections to
 * segments, and the sequence overloads hand each item to the single-object overloads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Zenretia.Numerics;
using System.Runtime.CompilerServices;

namespace Zenretia.CAD.Models
{
    public static partial class CExtensions
    {
        extension(IEnumerable<CEntity> entities)
        {
            public IEnumerable<CPosition> OfTypePosition()
            {
                foreach (var entity in entities)
                    foreach (var position in entity.OfTypePosition())
                        yield return position;
            }
            
            // Only CPath entities contribute notches; every other entity type is skipped, so a
            // sequence with no paths yields an empty result.
            public IEnumerable<CNotch> OfTypeNotch()
            {
                foreach (var path in entities.OfType<CPath>())
                    foreach (var notch in path.OfTypeNotch())
                        yield return notch;
            }
        }
        
        extension(CEntity entity)
        {
            public IEnumerable<CPosition> OfTypePosition()
            {
                // Yields the entity's positions, so single entities compose with the sequence
                // overloads above.
                foreach (var position in entity.Positions())
                    yield return position;
            }
        }
        
        extension(CPath path)
        {
            public IEnumerable<CNotch> OfTypeNotch()
            {
                foreach (var obj in path.Sections)
                {
                    // Items in Sections that are not CSection are skipped rather than causing a
                    // failure.
                    if (obj is not CSection cSection)
                        continue;
                        
                    foreach (var notch in cSection.Notches())
                        yield return notch;
                }
            }
        }
        
        extension(CSection section)
        {
            public IEnumerable<CNotch> OfTypeNotch()
            {
                foreach (var obj in section.GetSegments())
                {
                    // Items returned by GetSegments that are not CSegment contribute nothing.
                    if (obj is not CSegment cSegment)
                        continue;
                        
                    foreach (var notch in cSegment.Notches)
                        yield return notch;
                }
            }
        }

        extension(CObject cObject)
        {
            public IEnumerable<CNotch> OfTypeNotch()
            {
                // Dispatches on the runtime type, testing CPath first, then CSection, then
                // CSegment; an object of any other type, or a null reference, yields an empty
                // sequence.
                if (cObject is CPath path)
                {
                    foreach (var notch in path.OfTypeNotch())
                        yield return notch;
                }
                else if (cObject is CSection section)
                {
                    foreach (var notch in section.OfTypeNotch())
                        yield return notch;
                }
                else if (cObject is CSegment segment)
                {
                    foreach (var notch in segment.Notches)
                        yield return notch;
                }
            }
        }
    }
}
