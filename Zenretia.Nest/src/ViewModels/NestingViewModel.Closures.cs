/*
 * Runs nesting work for the view model and holds the helper types its callbacks use.
 * SolvePhaseAsync writes a phase key into the swarm provider and starts the part solver.
 * NestJobContext.RunSolverLoop steps a NestSolver over and over and hands each accepted profile to
 * the UI dispatcher through a new ProfileFinalizer. QueueResultUpdate sends PublishElapsedResult
 * to the dispatcher, which formats the elapsed time into the result view model. DelegateCache
 * holds static delegate slots and the instance methods behind them, and the small closure classes
 * pair an owner with captured values so a later call can act on them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using ReactiveUI;
using Zenretia.Nest.Models;
using Zenretia.Nest.Models.Swarms.Managements;
using Zenretia.Nest.Nesting;
using Zenretia.Nest.Operations;
using Zenretia.Nesting;
using Zenretia.Nesting.Swarm.Parsers.Structs;
using Zenretia.Numerics;

namespace Zenretia.Nest.ViewModels;

public partial class NestingViewModel : ReactiveObject
{
    /// <summary>
    /// Gets the key from the phase entry through PartSortKeyProvider and writes it into the swarm
    /// provider before it awaits the solver start, so the solver begins with that key already in
    /// place.
    /// </summary>
    private async ValueTask SolvePhaseAsync(KeyValuePair<int, SwarmPhaseSolverContext> phase, CancellationToken cancellationToken)
    {
        PartLqUpdater.Update(swarmProvider, PartSortKeyProvider.GetKey(ref phase));
        await PartSolverStarter.StartAsync();
    }

    /// <summary>
    /// Sends PublishElapsedResult to the dispatcher from DispatcherProvider, so the result view
    /// model is written from the dispatcher's context and not from the caller's.
    /// </summary>
    private void QueueResultUpdate(long ticks)
    {
        DispatcherInvoker.Invoke(DispatcherProvider.GetDispatcher(), new Action(PublishElapsedResult));
    }

    /// <summary>
    /// Reads elapsedTimer when the callback runs and passes it through TimeSpanAccessor,
    /// TimeSpanConverter and TimeSpanFormatter, in that order. The formatted text is stored as the
    /// duration on the result from SingletonHolder520. Because the timer is read here and not at
    /// queue time, the shown value includes any wait before the dispatcher ran the callback.
    /// </summary>
    private void PublishElapsedResult()
    {
        NestingResultViewModel result = SingletonHolder520.GetResult(this);
        TimeSpan elapsed = ElapsedTimer.GetElapsed(elapsedTimer);
        SingletonHolder182.SetDuration(result, TimeSpanFormatter.Format(TimeSpanConverter.Convert(TimeSpanAccessor.Read(ref elapsed))));
    }

    /// <summary>
    /// Has two paths. With UseOffset set, PlacementOffsetApplier places Target relative to Origin
    /// by the offset in one call. Without it, Target is first reset to Origin and then moved by the
    /// offset. The order matters because the move acts on whatever state the reset leaves.
    /// </summary>
    private static void ApplyPlacement(Vector2d offset, ref PartPlacement placement)
    {
        if (placement.UseOffset)
        {
            PlacementOffsetApplier.Apply(placement.Target, placement.Origin, offset);
        }
        else
        {
            PlacementResetter.Reset(placement.Target, placement.Origin);
            PlacementMover.Move(placement.Target, offset);
        }
    }

    /// <summary>
    /// Refreshes the source from SingletonHolder506, then sends two notifications, one wrapping the
    /// marker context and one wrapping the document, before it looks up the document's marker. When
    /// the document has no marker, the method stops after the notifications and selects nothing.
    /// Otherwise that marker goes to MarkerSelector.
    /// </summary>
    private void RefreshMarkers()
    {
        SingletonHolder186.Refresh(StaticHolder053.Resolve(SingletonHolder506.GetSource(this)));
        StaticHolder095.Notify(StaticHolder276.Wrap(MarkerContextProvider.GetContext(this)));
        StaticHolder095.Notify(StaticHolder104.Wrap(SingletonHolder556.GetDocument(this)));
        MkMarker marker = StaticHolder098.GetMarker(SingletonHolder556.GetDocument(this));
        if (marker == null)
            return;
        MarkerSelector.Select(marker);
    }

    /// <summary>
    /// Holds static delegate slots for filters, selectors and actions over parts, places, profiles,
    /// snapshots and collision states, plus a shared Instance whose methods can back them. Several
    /// methods share one body under different names. For example, GetPartDepth, GetPartSlot,
    /// GetPartRank, GetPartLength and GetPartArea all call SingletonHolder428.GetWeight, so editing
    /// one leaves the others as they were.
    /// </summary>
    [Serializable]
    internal sealed class DelegateCache
    {
        /// <summary>
        /// These slots are static, so every NestingViewModel instance shares them, and a delegate
        /// stored once is seen by every later caller.
        /// </summary>
        public static Func<bool, bool, bool> CombineFlagsPredicate;
        public static Func<bool, bool> PassThroughFlagPredicate;
        public static Func<MkPart, bool> PartValidPredicate;
        public static Func<MkPart, bool> PartPlacedPredicate;
        public static Func<MkPart, bool> PartFixedPredicate;
        public static Func<MkPart, bool> PartLockedPredicate;
        public static Func<MkPart, int> PartIndexSelector;
        public static Func<NestPlace, MkPart> PlaceToPartSelector;
        public static Func<MkPart, bool> PartRotatedPredicate;
        public static Func<MkPart, bool> PartFlippedPredicate;
        public static Func<MkPart, int> PartSortKeySelector;
        public static Func<MkPart, NestPlace> PartToPlaceSelector;
        public static Func<NestPlace, long> PlaceEdgeSelector;
        public static Func<List<MkPart>, bool> PartsRemainingPredicate;
        public static Func<KeyValuePair<int, NestProfile>, int> ProfileKeySelector;
        public static Func<KeyValuePair<int, NestProfile>, NestProfile> ProfileValueSelector;
        public static Func<NestPlace, MkPart> PlaceToPartSelectorAlt;
        public static Func<MkPart, bool> PartAvailablePredicate;
        public static Func<MkPart, int> PartWeightSelector;
        public static Func<MkPart, bool> PartUsablePredicate;
        public static Func<MkPart, int> PartIndexSelectorAlt;
        public static Func<NestPlace, MkPart> PlaceToPartSelectorB;
        public static Func<MkPart, bool> PartMovablePredicate;
        public static Func<MkPart, bool> PartSelectablePredicate;
        public static Func<MkPart, int> PartWeightSelectorAlt;
        public static Func<MkPart, bool> PartFixedStatePredicate;
        public static Func<MkPart, bool> PartLockedStatePredicate;
        public static Func<MkPart, bool> PartRotatableCheck;
        public static Func<MkPart, int> PartSortKeySelectorAlt;
        public static Func<MkPart, bool> PartFlipStatePredicate;
        public static Func<MkPart, bool> PartOverlapPredicate;
        public static Func<MkPart, bool> PartFitPredicate;
        public static Func<MkPart, int> PartLengthSelector;
        public static Func<MkPart, bool> PartEligiblePredicate;
        public static Func<KeyValuePair<int, SwarmPhaseSolverContext>, int> SnapshotKeySelector;
        public static Func<MkPart, bool> PartTrackedPredicate;
        public static Func<MkPart, bool> PartHeldPredicate;
        public static Func<MkPart, int> PartRankSelector;
        public static Func<MkPart, bool> PartReadyPredicate;
        public static Func<CollisionStatus, bool> CollisionFreePredicate;
        public static Func<SwarmPhaseSolverContext, float> SnapshotScoreSelector;
        public static Func<MkPart, bool> PartAcceptedPredicate;
        public static Func<MkPart, bool> PartRejectedPredicate;
        public static Func<MkPart, int> PartSlotSelector;
        public static Func<MkPart, bool> PartOrderedPredicate;
        public static Func<SwarmPhaseSolverContext, SwarmPhaseSolutionSnapshot> SnapshotFromContextSelector;
        public static Func<SwarmPhaseSolutionSnapshot, bool> SnapshotFeasiblePredicate;
        public static Func<SwarmPhaseSolutionSnapshot, bool> SnapshotImprovedPredicate;
        public static Func<SwarmPhaseSolutionSnapshot, bool> SnapshotStablePredicate;
        public static Func<SwarmPhaseSolutionSnapshot, float> SnapshotScoreSelectorAlt;
        public static Func<SwarmPhaseSolutionSnapshot, int> SnapshotRankSelector;
        public static Func<MkPart, bool> PartInsidePredicate;
        public static Func<MkPart, bool> PartOutsidePredicate;
        public static Func<MkPart, int> PartDepthSelector;
        public static Func<MkPart, bool> PartBlockedPredicate;
        public static Func<MkPart, bool> PartClearedPredicate;
        public static Action<MkPart> PartResetAction;
        public static Func<MkPart, bool> PartDonePredicate;
        public static Action<MkPart> PartFinishAction;
        public static Action NoOpAction;
        public static Func<MkPart, bool> PartPendingPredicate;
        public static Func<MkPart, int> PartCountSelector;
        public static Func<MkPart, bool> PartMarkedPredicate;
        public static Func<MkPart, bool> PartUnmarkedPredicate;
        public static Func<MkPart, int> PartAreaSelector;
        public static Func<MkPart, bool> PartSettledPredicate;
        public static Func<CollisionStatus, bool> CollisionFreePredicateAlt;

        /// <summary>
        /// Created once by DelegateCacheFactory.Create during static initialization of the class.
        /// Being readonly, the reference cannot be reassigned afterwards.
        /// </summary>
        public static readonly DelegateCache Instance = DelegateCacheFactory.Create();

        /// <summary>
        /// When first is true, the result is IntConstants.Get(0) != 0 and second is never read.
        /// When first is false, the result is whether second, read as 1 or 0, equals
        /// IntConstants.Get(0).
        /// </summary>
        internal bool CombineBoolFlags(bool first, bool second)
        {
            if (!first)
                return (second ? 1 : 0) == IntConstants.Get(0);
            return IntConstants.Get(0) != 0;
        }

        /// <summary>
        /// Returns its argument unchanged, for places that need a Func&lt;bool, bool&gt;.
        /// </summary>
        internal bool ReturnFlag(bool flag)
        {
            return flag;
        }

        /// <summary>
        /// IsPartAvailable and IsPartUsable return StaticHolder152.IsValid as is. The Flag variants
        /// below compare that same result, read as 1 or 0, with IntConstants.Get(0).
        /// </summary>
        internal bool IsPartAvailable(MkPart part)
        {
            return StaticHolder152.IsValid(part);
        }

        internal bool IsPartUsable(MkPart part)
        {
            return StaticHolder152.IsValid(part);
        }

        internal bool IsPartAvailableFlag(MkPart part)
        {
            return (StaticHolder152.IsValid(part) ? 1 : 0) == IntConstants.Get(0);
        }

        internal bool IsPartUsableFlag(MkPart part)
        {
            return (StaticHolder152.IsValid(part) ? 1 : 0) == IntConstants.Get(0);
        }

        internal int GetPartIndex(MkPart part)
        {
            return PartIndexReader.Read(part);
        }

        internal MkPart GetPartFromPlace(NestPlace place)
        {
            return PartFromPlaceResolver.Resolve(place);
        }

        /// <summary>
        /// For a part that is not placed, the result is whatever SingletonHolder427 reports for the
        /// lock. For a placed part, the result is IntConstants.Get(1) != 0 and the lock is not
        /// checked. Every lettered IsPartMovable method repeats this body.
        /// </summary>
        internal bool IsPartMovable(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return SingletonHolder427.IsLocked(part);
            return IntConstants.Get(1) != 0;
        }

        internal bool IsPartFixedState(MkPart part)
        {
            return StaticHolder574.IsFixed(part);
        }

        internal int GetPartWeight(MkPart part)
        {
            return SingletonHolder428.GetWeight(part);
        }

        internal NestPlace GetPlaceOfPart(MkPart part)
        {
            return PlaceOfPartResolver.Resolve(part);
        }

        /// <summary>
        /// Gets the bounds from PlaceEdgeLookup, reads them through PlaceEdgeReader and keeps only
        /// the right field, as a long.
        /// </summary>
        internal long GetPlaceRightEdge(NestPlace place)
        {
            return PlaceEdgeReader.Read(PlaceEdgeLookup.GetBounds(place)).right;
        }

        /// <summary>
        /// True when StaticHolder107.Count reports more entries than IntConstants.Get(0). The list
        /// is passed on with no null check here.
        /// </summary>
        internal bool HasPartsRemaining(List<MkPart> parts)
        {
            return StaticHolder107.Count(parts) > IntConstants.Get(0);
        }

        /// <summary>
        /// The pair is passed by reference to ProfileKeyReader, and GetProfileValue does the same
        /// with ProfileValueReader, so the key and the value come from the same entry copy.
        /// </summary>
        internal int GetProfileKey(KeyValuePair<int, NestProfile> entry)
        {
            return ProfileKeyReader.Read(ref entry);
        }

        internal NestProfile GetProfileValue(KeyValuePair<int, NestProfile> entry)
        {
            return ProfileValueReader.Read(ref entry);
        }

        internal MkPart ResolvePartFromPlace(NestPlace place)
        {
            return PartFromPlaceResolver.Resolve(place);
        }

        internal bool IsPartMovableAlt(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return SingletonHolder427.IsLocked(part);
            return IntConstants.Get(1) != 0;
        }

        internal int GetPartWeightAlt(MkPart part)
        {
            return SingletonHolder428.GetWeight(part);
        }

        internal bool IsPartFixedStateAlt(MkPart part)
        {
            return StaticHolder574.IsFixed(part);
        }

        internal int GetPartDepth(MkPart part)
        {
            return SingletonHolder428.GetWeight(part);
        }

        internal MkPart ResolvePartFromPlaceAlt(NestPlace place)
        {
            return PartFromPlaceResolver.Resolve(place);
        }

        /// <summary>
        /// For a part that is not placed, the lock state from SingletonHolder427, read as 1 or 0,
        /// is compared with IntConstants.Get(0). For a placed part, the result is
        /// IntConstants.Get(0) != 0. Every lettered IsPartSelectable method repeats this body.
        /// </summary>
        internal bool IsPartSelectable(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return (SingletonHolder427.IsLocked(part) ? 1 : 0) == IntConstants.Get(0);
            return IntConstants.Get(0) != 0;
        }

        internal bool IsPartFixedStateB(MkPart part)
        {
            return StaticHolder574.IsFixed(part);
        }

        internal int GetPartSlot(MkPart part)
        {
            return SingletonHolder428.GetWeight(part);
        }

        internal bool IsPartMovableB(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return SingletonHolder427.IsLocked(part);
            return IntConstants.Get(1) != 0;
        }

        internal bool IsPartSelectableB(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return (SingletonHolder427.IsLocked(part) ? 1 : 0) == IntConstants.Get(0);
            return IntConstants.Get(0) != 0;
        }

        internal bool IsPartFixedStateC(MkPart part)
        {
            return StaticHolder574.IsFixed(part);
        }

        internal int GetPartRank(MkPart part)
        {
            return SingletonHolder428.GetWeight(part);
        }

        internal bool IsPartMovableC(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return SingletonHolder427.IsLocked(part);
            return IntConstants.Get(1) != 0;
        }

        internal bool IsPartSelectableC(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return (SingletonHolder427.IsLocked(part) ? 1 : 0) == IntConstants.Get(0);
            return IntConstants.Get(0) != 0;
        }

        internal bool IsPartFixedStateD(MkPart part)
        {
            return StaticHolder574.IsFixed(part);
        }

        internal int GetPartOrder(MkPart part)
        {
            return SingletonHolder428.GetWeight(part);
        }

        internal bool IsPartMovableD(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return SingletonHolder427.IsLocked(part);
            return IntConstants.Get(1) != 0;
        }

        /// <summary>
        /// Uses the same PartSortKeyProvider key that SolvePhaseAsync writes into the swarm
        /// provider, so phases keyed by this selector match that value.
        /// </summary>
        internal int GetSnapshotKey(KeyValuePair<int, SwarmPhaseSolverContext> entry)
        {
            return PartSortKeyProvider.GetKey(ref entry);
        }

        internal bool IsPartSelectableD(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return (SingletonHolder427.IsLocked(part) ? 1 : 0) == IntConstants.Get(0);
            return IntConstants.Get(0) != 0;
        }

        internal bool IsPartFixedStateE(MkPart part)
        {
            return StaticHolder574.IsFixed(part);
        }

        internal int GetPartLength(MkPart part)
        {
            return SingletonHolder428.GetWeight(part);
        }

        internal bool IsPartMovableE(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return SingletonHolder427.IsLocked(part);
            return IntConstants.Get(1) != 0;
        }

        internal bool IsCollisionFree(CollisionStatus status)
        {
            return CollisionStatusChecker.IsFree(ref status);
        }

        /// <summary>
        /// Builds a new snapshot from the context with SnapshotFactory on every call and reads its
        /// score. GetSnapshot below creates a snapshot the same way, so the two calls never share
        /// one.
        /// </summary>
        internal float GetSnapshotScore(SwarmPhaseSolverContext context)
        {
            return SnapshotScoreReader.Read(SnapshotFactory.Create(context));
        }

        internal bool IsPartSelectableE(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return (SingletonHolder427.IsLocked(part) ? 1 : 0) == IntConstants.Get(0);
            return IntConstants.Get(0) != 0;
        }

        internal bool IsPartFixedStateF(MkPart part)
        {
            return StaticHolder574.IsFixed(part);
        }

        internal int GetPartArea(MkPart part)
        {
            return SingletonHolder428.GetWeight(part);
        }

        internal bool IsPartMovableF(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return SingletonHolder427.IsLocked(part);
            return IntConstants.Get(1) != 0;
        }

        internal SwarmPhaseSolutionSnapshot GetSnapshot(SwarmPhaseSolverContext context)
        {
            return SnapshotFactory.Create(context);
        }

        /// <summary>
        /// Compares the feasibility result, read as 1 or 0, with IntConstants.Get(0).
        /// IsSnapshotFeasible below returns the checker's result directly.
        /// </summary>
        internal bool IsSnapshotFeasibleFlag(SwarmPhaseSolutionSnapshot snapshot)
        {
            return (SnapshotFeasibilityChecker.IsFeasible(snapshot) ? 1 : 0) == IntConstants.Get(0);
        }

        internal bool IsSnapshotFeasible(SwarmPhaseSolutionSnapshot snapshot)
        {
            return SnapshotFeasibilityChecker.IsFeasible(snapshot);
        }

        /// <summary>
        /// A snapshot is counted as stable when its rank from SnapshotRankReader equals
        /// IntConstants.Get(0). GetSnapshotRank returns that same rank.
        /// </summary>
        internal bool IsSnapshotStable(SwarmPhaseSolutionSnapshot snapshot)
        {
            return SnapshotRankReader.Read(snapshot) == IntConstants.Get(0);
        }

        internal float GetSnapshotScoreAlt(SwarmPhaseSolutionSnapshot snapshot)
        {
            return SnapshotScoreReader.Read(snapshot);
        }

        internal int GetSnapshotRank(SwarmPhaseSolutionSnapshot snapshot)
        {
            return SnapshotRankReader.Read(snapshot);
        }

        internal bool IsPartSelectableF(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return (SingletonHolder427.IsLocked(part) ? 1 : 0) == IntConstants.Get(0);
            return IntConstants.Get(0) != 0;
        }

        internal bool IsPartFixedStateG(MkPart part)
        {
            return StaticHolder574.IsFixed(part);
        }

        internal int GetPartDepthAlt(MkPart part)
        {
            return SingletonHolder428.GetWeight(part);
        }

        internal bool IsPartMovableG(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return SingletonHolder427.IsLocked(part);
            return IntConstants.Get(1) != 0;
        }

        internal bool IsPartRotatable(MkPart part)
        {
            return StaticHolder211.IsRotatable(part);
        }

        /// <summary>
        /// Writes IntConstants.Get(0) != 0 as the rotatable value whatever the part holds now.
        /// IsPartRotatable only reads the value.
        /// </summary>
        internal void SetPartRotatable(MkPart part)
        {
            StaticHolder235.SetRotatable(part, IntConstants.Get(0) != 0);
        }

        internal bool IsPartRotatableAlt(MkPart part)
        {
            return StaticHolder211.IsRotatable(part);
        }

        internal void SetPartRotatableAlt(MkPart part)
        {
            StaticHolder235.SetRotatable(part, IntConstants.Get(0) != 0);
        }

        /// <summary>
        /// Has an empty body, for use where an Action is required, such as NoOpAction.
        /// </summary>
        internal void DoNothing()
        {
        }

        internal bool IsPartFixedStateH(MkPart part)
        {
            return StaticHolder574.IsFixed(part);
        }

        internal int GetPartWeightB(MkPart part)
        {
            return SingletonHolder428.GetWeight(part);
        }

        internal bool IsPartSelectableG(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return (SingletonHolder427.IsLocked(part) ? 1 : 0) == IntConstants.Get(0);
            return IntConstants.Get(0) != 0;
        }

        internal bool IsPartFixedStateI(MkPart part)
        {
            return StaticHolder574.IsFixed(part);
        }

        internal int GetPartWeightC(MkPart part)
        {
            return SingletonHolder428.GetWeight(part);
        }

        internal bool IsPartMovableH(MkPart part)
        {
            if (!SingletonHolder426.IsPlaced(part))
                return SingletonHolder427.IsLocked(part);
            return IntConstants.Get(1) != 0;
        }

        /// <summary>
        /// status is received by value and handed to CollisionStatusChecker by reference, so the
        /// checker works on this local copy.
        /// </summary>
        internal bool IsCollisionFreeAlt(CollisionStatus status)
        {
            return CollisionStatusChecker.IsFree(ref status);
        }
    }

    /// <summary>
    /// Pairs a value with its owning view model so SetLq can later write that value into the
    /// owner's swarmProvider. This is the same update SolvePhaseAsync makes with a phase key.
    /// </summary>
    private sealed class LqUpdateClosure
    {
        public int Value;

        public NestingViewModel Owner;

        internal void SetLq()
        {
            PartLqUpdater.Update(Owner.swarmProvider, Value);
        }
    }

    /// <summary>
    /// Pairs a view model with a marker so AttachMarker can later pass both to MarkerPartAttacher
    /// without taking any arguments.
    /// </summary>
    private sealed class MarkerClosure
    {
        public NestingViewModel Owner;

        public MkMarker Marker;

        internal void AttachMarker()
        {
            MarkerPartAttacher.Attach(Owner, Marker);
        }
    }

    /// <summary>
    /// Records a marker and its start coordinates. CreateMementos hands them, with the undo
    /// context, to MementoSource, so all three fields must be set before mementos are requested.
    /// </summary>
    private sealed class ApplyMarkerState
    {
        public MkMarker Marker;

        public double StartX;

        public double StartY;

        internal IEnumerable<IMemento> CreateMementos(UndoContext context)
        {
            return MementoSource.Create(context, Marker, StartX, StartY);
        }
    }

    private sealed partial class NestJobContext
    {
        /// <summary>
        /// The view model whose document and settings the loop reads. Its document's current marker
        /// is resolved when the solver is built.
        /// </summary>
        public NestingViewModel Owner;

        public MkMarker Marker;

        /// <summary>
        /// PartsA and PartsB go to NestSolverFactory in that order, after Marker.
        /// </summary>
        public IReadOnlyCollection<MkPart> PartsA;

        public IReadOnlyCollection<MkPart> PartsB;

        /// <summary>
        /// Gives the time limit, length limit and count limit that the loop checks.
        /// </summary>
        public NestOptions Options2;

        /// <summary>
        /// Passed as the last argument to NestSolverFactory.
        /// </summary>
        public bool UseFlag;

        /// <summary>
        /// Handed to each solver step.
        /// </summary>
        public CancellationToken CancellationToken;

        /// <summary>
        /// Builds one solver from the document's current marker together with this context's
        /// marker, parts, options and flag. It then steps the solver until a limit or an empty
        /// result stops it, and sends each accepted profile to the dispatcher. The loop ends only
        /// through break, and each break leads to the stopwatch stop at the end.
        /// </summary>
        internal void RunSolverLoop()
        {
            NestSolver solver = NestSolverFactory.Create(SolverMarkerResolver.Resolve(StaticHolder098.GetMarker(SingletonHolder556.GetDocument(Owner))), Marker, PartsA, PartsB, Options2, UseFlag);
            // The stopwatch starts after the solver is built, so the time limit covers stepping
            // only and not the solver's construction.
            Stopwatch stopwatch = SolverStopwatchFactory.StartNew();
            while (true)
            {
                // A new finalizer each round means a dispatched Run keeps its own profile even if
                // the next step finishes before the dispatcher runs it.
                ProfileFinalizer finalizer = SolverContextFactory.Create();
                finalizer.owner = this;
                // The time check runs before each step, so a step started just under the limit can
                // still run past it.
                if (SingletonHolder543.IsTimeLimited(SingletonHolder521.GetSettings(Owner)))
                {
                    if (SolverTimeChecker.IsExceeded(ElapsedTimer.GetElapsed(stopwatch), SolverTimeLimitReader.GetTimeLimit(Options2)))
                        break;
                }

                // A null profile ends the loop, and so does a profile whose places from
                // SingletonHolder574 count zero. Nothing is dispatched for either.
                finalizer.profile = SolverStepRunner.Step(solver, CancellationToken);
                if (finalizer.profile == null)
                    break;
                if (SolverResultChecker.Count(SingletonHolder574.GetPlaces(finalizer.profile)) == 0)
                    break;
                // When SingletonHolder545 is enabled and SingletonHolder547 is not active, the
                // round skips the length check, the dispatch and the count check, and returns to
                // the top for another time check and step. When SingletonHolder547 is active, a
                // length strictly greater than the limit ends the loop, while a length equal to
                // the limit is still dispatched.
                if (SingletonHolder545.IsEnabled(SingletonHolder521.GetSettings(Owner)))
                {
                    if (!SingletonHolder547.IsActive(SingletonHolder521.GetSettings(Owner)))
                        continue;
                    if (SolverBoundsReader.GetLength(finalizer.profile) > SolverLimitReader.GetLengthLimit(Options2))
                        break;
                }

                // Dispatch comes before the count check, so the profile that reaches the count
                // limit is still handed to the UI.
                DispatcherInvoker.Invoke(DispatcherProvider.GetDispatcher(), new Action(finalizer.Run));
                // The count is turned into a double and compared with >=. With a limit of 10, a
                // profile counting 10 is dispatched and then ends the loop.
                if (StaticHolder501.ToDouble(SolverPartCounter.Count(finalizer.profile)) >= SolverCountLimitReader.GetLimit(Options2))
                    break;
            }

            // Every path out of the loop reaches this call, so the stopwatch started before the
            // first round is stopped once.
            SolverStopwatchStopper.Stop(stopwatch);
        }
    }
}
