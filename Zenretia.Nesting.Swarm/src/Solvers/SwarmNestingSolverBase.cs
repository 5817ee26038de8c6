using System.Runtime.InteropServices;
using Zenretia.Nesting.Swarm.Natives;

namespace Zenretia.Nesting.Swarm.Solvers;

/// <summary>
/// What every Swarm solver shares: the proxy of the native library, the native handle that Init creates,
/// the state, and the runs and reports on that handle.
/// </summary>
public abstract class SwarmNestingSolverBase : ISwarmNestingSolver
{
    /// <summary>The native solver library, looked for beside the program.</summary>
    public static string LibraryPath => Path.Combine(AppContext.BaseDirectory,
        OperatingSystem.IsWindows() ? "sparrow.dll" : OperatingSystem.IsMacOS() ? "libsparrow.dylib" : "libsparrow.so");

    protected internal readonly SwarmProxy _Proxy;
    protected internal IntPtr _SwarmHandle;
    internal int _InteropDepth;
    private volatile SwarmSolverStates _State = SwarmSolverStates.Created;
    private SolutionCallback? _Callback;

    protected SwarmNestingSolverBase(string SwarmVersion, int SolverVersion)
    {
        Version = SwarmVersion;
        VersionId = SolverVersion;
        _Proxy = new SwarmProxy(LibraryPath);
    }

    public string Version { get; }
    public int VersionId { get; }
    public SwarmSolverStates State => _State;
    public bool IsCreatedSwarmHandle => _SwarmHandle != IntPtr.Zero;
    public int LastErrorCode => _Proxy.GetLastError().Code;
    public string LastError => _Proxy.GetLastError().Message;

    protected internal SwarmSolverStates CurState => _State;
    protected bool IsTerminating => _State == SwarmSolverStates.Terminating;

    protected internal void ChangeState(SwarmSolverStates NewState) => _State = NewState;

    public abstract bool Init(string OrgPlacesJson, bool UseHints = false,
        Dictionary<string, Dictionary<string, object?>>? SwarmParamChanges = null);

    public bool Run(SwarmSolverRunAsMethods RunAsMethod, SolutionCallback SolutionCallbackAction)
    {
        if (!BeginRun(SolutionCallbackAction, true)) return false;
        try
        {
            int Status = _Proxy.InitialPhase(_SwarmHandle);
            if (Status == 0 && RunAsMethod.HasFlag(SwarmSolverRunAsMethods.Explore)) Status = _Proxy.ExplorePhase(_SwarmHandle);
            if (Status == 0 && RunAsMethod.HasFlag(SwarmSolverRunAsMethods.Compress)) Status = _Proxy.CompressPhase(_SwarmHandle);
            if (Status == 0 && RunAsMethod.HasFlag(SwarmSolverRunAsMethods.Polish)) Status = _Proxy.PolishPhase(_SwarmHandle);
            return Status == 0;
        }
        finally { EndRun(); }
    }

    public int RunStructure(SolutionCallback SolutionCallbackAction, bool EmitJson = true)
    {
        if (!BeginRun(SolutionCallbackAction, EmitJson)) return -1;
        try { return _Proxy.StructurePhase(_SwarmHandle); }
        finally { EndRun(); }
    }

    private bool BeginRun(SolutionCallback Callback, bool EmitJson)
    {
        if (!IsCreatedSwarmHandle || IsTerminating || _State == SwarmSolverStates.Terminated) return false;
        InteropBoundary.Enter(this);
        ChangeState(SwarmSolverStates.Running);
        _Callback = Callback;
        _Proxy.SetCallback(_SwarmHandle, _Callback, IntPtr.Zero, EmitJson ? 1 : 0);
        return true;
    }

    private void EndRun()
    {
        if (!IsTerminating) ChangeState(SwarmSolverStates.Stopped);
        InteropBoundary.Leave(this);
    }

    public string GetSolutionJson() => IsCreatedSwarmHandle ? TakeString(_Proxy.GetSolutionJson(_SwarmHandle)) : string.Empty;

    public string GetCollisionStatusJson() => IsCreatedSwarmHandle ? TakeString(_Proxy.GetCollisionStatusJson(_SwarmHandle)) : string.Empty;

    public string GetStructureReportJson() => IsCreatedSwarmHandle ? TakeString(_Proxy.GetStructureReportJson(_SwarmHandle)) : string.Empty;

    private string TakeString(IntPtr Ptr)
    {
        if (Ptr == IntPtr.Zero) return string.Empty;
        try { return SwarmUtil.PtrToStringUTF8(Ptr) ?? string.Empty; }
        finally { _Proxy.FreeString(Ptr); }
    }

    public void FreezeItems(int[] ItemIds) => _Proxy.FreezeItems(_SwarmHandle, ItemIds);

    public void Stop()
    {
        if (_State == SwarmSolverStates.Running) ChangeState(SwarmSolverStates.Stopping);
        _Proxy.RequestStop(_SwarmHandle);
    }

    public void Free()
    {
        var Handle = _SwarmHandle;
        _SwarmHandle = IntPtr.Zero;
        _Proxy.FreeHandle(Handle);
        if (!IsTerminating) ChangeState(SwarmSolverStates.Free);
    }

    protected abstract void Dispose(bool IsManagedDisposing);

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

/// <summary>
/// Guards the native handle of a solver while a call is inside the native library: disposing asks the run
/// to stop and frees the handle only once every call has left.
/// </summary>
internal static class InteropBoundary
{
    public static void Enter(SwarmNestingSolverBase Solver) => Interlocked.Increment(ref Solver._InteropDepth);

    public static void Leave(SwarmNestingSolverBase Solver) => Interlocked.Decrement(ref Solver._InteropDepth);

    public static void DisposeNative(SwarmNestingSolverBase Solver, bool IsManagedDisposing)
    {
        if (Solver.CurState is SwarmSolverStates.Terminating or SwarmSolverStates.Terminated) return;
        Solver.ChangeState(SwarmSolverStates.Terminating);
        Solver._Proxy.RequestStop(Solver._SwarmHandle);
        SpinWait.SpinUntil(() => Volatile.Read(ref Solver._InteropDepth) == 0);
        Solver.Free();
        if (IsManagedDisposing) Solver._Proxy.Dispose();
        Solver.ChangeState(SwarmSolverStates.Terminated);
    }
}
