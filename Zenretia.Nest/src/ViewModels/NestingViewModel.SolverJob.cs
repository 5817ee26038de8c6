using Clipper2Lib;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;
using Zenretia.Nest.Models;
using Zenretia.Nest.Models.Swarms.Commons;
using Zenretia.Nest.Nesting;
using Zenretia.Nest.Operations;
using Zenretia.Nesting;

namespace Zenretia.Nest.ViewModels
{
    public partial class NestingViewModel : ReactiveObject
    {
        private sealed partial class NestJobContext
        {
            internal void ApplyProfile(NestProfile profile)
            {
                Owner.ResultViewModel.NestingTimes = profile.Index;
                Owner.ResultViewModel.Time = profile.Time;

                if (Owner.NestingTimes == 0 || Owner.ResultViewModel.Utilization < profile.Result.Utilization)
                {
                    var filter = new PartFilter();
                    Owner.NestingTimes++;

                    foreach (var place in profile.Places)
                    {
                        place.Sequence = 0;
                    }
                    Owner.ShowNested(Marker, profile, UseFlag is false);
                    Owner.ResultViewModel.CuttingLength = profile.Result.CuttingLength;
                    Owner.ResultViewModel.Utilization = profile.Result.Utilization;

                    filter.placedParts = profile.Places.Select(p => p.Part).ToHashSet();
                    var unNestedParts = Marker.Parts.Where(filter.IsNotPlaced).ToList();
                    var movableCount = unNestedParts.Count(IsPartMovable);
                    Owner.ResultViewModel.UnnestedCount = unNestedParts.Count - movableCount;
                    Owner.ResultViewModel.NestedCount = profile.Parts.Count + movableCount;
                    Owner.ResultViewModel.MarkerPartCount = Marker.Parts.Where(IsPartFixedState).Sum(GetPartWeight);
                }
            }
        }

        private sealed class ProfileFinalizer
        {
            public NestProfile profile;
            public NestJobContext owner;

            internal void Run()
            {
                owner.ApplyProfile(profile);
            }
        }

        private sealed class PartFilter
        {
            public HashSet<MkPart> placedParts;

            internal bool IsNotPlaced(MkPart part)
            {
                return placedParts.Contains(part) is false;
            }
        }

        private sealed class SolverRun
        {
            public NestOptions options;
            public NestingViewModel owner;
            public int iterationCount;
            public CancellationToken cancelToken;
            public bool allowFallback;
            public IReadOnlyCollection<MkPart> parts;
            public MkMarker marker;
            public IReadOnlyCollection<MkPart> fixedParts;
            public Dictionary<int, NestProfile> profilesById;
            public List<NestPlace> places;
            public long elapsedTicks;

            internal void RunSolve()
            {
                var solvers = this.BuildSolvers(options);
                var clock = Stopwatch.StartNew();
                while (true)
                {
                    if (owner.Settings.LimitTime && clock.Elapsed >= options.AppNestingTimeoutTimespan)
                    {
                        break;
                    }

                    var found = false;
                    iterationCount++;
                    for (int i = 0; i < solvers.Count; i++)
                    {
                        var step = new SolverStep();
                        step.owner = this;
                        var solver = solvers[i];
                        if (cancelToken.IsCancellationRequested)
                        {
                            break;
                        }

                        step.profile = solver.Stack(cancelToken);
                        if (step.profile is not null)
                        {
                            found = true;
                            step.profile.Sequence = i + 1;
                            step.profile.Time = clock.Elapsed;
                            step.profile.Index = iterationCount;

                            _ = RxApp.MainThreadScheduler.Schedule(step.Execute);
                        }
                    }

                    if (found is false || (owner.Settings.IsEnabled && iterationCount >= options.MinNestingTimes))
                    {
                        break;
                    }
                }
                clock.Stop();
            }

            internal List<NestSolver> BuildSolvers(NestOptions options)
            {
                var factory = new SolverFactory();
                factory.options = options;
                factory.owner = this;

                IReadOnlyCollection<MkPart> parts2 = allowFallback
                    ? parts
                    : marker.CombineAdjacentParts(null, fixedParts, null, false);

                //split
                var groups = marker.SplitParts(parts2);

                //combine
                return groups
                    .Where(group => group.Any())
                    .Select(factory.CreateSolver)
                    .ToList();
            }

            internal void RecordProfile(NestProfile profile)
            {
                if (profilesById.TryGetValue(profile.Sequence, out var existing)
                    && !(existing.Result.Utilization < profile.Result.Utilization))
                {
                    return;
                }
                profilesById[profile.Sequence] = profile;

                var merged = new NestProfile(marker.Container, marker.Machine, marker.Name, marker.Sheet, places, parts);
                var offsetX = elapsedTicks;
                foreach (var item in profilesById.OrderBy(p => p.Key).Select(p => p.Value))
                {
                    var bounds = item.Bounds;
                    foreach (var place in item.Places)
                    {
                        var moved = place.Translate(new Point64(offsetX, 0L));
                        moved.Sequence = item.Sequence;
                        merged.Add(moved);
                    }
                    offsetX = offsetX + (bounds.Width + Convert.ToInt64(owner.Settings.LayoutInterval.GetValueOrDefault()));
                }
                merged.Index = profile.Index;
                merged.Time = profile.Time;
                this.ApplyResult(merged);
            }

            internal void ApplyResult(NestProfile profile)
            {
                var filter = new UnplacedPartFilter();
                owner.NestingTimes++;
                owner.ResultViewModel.NestingTimes = profile.Index;
                owner.ResultViewModel.Time = profile.Time;
                owner.ShowNested(marker, profile, allowFallback is false);
                owner.ResultViewModel.CuttingLength = profile.Result.CuttingLength;
                owner.ResultViewModel.Utilization = profile.Result.Utilization;

                filter.placedParts = profile.Places.Select(p => p.Part).ToHashSet();
                var unNestedParts = marker.Parts.Where(filter.IsUnplaced).ToList();
                var movableCount = unNestedParts.Count(IsPartMovableAlt);
                owner.ResultViewModel.UnnestedCount = unNestedParts.Count - movableCount;
                owner.ResultViewModel.NestedCount = profile.Parts.Sum(GetPartWeightAlt) + movableCount;
                owner.ResultViewModel.MarkerPartCount = marker.Parts.Where(IsPartFixedStateAlt).Sum(GetPartDepth);
            }
        }

        private sealed class SolverStep
        {
            public NestProfile profile;
            public SolverRun owner;

            internal void Execute()
            {
                owner.RecordProfile(profile);
            }
        }

        private sealed class SolverFactory
        {
            public NestOptions options;
            public SolverRun owner;

            internal NestSolver CreateSolver(List<MkPart> partList)
            {
                return new NestSolver(owner.marker.Name, owner.marker, Array.Empty<MkPart>(), partList, options, owner.allowFallback);
            }
        }

        private sealed class UnplacedPartFilter
        {
            public HashSet<MkPart> placedParts;

            internal bool IsUnplaced(MkPart part)
            {
                return placedParts.Contains(part) is false;
            }
        }

        private sealed class MementoBuilder
        {
            public HashSet<MkPart> placedSet;
            public MkMarker marker;
            public List<NestPlace> places;
            public List<MkPart> parts;
            public bool flag;

            internal bool IsNotInSet(MkPart part)
            {
                return placedSet.Contains(part) is false;
            }

            internal IEnumerable<IMemento> CreateMementos(UndoContext context)
            {
                return GetUndoMementos(context, marker, places, parts, flag);
            }
        }

        private sealed class DurationUpdate
        {
            public NestingViewModel owner;
            public TimeSpan duration;

            internal void ReportDuration()
            {
                owner.ResultViewModel.Time = duration;
            }
        }

        private sealed partial class NestingRunState2
        {
            public NestingViewModel Owner;
            public MkMarker Marker;
            public int count;
            public int index;
            public Stopwatch Clock;
            public int Index;
            public List<MkPart> parts;
            public List<MkPart> fixedParts;
            public string label;
            public SwarmSolution Solution;

            internal string ExportOrError()
            {
                string json = default;
                try
                {
                    json = Owner.swarmInputBuilder.Build(Marker, parts, fixedParts).ToJson();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"{ex}", "");
                    json = string.Empty;
                }
                return json;
            }

            internal (bool, string) TrySolve()
            {
                return Owner.swarmProvider.TrySolve(count, label, true, Owner.CreateSwarmInput(index, count, 0, 0UL).ToRequest());
            }
        }
    }
}
