/*
 * Declares solver lifecycle states, combinable run-mode flags and a disposable solver contract
 * that takes placement JSON in Init, runs with a native SolutionCallback and exposes results,
 * collision status and errors.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Zenretia.Nesting.Swarm.Natives;

namespace Zenretia.Nesting.Swarm.Solvers
{
    /// <summary>
    /// Values step by 4 (1 &lt;&lt; 2), so each transitional state sits just before its settled
    /// one: Initializing = 8, Initialized = 12; Terminating = 32, Terminated = 36.
    /// </summary>
    public enum SwarmSolverStates
    {
        Created = 0,
        None = Created,
        Configuring = 1 << 2,
        Initializing = 2 << 2,
        Initialized = Initializing + (1 << 2),
        Running = 4 << 2,
        Stopping = Running + (1 << 2),
        Stopped = 6 << 2,
        Free = 7 << 2,
        Terminating = 8 << 2,
        Terminated = Terminating + (1 << 2),
        Discarded = 10 << 2,
    }

    /// <summary>
    /// Flags combine by OR, e.g. Explore | Compress = 3.
    /// </summary>
    [Flags]
    public enum SwarmSolverRunAsMethods
    {
        Explore = 1 << 0,
        Compress = 1 << 1,
        Polish = 1 << 2,
    }

    public interface ISwarmNestingSolver : IDisposable
    {
        public string Version { get; }
        public int VersionId { get; }
        public SwarmSolverStates State { get; }
        public bool IsCreatedSwarmHandle { get; }
        public int LastErrorCode { get; }
        public string LastError { get; }


        public bool Init(string OrgPlacesJson,
            bool UseHints = false,
            Dictionary<string, Dictionary<string, object>>? SwarmParamChanges = null);

        public string GetSolutionJson();

        public string GetCollisionStatusJson();

        public bool Run(SwarmSolverRunAsMethods RunAsMethod, SolutionCallback SolutionCallbackAction);

        public int RunStructure(SolutionCallback SolutionCallbackAction, bool EmitJson = true);

        public string GetStructureReportJson();

        public void FreezeItems(int[] ItemIds);

        public void Stop();

        public void Free();
    }
}
