using System.Diagnostics;
using Clipper2Lib;
using Zenretia.Nest.Models;
using Zenretia.Nesting;
using Zenretia.Nesting.Genetics;

namespace Zenretia.Nest.Nesting;

/// <summary>
/// The built-in nesting engine on a marker: the genetic algorithm of 012 orders the parts, and each order is laid
/// out part after part at the lowest, then leftmost, free position that the no-fit polygons of the nesting cache
/// leave, trying each allowed angle. The best layout is handed back as a <see cref="NestProfile"/>, and its parts
/// take the angle and offset of their places (they are not placed: the caller records that, see
/// <see cref="Operations.UndoContext.AddPlace(MkMarker, IEnumerable{NestPlace}, bool)"/>).
/// </summary>
public class NestSolver(NestCache cache, MkMarker marker, IReadOnlyCollection<MkPart> items, List<MkPart> parts, NestOptions options, bool magnetic)
{
    public NestCache Cache { get; } = cache;

    public MkMarker Marker { get; } = marker;

    public NestOptions Options { get; } = options;

    public bool Magnetic { get; } = magnetic;

    public NestProfile Run(CancellationToken cancellationToken)
    {
        var fixedPlaces = items.Where(p => p.IsPlacePhysical && !parts.Contains(p)).Select(p => p.ToNestPlace()).ToList();
        var todo = parts.Where(p => !p.IsPlaced).Distinct().ToList();
        var bin = Cache.GetBinShape64(Marker.ID);
        var profile = new NestProfile(Marker.ID, Marker.Width, Marker.Margin, bin, fixedPlaces, todo);
        if (todo.Count == 0) return profile;

        var ga = new GeneticAlgorithm([.. Enumerable.Range(0, todo.Count)], Math.Max(2, Options.PopulationSize), Options.MutationRate,
            Options.EliteRatio, Options.TournamentSize, Options.MaxStagnantGenerations, Options.DiversityThreshold, Options.LocalSearchProbability);
        var clock = Stopwatch.StartNew();
        var evaluations = Math.Max(1, Options.MaxIteration) * Math.Max(2, Options.PopulationSize);
        (List<NestPlace> Places, List<MkPart> Failed, double Fitness)? best = null;

        for (var i = 0; i < evaluations && clock.Elapsed < Options.MaxTime && !cancellationToken.IsCancellationRequested; i++)
        {
            var individual = ga.NextIndividual();
            if (individual is null) break;

            var layout = Lay(fixedPlaces, individual.QtyOrder.Select(k => todo[k]), bin);
            individual.Fitness = layout.Fitness;
            if (best is null || layout.Fitness > best.Value.Fitness) best = layout;
            profile.Iteration = ga.CurrentGeneration;
            if (best.Value.Fitness >= Options.MaxEfficiency) break;
        }

        best ??= Lay(fixedPlaces, todo, bin);
        foreach (var place in best.Value.Places)
        {
            place.Part.PlaceAngle = place.Rot;
            place.Part.PlaceOffset64 = place.Pos;
            profile.PlaceSuccess(place);
        }
        foreach (var part in best.Value.Failed)
            profile.PlaceFailed(part);
        profile.Ellipsed = clock.Elapsed;
        return profile;
    }

    (List<NestPlace> Places, List<MkPart> Failed, double Fitness) Lay(List<NestPlace> fixedPlaces, IEnumerable<MkPart> order, NestShape bin)
    {
        var keys = fixedPlaces.Select(p => p.GetPlaceKey()).ToList();
        var placed = new List<NestPlace>();
        var failed = new List<MkPart>();
        double area = 0;
        long right = fixedPlaces.Select(p => p.Shape64.Bounds.right).DefaultIfEmpty(bin.Bounds.left).Max();

        foreach (var part in order)
        {
            (Point64 Pos, double Angle, long Right)? spot = null;
            foreach (var angle in part.AllowedAngles().Distinct())
            {
                var key = part.GetPlaceShapeKey(angle);
                var free = Cache.CalculatePositions(Marker.ID, keys, key);
                if (free is null || free.Count == 0) continue;

                var shape = Cache.GetShape64(key);
                var pos = free.SelectMany(p => p).MinBy(p => (p.X, p.Y));
                var r = Math.Max(right, pos.X + shape.Bounds.right);
                if (spot is null || (r, pos.X, pos.Y).CompareTo((spot.Value.Right, spot.Value.Pos.X, spot.Value.Pos.Y)) < 0)
                    spot = (pos, angle, r);
            }

            if (spot is not { } s)
            {
                failed.Add(part);
                continue;
            }

            var place = new NestPlace(0, part, s.Angle, s.Pos, part.PlaceType, part.PlaceFlip);
            placed.Add(place);
            keys.Add(new PlaceKey(part.GetPlaceShapeKey(s.Angle), s.Pos));
            area += Cache.GetShape64(part.GetPlaceShapeKey(s.Angle)).Area;
            right = s.Right;
        }

        var length = Math.Max(1, right - bin.Bounds.left);
        var fitness = area / ((double)length * bin.Bounds.Height) - failed.Count;
        return (placed, failed, fitness);
    }
}
