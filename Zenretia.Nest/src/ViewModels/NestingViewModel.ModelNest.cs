using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using ReactiveUI;

using Zenretia.Nest.Models;
using Zenretia.Nest.Models.Swarms.Inputs;
using Zenretia.Nesting.Swarm.Parsers.Structs;

namespace Zenretia.Nest.ViewModels;

public partial class NestingViewModel : ReactiveObject
{
    async void NestingModel_Nest(StopCriteria criteria, bool showBusyIndicator)
    {
        var context = new NestingContext();
        context.Owner = this;
        context.StopCriteria = criteria;
        var workspace = new NestingRunner();
        workspace.Owner = context;
        PrepareNesting();
        workspace.Marker = Document.Project;
        if (workspace.Marker is null) throw new InvalidOperationException(ValidationMessages.NoProjectLoaded);

        workspace.SheetParts = showBusyIndicator ? PartFilterA.Select(workspace.Marker.Parts).ToList() : new List<MkPart>();
        workspace.StripParts = PartFilterB.Select(workspace.Marker.Parts).ToList();
        workspace.ExtraParts = PartFilterC.Select(workspace.Marker.Parts).ToList();
        var candidateParts = workspace.SheetParts.Concat(workspace.StripParts).ToList();
        candidateParts?.Where(DelegateCache.Instance.IsPartRotatable)?.ForEach(DelegateCache.Instance.SetPartRotatable);
        workspace.ExtraParts?.Where(DelegateCache.Instance.IsPartRotatableAlt)?.ForEach(DelegateCache.Instance.SetPartRotatableAlt);
        PartListMerger.Merge(showBusyIndicator, workspace.StripParts);

        if (candidateParts.Count == 0) return;
        if (candidateParts.Count > 0 && !ConfirmCandidateParts(candidateParts)) return;

        lock (syncLock)
        {
            if (lastPhaseIndex.HasValue || solverContextsByPhase.Count > 0)
                throw new InvalidOperationException(StringLookup.Get("", 61326));
        }

        using var indicator = BeginProjectRun(true);

        IsNesting = true;
        await Application.Current.Dispatcher.InvokeAsync(DelegateCache.Instance.DoNothing, DispatcherPriority.ContextIdle);

        int stepIndex = workspace.Owner.StopCriteria.Iterations;
        workspace.Width = GetSheetWidth();
        workspace.Count = 0;
        workspace.IsReady = false;
        workspace.Scale = NestingSettings.Scale ?? IntConstants.GetDouble(4);

        try
        {
            var partMaps = await Task.Run(workspace.BuildPartMaps);
            workspace.PartsById = partMaps.Item1;
            workspace.AreasById = partMaps.Item2;
            workspace.CountsById = partMaps.Item3;
            workspace.Name = partMaps.Item4;
        }
        catch (SwarmInputValidationException ex)
        {
            NotificationHelper.ShowError(string.Concat(StringLookup.Get("", 63416), ex.PartName, StringLookup.Get("", 58787), ex.Message), StringLookup.Get("", 63478));
            IsNesting = false;
            return;
        }
        catch (Exception ex)
        {
            NotificationHelper.ShowError($"{StringLookup.Get("", 61353)}{ex}", StringLookup.Get("", 63478));
            IsNesting = false;
            return;
        }

        (bool, int) evaluation;
        try
        {
            evaluation = await Task.Run(workspace.Owner.EvaluateStopCriteria);
        }
        catch (Exception ex)
        {
            NotificationHelper.ShowError($"{StringLookup.Get("", 59154)}{ex}", StringLookup.Get("", 63478));
            IsNesting = false;
            return;
        }
        bool isValid = evaluation.Item1;
        workspace.SolutionIndex = evaluation.Item2;
        if (!isValid)
        {
            NotificationHelper.ShowError(StringLookup.Get("", 59372), StringLookup.Get("", 63478));
            IsNesting = false;
            return;
        }

        lock (syncLock)
        {
            lastPhaseIndex = workspace.SolutionIndex;
        }

        try
        {
            try
            {
                var session = new RunOptions();
                session.Owner = workspace;
                ResetResultView();
                ResultViewModel.Elapsed = TimeSpan.Zero;
                ResultViewModel.PlacedCount = 0;
                ResultViewModel.SheetWidth = session.Owner.Width;
                ResultViewModel.TotalParts = session.Owner.Marker.AllParts.Count();
                ResultViewModel.RequestedParts = session.Owner.Marker.Parts.Where(DelegateCache.Instance.IsPartFixedStateH).Sum(DelegateCache.Instance.GetPartWeightB);
                ResultViewModel.UnplacedCount = 0;
                ResultViewModel.Utilization = IntConstants.GetDouble(7);
                SolutionCanvas.Clear();
                session.InitProfile = CreateInitProfile(stepIndex, IntConstants.Get(49), false);

                (bool, string) initResult = await Task.Run(session.TryInitialize);
                if (!initResult.Item1)
                {
                    (int errorCode, string errorMessage) = swarmProvider.GetLastError(session.Owner.SolutionIndex);
                    NotificationHelper.ShowError($"{StringLookup.Get("", 62644)}{errorCode}{StringLookup.Get("", 58787)}{errorMessage}", StringLookup.Get("", 63478));
                    return;
                }
                IsNesting = false;

                session.SerializedSolution = initResult.Item2;
                if (!string.IsNullOrEmpty(session.SerializedSolution))
                {
                    Solution bestSolution = await Task.Run(session.ParseSolution);
                    await PlaceSolutionAsync(session.Owner, bestSolution, 0, false);
                    if (session.Owner.Owner.StopCriteria.IsSatisfied(bestSolution.Fitness))
                    {
                        NotificationHelper.ShowWarning($"{StringLookup.Get("", 59783)}{bestSolution.Fitness.ToString(StringLookup.Get("", 62022))}{StringLookup.Get("", 59053)}", StringLookup.Get("", 63478));
                        return;
                    }
                }

                var options = new BoundedChannelOptions(1);
                options.SingleReader = true;
                options.SingleWriter = false;
                options.FullMode = BoundedChannelFullMode.DropOldest;
                session.Updates = Channel.CreateBounded<(int, string)>(options);
                Task pendingTask = Task.Run(session.RunSolverAsync);

                int phase;
                try
                {
                    var bridge = new SolutionBridge();
                    bridge.Context = session;
                    bridge.Callback = bridge.Context.OnSolutionCallback;
                    phase = await Task.Run(bridge.Solve);
                }
                finally
                {
                    session.Updates.Writer.TryComplete();
                    await pendingTask;
                }

                if (phase != 0)
                {
                    if (session.Owner.IsReady)
                    {
                        NotificationHelper.ShowWarning(StringLookup.Get("", 62239), StringLookup.Get("", 63478));
                        return;
                    }
                    (int errorCode, string errorMessage) = swarmProvider.GetLastError(session.Owner.SolutionIndex);
                    NotificationHelper.ShowError($"{StringLookup.Get("", 60145)}{errorCode}{StringLookup.Get("", 58787)}{errorMessage}", StringLookup.Get("", 63478));
                    return;
                }

                session.SerializedResult = await Task.Run(session.Owner.GetPartName);
                if (!string.IsNullOrEmpty(session.SerializedResult))
                {
                    Solution solution = await Task.Run(session.ParseResult);
                    await PlaceSolutionAsync(session.Owner, solution, session.Owner.Count, true);
                }

                (bool, string) partCheck = await Task.Run(session.Owner.TryGetSolutionPart);
                if (partCheck.Item1)
                {
                    NotificationHelper.ShowWarning($"{StringLookup.Get("", 58618)}{int.Parse(partCheck.Item2).ToString(StringLookup.Get("", 62595))}{StringLookup.Get("", 60300)}", StringLookup.Get("", 63478));
                }
            }
            catch (Exception ex)
            {
                NotificationHelper.ShowError($"{StringLookup.Get("", 59265)}{ex}", StringLookup.Get("", 63478));
                HandleRunFailure();
            }
        }
        finally
        {
            await Task.Run(workspace.ClearSolution);
            lock (syncLock)
            {
                if (lastPhaseIndex == workspace.SolutionIndex)
                    lastPhaseIndex = null;
            }
            RefreshCommandStates();
            IsNesting = false;
            IsLoading = false;
        }
    }
}
