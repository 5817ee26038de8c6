using System;
using System.Collections.Generic;
using System.Text.Json;
using Zenretia.Nesting.Swarm.Natives;
using Zenretia.Nesting.Swarm.Solvers;
using static Zenretia.Nesting.Swarm.Natives.SwarmProxy;


namespace Zenretia.Nesting.Swarm.Solvers;

public class SwarmNestingSolver : SwarmNestingSolverBase
{
    public SwarmNestingSolver() : base(SwarmConstant.PARTIALLY_INVALID_PARAM, SolverConstant.INIT_MAX_QUANTITIES_PER_PROD)
    {
    }

    public override bool Init(string OrgPlacesJson, bool UseHints = false, Dictionary<string, Dictionary<string, object?>>? SwarmParamChanges = null)
    {
        if ((CurState == SwarmSolverStates.Terminated) || (CurState == SwarmSolverStates.Terminating))
            return false;

        if (!_Proxy.CheckNotDisposed())
        {
            ChangeState(SwarmSolverStates.Discarded);
            return false;
        }

        ChangeState(SwarmSolverStates.Configuring);
        CSparrowConfig native_cfg = default;
        _Proxy.GetDefaultConfig(ref native_cfg);

        if ((SwarmParamChanges != null) && (SwarmParamChanges.Count > 0))
        {
            if (SwarmParamChanges.TryGetValue(SwarmConstant.SWARM_GENERAL_CONFIG_CATEGORY_NAME, out var general))
            {
                var known = new Dictionary<string, Action<object?>>
                {
                    ["rng_seed"] = v => native_cfg.rng_seed = Convert.ToUInt64(v),
                    ["poly_simpl_tolerance"] = v => native_cfg.poly_simpl_tolerance = Convert.ToSingle(v),
                    ["min_item_separation"] = v => native_cfg.min_item_separation = Convert.ToSingle(v),
                    ["narrow_concavity_cutoff_dist"] = v => native_cfg.narrow_concavity_cutoff_dist = Convert.ToSingle(v),
                    ["narrow_concavity_cutoff_area"] = v => native_cfg.narrow_concavity_cutoff_area = Convert.ToSingle(v),
                    ["lbf_x_multiplier"] = v => native_cfg.lbf_x_multiplier = Convert.ToSingle(v),
                    ["lbf_y_multiplier"] = v => native_cfg.lbf_y_multiplier = Convert.ToSingle(v),
                    ["allow_180_rotation"] = v => native_cfg.allow_180_rotation = Convert.ToInt32(v),
                    ["tilt_range_deg"] = v => native_cfg.tilt_range_deg = Convert.ToSingle(v),
                    ["lbf_order"] = v => native_cfg.lbf_order.mode = Convert.ToInt32(v),
                    ["fail_threshold"] = v => native_cfg.width_relief.fail_threshold = Convert.ToInt32(v),
                    ["step"] = v => native_cfg.width_relief.step = Convert.ToSingle(v),
                    ["max_ratio"] = v => native_cfg.width_relief.max_ratio = Convert.ToSingle(v),
                    ["max_rounds"] = v => native_cfg.width_relief.max_rounds = Convert.ToInt32(v),
                    ["strike_limit"] = v => native_cfg.width_relief.strike_limit = Convert.ToInt32(v),
                    ["round_budget_ms"] = v => native_cfg.width_relief.round_budget_ms = Convert.ToInt32(v),
                    ["piece_overlap_mm"] = v => native_cfg.fabric_tolerance.piece_overlap_mm = Convert.ToSingle(v)
                };
                foreach (var kv in general)
                    if (known.TryGetValue(kv.Key, out var s)) s(kv.Value);
            }

            if (SwarmParamChanges.TryGetValue(SwarmConstant.SWARM_EXPLORATION_CONFIG_CATEGORY_NAME, out var expl))
            {
                var known = new Dictionary<string, Action<object?>>
                {
                    ["shrink_step"] = v => native_cfg.exploration.shrink_step = Convert.ToSingle(v),
                    ["time_limit_secs"] = v => native_cfg.exploration.time_limit_secs = Convert.ToSingle(v),
                    ["max_conseq_failed_attempts"] = v => native_cfg.exploration.max_conseq_failed_attempts = Convert.ToInt32(v),
                    ["solution_pool_distribution_stddev"] = v => native_cfg.exploration.solution_pool_distribution_stddev = Convert.ToSingle(v),
                    ["large_item_ch_area_cutoff_percentile"] = v => native_cfg.exploration.large_item_ch_area_cutoff_percentile = Convert.ToSingle(v),
                    ["rnr_period"] = v => native_cfg.exploration.rnr_period = Convert.ToInt32(v),
                    ["rnr_band_fraction"] = v => native_cfg.exploration.rnr_band_fraction = Convert.ToSingle(v),
                    ["rnr_max_items"] = v => native_cfg.exploration.rnr_max_items = Convert.ToInt32(v),
                    ["adaptive_shrink_gain"] = v => native_cfg.exploration.adaptive_shrink_gain = Convert.ToSingle(v),
                    ["adaptive_shrink_max_mult"] = v => native_cfg.exploration.adaptive_shrink_max_mult = Convert.ToSingle(v),
                    ["osc_fail_threshold"] = v => native_cfg.exploration.osc_fail_threshold = Convert.ToInt32(v),
                    ["osc_expand_steps"] = v => native_cfg.exploration.osc_expand_steps = Convert.ToSingle(v),
                    ["alns_decay"] = v => native_cfg.exploration.alns_decay = Convert.ToSingle(v),
                    ["alns_min_weight"] = v => native_cfg.exploration.alns_min_weight = Convert.ToSingle(v)
                };
                foreach (var kv in expl)
                    if (known.TryGetValue(kv.Key, out var s)) s(kv.Value);
            }

            if (SwarmParamChanges.TryGetValue(SwarmConstant.SWARM_COMPRESSION_CONFIG_CATEGORY_NAME, out var comp))
            {
                var known = new Dictionary<string, Action<object?>>
                {
                    ["shrink_range_min"] = v => native_cfg.compression.shrink_range_min = Convert.ToSingle(v),
                    ["shrink_range_max"] = v => native_cfg.compression.shrink_range_max = Convert.ToSingle(v),
                    ["time_limit_secs"] = v => native_cfg.compression.time_limit_secs = Convert.ToSingle(v),
                    ["shrink_decay_strategy"] = v => native_cfg.compression.shrink_decay_strategy = Convert.ToInt32(v),
                    ["shrink_decay_ratio"] = v => native_cfg.compression.shrink_decay_ratio = Convert.ToSingle(v)
                };
                foreach (var kv in comp)
                    if (known.TryGetValue(kv.Key, out var s)) s(kv.Value);
            }

            if (SwarmParamChanges.TryGetValue(SwarmConstant.SWARM_EXPLORATION_SEPARATOR_CONFIG_CATEGORY_NAME, out var expSep))
            {
                var known = new Dictionary<string, Action<object?>>
                {
                    ["iter_no_imprv_limit"] = v => native_cfg.exploration.separator.iter_no_imprv_limit = Convert.ToInt32(v),
                    ["strike_limit"] = v => native_cfg.exploration.separator.strike_limit = Convert.ToInt32(v),
                    ["n_workers"] = v => native_cfg.exploration.separator.n_workers = Convert.ToInt32(v),
                    ["n_container_samples"] = v => native_cfg.exploration.separator.n_container_samples = Convert.ToInt32(v),
                    ["n_focussed_samples"] = v => native_cfg.exploration.separator.n_focussed_samples = Convert.ToInt32(v),
                    ["n_coord_descents"] = v => native_cfg.exploration.separator.n_coord_descents = Convert.ToInt32(v),
                    ["swap_period"] = v => native_cfg.exploration.separator.swap_period = Convert.ToInt32(v),
                    ["swap_attempts"] = v => native_cfg.exploration.separator.swap_attempts = Convert.ToInt32(v),
                    ["swap_area_ratio_min"] = v => native_cfg.exploration.separator.swap_area_ratio_min = Convert.ToSingle(v),
                    ["swap_area_ratio_max"] = v => native_cfg.exploration.separator.swap_area_ratio_max = Convert.ToSingle(v),
                    ["left_bias_gain"] = v => native_cfg.exploration.separator.left_bias_gain = Convert.ToSingle(v)
                };
                foreach (var kv in expSep)
                    if (known.TryGetValue(kv.Key, out var s)) s(kv.Value);
            }

            if (SwarmParamChanges.TryGetValue(SwarmConstant.SWARM_COMPRESSION_SEPARATOR_CONFIG_CATEGORY_NAME, out var compSep))
            {
                var known = new Dictionary<string, Action<object?>>
                {
                    ["iter_no_imprv_limit"] = v => native_cfg.compression.separator.iter_no_imprv_limit = Convert.ToInt32(v),
                    ["strike_limit"] = v => native_cfg.compression.separator.strike_limit = Convert.ToInt32(v),
                    ["n_workers"] = v => native_cfg.compression.separator.n_workers = Convert.ToInt32(v),
                    ["n_container_samples"] = v => native_cfg.compression.separator.n_container_samples = Convert.ToInt32(v),
                    ["n_focussed_samples"] = v => native_cfg.compression.separator.n_focussed_samples = Convert.ToInt32(v),
                    ["n_coord_descents"] = v => native_cfg.compression.separator.n_coord_descents = Convert.ToInt32(v),
                    ["swap_period"] = v => native_cfg.compression.separator.swap_period = Convert.ToInt32(v),
                    ["swap_attempts"] = v => native_cfg.compression.separator.swap_attempts = Convert.ToInt32(v),
                    ["swap_area_ratio_min"] = v => native_cfg.compression.separator.swap_area_ratio_min = Convert.ToSingle(v),
                    ["swap_area_ratio_max"] = v => native_cfg.compression.separator.swap_area_ratio_max = Convert.ToSingle(v),
                    ["left_bias_gain"] = v => native_cfg.compression.separator.left_bias_gain = Convert.ToSingle(v)
                };
                foreach (var kv in compSep)
                    if (known.TryGetValue(kv.Key, out var s)) s(kv.Value);
            }

            if (SwarmParamChanges.TryGetValue(SwarmConstant.SWARM_POLISH_CONFIG_CATEGORY_NAME, out var polish))
            {
                var known = new Dictionary<string, Action<object?>>
                {
                    ["enabled"] = v => native_cfg.polish.enabled = Convert.ToInt32(v),
                    ["time_limit_secs"] = v => native_cfg.polish.time_limit_secs = Convert.ToSingle(v),
                    ["n_rounds"] = v => native_cfg.polish.n_rounds = Convert.ToInt32(v),
                    ["slide_enabled"] = v => native_cfg.polish.slide_enabled = Convert.ToInt32(v),
                    ["slide_n_passes"] = v => native_cfg.polish.slide_n_passes = Convert.ToInt32(v),
                    ["slide_down"] = v => native_cfg.polish.slide_down = Convert.ToInt32(v),
                    ["slide_safety_ratio"] = v => native_cfg.polish.slide_safety_ratio = Convert.ToSingle(v),
                    ["hole_fill_enabled"] = v => native_cfg.polish.hole_fill_enabled = Convert.ToInt32(v),
                    ["hole_fill_cell_size_ratio"] = v => native_cfg.polish.hole_fill_cell_size_ratio = Convert.ToSingle(v),
                    ["hole_fill_max_candidates"] = v => native_cfg.polish.hole_fill_max_candidates = Convert.ToInt32(v),
                    ["hole_fill_candidate_band"] = v => native_cfg.polish.hole_fill_candidate_band = Convert.ToSingle(v),
                    ["hole_fill_n_samples"] = v => native_cfg.polish.hole_fill_n_samples = Convert.ToInt32(v),
                    ["lp_enabled"] = v => native_cfg.polish.lp_enabled = Convert.ToInt32(v),
                    ["lp_n_iterations"] = v => native_cfg.polish.lp_n_iterations = Convert.ToInt32(v),
                    ["lp_trust_region_ratio"] = v => native_cfg.polish.lp_trust_region_ratio = Convert.ToSingle(v),
                    ["lp_left_pull_weight"] = v => native_cfg.polish.lp_left_pull_weight = Convert.ToSingle(v)
                };
                foreach (var kv in polish)
                    if (known.TryGetValue(kv.Key, out var s)) s(kv.Value);
            }

            if (SwarmParamChanges.TryGetValue(SwarmConstant.SWARM_RASTERNFP_CONFIG_CATEGORY_NAME, out var raster))
            {
                var known = new Dictionary<string, Action<object?>>
                {
                    ["enabled"] = v => native_cfg.lbf_raster.enabled = Convert.ToInt32(v),
                    ["cell_ratio"] = v => native_cfg.lbf_raster.cell_ratio = Convert.ToSingle(v),
                    ["max_cells"] = v => native_cfg.lbf_raster.max_cells = Convert.ToInt32(v),
                    ["n_candidates"] = v => native_cfg.lbf_raster.n_candidates = Convert.ToInt32(v),
                    ["n_random_samples"] = v => native_cfg.lbf_raster.n_random_samples = Convert.ToInt32(v)
                };
                foreach (var kv in raster)
                    if (known.TryGetValue(kv.Key, out var s)) s(kv.Value);
            }

            if (SwarmParamChanges.TryGetValue(SwarmConstant.SWARM_STRUCTURE_FIRST_CONFIG_CATEGORY_NAME, out var sfDict))
            {
                var known = new Dictionary<string, Action<object?>>
                {
                    ["enabled"] = v => native_cfg.structure_first.enabled = Convert.ToInt32(v),
                    ["motif_enabled"] = v => native_cfg.structure_first.motif_enabled = Convert.ToInt32(v),
                    ["max_active_motifs"] = v => native_cfg.structure_first.max_active_motifs = Convert.ToInt32(v),
                    ["construction_starts"] = v => native_cfg.structure_first.construction_starts = Convert.ToInt32(v),
                    ["profile_row_height_ratio"] = v => native_cfg.structure_first.profile_row_height_ratio = Convert.ToSingle(v),
                    ["profile_top_k"] = v => native_cfg.structure_first.profile_top_k = Convert.ToInt32(v),
                    ["p2_time_limit_secs"] = v => native_cfg.structure_first.p2_time_limit_secs = Convert.ToSingle(v),
                    ["p2_shrink_range_min"] = v => native_cfg.structure_first.p2_shrink_range_min = Convert.ToSingle(v),
                    ["p2_shrink_range_max"] = v => native_cfg.structure_first.p2_shrink_range_max = Convert.ToSingle(v),
                    ["p2_failure_decay"] = v => native_cfg.structure_first.p2_failure_decay = Convert.ToSingle(v),
                    ["p3_slack_ratio"] = v => native_cfg.structure_first.p3_slack_ratio = Convert.ToSingle(v),
                    ["p3_time_limit_secs"] = v => native_cfg.structure_first.p3_time_limit_secs = Convert.ToSingle(v),
                    ["p3_use_lp"] = v => native_cfg.structure_first.p3_use_lp = Convert.ToInt32(v),
                    ["p4_cycles"] = v => native_cfg.structure_first.p4_cycles = Convert.ToInt32(v),
                    ["p4_cycle_time_limit_secs"] = v => native_cfg.structure_first.p4_cycle_time_limit_secs = Convert.ToSingle(v),
                    ["p4_ruin_fraction"] = v => native_cfg.structure_first.p4_ruin_fraction = Convert.ToSingle(v),
                    ["p4_max_items"] = v => native_cfg.structure_first.p4_max_items = Convert.ToInt32(v),
                    ["p4_stagnation_cycles"] = v => native_cfg.structure_first.p4_stagnation_cycles = Convert.ToInt32(v),
                    ["p5_snap_rotations"] = v => native_cfg.structure_first.p5_snap_rotations = Convert.ToInt32(v),
                    ["p1_time_limit_secs"] = v => native_cfg.structure_first.p1_time_limit_secs = Convert.ToSingle(v),
                    ["profile_max_rows"] = v => native_cfg.structure_first.profile_max_rows = Convert.ToInt32(v),
                    ["item_beam_width"] = v => native_cfg.structure_first.item_beam_width = Convert.ToInt32(v),
                    ["candidate_pool_cap"] = v => native_cfg.structure_first.candidate_pool_cap = Convert.ToInt32(v),
                    ["slide_refine_steps"] = v => native_cfg.structure_first.slide_refine_steps = Convert.ToInt32(v),
                    ["p1_include_legacy_baseline"] = v => native_cfg.structure_first.p1_include_legacy_baseline = Convert.ToInt32(v),
                    ["pair_max_offset_candidates"] = v => native_cfg.structure_first.pair_max_offset_candidates = Convert.ToInt32(v),
                    ["pair_max_orientation_work"] = v => native_cfg.structure_first.pair_max_orientation_work = Convert.ToInt32(v),
                    ["diagnostics_max_raster_cells"] = v => native_cfg.structure_first.diagnostics_max_raster_cells = Convert.ToInt32(v),
                    ["diagnostics_max_pair_comparisons"] = v => native_cfg.structure_first.diagnostics_max_pair_comparisons = Convert.ToInt32(v),
                    ["progress_callback_interval_ms"] = v => native_cfg.structure_first.progress_callback_interval_ms = Convert.ToInt32(v)
                };
                foreach (var kv in sfDict)
                    if (known.TryGetValue(kv.Key, out var s)) s(kv.Value);
            }

            if (SwarmParamChanges.TryGetValue(SwarmConstant.SWARM_CALLBACK_OPTIONS_CONFIG_CATEGORY_NAME, out var cbo))
            {
                var known = new Dictionary<string, Action<object?>>
                {
                    ["collect_loss"] = v => native_cfg.callback_options.collect_loss = Convert.ToInt32(v),
                    ["collect_collision_status"] = v => native_cfg.callback_options.collect_collision_status = Convert.ToInt32(v)
                };
                foreach (var kv in cbo)
                    if (known.TryGetValue(kv.Key, out var s)) s(kv.Value);
            }
        }

        List<CPlacedHint>? hints = null;
        if (UseHints)
        {
            using var doc = JsonDocument.Parse(OrgPlacesJson);
            hints = [];
            var itemsEl = doc.RootElement.GetProperty("items");
            foreach (var item in itemsEl.EnumerateArray())
            {
                if (!item.TryGetProperty("placed_hint", out var hint)) continue;
                hints.Add(new CPlacedHint
                {
                    ItemId = hint.GetProperty("item_id").GetInt32(),
                    IsFreeze = hint.GetProperty("is_freeze").GetInt32(),
                    TrX = hint.GetProperty("tr_x").GetSingle(),
                    TrY = hint.GetProperty("tr_y").GetSingle(),
                    RotAngleInRad = hint.GetProperty("rot_angle_in_rad").GetSingle(),
                    StripeIntervalY = hint.GetProperty("stripe_interval_y").GetSingle(),
                    StripeIntervalX = hint.GetProperty("stripe_interval_x").GetSingle()
                });
            }
        }

        InteropBoundary.Enter(this);
        try
        {
        _SwarmHandle = _Proxy.InitFromJson(OrgPlacesJson, ref native_cfg, (hints != null) ? [.. hints] : [], (hints != null) ? hints.Count : 0);
        if (_SwarmHandle == IntPtr.Zero)
        {
            ChangeState(CurState);
            return false;
        }

        ChangeState(SwarmSolverStates.Initialized);
        if (!IsTerminating)
            return true;

        ChangeState(SwarmSolverStates.Terminated);
        return true;
        }
        finally
        {
            InteropBoundary.Leave(this);
        }
    }

    protected override void Dispose(bool IsManagedDisposing)
    {
        InteropBoundary.DisposeNative(this, IsManagedDisposing);
    }
}
