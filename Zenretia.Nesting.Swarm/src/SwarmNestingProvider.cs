using Zenretia.Nesting.Swarm.Solvers;
using Zenretia.Nesting.Swarm.Natives;

namespace Zenretia.Nesting.Swarm;

public class SwarmNestingProvider : IDisposable
{
    static volatile int lastSolverId;
    bool Disposed;

    Dictionary<int, ISwarmNestingSolver>? solvers = new();
    readonly Lock locker = new();

    internal static int AllocateProviderId()
    {
        return Interlocked.Increment(ref lastSolverId);
    }

    public (bool, int) CreateSolver(string SwarmVersion)
    {
        ISwarmNestingSolver Solver = null;
        (bool, int) Result = default;
        var SolverId = AllocateProviderId();
        var ver = SwarmUtil.GetSwarmVersionToInteger(SwarmVersion);

        lock (locker)
            if (solvers != null && !solvers.ContainsKey(SolverId))
            {
                switch (ver)
                {
                    case 54:
                        Solver = (ISwarmNestingSolver)Activator.CreateInstance(Type.GetType("Zenretia.Nesting.Swarm.Solvers.SwarmNestingSolver"));
                        break;
                    case 55:
                        Solver = (ISwarmNestingSolver)Activator.CreateInstance(Type.GetType($"Zenretia.Nesting.Swarm.Solvers.SwarmNestingSolver_{ver}"));
                        break;
                    default:
                        throw new ArgumentException($"Swarm version {SwarmVersion} is not supported.");
                }

                solvers.Add(SolverId, Solver);
                Result = (true, SolverId);
                return Result;
            }

        return (false, -1);
    }

    private ISwarmNestingSolver? GetSolver(int SolverId)
    {
        lock (locker)
            if (solvers != null && solvers.TryGetValue(SolverId, out var Solver))
                return Solver;

        return null;
    }

    public (string, int) GetSolverVersion(int SolverId)
    {
        ISwarmNestingSolver Solver = this.GetSolver(SolverId);

        if (Solver == null) return (string.Empty, -1);
        return (Solver.Version, Solver.VersionId);
    }

    public SwarmSolverStates GetSolverState(int SolverId)
    {
        ISwarmNestingSolver Solver = this.GetSolver(SolverId);
        if (Solver == null) return SwarmSolverStates.Free;
        return Solver.State;
    }

    public bool Run(int SolverId, SwarmSolverRunAsMethods RunAsMethod, SolutionCallback SolutionCallbackAction)
    {
        ISwarmNestingSolver Solver = this.GetSolver(SolverId);
        if (Solver == null) return false;

        return Solver.Run(RunAsMethod, SolutionCallbackAction);
    }

    public void Stop(int SolverId)
    {
        ISwarmNestingSolver Solver = this.GetSolver(SolverId);
        if (Solver == null) return;

        Solver.Stop();
    }

    public void FreezeItems(int SolverId, int[] ItemIds)
    {
        ISwarmNestingSolver Solver = this.GetSolver(SolverId);
        if (Solver == null) return;

        Solver.FreezeItems(ItemIds);
    }

    public int RunStructure(int SolverId, SolutionCallback SolutionCallbackAction, bool EmitJson = true)
    {
        ISwarmNestingSolver Solver = this.GetSolver(SolverId);
        if (Solver == null) return -1;

        return Solver.RunStructure(SolutionCallbackAction, EmitJson);
    }

    public (bool, string) GetStructureReport(int SolverId)
    {
        ISwarmNestingSolver Solver = this.GetSolver(SolverId);
        string Res = Solver == null ? null : Solver.GetStructureReportJson();
        if (Res == null) Res = string.Empty;

        return (Convert.ToBoolean(Res.Length), Res);
    }

    public (int, string) GetLastError(int SolverId)
    {
        ISwarmNestingSolver Solver = this.GetSolver(SolverId);
        if (Solver == null) return (0, string.Empty);

        return (Solver.LastErrorCode, Solver.LastError);
    }

    public (bool, string) Init(int SolverId, string OrgPlacesJson, bool UseHints = false,
        Dictionary<string, Dictionary<string, object>> SwarmParamChanges = null)
    {
        ISwarmNestingSolver Solver = this.GetSolver(SolverId);
        if (Solver == null) return (false, string.Empty);

        var InitResult = Solver.Init(OrgPlacesJson, UseHints, SwarmParamChanges);
        if (InitResult) return (InitResult, Solver.GetSolutionJson());

        return (false, string.Empty);
    }

    public (bool, string) GetSolution(int SolverId)
    {
        ISwarmNestingSolver Solver = this.GetSolver(SolverId);
        if (Solver == null) return (false, string.Empty);

        string Res = Solver.GetSolutionJson();
        var HasRes = ((Res != null) ? Res.Length : 0) > 0;
        if (Res == null) Res = string.Empty;

        return (HasRes, Res);
    }

    public (bool, string) GetCollisionStatuses(int SolverId)
    {
        ISwarmNestingSolver Solver = this.GetSolver(SolverId);
        if (Solver == null) return (false, string.Empty);

        string Res = Solver.GetCollisionStatusJson();
        var HasRes = ((Res != null) ? Res.Length : 0) > 0;
        if (Res == null) Res = string.Empty;

        return (HasRes, Res);
    }

    public void Free(int SolverId)
    {
        if (SolverId < 1) return;

        ISwarmNestingSolver Solver = null;
        lock (locker)
            if (solvers.TryGetValue(SolverId, out Solver))
                solvers.Remove(SolverId);

        if (Solver != null)
        {
            Solver.Dispose();
        }
    }

    protected virtual void Dispose(bool IsDisposing)
    {
        if (!Disposed)
        {
            List<ISwarmNestingSolver> Solvers;
            lock (locker)
            {
                Solvers = solvers.Values.ToList();
                if (IsDisposing) solvers.Clear();
            }

            foreach (var Solver in Solvers)
            {
                if (Solver == null) continue;
                Solver.Dispose();
            }

            Disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
