namespace Zenretia.Nesting.Swarm.Solvers;

/// <summary>
/// Names shared by the front end and the solvers: the Swarm version a solver speaks and the categories of
/// the parameter changes that Init hands to the native configuration.
/// </summary>
public static class SwarmConstant
{
    /// <summary>The Swarm version of <see cref="SwarmNestingSolver"/> (the provider creates it for 5.4).</summary>
    public const string PARTIALLY_INVALID_PARAM = "5.4";

    public const string SWARM_GENERAL_CONFIG_CATEGORY_NAME = "general";
    public const string SWARM_EXPLORATION_CONFIG_CATEGORY_NAME = "exploration";
    public const string SWARM_COMPRESSION_CONFIG_CATEGORY_NAME = "compression";
    public const string SWARM_EXPLORATION_SEPARATOR_CONFIG_CATEGORY_NAME = "exploration_separator";
    public const string SWARM_COMPRESSION_SEPARATOR_CONFIG_CATEGORY_NAME = "compression_separator";
    public const string SWARM_POLISH_CONFIG_CATEGORY_NAME = "polish";
    public const string SWARM_RASTERNFP_CONFIG_CATEGORY_NAME = "lbf_raster";
    public const string SWARM_STRUCTURE_FIRST_CONFIG_CATEGORY_NAME = "structure_first";
    public const string SWARM_CALLBACK_OPTIONS_CONFIG_CATEGORY_NAME = "callback_options";
}

public static class SolverConstant
{
    /// <summary>The solver version of <see cref="SwarmNestingSolver"/>.</summary>
    public const int INIT_MAX_QUANTITIES_PER_PROD = 54;
}
