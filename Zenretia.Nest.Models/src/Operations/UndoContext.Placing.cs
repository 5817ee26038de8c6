/*
 * Applies undoable edits to a marker's parts and placed pieces. Each single-item edit builds a
 * memento of the prior state, changes the object and returns the memento, so callers can gather
 * the mementos and later restore from them. The batch overloads are lazy iterators that call the
 * single-item ones and drop VoidMemento results, which mark a no-op; their edits happen only as
 * the sequence is enumerated. Part edits bump PartChangeTick, and edits that alter layout also
 * bump PartLayoutTick. Moving, sliding and compacting go through the marker's placer and
 * MkPlaceMagnetSlider, using scaled integer Point64 offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using Zenretia.CAD.Models;
using Zenretia.Nest.Models;
using Zenretia.Nest.Nesting;
using Zenretia.Numerics;
using V2d = Zenretia.Numerics.Vector2d;

namespace Zenretia.Nest.Operations;

public partial class UndoContext
{
    /// <summary>
    /// Target of the single-argument lookups; the constructor rejects null, and it never changes
    /// afterwards.
    /// </summary>
    public MkMarker Marker { get; }

    /// <summary>
    /// Incremented on every quantity, rotation, angle or buffer change and after each full batch
    /// place update, so a saved value can be compared to detect part changes.
    /// </summary>
    public long PartChangeTick { get; private set; }

    /// <summary>
    /// Incremented only by rotation, angle and batch place updates, a subset of the PartChangeTick
    /// increments.
    /// </summary>
    public long PartLayoutTick { get; private set; }

    public UndoContext(MkMarker marker)
    {
        Marker = marker ?? throw new ArgumentNullException(nameof(marker));
    }

    /// <summary>
    /// Linear scan that returns the first part with a matching ID, or null when none matches.
    /// </summary>
    public MkPart? GetPart(long partID)
        => Marker.Parts.FirstOrDefault(e => e.ID == partID);

    public MkPart? GetPlace(long partID)
        => Marker.Places.FirstOrDefault(e => e.ID == partID);

    /// <summary>
    /// Same lookup, but against a caller-supplied marker instead of Marker.
    /// </summary>
    public MkPart? GetPlace(long partID, MkMarker marker)
        => marker.Places.FirstOrDefault(e => e.ID == partID);

    /// <summary>
    /// Being an iterator, this changes nothing until enumerated, so callers must enumerate it to
    /// the end to apply every edit.
    /// </summary>
    public IEnumerable<IMemento> SetPartQuantity(IEnumerable<MkPart> parts, int quantity)
    {
        foreach (var i in parts)
        {
            var m = SetPartQuantity(i, quantity);
            if (m is not VoidMemento) yield return m;
        }
    }

    public IEnumerable<IMemento> AddPartQuantity(IEnumerable<MkPart> parts, int quantity_add)
    {
        foreach (var i in parts)
        {
            // Adds to each part's own quantity, so parts holding 2 and 5 with quantity_add 3
            // become 5 and 8.
            var m = SetPartQuantity(i, i.Quantity + quantity_add);
            if (m is not VoidMemento) yield return m;
        }
    }

    public IMemento SetPartQuantity(MkPart part, int quantity)
    {
        // An equal value returns VoidMemento with no state change and no tick bump, which lets
        // batch callers filter it out.
        if (part.Quantity == quantity) return new VoidMemento();
        // Built before the assignment so that it captures the old quantity.
        var f = new PartQuantityMemento(part);
        part.Quantity = quantity;
        PartChangeTick++;
        return f;
    }

    public IEnumerable<IMemento> SetPartRotation(IEnumerable<MkPart> parts, PieceRotation rotationStep)
    {
        foreach (var i in parts)
        {
            var m = SetPartRotation(i, rotationStep);
            if (m is not VoidMemento) yield return m;
        }
    }

    public IMemento SetPartRotation(MkPart part, PieceRotation rotation)
    {
        if (part.Rotation == rotation) return new VoidMemento();
        var f = new PartRotationMemento(part);
        part.Rotation = rotation;
        // A rotation change discards cached geometry, while an angle change does not.
        part.InvalidateGeometry();
        PartLayoutTick++;
        PartChangeTick++;
        return f;
    }

    public IEnumerable<IMemento> SetPartAngle(IEnumerable<MkPart> parts, double angle)
    {
        foreach (var i in parts)
        {
            var m = SetPartAngle(i, angle);
            if (m is not VoidMemento) yield return m;
        }
    }

    public IEnumerable<IMemento> AddPartAngle(IEnumerable<MkPart> parts, double angle_add)
    {
        foreach (var i in parts)
        {
            // The raw sum is passed; SetPartAngle normalizes it.
            var m = SetPartAngle(i, i.Angle + angle_add);
            if (m is not VoidMemento) yield return m;
        }
    }

    public IMemento SetPartAngle(MkPart part, double angle)
    {
        // Normalizing before the comparison means an input that normalizes to the current angle
        // counts as no change.
        angle = ClipperMath.NormalizeAngle(angle);

        if (part.Angle == angle) return new VoidMemento();
        var f = new PartAngleMemento(part);
        part.Angle = angle;
        PartLayoutTick++;
        PartChangeTick++;
        return f;
    }

    public IEnumerable<IMemento> SetPartBuffer(IEnumerable<MkPart> parts, double buffer)
    {
        foreach (var i in parts)
        {
            var m = SetPartBuffer(i, buffer);
            if (m is not VoidMemento) yield return m;
        }
    }

    public IMemento SetPartBuffer(MkPart part, double buffer)
    {
        if (part.Buffer == buffer) return new VoidMemento();
        var f = new PartBufferMemento(part);
        part.Buffer = buffer;
        PartChangeTick++;
        return f;
    }

    /// <summary>
    /// The group ID is a fresh Guid's 32-bit hash code, widened to long.
    /// </summary>
    public IEnumerable<IMemento> MakePlaceGroup(IList<MkPart> places)
        => SetPlaceGroup(places, Guid.NewGuid().GetHashCode());

    public IEnumerable<IMemento> SetPlaceGroup(IList<MkPart> places, long placeGroupID)
    {
        foreach (var place in places)
        {
            var v = SetPlaceGroup(place, placeGroupID);
            if (v is not VoidMemento) yield return v;
        }
    }

    public IMemento SetPlaceGroup(MkPart place, long placeGroupID)
    {
        // Group changes bump no tick and invalidate no preview.
        if (place.PlaceGroupID == placeGroupID) return new VoidMemento();
        var f = new PlaceGroupMemento(place);
        place.PlaceGroupID = placeGroupID;
        return f;
    }

    /// <summary>
    /// Batch update all places in the marker, add.
    /// </summary>
    /// <param name="clearAngleManual">Add places should not be set angle lock.</param>
    public IEnumerable<IMemento> UpdateMarkerPlace(MkMarker marker,
        IList<NestPlace> add, IList<MkPart> remove,
        bool clearAngleManual = true)
    {
        foreach (var nestPlace in add)
        {
            // Uses the single-place overload with magnetic left false, so each place keeps its own
            // angle and offset.
            var v = AddPlace(marker, nestPlace.Part);
            if (v is not VoidMemento) yield return v;
        }
        foreach (var part in remove)
        {
            var v = RemovePlace(part);
            if (v is not VoidMemento) yield return v;
        }
        // Runs once, after all adds and removes and only when enumeration reaches the end, even if
        // the lists were empty.
        PartChangeTick++;
        PartLayoutTick++;
    }

    /// <summary>
    /// Add place, part must not be in any marker prior.
    /// In contrast to AddPlaceMove, the place retains original angle and placement offsetting.
    /// </summary>
    public IEnumerable<IMemento> AddPlace(MkMarker marker, IEnumerable<NestPlace> places, bool clearAngleManual = true)
    {
        foreach (var i in places)
        {
            // The flag binds to the single-place overload's magnetic parameter, so true inserts
            // each place through the placer.
            var v = AddPlace(marker, i.Part, clearAngleManual);
            if (v is not VoidMemento) yield return v;
        }
    }

    public IMemento AddPlace(MkMarker marker, MkPart place, bool magnetic = false)
    {
        // Undoing an add means removing, so the memento is a removal memento created before Place
        // changes the marker.
        var m = new PlaceRemoveMemento(marker, place);
        marker.Place(place);
        // Only magnetic adds pass through the placer's Insert.
        if (magnetic)
        {
            var np = marker.GetPlacer(magnetic);
            np.Insert(place);
        }
        place.InvalidatePreview();
        place.InvalidateParts();
        place.InvalidateShifts();
        // Nulling FillStat drops the cached fill statistics after the layout change.
        marker.FillStat = null;
        marker.InvalidatePreview();
        return m;
    }

    /// <summary>
    /// Add place, part must not be in any marker prior.
    /// </summary>
    public IMemento AddPlaceMove(MkMarker marker, MkPart place, Vector2d move, bool magnetic)
    {
        var m = new PlaceRemoveMemento(marker, place);
        marker.Place(place);
        var np = marker.GetPlacer(magnetic);
        // The move is applied before Insert, so the placer registers the place at its moved
        // position.
        np.Move(place, move);
        np.Insert(place);
        place.InvalidatePreview();
        marker.InvalidatePreview();
        return m;
    }

    public IEnumerable<IMemento> RemovePlace(IList<MkPart> places, bool resetPlaceFlip = true)
    {
        foreach (var i in places)
        {
            var v = RemovePlace(i, resetPlaceFlip);
            if (v is not VoidMemento) yield return v;
        }
    }

    public IMemento RemovePlace(MkPart place, bool resetPlaceFlip = true)
    {
        // Assumes the place currently belongs to a marker.
        var marker = place.Marker!;
        // Undoing a removal means adding, so an add memento is captured before the marker changes.
        var m = new PlaceAddMemento(marker, place);
        marker.RemovePlace(place, resetPlaceFlip);
        marker.InvalidatePreview();
        return m;
    }

    public IEnumerable<IMemento> MovePlace(MkMarker marker, IList<MkPart> places, Vector2d move, bool magnetic)
    {
        // One placer serves the whole batch.
        var np = marker.GetPlacer(magnetic);
        foreach (var i in places)
        {
            // Each memento is captured before its move, and every place yields one, with no no-op
            // check.
            var m = new PlaceMoveMemento(i);
            np.Move(i, move);
            yield return m;
        }

        // Runs only once the caller has enumerated past the last place.
        marker.FillStat = null;
        marker.InvalidatePreview();
    }

    public IMemento SetPlaceAngleOffset(MkPart place, double angle, Point64 offset64,
        bool? manual = null,
        bool allowLocked = false)
    {
        // Locked places are left alone unless allowLocked is set.
        if (!allowLocked && place.Locked) return new VoidMemento();

        // A null manual keeps the place's current AngleManual flag.
        var tp = manual ?? place.AngleManual;
        // A no-op only when angle, offset and flag all already match.
        if (place.PlaceAngle == angle && place.Shift64 == offset64 && place.AngleManual == tp) return new VoidMemento();
        var m = new PlaceAngleOffsetMemento(place);
        place.PlaceAngle = angle;
        place.Shift64 = offset64;
        place.AngleManual = tp;
        place.InvalidatePreview();
        var ma = place.Marker;
        // Unplaced parts skip the marker preview invalidation.
        if (ma == null) return m;
        place.Marker!.InvalidatePreview(place);
        return m;
    }

    public IMemento SetPlaceFlipOffset(MkPart place, bool isFlipped, Point64 offset64,
        bool allowLocked = false)
    {
        if (!allowLocked && place.Locked) return new VoidMemento();
        if (place.IsPlaceFlipped == isFlipped && place.Shift64 == offset64) return new VoidMemento();
        var m = new PlaceFlipOffsetMemento(place);
        place.IsPlaceFlipped = isFlipped;
        place.Shift64 = offset64;
        place.InvalidatePreview();
        var ma = place.Marker;
        if (ma == null) return m;
        place.Marker!.InvalidatePreview(place);
        return m;
    }

    public IEnumerable<IMemento> FlipAllPlaces(MkMarker marker)
    {
        var parts = marker.Places.ToArray();
        // Places are processed in ascending Rotation order.
        Array.Sort(parts, static (a, b) => a.Rotation.CompareTo(b.Rotation));
        foreach (var part in parts)
        {
            // Computed before the flip, this adds +Epsilon for clockwise-90 parts and -Epsilon for
            // counter-clockwise-90 parts to the angle, and nothing for other rotations.
            var q = part.PlaceAngle + (
                        part.Rotation == PieceRotation.NoFlipRotationClockwise90 ? +ClipperMath.Epsilon :
                        part.Rotation == PieceRotation.NoFlipRotationCounterClockwise90 ? -ClipperMath.Epsilon : 0);
            // The flip and the angle are set separately, so each produces its own memento and undo
            // restores both.
            var v = SetPlaceFlipOffset(part, !part.IsPlaceFlipped, part.Shift64);
            if (v is not VoidMemento) yield return v;
            v = SetPlaceAngleOffset(part, q, part.Shift64);
            if (v is not VoidMemento) yield return v;
        }
    }

    public IEnumerable<IMemento> RotatePlace(IEnumerable<MkPart> places, bool magnetic)
    {
        foreach (var i in places)
        {
            foreach (var j in PartRotate90Deg(i, magnetic)) yield return j;
        }
    }

    private IEnumerable<IMemento> PartRotate90Deg(MkPart place, bool magnetic)
    {
        // turn about the centre of the place's bounds: width and height swap
        var b = place.PlaceExactBounds64;
        // Bounds are swapped about their centre: for left 0, right 100, top 0, bottom 40 (width
        // 100, height 40), voff is ((0+100-40)/2, (0+40-100)/2) = (30, -30), the corner of a 40 by
        // 100 box around the same centre (50, 20); integer division truncates.
        var voff = new Point64((b.left + b.right - b.Height) / 2, (b.top + b.bottom - b.Width) / 2);

        // The offset is written first with the flip unchanged; the angle call then sees the same
        // offset, so only the angle and the manual flag differ.
        var v = SetPlaceFlipOffset(place, place.IsPlaceFlipped, voff);
        if (v is not VoidMemento) yield return v;
        // Passing false marks the rotated angle as not manual.
        v = SetPlaceAngleOffset(place, place.PlaceAngle + 90, voff, false);
        if (v is not VoidMemento) yield return v;
    }

    public IEnumerable<IMemento> SlidePlaces(MkMarker marker, IEnumerable<MkPart> places,
        Vector2d direction, double maxLimitRight = double.MaxValue)
    {
        foreach (var i in places)
        {
            foreach (var v in SlideSinglePlace(marker, i, direction, maxLimitRight)) yield return v;
        }
    }

    // L/R/D/U slide function
    internal IEnumerable<IMemento> SlideSinglePlace(MkMarker marker, MkPart part,
        Vector2d direction, double maxLimitRight = double.MaxValue)
    {
        var bounds = marker.Bounds64;
        // Scales the right-edge limit to Point64 units with ExactScale and clamps the marker's
        // right edge to it.
        bounds.right = (long)Math.Min(bounds.right, maxLimitRight * MkPart.ExactScale);
        // Gives how far the part can travel along direction within those bounds; NaN means no
        // slide is possible.
        var f = new MkPlaceMagnetSlider(marker.GetPlacer(true), bounds, direction).GetMaxMagnetSlideDistance(marker.Places, part);
        if (!double.IsNaN(f))
        {
            // Each axis shifts by Round(f × direction component × ExactScale), so direction (0,
            // -1) changes only Y.
            var m = SetPlaceFlipOffset(part, part.IsPlaceFlipped,
                new Point64(part.Shift64.X + (long)Math.Round(f * direction.X * MkPart.ExactScale),
                    part.Shift64.Y + (long)Math.Round(f * direction.Y * MkPart.ExactScale)));
            if (m is not VoidMemento) yield return m;
        }
    }

    public IEnumerable<IMemento> CompactPlaces(MkMarker marker,
        double maxSlideXmm, double maxSlideYmm)
    {
        var placer = marker.GetPlacer(true);
        // Horizontal and diagonal sliders widen the bounds in X by the X limit; vertical ones
        // widen them in Y. Indices pair with the directions array below.
        var sliders = new MkPlaceMagnetSlider[7];
        sliders[0] = new MkPlaceMagnetSlider(placer,
            marker.Bounds64.Inflate(Nudge64.Max(maxSlideXmm), 0), new V2d(1, 0));
        sliders[1] = new MkPlaceMagnetSlider(placer,
            marker.Bounds64.Inflate(Nudge64.Max(maxSlideXmm), 0), new V2d(-1, 0));
        sliders[2] = new MkPlaceMagnetSlider(placer,
            marker.Bounds64.Inflate(0, Nudge64.Max(maxSlideYmm)), new V2d(0, 1));
        sliders[3] = new MkPlaceMagnetSlider(placer,
            marker.Bounds64.Inflate(0, Nudge64.Max(maxSlideYmm)), new V2d(0, -1));
        sliders[4] = new MkPlaceMagnetSlider(placer,
            marker.Bounds64.Inflate(Nudge64.Max(maxSlideXmm), 0), new V2d(1, 1));
        sliders[5] = new MkPlaceMagnetSlider(placer,
            marker.Bounds64.Inflate(Nudge64.Max(maxSlideXmm), 0), new V2d(1, -1));
        sliders[6] = new MkPlaceMagnetSlider(placer,
            marker.Bounds64.Inflate(Nudge64.Max(maxSlideXmm), 0), new V2d(-1, -1));
        var directions = new[]
        {
            new Vector2d(1, 0), new Vector2d(-1, 0), new Vector2d(0, 1), new Vector2d(0, -1),
            new Vector2d(1, 1), new Vector2d(1, -1), new Vector2d(-1, -1),
        };

        bool ok;
        // Passes over all places repeat until a full pass moves nothing; each unlocked place jumps
        // the farthest distance any direction allows.
        do
        {
            ok = false;
            foreach (var i in marker.Places)
            {
                if (i.Locked) continue;
                var max = 0.0;
                var slider_dir_vector = default(Vector2d);
                for (var k = 0; k < sliders.Length; k++)
                {
                    var d = 0.0;
                    d = sliders[k].GetMaxMagnetSlideDistance(marker.Places, i);
                    // NaN results are skipped, and only a strictly greater distance wins, so ties
                    // keep the earlier direction.
                    if (!double.IsNaN(d) && d > max)
                    {
                        max = d;
                        slider_dir_vector = directions[k];
                    }
                }

                // Distances not above Nudge64.Epsilon are ignored, which lets the loop end.
                if (max > Nudge64.Epsilon)
                {
                    // Enumerating MovePlace here applies the move at once, so later slider queries
                    // see the new position.
                    var v = MovePlace(marker, [i], max * slider_dir_vector, true);
                    foreach (var j in v) yield return j;
                    ok = true;
                }
            }
        } while (ok);
    }

    public IEnumerable<IMemento> SetPlaceLock(IEnumerable<MkPart> places, bool newValue)
    {
        foreach (var i in places)
        {
            var m = SetPlaceLock(i, newValue);
            if (m is not VoidMemento) yield return m;
        }
    }

    public IMemento SetPlaceLock(MkPart place, bool newValue)
    {
        if (place.Locked == newValue) return new VoidMemento();
        var m = new PlaceLockMemento(place);
        place.Locked = newValue;
        place.InvalidatePreview();
        // Requires the place to belong to a marker.
        place.Marker!.InvalidatePreview();
        return m;
    }
}
