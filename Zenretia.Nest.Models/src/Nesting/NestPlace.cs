using System;
using Zenretia.Geometrics;
using Zenretia.Nest.Models;
using Zenretia.Nesting;
using Clipper2Lib;

namespace Zenretia.Nest.Nesting
{
    public partial class NestPlace
    {
        private readonly MkPart part;
        private readonly double rot;
        private readonly Point64 pos;
        private readonly double score;
        private readonly NestPlaceType placeType;
        private int regionIndex;
        private readonly bool flip;
        private NestShape? shape64;
        private BoundsD? bounds;
        public MkPart Part => part;
        public double Rot => rot;
        public Point64 Pos => pos;
        public double Score => score;
        public NestPlaceType PlaceType => placeType;
        public int RegionIndex { get => regionIndex; set => regionIndex = value; }
        public bool Flip => flip;
        public int Number => regionIndex;
        internal NestPlace(double score, MkPart part, double rot, Point64 pos, NestPlaceType placeType, bool flip)
        {
            ArgumentNullException.ThrowIfNull(part);
            this.rot = rot;
            this.pos = pos;
            this.flip = flip;
            this.part = part;
            this.score = score;
            this.placeType = placeType;
        }
        public double Area => part.Area;
        public double GetArea() => Area;
        public MkPart ToPart() => part;
        public ShapeKey GetShapeKey()
            => new ShapeKey(part.DocID, Flip, part.GetDocumentPartIndex(), Rot);
        public PlaceKey GetPlaceKey()
            => new PlaceKey(GetShapeKey(), Pos);
        public NestShape Shape64
            => shape64 ??= part.Marker.NestCache.Get(GetShapeKey()).Translate(Pos);
        public BoundsD Bounds => bounds ??= GetBounds();
        private BoundsD GetBounds()
        {
            Rect64 r = Shape64.Rect64;
            return new BoundsD(r.left / Utils.MU, r.top / Utils.MU, r.right / Utils.MU, r.bottom / Utils.MU);
        }
        public NestPlace Translate(Point64 offset)
        {
            NestPlace item = new NestPlace(score, part, rot, pos + offset, placeType, flip);
            item.RegionIndex = regionIndex;
            return item;
        }
    }
    public static class NestPlaceExtensions
    {
        public static NestPlace ToNestPlace(this MkPart part)
        {
            NestPlace item = new NestPlace(0, part, part.Rot, part.Location, part.PlaceType, part.PlaceFlip);
            item.RegionIndex = part.RegionIndex;
            return item;
        }
    }
}
