namespace Zenretia.Nest.Models.Swarms.Managements;

public sealed class SwarmPhaseSolverContext
{
    private readonly SwarmPhaseSolutionSnapshot _snapshot;
    private readonly SwarmSolverInitProfile _initProfile;

    public SwarmPhaseSolutionSnapshot Snapshot => this._snapshot;
    public SwarmSolverInitProfile InitProfile => this._initProfile;

    public SwarmPhaseSolverContext(SwarmPhaseSolutionSnapshot snapshot, SwarmSolverInitProfile initProfile)
    {
        this._snapshot = snapshot;
        this._initProfile = initProfile;
    }
}
