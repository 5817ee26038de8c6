using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Text.Json;
using System.Windows;
using System.Windows.Media.Animation;
using ReactiveUI;
using Zenretia;
using Zenretia.Nest.Models;
using Zenretia.Nest.Canvas;
using Zenretia.Nest.Models.Swarms.Managements;
using Zenretia.Nest.Messages;
using Zenretia.Nest.Configurations;
using Zenretia.Nesting;
using Zenretia.Nesting.Swarm;
using Zenretia.UI;
using Notification.Wpf;
namespace Zenretia.Nest.ViewModels
{
   public partial class NestingViewModel : ReactiveObject
   {
      private async Task action_Start(bool forceRebuild)
      {
         PrepareNesting();

         var marker = mDocument.CurrentMarker;
         var closure = new MarkerClosure { Owner = this, Marker = marker };
         if (marker is null) throw new InvalidOperationException("현재 기준판이 없습니다.");

         CanvasView.Renderer.Invalidate();

         var parts = marker.Parts.Where(x => x.State != 0 && x.Outer.Count() > 2).ToList();

         List<MkPart> resultParts = new();
         if (forceRebuild)
         {
            if (marker.Places.Count == 0) return;
            if (!ConfirmOverwrite(marker.Places)) return;

            foreach (var part in marker.Parts.Where(DelegateCache.Instance.IsPartAvailableFlag))
               part.IsFixed = false;

            if (!Settings.UseSwarm)
               resultParts = marker.GetObstacleParts(null, parts, null, false);
            else
               resultParts = marker.GetFixedParts().ToList();
         }
         else
         {
            resultParts = marker.Parts.Where(DelegateCache.Instance.IsPartUsableFlag).ToList();
            if (resultParts.Count == 0) return;
            if (!ConfirmOverwrite(resultParts)) return;
         }

         if (cancellationSource is not null) throw new InvalidOperationException();
         marker.NfpCachingWorker.Pause();

         Progress = 0;

         Statistics.ProjectName = ProjectName;
         Statistics.IterationCount = 0;
         Statistics.GenerationCount = 0;
         Statistics.EvaluationCount = 0;
         Statistics.BestScore = 7d;

         using (var busy = BeginBusy(true))
         {
            try {
               try {
                  cancellationSource = new CancellationTokenSource();

                  if (!Settings.UseSwarm)
                     await action_Simulation(marker, parts, resultParts, !forceRebuild, cancellationSource.Token);
                  else
                     await action_SwarmSimulation(marker, parts, resultParts, !forceRebuild, cancellationSource.Token);
               } catch (OperationCanceledException) {
               }
            } finally {
               Debug.WriteLine("Nesting finished");
               Debug.WriteLine($"Elapsed: {Statistics.Elapsed}");
               Debug.WriteLine($"Iterations: {Statistics.IterationCount}");
               Debug.WriteLine($"Best score: {Statistics.BestScore}");
               Debug.WriteLine($"Generations: {Statistics.GenerationCount}");

               cancellationSource = null;

               Application.Current.Dispatcher.Invoke(closure.AttachMarker);

               mDocument.CurrentMarker.NfpCachingWorker?.Resume();
               CanvasView.Renderer.Invalidate();
            }
         }
      }

      private async Task action_Simulation()
      {
         if (Settings.StopBehavior == StopBehavior.Immediate)
         {
            cancellationSource?.Cancel();

            IsSimulating = false;

            var marker = mDocument.CurrentMarker;
            marker?.NfpCachingWorker?.Resume();

            CanvasView.Renderer.Invalidate();
            return;
         }

         var closure = new LqUpdateClosure();
         closure.Owner = this;

         IsLoading = true;

         KeyValuePair<int, SwarmPhaseSolverContext>[] all_kv;
         lock (syncLock)
         {
            all_kv = solverContextsByPhase?.ToArray() ?? Array.Empty<KeyValuePair<int, SwarmPhaseSolverContext>>();
         }

         int? pendingId;
         lock (syncLock)
         {
            pendingId = lastPhaseIndex;
         }

         await Parallel.ForEachAsync(all_kv, SolvePhaseAsync);

         if (pendingId.HasValue)
         {
            closure.Value = pendingId.Value;
            await Task.Run(closure.SetLq);
         }
         else
         {
            IsLoading = false;
            IsSimulating = false;
         }
      }

      /// <summary>
      /// 매개변수로 정해진 기준판에 부품을 배치합니다.
      /// </summary>
      /// <param name="marker">대상 기준판</param>
      private async Task action_Simulation(MkMarker marker, IReadOnlyCollection<MkPart> overlapping_existing, IReadOnlyCollection<MkPart> waiting, bool jump_pause, CancellationToken aborting_ct = default)
      {
         var job = new NestJobContext();
         job.Owner = this;
         job.Marker = marker;
         job.PartsA = overlapping_existing;
         job.PartsB = waiting;
         job.UseFlag = jump_pause;
         job.CancellationToken = aborting_ct;

         var nestOptions = new Zenretia.Nesting.NestOptions();
         nestOptions.ExistingPartWidth = ToPix(Settings.ExistingPartWidth);
         nestOptions.ExistingPartHeight = ToPix(Settings.ExistingPartHeight);
         nestOptions.TransformStepCount = Settings.TransformStepCount;
         nestOptions.RotationStep = Settings.RotationAngle / 2;
         job.Options2 = nestOptions;

         await Task.Run(job.RunSolverLoop, job.CancellationToken);
      }
   }
}
