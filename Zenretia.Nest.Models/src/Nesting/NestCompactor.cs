using System.Collections.Generic;
using System.Linq;
using Zenretia.Nest.Models;
using Clipper2Lib;

namespace Zenretia.Nest.Nesting
{
    public static class NestCompactor
    {
        private static readonly double[] TranslationSteps = { 64.0, 32.0, 16.0, 8.0, 4.0, 2.0, 1.0 };
        private const int MaxIterations = 8;
        public static HashSet<MkPart> Compact(MkMarker marker, double maxSlideXmm, double maxSlideYmm)
        {
            var fixedParts = new HashSet<MkPart>();
            var parts = marker.Places.Where(p => !p.IsLocked).ToList();
            if (parts.Count == 0) return fixedParts;

            var slideLeftDict = parts.ToDictionary(p => p, p => Utils.MmToMu(maxSlideXmm));
            var slideRightDict = parts.ToDictionary(p => p, p => Utils.MmToMu(maxSlideYmm));

            for (int iter = 0; iter < MaxIterations; iter++)
            {
                bool changed = false;
                foreach (var part in parts.OrderBy(p => p.PlaceExactBounds64.left))
                {
                    changed |= TryTranslate(part, -1, 0, slideLeftDict, fixedParts);
                }
                foreach (var part in parts.OrderBy(p => p.PlaceExactBounds64.top))
                {
                    changed |= TryTranslate(part, 0, -1, slideRightDict, fixedParts);
                }
                if (!changed) break;
            }

            return fixedParts;
        }

        private static bool TryTranslate(MkPart part, int dirX, int dirY, Dictionary<MkPart, long> slideDict, HashSet<MkPart> fixedParts)
        {
            long remainingSlide = slideDict[part];
            double[] steps = TranslationSteps;
            bool translated = false;

            for (int si = 0; si < steps.Length; si++)
            {
                long stepMu = Utils.MmToMu(steps[si]);
                while (stepMu <= remainingSlide && TrySnap(part, new Point64(dirX * stepMu, dirY * stepMu)))
                {
                    remainingSlide -= stepMu;
                    translated = true;
                }
            }

            slideDict[part] = remainingSlide;
            if (translated) fixedParts.Add(part);
            return translated;
        }

        private static bool TrySnap(MkPart part, Point64 delta)
        {
            Point64 original = part.Location;
            part.Location = original + delta;
            if (part.HasOverlap() || part.IsOutOfBounds())
            {
                part.Location = original;
                return false;
            }
            return true;
        }
    }
}
