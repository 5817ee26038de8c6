using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using ReactiveUI;
using Zenretia.Nest.Models;
using Zenretia.Nest.Models.Swarms.Commons;
using Zenretia.Nest.Models.Swarms.Managements;
using Zenretia.Nesting.Swarm.Parsers;
using NativeReportType = Zenretia.Nesting.Swarm.Natives.ReportType;

namespace Zenretia.Nest.ViewModels;

public partial class NestingViewModel : ReactiveObject
{
    private sealed partial class PhaseSolveScope
    {
        public KeyValuePair<int, SwarmPhaseSolverContext>[] Contexts;
        public string ReportText;
        public ConcurrentDictionary<int, SwarmSolution> Solutions;
        public double BestLength;
        public SwarmSolution BestSolution;
        public Dictionary<long, MkPart> PartsById;
        public Dictionary<long, double> Areas;
        public SolveCapture Parent;
        
        internal bool HasSolution(int index)
        {
            return Solutions.ContainsKey(index);
        }
        
        internal double FitnessOf(int index)
        {
            return Solutions[index].TotalSpace;
        }
        
        internal bool IsBest(SwarmSolution solution)
        {
            return solution.TotalSpace == BestLength;
        }
        
        internal void ApplyResult()
        {
            Parent.Owner.Progress.Timer.Stop();
            Parent.Owner.MarkerView.Canvas.InvalidateVisual();
            Parent.Owner.ResultView.Canvas.InvalidateVisual();
            Parent.Marker.Refresh();
            Parent.Owner.NestingResult.Progress = 0;
            
            Parent.Owner.NestingResult.Efficiency = BestSolution == null ? 0 : BestSolution.Efficiency;
            Parent.Owner.NestingResult.UsedLength = BestSolution == null ? 0 : BestSolution.UsedLength + Parent.Marker.Margin;
            Parent.Owner.NestingResult.Generation = Parent.Generation;
            Parent.Owner.NestingResult.PlacedCount = Parent.Marker == null
                ? 0
                : Parent.Marker.NestParts.Count(DelegateCache.Instance.IsPartSelectableD);
            Parent.Owner.NestingResult.PartQuantity = Parent.Marker == null
                ? 0
                : Parent.Marker.Parts.Where(DelegateCache.Instance.IsPartFixedStateE).Sum(DelegateCache.Instance.GetPartLength);
            Parent.Owner.NestingResult.UnplacedCount = Parent.Marker == null
                ? 0
                : Parent.Marker.NestParts.Count(DelegateCache.Instance.IsPartMovableE);
            Parent.Owner.Notices.Refresh();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal void OnReport(NativeReportType reportType, float progress, float fitness, nint data, nint size, int phase)
        {
            var reporter = new ResultReporter();
            reporter.Scope = this;
            
            if (data == IntPtr.Zero)
            {
                return;
            }
            
            Parent.Attempts++;
            var json = Marshal.PtrToStringUTF8(data) ?? string.Empty;
            
            if (json.IsEmpty())
            {
                return;
            }
            
            var result = SolutionParser.Parse(json);
            var solution = result.Solution;
            var layout = solution.Layout;
            var placedItems = layout.PlacedItems;
            
            if (placedItems == null || placedItems.Length <= 0)
            {
                return;
            }
            
            SwarmPhaseSolutionSnapshot? snapshot;
            
            lock (Parent.Owner.syncLock)
            {
                if (!Parent.Owner.solverContextsByPhase.TryGetValue(phase, out var context))
                {
                    return;
                }
                
                var current = context.GetOrCreateSnapshot();
                current.Fitness = fitness;
                current.Progress = progress;
                current.IsFinal = reportType == NativeReportType.Final;
                current.Json = json;
                current.CollisionFreeCount = result.Collisions.Count(DelegateCache.Instance.IsCollisionFree);
                
                var best = Parent.Owner.solverContextsByPhase.Values.MaxBy(DelegateCache.Instance.GetSnapshotScore);
                snapshot = best == null ? null : best.Snapshot.Clone();
                Parent.Owner.latestSnapshot = snapshot;
            }
            
            if (Parent.StopCriteria.IsSatisfied(fitness))
            {
                if (Interlocked.Exchange(ref Parent.Retries, 1) == 0)
                {
                    var runner = new ParallelSolveRunner();
                    runner.Reporter = reporter;
                    
                    lock (Parent.Owner.syncLock)
                    {
                        runner.SolverIndices = Parent.Owner.solverContextsByPhase.Keys.ToArray();
                    }
                    
                    Debug.WriteLine(
                        $"{StringLookup.Get("", 62963)}{fitness.ToString(StringLookup.Get("", 57910))}{StringLookup.Get("", 60832)}{runner.SolverIndices.Length}{StringLookup.Get("", 61868)}",
                        StringLookup.Get("", 61615));
                    _ = Task.Run<ParallelLoopResult>(runner.RunParallelForEach);
                }
            }
            
            reporter.SolutionResult = snapshot.PhaseIndex == phase ? result : SolutionParser.Parse(snapshot.Json);
            solution = reporter.SolutionResult.Solution;
            layout = solution.Layout;
            placedItems = layout.PlacedItems;
            
            for (var i = 0; i < placedItems.Length; i++)
            {
                var item = placedItems[i];
                Parent.Owner.PlacePart(
                    PartsById[item.Id],
                    Areas[item.Id],
                    item.Transformation.Rotation,
                    item.Transformation.Translation[0],
                    item.Transformation.Translation[1],
                    false);
            }
            
            System.Windows.Application.Current.Dispatcher.Invoke(reporter.ReportResults);
        }
        
        internal Task RunInBackground(int index)
        {
            var runner = new SolverRunner();
            runner.Scope = this;
            runner.SolverIndex = index;
            return Task.Factory.StartNew(runner.RunSolver, TaskCreationOptions.LongRunning);
        }
    }
}
