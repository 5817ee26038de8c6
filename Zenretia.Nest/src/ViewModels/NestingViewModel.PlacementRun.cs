/*
 * Lays out parts from a nesting solver and feeds the results back into the view model.
 * RunNestPlacementAsync builds a SolverRun from the marker, the current placements and the
 * settings, then starts its solve on the thread pool. The native run is started through
 * SolutionBridge, and it reports SVG snapshots through RunOptions into a channel.
 * PlaceSolutionAsync turns a Solution's placed items into MkPart objects in dispatcher batches,
 * with PlacementWorker instances filling the shared PlacementContext.Parts list. PublishResults
 * runs last and writes the totals, so it must follow every batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ReactiveUI;
using Zenretia.Nest.Models;
using Zenretia.Nest.Models.Swarms.Managements;
using Zenretia.Nest.Nesting;
using Zenretia.Nesting;
using Zenretia.Nesting.Swarm.Natives;
using Zenretia.Nesting.Swarm.Parsers.Structs;

namespace Zenretia.Nest.ViewModels
{
    public partial class NestingViewModel : ReactiveObject
    {
        private async Task RunNestPlacementAsync(
            CancellationToken cancellation,
            bool isRefresh,
            IReadOnlyCollection<MkPart> allParts,
            MkMarker marker,
            IReadOnlyCollection<MkPart> parts)
        {
            var run = new SolverRun();
            run.owner = this;
            run.cancelToken = cancellation;
            run.allowFallback = isRefresh;
            run.parts = allParts;
            run.marker = marker;
            run.fixedParts = parts;
            // Replaces the caller's collection with an array snapshot, so later changes to
            // allParts do not reach the background solve.
            run.parts = Array.AsReadOnly(run.parts.ToArray());
            run.profilesById = new();
            // Takes the placements of the parts passed in as fixed; the next block uses them to
            // find where new placements may begin.
            run.places = run.fixedParts.Select(DelegateCache.Instance.GetPlaceOfPart).ToList();

            if (run.places.Count != 0)
            {
                // The start offset is the rightmost fixed edge plus the sheet margin, with a null
                // margin counted as zero. Convert.ToInt64 rounds half to even, so a right edge of
                // 1200 and a margin of 10.5 give 1210.
                long rightEdge = run.places.Max(DelegateCache.Instance.GetPlaceRightEdge);
                double? margin = Settings.SheetMargin;
                run.elapsedTicks = rightEdge + Convert.ToInt64(margin.GetValueOrDefault());
            }
            else
            {
                // With no fixed parts, the solve starts from the origin.
                run.elapsedTicks = 0;
            }

            var options = new NestOptions();
            options.Spacing = Settings.PartSpacing.Value;
            options.Rotations = Convert.ToInt32(Settings.Rotations.Value);
            options.PlacementType = Settings.PlacementMode.SelectedValue;
            options.CurveTolerance = Settings.CurveTolerance / IntConstants.hau(2);
            run.options = options;

            run.iterationCount = 0;

            // The token is also passed to Task.Run, so a token that is already cancelled stops
            // RunSolve from starting at all.
            await Task.Run(run.RunSolve, run.cancelToken);
        }

        private sealed partial class NestingRunner
        {
            internal async Task PlaceSolutionAsync(int copies, Solution solution)
            {
                var context = new PlacementContext();
                context.Owner = this;
                context.CopyCount = copies;
                context.SourceSolution = solution;
                context.Items = context.SourceSolution.Layout.Items;

                // A null or empty layout returns before PublishResults, so the earlier
                // NestingResult and marker stay unchanged.
                if (context.Items == null || context.Items.Length <= 0)
                    return;

                context.Parts = new List<MkPart>(context.Items.Length);

                // Items are handed to the dispatcher in fixed-size slices, one awaited call each.
                // For example, 10 items with a slice size of 4 give ranges [0,4), [4,8) and
                // [8,10).
                for (int start = 0; start < context.Items.Length; start += IntConstants.har(7))
                {
                    var worker = new PlacementWorker();
                    worker.Placement = context;
                    worker.StartIndex = start;
                    // Math.Min clamps the last slice to the array length, so a short final slice
                    // is never overrun.
                    worker.EndIndex = Math.Min(start + IntConstants.har(7), worker.Placement.Items.Length);

                    // Each slice is awaited before the next is queued. Parts is then only changed
                    // on the dispatcher thread, and in item order.
                    await Application.Current.Dispatcher.InvokeAsync(
                        worker.PlaceRange,
                        (DispatcherPriority)IntConstants.har(12)).Task;
                }

                // Queued only after every slice has finished, so Parts is complete when
                // PublishResults reads it.
                await Application.Current.Dispatcher.InvokeAsync(
                    context.PublishResults,
                    (DispatcherPriority)IntConstants.har(12)).Task;
            }
        }

        private sealed class RunOptions
        {
            public SwarmSolverInitProfile InitProfile;

            public string SerializedSolution;

            public Channel<(int, string)> Updates;

            public string SerializedResult;

            public NestingRunner Owner;

            internal (bool Did, string ErrMsg) TryInitialize()
            {
                // Sets up the native nester for this runner's solution index and name, with
                // options built from InitProfile and virtual-sheet mode off.
                return NestingFacade.DoNest(Owner.Owner.Owner.swarmProvider, Owner.SolutionIndex, Owner.Name, virtualSheetMode: false, NestOptionsFactory.MakeNestOptions(InitProfile));
            }

            internal Solution ParseSolution()
            {
                return ParseSolutionBlob(SerializedSolution);
            }

            internal void OnSolutionCallback(int itemsCount, float length, float width, nint svgPtr, nint placementTypePtr)
            {
                string svgInit;
                try
                {
                    // A null pointer becomes an empty string, which the next check skips, so no
                    // empty snapshots are written to the channel.
                    svgInit = ((!(svgPtr != IntPtr.Zero)) ? string.Empty : (Marshal.PtrToStringUTF8(svgPtr) ?? string.Empty));
                    if (!string.IsNullOrEmpty(svgInit))
                    {
                        // Interlocked.Increment gives each snapshot a rising sequence number even
                        // if callbacks arrive on several threads. If TryWrite returns false, the
                        // snapshot is dropped without notice.
                        Updates.Writer.TryWrite((Interlocked.Increment(ref Owner.Count), svgInit));
                    }
                }
                catch
                {
                }
            }

            internal Solution ParseResult()
            {
                return ParseSolutionBlob(SerializedResult);
            }
        }

        private sealed class PlacementContext
        {
            public PlacedItem[] Items;

            public List<MkPart> Parts;

            public int CopyCount;

            public Solution SourceSolution;

            public NestingRunner Owner;

            internal void PublishResults()
            {
                // The new parts are added first, so the refresh, the bounds and the counts below
                // include them.
                Owner.Marker.AddRange(Parts);

                foreach (MkPart part in Owner.Marker.Parts)
                {
                    // Refreshes every part on the marker, not only the ones just added.
                    part.Refresh();
                }

                // Bounds are updated before the counts and views below read the marker.
                Owner.Marker.UpdateBounds();

                NestingViewModel viewModel = Owner.Owner.Owner;
                viewModel.NestingResult.Copies = CopyCount;
                viewModel.NestingResult.Width = Owner.Width;
                // The reported length adds the marker margin to the solver's raw length.
                viewModel.NestingResult.Length = SourceSolution.Length + Owner.Marker.Margin;
                viewModel.NestingResult.Utilization = SourceSolution.Utilization;
                viewModel.NestingResult.PlacedCount = Owner.Marker.Parts.Count(DelegateCache.Instance.IsPartSelectableG);
                // Sums the weights of the source parts that pass the fixed-state predicate; placed
                // and settled counts use other predicates on Marker.Parts.
                viewModel.NestingResult.TotalQuantity = Owner.Marker.SourceParts
                    .Where(DelegateCache.Instance.IsPartFixedStateI)
                    .Sum(DelegateCache.Instance.GetPartWeightC);
                viewModel.NestingResult.SettledCount = Owner.Marker.Parts.Count(DelegateCache.Instance.IsPartMovableH);

                viewModel.PlateCanvas.Renderer.Invalidate();
                viewModel.MarkerList.View.Refresh();
                viewModel.PartList.View.Refresh();
                Owner.Marker.RaiseChanged();
                viewModel.Summary.Update();
            }
        }

        private sealed class PlacementWorker
        {
            public int StartIndex;

            public int EndIndex;

            public PlacementContext Placement;

            internal void PlaceRange()
            {
                for (int slotSize = StartIndex; slotSize < EndIndex; slotSize++)
                {
                    PlacedItem copyTheSame = Placement.Items[slotSize];
                    // An item is skipped if its Id is missing from any of the three lookups, so
                    // Parts may end up shorter than Items.
                    if (!Placement.Owner.PartsById.TryGetRefPart(copyTheSame.Id, out var part))
                    {
                        continue;
                    }

                    if (!Placement.Owner.AreasById.TryGetHeight(copyTheSame.Id, out var height))
                    {
                        continue;
                    }

                    if (!Placement.Owner.CountsById.TryGetIndex(copyTheSame.Id, out var index))
                    {
                        continue;
                    }

                    // The part's Id is overwritten with the index from CountsById before it is
                    // placed.
                    part.Id = index;
                    Transformation transformation = copyTheSame.Transformation;
                    AssignRefPartToPlacedPart2(Placement.Owner.Owner.Owner, part, height, transformation.Rotation, transformation.Translation[0], transformation.Translation[1], relayout: true);
                    Placement.Parts.Add(part);
                }
            }
        }

        private sealed class SolutionBridge
        {
            public SolutionCallback Callback;

            public RunOptions Context;

            internal int Solve()
            {
                // Runs the native nester for this solution index, passing Callback so snapshots
                // reach OnSolutionCallback. The int result is returned to the caller as is.
                return NativeBridge.bridge_nester_run_with_solution_callback(Context.Owner.Owner.Owner.swarmProvider, Context.Owner.SolutionIndex, Callback, true);
            }
        }
    }
}
