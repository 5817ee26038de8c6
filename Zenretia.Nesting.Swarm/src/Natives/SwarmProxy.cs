using System;
using System.Runtime.InteropServices;
using Zenretia.Nesting.Swarm.Natives;

namespace Zenretia.Nesting.Swarm.Natives;

public sealed class SwarmProxy : IDisposable
{
    private const uint AbiVersion = 15;
    private const SwarmNativeFeatureFlags RequiredFeatureFlags =
        SwarmNativeFeatureFlags.Simd
        | SwarmNativeFeatureFlags.Capmods
        | SwarmNativeFeatureFlags.Adaptive
        | SwarmNativeFeatureFlags.StructureFirst;

    private IntPtr _pDll;
    
    private SparrowNativeDelegates.GetAbiInfo? _sparrowGetAbiInfoV1_0_0;
    private SparrowNativeDelegates.InitConfig? _sparrowGetDefaultConfigV1_0_0;
    private SparrowNativeDelegates.FreeHandle? _sparrowFreeStringV1_0_0;
    private SparrowNativeDelegates.GetVersion? _sparrowGetLastErrorCodeV1_0_0;
    private SparrowNativeDelegates.CreateContext? _sparrowGetLastErrorMessageV1_0_0;
    private SparrowNativeDelegates.GetSolverSize? _sparrowVersionV1_0_0;
    private SparrowNativeDelegates.RunSolver? _sparrowSetCallbackV1_0_0;
    private SparrowNativeDelegates.CreateSession? _sparrowGetCollisionStatusJsonV1_0_0;
    private SparrowNativeDelegates.GetResultBuffer? _sparrowGetCollisionStatusV1_0_0;
    private SparrowNativeDelegates.ReleaseBuffer? _sparrowFreeCollisionStatusV1_0_0;
    private SparrowNativeDelegates.StartNesting? _sparrowInitV1_0_0;
    private SparrowNativeDelegates.StartNestingWithCache? _sparrowInitFromJsonV1_0_0;
    private SparrowNativeDelegates.GetStatus? _sparrowInitialPhaseV1_0_0;
    private SparrowNativeDelegates.IsRunning? _sparrowExplorePhaseV1_0_0;
    private SparrowNativeDelegates.IsFinished? _sparrowCompressPhaseV1_0_0;
    private SparrowNativeDelegates.GetErrorCode? _sparrowPolishPhaseV1_0_0;
    private SparrowNativeDelegates.GetResultCount? _sparrowStructurePhaseV1_0_0;
    private SparrowNativeDelegates.GetResultPointer? _sparrowGetStructureReportJsonV1_0_0;
    private SparrowNativeDelegates.GetItemsPointer? _sparrowGetSolutionJsonV1_0_0;
    private SparrowNativeDelegates.StopSolver? _sparrowRequestStopV1_0_0;
    private SparrowNativeDelegates.SetTimeLimit? _sparrowSetShrinkStepV1_0_0;
    private SparrowNativeDelegates.Initialize? _sparrowClearShrinkStepV1_0_0;
    private SparrowNativeDelegates.GetDensity? _sparrowGetShrinkStepV1_0_0;
    private SparrowNativeDelegates.SetLogCallback? _sparrowSetLogCallbackV1_0_0;
    private SparrowNativeDelegates.GetTotalMemory? _sparrowLogDroppedCountV1_0_0;
    private SparrowNativeDelegates.ValidateHandle? _sparrowIsStopRequestedV1_0_0;
    private SparrowNativeDelegates.ReleaseSession? _sparrowRequestStopAndWaitV1_0_0;
    private SparrowNativeDelegates.SetItemOrder? _sparrowFreezeItemsV1_0_0;
    private SparrowNativeDelegates.AddItemBounds? _sparrowFindBoundCollisionsV1_0_0;
    private SparrowNativeDelegates.ClearSolver? _sparrowFreeV1_0_0;
    private bool _disposed;
    
    public SwarmProxy(string DllPath, string SwarmVer = "1.0.0")
    {
        _pDll = IntPtr.Zero;
        
        try
        {
            _pDll = NativeLibrary.Load(DllPath);
            
            var initMethod = typeof(SwarmProxy)
                .GetMethod($"{GetSwarmInitFirstName()}{SwarmVer.Replace(".", "_")}", 
                          System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            
            if (initMethod == null)
                throw new TypeInitializationException($"Init_V{SwarmVer}", null);
            
            initMethod.Invoke(this, null);
        }
        catch (Exception ex)
        {
            if (_pDll != IntPtr.Zero)
            {
                NativeLibrary.Free(_pDll);
                _pDll = IntPtr.Zero;
            }
            
            throw new InvalidOperationException($"Failed to load or initialize library from {DllPath}", ex);
        }
    }
    
    private string GetSwarmInitFirstName() => "Init_V";

    private T? GetFuncOpt<T>(string funcName) where T : Delegate
    {
        var p = NativeLibrary.GetExport(_pDll, funcName);
        return Marshal.GetDelegateForFunctionPointer<T>(p);
    }

    private void Init_V1_0_0()
    {
        _sparrowGetAbiInfoV1_0_0 = GetFuncOpt<SparrowNativeDelegates.GetAbiInfo>("sparrow_get_abi_info");
        _sparrowGetDefaultConfigV1_0_0 = GetFuncOpt<SparrowNativeDelegates.InitConfig>("sparrow_get_default_config");
        _sparrowFreeStringV1_0_0 = GetFuncOpt<SparrowNativeDelegates.FreeHandle>("sparrow_free_string");
        _sparrowGetLastErrorCodeV1_0_0 = GetFuncOpt<SparrowNativeDelegates.GetVersion>("sparrow_get_last_error_code");
        _sparrowGetLastErrorMessageV1_0_0 = GetFuncOpt<SparrowNativeDelegates.CreateContext>("sparrow_get_last_error_message");
        _sparrowVersionV1_0_0 = GetFuncOpt<SparrowNativeDelegates.GetSolverSize>("sparrow_version");
        _sparrowSetCallbackV1_0_0 = GetFuncOpt<SparrowNativeDelegates.RunSolver>("sparrow_set_callback");
        _sparrowGetCollisionStatusJsonV1_0_0 = GetFuncOpt<SparrowNativeDelegates.CreateSession>("sparrow_get_collision_status_json");
        _sparrowGetCollisionStatusV1_0_0 = GetFuncOpt<SparrowNativeDelegates.GetResultBuffer>("sparrow_get_collision_status");
        _sparrowFreeCollisionStatusV1_0_0 = GetFuncOpt<SparrowNativeDelegates.ReleaseBuffer>("sparrow_free_collision_status");
        _sparrowInitV1_0_0 = GetFuncOpt<SparrowNativeDelegates.StartNesting>("sparrow_init");
        _sparrowInitFromJsonV1_0_0 = GetFuncOpt<SparrowNativeDelegates.StartNestingWithCache>("sparrow_init_from_json");
        _sparrowInitialPhaseV1_0_0 = GetFuncOpt<SparrowNativeDelegates.GetStatus>("sparrow_initial_phase");
        _sparrowExplorePhaseV1_0_0 = GetFuncOpt<SparrowNativeDelegates.IsRunning>("sparrow_explore_phase");
        _sparrowCompressPhaseV1_0_0 = GetFuncOpt<SparrowNativeDelegates.IsFinished>("sparrow_compress_phase");
        _sparrowPolishPhaseV1_0_0 = GetFuncOpt<SparrowNativeDelegates.GetErrorCode>("sparrow_polish_phase");
        _sparrowStructurePhaseV1_0_0 = GetFuncOpt<SparrowNativeDelegates.GetResultCount>("sparrow_structure_phase");
        _sparrowGetStructureReportJsonV1_0_0 = GetFuncOpt<SparrowNativeDelegates.GetResultPointer>("sparrow_get_structure_report_json");
        _sparrowGetSolutionJsonV1_0_0 = GetFuncOpt<SparrowNativeDelegates.GetItemsPointer>("sparrow_get_solution_json");
        _sparrowRequestStopV1_0_0 = GetFuncOpt<SparrowNativeDelegates.StopSolver>("sparrow_request_stop");
        _sparrowSetShrinkStepV1_0_0 = GetFuncOpt<SparrowNativeDelegates.SetTimeLimit>("sparrow_set_shrink_step");
        _sparrowClearShrinkStepV1_0_0 = GetFuncOpt<SparrowNativeDelegates.Initialize>("sparrow_clear_shrink_step");
        _sparrowGetShrinkStepV1_0_0 = GetFuncOpt<SparrowNativeDelegates.GetDensity>("sparrow_get_shrink_step");
        _sparrowSetLogCallbackV1_0_0 = GetFuncOpt<SparrowNativeDelegates.SetLogCallback>("sparrow_set_log_callback");
        _sparrowLogDroppedCountV1_0_0 = GetFuncOpt<SparrowNativeDelegates.GetTotalMemory>("sparrow_log_dropped_count");
        _sparrowIsStopRequestedV1_0_0 = GetFuncOpt<SparrowNativeDelegates.ValidateHandle>("sparrow_is_stop_requested");
        _sparrowRequestStopAndWaitV1_0_0 = GetFuncOpt<SparrowNativeDelegates.ReleaseSession>("sparrow_request_stop_and_wait");
        _sparrowFreezeItemsV1_0_0 = GetFuncOpt<SparrowNativeDelegates.SetItemOrder>("sparrow_freeze_items");
        _sparrowFindBoundCollisionsV1_0_0 = GetFuncOpt<SparrowNativeDelegates.AddItemBounds>("sparrow_find_bound_collisions");
        _sparrowFreeV1_0_0 = GetFuncOpt<SparrowNativeDelegates.ClearSolver>("sparrow_free");
        AbiValidate();
    }

    public void GetDefaultConfig(ref CSparrowConfig Config) =>
        _sparrowGetDefaultConfigV1_0_0!(ref Config);

    public bool CheckNotDisposed() => !_disposed;

    public void FreeString(IntPtr Ptr) =>
        _sparrowFreeStringV1_0_0!(Ptr);

    public (int Code, string Message) GetLastError()
    {
        int code = _sparrowGetLastErrorCodeV1_0_0!();
        IntPtr msg = _sparrowGetLastErrorMessageV1_0_0!();
        if (msg == IntPtr.Zero) return (code, string.Empty);
        try { return (code, Marshal.PtrToStringAnsi(msg) ?? string.Empty); }
        finally { _sparrowFreeStringV1_0_0!(msg); }
    }

    public IntPtr LibraryVersion() =>
        _sparrowVersionV1_0_0!();

    public void SetCallback(IntPtr Handle, SolutionCallback? Callback, IntPtr UserData, int EmitIntermediateJson) =>
        _sparrowSetCallbackV1_0_0!(Handle, Callback, UserData, EmitIntermediateJson);

    public IntPtr GetCollisionStatusJson(IntPtr Handle) =>
        _sparrowGetCollisionStatusJsonV1_0_0!(Handle);

    public IntPtr GetCollisionStatus(IntPtr Handle, out nuint CollisionCount) =>
        _sparrowGetCollisionStatusV1_0_0!(Handle, out CollisionCount);

    public void FreeCollisionStatus(IntPtr Statuses, nuint StatusCount) =>
        _sparrowFreeCollisionStatusV1_0_0!(Statuses, StatusCount);

    public IntPtr Init(string InputPath, ref CSparrowConfig Config, CPlacedHint[] Hints, int HintCount) =>
        _sparrowInitV1_0_0!(InputPath, ref Config, Hints, HintCount);

    public IntPtr InitFromJson(string InputJson, ref CSparrowConfig Config, CPlacedHint[] Hints, int HintCount) =>
        _sparrowInitFromJsonV1_0_0!(InputJson, ref Config, Hints, HintCount);

    public int InitialPhase(IntPtr Handle) =>
        _sparrowInitialPhaseV1_0_0!(Handle);

    public int ExplorePhase(IntPtr Handle) =>
        _sparrowExplorePhaseV1_0_0!(Handle);

    public int CompressPhase(IntPtr Handle) =>
        _sparrowCompressPhaseV1_0_0!(Handle);

    public int PolishPhase(IntPtr Handle) =>
        _sparrowPolishPhaseV1_0_0!(Handle);

    public int StructurePhase(IntPtr Handle) =>
        _sparrowStructurePhaseV1_0_0!(Handle);

    public IntPtr GetStructureReportJson(IntPtr Handle) =>
        _sparrowGetStructureReportJsonV1_0_0!(Handle);

    public IntPtr GetSolutionJson(IntPtr Handle) =>
        _sparrowGetSolutionJsonV1_0_0!(Handle);

    public void RequestStop(IntPtr Handle)
    {
        var fn = _sparrowRequestStopV1_0_0;
        if (fn == null || Handle == IntPtr.Zero) return;
        fn(Handle);
    }

    public int SetShrinkStep(float Step) =>
        _sparrowSetShrinkStepV1_0_0!(Step);

    public void ClearShrinkStep() =>
        _sparrowClearShrinkStepV1_0_0!();

    public float GetShrinkStep() =>
        _sparrowGetShrinkStepV1_0_0!();

    public int SetLogCallback(SparrowLogCallback? Callback, UIntPtr UserData, int MaxLevel) =>
        _sparrowSetLogCallbackV1_0_0!(Callback, UserData, MaxLevel);

    public ulong LogDroppedCount() =>
        _sparrowLogDroppedCountV1_0_0!();

    public int IsStopRequested(IntPtr Handle)
    {
        var fn = _sparrowIsStopRequestedV1_0_0;
        if (fn == null || Handle == IntPtr.Zero) return 1;
        return fn(Handle);
    }

    public void RequestStopAndWait(IntPtr Handle)
    {
        var fn = _sparrowRequestStopAndWaitV1_0_0;
        if (fn == null || Handle == IntPtr.Zero) return;
        fn(Handle);
    }

    public void FreezeItems(IntPtr Handle, int[] ItemIds)
    {
        if (Handle == IntPtr.Zero || ItemIds == null || ItemIds.Length <= 0) return;
        _sparrowFreezeItemsV1_0_0!(Handle, ItemIds, ItemIds.Length);
    }

    public IntPtr FindBoundCollisions(IntPtr Handle, [In] CItemBounds[] bounds, int count) =>
        _sparrowFindBoundCollisionsV1_0_0!(Handle, bounds, count);

    public void FreeHandle(IntPtr Handle)
    {
        var fn = _sparrowFreeV1_0_0;
        if (fn == null || Handle == IntPtr.Zero) return;
        fn(Handle);
    }

    private void AbiValidate()
    {
        CSparrowAbiInfo Info = new();
        if (_sparrowGetAbiInfoV1_0_0!(out Info) != 0)
            throw new InvalidOperationException("Failed to get ABI info: null response");

        uint cs = (uint)Marshal.SizeOf<CSparrowConfig>();
        uint ss = (uint)Marshal.SizeOf<CStructureFirstConfig>();
        if (Info.abi_version != AbiVersion
            || Info.sparrow_config_size != cs
            || Info.structure_config_size != ss)
            throw new InvalidOperationException(
                "ABI mismatch: " +
                $"C# expected abi={AbiVersion} cfg_size={cs} sfcfg_size={ss}; " +
                $"DLL abi={Info.abi_version} cfg_size={Info.sparrow_config_size} sfcfg_size={Info.structure_config_size}");
        SwarmNativeFeatureFlags Actual = (SwarmNativeFeatureFlags)Info.feature_flags;
        SwarmNativeFeatureFlags Missing = RequiredFeatureFlags & ~Actual;
        if (Missing != SwarmNativeFeatureFlags.None)
            throw new InvalidOperationException(
                $"Incompatible Swarm native: missing feature flags {Missing}; actual={Actual}");
    }
    
    public void Dispose()
    {
        if (_disposed) return;
        
        _sparrowGetAbiInfoV1_0_0 = null;
        _sparrowGetDefaultConfigV1_0_0 = null;
        _sparrowFreeStringV1_0_0 = null;
        _sparrowGetLastErrorCodeV1_0_0 = null;
        _sparrowGetLastErrorMessageV1_0_0 = null;
        _sparrowVersionV1_0_0 = null;
        _sparrowSetCallbackV1_0_0 = null;
        _sparrowGetCollisionStatusJsonV1_0_0 = null;
        _sparrowGetCollisionStatusV1_0_0 = null;
        _sparrowFreeCollisionStatusV1_0_0 = null;
        _sparrowInitV1_0_0 = null;
        _sparrowInitFromJsonV1_0_0 = null;
        _sparrowInitialPhaseV1_0_0 = null;
        _sparrowExplorePhaseV1_0_0 = null;
        _sparrowCompressPhaseV1_0_0 = null;
        _sparrowPolishPhaseV1_0_0 = null;
        _sparrowStructurePhaseV1_0_0 = null;
        _sparrowGetStructureReportJsonV1_0_0 = null;
        _sparrowGetSolutionJsonV1_0_0 = null;
        _sparrowRequestStopV1_0_0 = null;
        _sparrowSetShrinkStepV1_0_0 = null;
        _sparrowClearShrinkStepV1_0_0 = null;
        _sparrowGetShrinkStepV1_0_0 = null;
        _sparrowSetLogCallbackV1_0_0 = null;
        _sparrowLogDroppedCountV1_0_0 = null;
        _sparrowIsStopRequestedV1_0_0 = null;
        _sparrowRequestStopAndWaitV1_0_0 = null;
        _sparrowFreezeItemsV1_0_0 = null;
        _sparrowFindBoundCollisionsV1_0_0 = null;
        _sparrowFreeV1_0_0 = null;

        if (_pDll != IntPtr.Zero)
        {
            NativeLibrary.Free(_pDll);
            _pDll = IntPtr.Zero;
        }
        _disposed = true;
    }
}
