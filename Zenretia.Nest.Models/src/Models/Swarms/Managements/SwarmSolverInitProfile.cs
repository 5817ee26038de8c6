namespace Zenretia.Nest.Models.Swarms.Managements;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

public sealed class SwarmSolverInitProfile
{
    private readonly Dictionary<string, Dictionary<string, object>> _swarmParamChanges;

    public required Dictionary<string, Dictionary<string, object>> SwarmParamChanges
    {
        get => this._swarmParamChanges;
        init => this._swarmParamChanges = value;
    }

    [SetsRequiredMembers]
    public SwarmSolverInitProfile(Dictionary<string, Dictionary<string, object>> SwarmParam)
    {
        this.SwarmParamChanges = SwarmParam;
    }
}
