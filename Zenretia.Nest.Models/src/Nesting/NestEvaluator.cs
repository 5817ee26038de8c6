using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using Zenretia.Nest.Models;
using Zenretia.Nesting;

namespace Zenretia.Nest.Nesting
{
    public class NestEvaluator
    {
        private readonly NestCache cache;
        private readonly NestProfile profile;
        private readonly List<NestPlace> places;
        private readonly Rect64 placesRect64;
        private readonly double placesArea64;
        private readonly long markerWidth64;
        private readonly Path64 markerPath64;
        private readonly Rect64 markerRect64;
        public Rect64 PlacesRect64 => placesRect64;
        public double PlacesArea64 => placesArea64;
        public long MarkerWidth64 => markerWidth64;
        public Path64 MarkerPath64 => markerPath64;
        public Rect64 MarkerRect64 => markerRect64;
        public NestEvaluator(NestCache cache, NestProfile profile)
        {
            this.cache = cache;
            this.profile = profile;
            this.places = profile.Places().ToList();
            this.markerRect64 = profile.MarkerPath64.ToRect();
            this.markerWidth64 = (long)(profile.Width * Utils.MU);
            this.markerPath64 = profile.MarkerPath64;
            this.placesArea64 = places.Select(p => p.Shape64.PathsArea).Sum();
            this.placesRect64 = places.Count > 0 ? places.Select(p => p.Shape64.Rect64).BoundsRect64() : new Rect64(0, 0, 0, 0);
        }
        public double Evaluate(MkPart part, double rot, Point64 pos, NestWeights w)
        {
            double v = 0;
            var shape = cache.Get(new ShapeKey(part.DocID, part.Flip, part.GetDocumentPartIndex(), rot));
            double shapeArea = Clipper.Area(shape.Path64);
            Rect64 shapeRect = shape.Rect64.CopyAndTranslate(pos.X, pos.Y);
            if (w.WTighten > 0)
                v += w.WTighten * computeTighten();
            if (w.WBound > 0)
                v += w.WBound * computeBoundProx();
            if (w.WNfp > 0)
                v += w.WNfp * computeNfpFit();
            if (w.WCell > 0)
                v += w.WCell * computeCellFit();
            return v;

            double computeTighten()
            {
                double targetArea = PlacesArea64 + shapeArea;
                Rect64 usedRect = PlacesRect64.Union(shapeRect);
                double fillRatio = targetArea / (usedRect.Width * MarkerWidth64);
                if (fillRatio > 1) fillRatio = 1;
                return fillRatio;
            }

            double computeBoundProx()
            {
                long shapeWidth = shapeRect.Width;
                long totalWidth = Math.Max(PlacesRect64.Width + shapeWidth, 1);
                return (double)(totalWidth - shapeWidth) / totalWidth;
            }

            double computeNfpFit()
            {
                Point64 origin = shape.Origin + pos;
                long maxX = PlacesRect64.Width + shapeRect.Width;
                long rawX = origin.X;
                if (maxX < rawX) return 0;
                return (double)(maxX - rawX) / maxX;
            }

            double computeCellFit()
            {
                Path64 hull = Clipper.TranslatePath(shape.HullPath64, pos.X, pos.Y);
                double hullArea = Clipper.Area(hull);
                Paths64 free = MarkerPath64.Intersect(hull);
                Rect64 hullRect = hull.ToRect();
                foreach (var item in places)
                {
                    if (hullRect.Intersects(item.Shape64.Rect64))
                    {
                        Paths64 clip = new Paths64();
                        clip.Add(item.Shape64.Path64);
                        free = Clipper.Difference(free, clip, FillRule.NonZero);
                    }
                }
                double freeArea = Math.Abs(Clipper.Area(free));
                return hullArea > shapeArea ? (hullArea - freeArea) / (hullArea - shapeArea) : 0;
            }
        }
    }
}
