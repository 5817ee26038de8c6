namespace Zenretia.Nest.Models.Swarms.Managements;

using System;
using Zenretia.Nesting.Swarm.Models;

public class SwarmPhaseSolutionSnapshot : ISwarmSolutionSnapshot<SwarmPhaseSolutionSnapshot>
{
    public int SolverID { get; set; }

    public string Version { get; set; } = String.Empty;

    public int VersionId { get; set; } = 0;

    public int CollisionCount { get; set; }

    public float Density { get; set; }

    public float StripWidth { get; set; }

    public bool IsFinalSolution { get; set; }

    public string SolutionJson { get; set; } = String.Empty;

    public DateTime CreateTime { get; set; }

    public DateTime CurrentTime { get; set; }

    public SwarmPhaseSolutionSnapshot Clone() =>
        (SwarmPhaseSolutionSnapshot)this.MemberwiseClone();
}
