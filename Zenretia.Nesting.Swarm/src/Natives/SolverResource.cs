using System;
using System.Runtime.InteropServices;

namespace Zenretia.Nesting.Swarm.Natives
{
    // MARK: - Callback

    /// <summary>
    /// C callback: void (*)(int report_type, float strip_width, float density, const char* solution_json, void* user_data)
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void SolutionCallback(int report_type, float strip_width, float density, nint solution_json, nint user_data);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void SparrowLogCallback(int level, nint message, nuint userData);

    // MARK: - Report Type

    /// <summary>
    /// Report types — numeric values MUST match the C# side declaration order and Rust's repr(C) enumeration.
    /// </summary>
    public enum ReportType
    {
        ExplFeas = 0,
        ExplInfeas = 1,
        ExplImproving = 2,
        CmprFeas = 3,
        Final = 4,
    }

    // MARK: - Structs (field order must match Rust's repr(C) definitions)

    /// <summary>
    /// Tolerances for fabric margin nesting (fabric_tolerance.rs ↔
    /// tolerance.rs).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CFabricToleranceConfig
    {
        public float piece_overlap_mm;
    }

    /// <summary>
    /// Per-part item bounds used for collision detection.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CItemBounds
    {
        public int ItemId;
        public float MinX;
        public float MinY;
        public float MaxX;
        public float MaxY;
    }

    [Flags]
    public enum SwarmNativeFeatureFlags : uint
    {
        None = 0,
        Simd = 1 << 0,
        Capmods = 1 << 1,
        Adaptive = 1 << 2,
        StructureFirst = 1 << 3,
        Jni = 1 << 4,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CSparrowAbiInfo
    {
        public uint abi_version;
        public uint sparrow_config_size;
        public uint structure_config_size;
        public uint feature_flags;
    }

    /// <summary>
    /// Decay strategy for the exploration shrink controller.
    /// </summary>
    public enum ShrinkDecayStrategy
    {
        TimeBased = 0,
        FailureBased = 1,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CExplorationConfig
    {
        public float shrink_step;
        public float time_limit_secs;
        public int max_conseq_failed_attempts;
        public float solution_pool_distribution_stddev;
        public float large_item_ch_area_cutoff_percentile;
        public CSeparatorConfig separator;
        public int rnr_period;
        public float rnr_band_fraction;
        public int rnr_max_items;
        // Adaptive hooks (collision-slope modulation, oscillation
        // detector, ALNS kick weights).
        public float adaptive_shrink_gain;
        public float adaptive_shrink_max_mult;
        public int osc_fail_threshold;
        public float osc_expand_steps;
        public float alns_decay;
        public float alns_min_weight;
    }

    /// <summary>
    /// Exactly mirrors Rust's `CSeparatorConfig`.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CSeparatorConfig
    {
        public int iter_no_imprv_limit;
        public int strike_limit;
        public int n_workers;
        public int n_container_samples;
        public int n_focussed_samples;
        public int n_coord_descents;
        /// <summary>
        /// Consider a swap-perturbation every swap_period iterations (0 = disabled).
        /// </summary>
        public int swap_period;
        /// <summary>
        /// Number of successful swaps to attempt per perturbation.
        /// </summary>
        public int swap_attempts;
        /// <summary>
        /// Swap pair must satisfy: area_ratio_min &le; area(j)/area(j') &lt;= area_ratio_max.
        /// </summary>
        public float swap_area_ratio_min;
        public float swap_area_ratio_max;
        // Left bias gain
        public float left_bias_gain;
    }

    /// <summary>
    /// Matches Rust's `CCompressionConfig`.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CCompressionConfig
    {
        public float shrink_range_min;
        public float shrink_range_max;
        public float time_limit_secs;
        public int shrink_decay_strategy;
        public float shrink_decay_ratio;
        public CSeparatorConfig separator;
    }
    /// <summary>Compress-phase shrink feedback (compression.rs ShrinkCollisionState).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CShrinkFeedbackConfig
    {
        /// <summary>Damping of last_fail_count per consecutive failure.</summary>
        public float fail_decay;
        /// <summary>Lower clamp of the failure scale factor.</summary>
        public float scale_min;
    }

    /// <summary>
    /// Matches Rust's `CInitialPlacementConfig`.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CInitialPlacementConfig
    {
        public int enabled;
        public float time_limit_secs;
        public int grasp;
        public int kicks;
        public float step0_frac;
        public float min_frac;
        public int iter_cap;
        public int samples_base;
        public float growth;
        public int rescue_after;
        public int stall_cap;
        public float cd_min;
        public int compact_passes;
        public int reseat_top;
        public int cand_eval_cap;
        public float lbf_x_weight;
        public float lbf_y_weight;
    }

    /// <summary>
    /// Matches Rust's `CEscapeConfig`. Tunable replacements for the old fixed
    /// escape thresholds; values scale with the item count (AUDIT.md).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CEscapeConfig
    {
        public int enabled;
        /// <summary>
        /// Stall-window floor; effective window = max(floor, items × factor).
        /// </summary>
        public int window_floor;
        public int window_item_factor;
        /// <summary>
        /// Improvement slack vs recent best below which the run is stalling.
        /// </summary>
        public float efficiency_eps;
        /// <summary>
        /// Solution-spread (area stddev) floor below which the swarm is collapsed.
        /// </summary>
        public float diversity_threshold;
        /// <summary>
        /// (a) Faction conflict + conflict-directed kick burst (SAIS-Swarm).
        /// </summary>
        public int enable_conflict_burst;
        /// <summary>
        /// (c) Swarm-level archive diversification burst.
        /// </summary>
        public int enable_swarm_diversification;
        /// <summary>
        /// Max items kicked per escape attempt.
        /// </summary>
        public int max_push_items;
        /// <summary>
        /// HPMRNP-aligned bounded infeasible pool: max infeasible placements an escape
        /// burst may hold in a faction (clonal archive member) for revisitation.
        /// </summary>
        public int max_infeasible_pool;
    }

    /// <summary>
    /// Matches Rust's `CNfpLbfConfig` — collider One-Step LBF tunables. The ON/OFF
    /// and strategy-2 sub-flags are NOT tunables: they live in
    /// <see cref="CNfpIntegrationConfig"/> and <see cref="CNfpStrategy2Config"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CNfpLbfConfig
    {
        public int enabled;                     // u32 — front-end master gate
        public int n_orderings;                 // u32 bounded/anytime ordering count
        public int cache_budget_ms;             // u32 synchronous NFP/DAG build budget
        public int total_budget_ms;             // u32 native multi-start deadline
        public int allow_180;                   // u32 pi rotation branch
        public int enable_prefix_reuse;         // u32 exported prefix-reuse toggle
        public float concave_simplify_tolerance; // f32 concave convolution tolerance
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CNfpLbfTuningConfig
    {
        public int max_candidate_probes;
        public int _reserved0, _reserved1, _reserved2;
    }

    /// <summary>
    /// Matches Rust's `CNfpIntegrationConfig` — collider NFP-integration toggles
    /// (the ONLY place the front-end drives ON/OFF + the ordering policy).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CNfpIntegrationConfig
    {
        public int ordering_exploration;        // u32 ON (LBF ordering policy)
        public int nfp_sampler;                 // u32 ON
        public int exact_separation_vector;     // u32 ON
        public int nfp_hole_filling;            // u32 ON
        public int nfp_reinsertion;             // u32 ON
    }

    /// <summary>
    /// Matches Rust's `CNfpStrategyConfig` — collider NFP-guided all-strategy flags.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CNfpStrategyConfig
    {
        public int instance_rotations;      // u32 ON (multi-rotation Sparrow-GPU insertions)
        public int continuous_rotation_step_deg; // u32, 0 disables continuous-rotation refinement
        public int pairwise_clustering;     // u32 ON
        public float cluster_min_gain;      // f32 min fraction of envelope area clustering must remove
        public int contact_maximization;    // u32 ON
        public int pocket_first;            // u32 ON
        public int beam_search;             // u32 ON
        public int beam_width;              // u32
        public int best_fit_selection;      // u32 ON
        public int best_fit_lookahead;      // u32
        public int sliding_compaction;      // u32 ON
        public int sliding_rounds;          // u32
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CLpSolverConfig
    {
        public int backend;
        public float quadratic_regularization;
        public int fallback;
        public int time_limit_ms;
    }

    /// <summary>
    /// Matches Rust's `CReclaimConfig` — consolidated escape + area-reclamation section.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CReclaimConfig
    {
        public int enabled;
        public float compress_share;
        public int max_cycles;
        public int min_slice_ms;
        /// <summary>
        /// 0 = SeparatorCycle, 1 = RonjunRuinRecreate, 2 = Auto.
        /// </summary>
        public int mode;
        public float ruin_band_fraction;
        public int ruin_max_items;
        public int stagnation_cycles;
    }
    /// <summary>
    /// Single-strip width-infeasibility relief (width_relief.rs). Only ever
    /// widens the strip and keeps all placements; strike_limit = 0 disables.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CWidthReliefConfig
    {
        public int fail_threshold;
        public float step;
        public float max_ratio;
        public int max_rounds;
        public int strike_limit;
        public int round_budget_ms;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CPlacedHint
    {
        public int ItemId;
        public int IsFreeze;
        public float TrX;
        public float TrY;
        public float RotAngleInRad;
        public float StripeIntervalY;
        public float StripeIntervalX;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct CCollisionStatus
    {
        public nuint ItemId;
        public byte Collision;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CCallbackOptionsConfig
    {
        public int collect_loss;
        public int collect_collision_status;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CPolishConfig
    {
        public int enabled;
        public float time_limit_secs;
        public int n_rounds;
        // Slide sub-pass (intra-piece gaps + exact-trial cross-piece pull-left).
        public int slide_enabled;
        public int slide_n_passes;
        public int slide_down;
        public float slide_safety_ratio;
        // Hole-fill sub-pass (sample lower-left interior holes, commit improvements).
        public int hole_fill_enabled;
        public float hole_fill_cell_size_ratio;
        public int hole_fill_max_candidates;
        public float hole_fill_candidate_band;
        public int hole_fill_n_samples;
        // Boundary-detail polish sub-pass (analytic LP pull-left + bounded adopt).
        // lp_enabled == 0 is the A/B probe: steps 2-4 run unchanged.
        public int lp_enabled;
        public int lp_n_iterations;
        public float lp_trust_region_ratio;
        public float lp_left_pull_weight;
    }

    /// <summary>
    /// Matches Rust's `CLbfOrderConfig` — 0 AreaDesc (default), 1 ConcaveProxyDesc,
    /// 2 ConvexRemovalProxyDesc.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CLbfOrderConfig
    {
        public int mode;
        public int _reserved0, _reserved1, _reserved2;
    }

    /// <summary>
    /// Matches Rust's `CHoleFirstConfig`. Superseded by native bounded NFP-LBF
    /// bootstrap and not a documented active control.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CHoleFirstConfig
    {
        public int enabled;
        public float share;
        public int _reserved0, _reserved1;
    }

    /// <summary>
    /// Matches Rust's `CRefPlaceConfig`. Superseded by native bounded NFP-LBF
    /// bootstrap and not a documented active control.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CRefPlaceConfig
    {
        public int enabled;
        public int group_fallback;
        public int _reserved0, _reserved1;
    }

    /// <summary>
    /// Matches Rust's `CNfpStrategy2Config` — strategy-2 (accretion+tail-reflow)
    /// sub-flags, driven under SPARROW_NFP_STRATEGY; `enabled` is the master driver gate.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CNfpStrategy2Config
    {
        public int accretion;           // u32 ON
        public int tail_reflow;         // u32 ON
        public int reflow_rounds;       // u32
        public int _reserved;           // u32
    }

    /// <summary>
    /// Matches Rust's `CRasterNfpConfig` — raster candidate-generator sizing.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CRasterNfpConfig
    {
        public int enabled;             // u32 ON
        public float cell_ratio;
        public int max_cells;
        public int n_candidates;
        public int n_random_samples;
    }

    /// <summary>
    /// Matches Rust's `CStructureFirstConfig`. New scalar fields MUST be appended
    /// same-type in lockstep.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CStructureFirstConfig
    {
        public int enabled;                       // bool
        public int motif_enabled;                 // bool
        public int max_active_motifs;             // u32
        public int construction_starts;           // u32
        public float profile_row_height_ratio;
        public int profile_top_k;                 // u32
        public float p2_time_limit_secs;
        public float p2_shrink_range_min;
        public float p2_shrink_range_max;
        public float p2_failure_decay;
        public float p3_slack_ratio;
        public float p3_time_limit_secs;
        public int p4_cycles;                     // u32
        public float p4_cycle_time_limit_secs;
        public float p4_ruin_fraction;
        public int p4_max_items;                  // u32
        public int p4_stagnation_cycles;          // u32
        public int p5_snap_rotations;             // u32
        public float p1_time_limit_secs;
        public int profile_max_rows;              // u32
        public int item_beam_width;               // u32
        public int candidate_pool_cap;            // u32
        public int slide_refine_steps;            // u32
        public int p1_include_legacy_baseline;    // bool
        public int pair_max_offset_candidates;    // u32
        public int pair_max_orientation_work;     // u32
        public int diagnostics_max_raster_cells;  // u32
        public int diagnostics_max_pair_comparisons; // u32
        public int progress_callback_interval_ms; // u32
        public int p3_use_lp;                     // bool — 0 = manifold-centroid terminal, 1 = exact LP terminal
    }

    /// <summary>
    /// Native Sparrow configuration. Matches the Rust
    /// `SparrowConfig` byte‑for‑byte (repr C, field order preserved).
    /// The native side reads from this structure as-is.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CSparrowConfig
    {
        public ulong rng_seed;
        // Polygon simplification tolerance (suppress long-edge chains).
        public float poly_simpl_tolerance;
        // Minimum collision separation between polygons (0 = touching only).
        public float min_item_separation;
        // Longest-edge-ratio / area-ratio thresholds above which a polygon is
        // treated as narrow (thin strip standard) rather than a standard item.
        public float narrow_concavity_cutoff_dist;
        public float narrow_concavity_cutoff_area;
        // LBF placement weights on X/Y — keep horizontal compression dominant.
        public float lbf_x_multiplier;
        public float lbf_y_multiplier;
        public CExplorationConfig exploration;
        public CCompressionConfig compression;
        public CPolishConfig polish;
        public CRasterNfpConfig lbf_raster;
        // Value if garment has top/bottom orientation
        // When enabled, generates both 0° and 180° rotations per item.
        public int allow_180_rotation;
        // Representative tilt range for diagnostics and optional LBF seeding. The
        // solve loops operate directly on continuous x/y/rotation state.
        public float tilt_range_deg;
        // Structure-first pipeline (STRUCTURE_FIRST.md).
        public CStructureFirstConfig structure_first;
        public CCallbackOptionsConfig callback_options;
        public CInitialPlacementConfig initial_placement;
        public CWidthReliefConfig width_relief;
        /// <summary>
        /// Compress-phase shrink feedback (compression.rs ShrinkCollisionState).
        /// </summary>
        public CShrinkFeedbackConfig shrink_feedback;
        /// <summary>
        /// Escape-strategy tunables (AUDIT.md P2.4): scale-aware windows + burst mask.
        /// </summary>
        public CEscapeConfig escape;
        public CNfpLbfConfig nfp_lbf;
        public CFabricToleranceConfig fabric_tolerance;
        public CNfpIntegrationConfig nfp_integration;
        public CNfpLbfTuningConfig nfp_lbf_tuning;
        public CNfpStrategyConfig nfp_strategy;
        public CLpSolverConfig lp_solver;
        public CNfpStrategy2Config nfp_strategy2;
        public CRefPlaceConfig refplace;
        public CLbfOrderConfig lbf_order;
        public CHoleFirstConfig hole_first;
        public CReclaimConfig reclaim;
    }
}
