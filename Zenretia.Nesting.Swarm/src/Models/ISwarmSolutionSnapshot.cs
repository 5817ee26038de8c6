/*
 * Describes a solver result snapshot holding solution JSON with strip width, density, collision
 * count, version and timestamps; the class constraint lets Clone return the concrete type T.
 */
using System;

namespace Zenretia.Nesting.Swarm.Models
{
    public interface ISwarmSolutionSnapshot<T> where T : class
    {
        int SolverID { get; set; }
        string Version { get; set; }
        int VersionId { get; set; }
        int CollisionCount { get; set; }
        float Density { get; set; }
        float StripWidth { get; set; }
        bool IsFinalSolution { get; set; }
        string SolutionJson { get; set; }
        DateTime CreateTime { get; set; }
        DateTime CurrentTime { get; set; }

        T Clone();
    }
}
