using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ReactiveUI;
using Zenretia.Numerics;
using Zenretia.Nest.Models;
using Zenretia.Nest.Models.Swarms.Managements;
using Zenretia.Nest.Nesting;
using Zenretia.Nest.Operations;
using Zenretia.Nesting.Swarm.Solvers;
using Zenretia.Nesting.Swarm.Solvers.Quadratics;

namespace Zenretia.Nest.ViewModels;

public partial class NestingViewModel : ReactiveObject
{
    private void ApplyMarker(MkMarker marker)
    {
        var state = new ApplyMarkerState();
        state.Marker = marker;
        var isMultiLayer = MkPart.GetParts(state.Marker).Select(p => p.OwnerLayerIndex).Distinct().Count() > IntConstants.har(1);
        state.StartX = isMultiLayer ? SingletonHolder571.nqf() * IntConstants.hau(9) : IntConstants.hau(31);
        state.StartY = SingletonHolder571.nqf() * IntConstants.hau(9);
        if (SingletonHolder019.lyx(SingletonHolder572.nqh(this), state.CreateMementos, false) is false) return;

        SingletonHolder032.mab(state.Marker);
        SingletonHolder178.mll(SingletonHolder520.nme(this), StaticHolder499.jvt(StaticHolder498.jvr(state.Marker)));
        SingletonHolder177.mlj(SingletonHolder520.nme(this), StaticHolder501.jvx(StaticHolder498.jvr(state.Marker)));
        StaticHolder095.iqr(StaticHolder104.irj(SingletonHolder556.noz(this)));
        StaticHolder100.irb(SingletonHolder505.nla(this));
    }

    #region Functionsss
    private void ApplyNestPlaces(MkMarker marker, NestProfile profile, bool increment = true)
    {
        var builder = new MementoBuilder();
        builder.marker = marker;
        builder.flag = increment;
        builder.placedSet = SingletonHolder573.nql(profile).Select(DelegateCache.Instance.ResolvePartFromPlaceAlt).ToHashSet();
        builder.parts = MkPart.GetParts(builder.marker).Where(builder.IsNotInSet).ToList();
        builder.places = SingletonHolder574.nqn(profile);
        SingletonHolder019.lyx(SingletonHolder572.nqh(this), builder.CreateMementos, false);
    }

    private static void ResetPartStates(bool isEnabled, IReadOnlyList<MkPart> parts)
    {
        if (isEnabled is false) return;

        using var enumerator = StaticHolder137.itx(parts);
        while (StaticHolder035.ima(enumerator))
        {
            var part = StaticHolder138.itz(enumerator);
            part.ResetQueueOpted2OptimizeZerosSpace(false);
            part.ResetQueueOpted2OptimizeZerosSpaceX(false);
        }
    }

    #endregion

    private void StartPollingTimer()
    {
        SingletonHolder575.nqp(this);
        StopwatchStopper.nqr(elapsedTimer);
        pollingSubscription = TimerSourceProvider.nqt(StaticHolder454.jsh(IntConstants.har(1))).Subscribe(QueueResultUpdate);
    }

    private void StopPollingTimer()
    {
        var update = new DurationUpdate();
        update.owner = this;
        pollingSubscription?.Dispose();
        pollingSubscription = null;
        if (elapsedTimer.IsRunning is false) return;

        SolverStopwatchStopper.nqz(elapsedTimer);
        var elapsed = elapsedTimer.Elapsed;
        update.duration = TimeSpanFormatter.nrh(TimeSpanConverter.nrf(TimeSpanAccessor.nrd(ref elapsed)));
        DispatcherInvoker.nrl(DispatcherProvider.nrj(), update.ReportDuration);
    }

    #region  Utilities
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void PlacePart(MkPart part, double farOuter, double offset, double shiftX, double shiftY, bool isInner = false)
    {
        PartPlacement placement = default;
        placement.fwo = isInner;
        placement.fwp = part;
        if (SingletonHolder015.lyn(placement.fwp) && StaticHolder152.ivb(placement.fwp)) return;

        var marker = StaticHolder098.iqx(SingletonHolder556.noz(this));
        var margin = marker is null ? IntConstants.hau(7) : MarkerScaleProvider.nrn(marker);
        var tau = PartRotationChecker.nrp(placement.fwp) ? -offset : offset;
        placement.fwq = PartOffsetCalculator.nrr(farOuter + tau);
        var center = PartCenterCalculator.nrt(placement.fwp, farOuter);
        if (PartSizeChecker.nrv(offset) < IntConstants.hau(32))
        {
            PartPlacementUpdater.nrx(new Vector2d(shiftX + margin - center.X, shiftY + margin - center.Y), ref placement);
            return;
        }

        var m = PartTransformBuilder.nrz(placement.fwp, PartRotationChecker.nrp(placement.fwp), SingletonHolder016.lyp(placement.fwp), farOuter);
        var m2 = PartTransformBuilder.nrz(placement.fwp, PartRotationChecker.nrp(placement.fwp), SingletonHolder016.lyp(placement.fwp), placement.fwq);

        var tauRadian = offset * IntConstants.hau(33) / IntConstants.hau(34);
        var sinTauRadian = SineProvider.nsb(tauRadian);
        var cosTauRadian = CosineProvider.nsd(tauRadian);

        var anchorX = m.M31 - center.X;
        var anchorY = m.M32 - center.Y;
        var rotatedX = anchorX * cosTauRadian - anchorY * sinTauRadian;
        var rotatedY = anchorX * sinTauRadian + anchorY * cosTauRadian;
        PartPlacementUpdater.nrx(new Vector2d(shiftX + margin + rotatedX - m2.M31, shiftY + margin + rotatedY - m2.M32), ref placement);
    }

    #endregion

    private void DispatchRefresh() => DispatcherInvoker.nrl(DispatcherProvider.nrj(), RefreshMarkers);

    private Zenretia.Nest.Models.Swarms.Managements.SwarmSolverInitProfile BuildSwarmSolverProfile(int coveringScale, int stages, bool coveringSeq)
    {
        float scale = StaticHolder359.jkz(IntConstants.har(1), coveringScale);
        var profile = new Dictionary<string, Dictionary<string, object>>()
        {
            [SwarmConstant.SWARM_GENERAL_CONFIG_CATEGORY_NAME] = new()
            {
                [SwarmConfigNames.SEED] = 0ul,
                [SwarmConfigNames.SCHEDULED_DURATION_SW] = IntConstants.hat(13),
                [SwarmConfigNames.SCHEDULED_CHECK_INTERVAL] = IntConstants.hat(14),
                [SwarmConfigNames.USE_EARLY_EXIT] = 0,
                [SwarmConfigNames.EARLY_EXIT_THRESHOLD] = IntConstants.hat(0),
            },
            [SwarmConstant.SWARM_STRUCTURE_FIRST_CONFIG_CATEGORY_NAME] = new()
            {
                [SwarmConfigNames.MACRO_STAGES] = IntConstants.har(1),
                [SwarmConfigNames.USE_EXAPTATION] = coveringSeq ? 1 : 0,
                [SwarmConfigNames.TRANSPOSITION_STEPS_MIN] = IntConstants.har(12),
                [StringLookup.Get("", 59099)] = IntConstants.har(1),
                [SwarmConfigNames.MACRO_TENURE_BASE] = scale * IntConstants.hat(15),
                [SwarmConfigNames.MACRO_TENURE_MAX] = scale * IntConstants.hat(15),
                [SwarmConfigNames.MACRO_NEIGHBOR_SAMPLES] = scale * IntConstants.hat(15),
                [SwarmConfigNames.MACRO_THERMODYNAMIC_CHAIN_LENGTH] = IntConstants.har(4),
                [SwarmConfigNames.MACRO_PERTURB_STRENGTH] = scale * IntConstants.hat(16),
                [StringLookup.Get("", 58416)] = StaticHolder359.jkz(IntConstants.har(38), stages),
            },
            [SwarmConstant.SWARM_POLISH_CONFIG_CATEGORY_NAME] = new()
            {
                [SwarmConfigNames.MICRO_STAGES] = scale * IntConstants.hat(17),
            },
            [SwarmConstant.SWARM_CALLBACK_OPTIONS_CONFIG_CATEGORY_NAME] = new()
            {
                [SwarmConfigNames.CALLBACK_INTERVAL] = 0,
                [SwarmConfigNames.PROFILING] = 0,
            },
        };
        return profile.ToMappedJson();
    }

    private Zenretia.Nest.Models.Swarms.Managements.SwarmSolverInitProfile CreateSwarmSolverProfile(int stages, int part, int macroStage, ulong seed)
    {
        if (stages == IntConstants.har(44))
        {
            return SwarmSolverProfileCreator.nsr(this, macroStage, seed);
        }
        return SwarmSolverProfileCreator.nsr(this, macroStage, seed);
    }
}
