using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ReactiveUI;
using Zenretia.Nest.Models;
using Zenretia.Nest.Models.Nesting;
using Zenretia.Nest.Models.Swarms.JsonConverters;
using Zenretia.Nest.Nesting;
using Zenretia.Nesting;
using Zenretia.Nesting.Swarm.Natives;
using Zenretia.Nesting.Swarm.Parsers;
using Zenretia.Nesting.Swarm.Solvers;
using Zenretia.Numerics;

namespace Zenretia.Nest.ViewModels
{
    /// <summary>
    /// The runs of the automatic nesting: the built-in engine (NestSolver) and the Swarm engine (the native solver
    /// behind SwarmNestingProvider). Start nests the parts not yet placed around the placed ones; StartAll first
    /// takes the unlocked places off and nests them again with the others; PlaceAsync nests the given parts.
    /// </summary>
    public partial class NestingViewModel : ReactiveObject
    {
        /// <summary>
        /// The user's settings that the nesting reads (the place policy of LayoutViewModel).
        /// </summary>
        public Settings Settings => Settings.Default;

        int? swarmSolverId;

        /// <summary>
        /// 組込みエンジンによるネスティング
        /// </summary>
        void LegacyStartCore ( bool all ) => _ = RunAsync(all, null, false);

        /// <summary>
        /// Swarm エンジンによるネスティング
        /// </summary>
        void StartLocalNesting ( bool all ) => _ = RunAsync(all, null, true);

        /// <summary>
        /// 指定したアイテムを、選択中のエンジンで配置する。
        /// </summary>
        public Task PlaceAsync ( List<MkPart> parts ) => RunAsync(false, parts, Options.EngineType is NestingEngineTypes.Swarm);

        /// <summary>
        /// 実行中のネスティングを停止する。
        /// </summary>
        public void Stop ()
        {
            if (!IsBusy || cancellationSource is null)
                return;

            IsNestingStopping = true;
            cancellationSource.Cancel();
            if (swarmSolverId is int id)
                swarmProvider.Stop(id);
        }

        bool IsStoppable ( bool busy, bool stopping, bool swarmInitializing ) => busy && !stopping;

        async Task RunAsync ( bool all, IReadOnlyCollection<MkPart>? only, bool swarm )
        {
            var marker = Workspace.Marker;
            if (marker is null || cancellationSource is not null || Main.NestingActivity.IsBusy)
                return;

            var parts = (only ?? marker.GetUnplaceds()).Where(p => !p.IsPlaced && p.IsEnabled).Distinct().ToList();
            var unlocked = all && only is null ? marker.GetUnlockPlaces().ToList() : new List<MkPart>();
            if (parts.Count + unlocked.Count == 0)
                return;
            if (!ConfirmParts(parts.Concat(unlocked).ToList()))
                return;

            SaveToSettings();
            if (unlocked.Count > 0)
            {
                if (!History.Execute(c => c.RemovePlace(unlocked, false)))
                    return;
                parts.AddRange(unlocked);
            }

            cancellationSource = new CancellationTokenSource();
            var token = cancellationSource.Token;
            BeginBusy(swarm);
            ResetResult();
            elapsedTimer.Restart();
            pollingSubscription = Observable.Interval(TimeSpan.FromSeconds(1))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(_ => Result.Time = elapsedTimer.Elapsed);
            try
            {
                if (swarm)
                    await RunSwarmAsync(marker, parts, token);
                else
                    await RunBuiltInAsync(marker, parts, token);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.Strings.AutoNest, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                pollingSubscription?.Dispose();
                pollingSubscription = null;
                elapsedTimer.Stop();
                Result.Time = elapsedTimer.Elapsed;
                cancellationSource.Dispose();
                cancellationSource = null;
                IsNestingStopping = false;
                EndBusy();
            }
        }

        void ResetResult ()
        {
            Result.Time = TimeSpan.Zero;
            Result.Iteration = 0;
            Result.Efficiency = 0;
            Result.Length = 0;
            Result.PlaceCountFixed = 0;
            Result.PlaceCountSuccess = 0;
            Result.PlaceCountFailed = 0;
            Result.PlaceCountRemains = 0;
        }

        /// <summary>
        /// 組込みエンジン (NestSolver) で配置し、結果を一回の操作として記録する。
        /// </summary>
        async Task RunBuiltInAsync ( MkMarker marker, List<MkPart> parts, CancellationToken token )
        {
            var options = new NestOptions
            {
                MaxTime = Options.StopCriteria.MaxTime,
                MutationRate = Options.MutationRate.SelectedItem,
            };
            if (Options.UseMaxIteration)
                options.MaxIteration = Options.Iteration.SelectedItem;
            if (Options.StopCriteria.TargetDensity is double target)
                options.MaxEfficiency = target;

            var solver = new NestSolver(marker.NestCache, marker, marker.Parts.ToList(), parts, options, false);
            var profile = await Task.Run(() => solver.Run(token), CancellationToken.None);

            if (profile.PlacesSuccess.Count > 0)
                History.Execute(c => c.AddPlace(marker, profile.PlacesSuccess, true));

            Result.Iteration = profile.Iteration;
            Result.Efficiency = profile.Measure.Efficiency;
            Result.Length = marker.GetUsedLength();
            Result.PlaceCountFixed = profile.PlacesFixed.Count;
            Result.PlaceCountSuccess = profile.PlacesSuccess.Count;
            Result.PlaceCountFailed = profile.PartsFailed.Count;
            Result.PlaceCountRemains = profile.PartsRemains.Count;
            ApplyResultCount++;
        }

        /// <summary>
        /// Swarm エンジンで配置する。未配置のアイテムを解き、配置済みのアイテムは固定して渡す。
        /// </summary>
        async Task RunSwarmAsync ( MkMarker marker, List<MkPart> parts, CancellationToken token )
        {
            var places = marker.Places.ToList();
            var json = SwarmInputJsonSerializer.ToJson(swarmInputBuilder.BuildOnce(marker, parts, places));

            var (created, id) = swarmProvider.CreateSolver(SwarmConstant.PARTIALLY_INVALID_PARAM);
            if (!created)
                return;

            swarmSolverId = id;
            try
            {
                var (initialized, _) = await Task.Run(() => swarmProvider.Init(id, json, UseHints: true), CancellationToken.None);
                IsSwarmInitializing = false;
                if (!initialized)
                {
                    var (code, message) = swarmProvider.GetLastError(id);
                    MessageBox.Show($"{code}: {message}", Resources.Strings.AutoNest, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                token.ThrowIfCancellationRequested();
                SolutionCallback callback = (type, stripWidth, density, solution, _) =>
                    RxApp.MainThreadScheduler.Schedule(() =>
                    {
                        Result.Iteration++;
                        Result.Efficiency = density;
                    });
                await Task.Run(() => swarmProvider.Run(id, SwarmSolverRunAsMethods.Explore | SwarmSolverRunAsMethods.Compress | SwarmSolverRunAsMethods.Polish, callback), CancellationToken.None);
                GC.KeepAlive(callback);

                var (solved, result) = swarmProvider.GetSolution(id);
                if (!solved)
                    return;

                var solution = SolutionJsonParser.Parse(result);
                var placed = new List<NestPlace>();
                foreach (var item in solution.Layout.PlacedItems ?? [])
                {
                    if (item.ItemId < 0 || item.ItemId >= parts.Count)
                        continue;

                    var part = parts[item.ItemId];
                    var t = item.Transformation;
                    PlaceSwarmItem(marker, part, t.Rotation, t.Translation[0], t.Translation[1]);
                    placed.Add(part.ToNestPlace());
                }

                if (placed.Count > 0)
                    History.Execute(c => c.AddPlace(marker, placed, true));

                Result.Efficiency = solution.Density;
                Result.Length = marker.GetUsedLength();
                Result.PlaceCountFixed = places.Count;
                Result.PlaceCountSuccess = placed.Count;
                Result.PlaceCountFailed = parts.Count - placed.Count;
                Result.PlaceCountRemains = parts.Count - placed.Count;
                ApplyResultCount++;
            }
            finally
            {
                swarmSolverId = null;
                swarmProvider.Free(id);
            }
        }

        /// <summary>
        /// Swarm の解 (輪郭を原点まわりに <paramref name="rotation"/> ラジアン回し、余白の内側で平行移動) をアイテムの配置角度と位置にする。
        /// SwarmInputBuilder は輪郭を基準角度で向け、位置を余白からの距離で渡している。
        /// </summary>
        static void PlaceSwarmItem ( MkMarker marker, MkPart part, double rotation, double x, double y )
        {
            var baseAngle = PartExtensions.GetBaseAngle(part);
            var pivot = PartExtensions.GetPivot(part);
            var margin = MkMarkerExtensions.GetMargin(marker);
            var given = PartExtensions.GetTransform(part, pivot, 0.0, baseAngle);
            var (sin, cos) = Math.SinCos(rotation);

            // where the solution puts two points of the piece
            Vector2d Solved ( Vector2d q )
            {
                var p = Vector2d.Transform(q, given);
                return new Vector2d(p.X * cos - p.Y * sin + x + margin, p.X * sin + p.Y * cos + y + margin);
            }

            var q0 = new Vector2d(0, 0);
            var q1 = new Vector2d(1, 0);
            var s0 = Solved(q0);
            var s1 = Solved(q1);
            var degrees = rotation * 180.0 / Math.PI;
            var best = (Angle: baseAngle + degrees, Offset: new Vector2d(0, 0), Error: double.MaxValue);
            // a mirrored piece turns the other way round
            foreach (var angle in new[] { baseAngle + degrees, baseAngle - degrees })
            {
                var m = part.GetPieceTransform(part.PlaceFlip, part.Buffer, angle);
                var a0 = Vector2d.Transform(q0, m);
                var a1 = Vector2d.Transform(q1, m);
                var offset = new Vector2d(s0.X - a0.X, s0.Y - a0.Y);
                var error = Math.Abs(a1.X + offset.X - s1.X) + Math.Abs(a1.Y + offset.Y - s1.Y);
                if (error < best.Error)
                    best = (angle, offset, error);
            }

            part.PlaceAngle = best.Angle;
            part.PlaceOffset = best.Offset;
        }
    }
}
