using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;
using Zenretia.Nest.Models;
using Zenretia.Nesting;

namespace Zenretia.Nest.Operations
{
    public partial class UndoContext
    {
        public IEnumerable<IMemento> MkMirrorX(MkMarker marker)
        {
            Guard.RequireNotNull(marker, TextResources.DecodeText("", 59764));
            double ratio = marker.Height();

            foreach (var markerPart in marker.Parts.ToList())
            {
                var backward = markerPart.Matrix(markerPart.IsFlipped, markerPart.Pivot(), markerPart.Angle);
                var forward = markerPart.Matrix(!markerPart.IsFlipped, markerPart.Pivot(), markerPart.Angle);
                var offset = new Clipper2Lib.Point64(
                    MathPn.Round(markerPart.Centroid().X + backward.M31 - forward.M31),
                    MathPn.Round(ratio - markerPart.Centroid().Y - backward.M32 - forward.M32));

                yield return MkPartDoFlipXAbsolute(markerPart, !markerPart.FlippedX(), offset, true);
            }
        }

        public IEnumerable<IMemento> MkSplitPart(MkPart sourcePart, bool isRelocated)
        {
            int offset = sourcePart.Quantity;
            var part = sourcePart.CreateCopy();
            if (part == null)
                yield break;
            if (!isRelocated)
            {
                part.Quantity = sourcePart.Quantity / 2;
                offset = sourcePart.Quantity - part.Quantity;
            }
            yield return MkAddPart(part);
            if (offset != sourcePart.Quantity)
                yield return MkPartDoSetQuantity(sourcePart, offset);
        }

        public IEnumerable<IMemento> MkMinimumOffsetOrderParts(MkMarker marker, IList<MkPart> parts, bool flipped, Vector2d offset) {
            var origin = offset.ToPoint64();
            if (origin.IsZero())
                yield break;
            NestCache cache = marker.Cache;
            if (parts.Count == 1 && flipped) {
                var part = parts[0];
                var location = part.Location;
                double angle = part.Angle;
                part.Location = part.Location + origin;
                cache.GetPlacer(flipped).Place(part);
                if (part.Location == location && part.Angle == angle)
                    yield break;
                part.UpdateGeometry();
                marker.Invalidate();
                yield return MementoCreator.Create(part, angle, location);
                yield break;
            }
            foreach (var currentPart in parts) {
                yield return MkPartDoRotateByAbsolute(currentPart, currentPart.Angle, currentPart.Location + origin, null, false);
                currentPart.UpdateBounds();
                currentPart.Commit();
            }
        }

        public IEnumerable<IMemento> MkRestoreParts(bool includeAll, IList<MkPart> sourceParts)
        {
            foreach (var part in sourceParts.Where(a => a.IsNotSolutionOrMark))
            {
                foreach (var memento in MkRestore(part, includeAll))
                {
                    yield return memento;
                }
            }
        }
    }
}
