/*
 * Declares delegate types for calling a native library's C entry points through unmanaged function
 * pointers. Every delegate uses cdecl, so the caller cleans up the stack as that convention
 * requires. Sessions, solvers and buffers appear only as opaque IntPtr handles that managed code
 * passes back unchanged. Strings cross as UTF-8, and each array travels with a separate count
 * because the native side receives only a pointer.
 */
using System;
using System.Runtime.InteropServices;
using Zenretia.Nesting.Swarm.Natives;

internal class SparrowNativeDelegates
{
	/// <summary>
	/// The marshaller copies the struct that native code fills in back into abiInfo after the call;
	/// no input value is sent.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int GetAbiInfo(out CSparrowAbiInfo abiInfo);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void InitConfig(ref CSparrowConfig config);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void FreeHandle(IntPtr handle);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int GetVersion();

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate IntPtr CreateContext();

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate IntPtr GetSolverSize();

	/// <summary>
	/// The callback becomes a native function pointer for this call; keep the delegate referenced
	/// while native code may invoke it, or the garbage collector can reclaim it.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void RunSolver(IntPtr solver, SolutionCallback callback, IntPtr userData, int value);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate IntPtr CreateSession(IntPtr context);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate IntPtr GetResultBuffer(IntPtr handle, out nuint length);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void ReleaseBuffer(IntPtr buffer, nuint length);

	/// <summary>
	/// json is passed as a null-terminated UTF-8 copy; hintCount must not exceed hints.Length,
	/// since native code sees only the array pointer.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate IntPtr StartNesting([MarshalAs(UnmanagedType.LPUTF8Str)] string json, ref CSparrowConfig config, CPlacedHint[] hints, int hintCount);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate IntPtr StartNestingWithCache([MarshalAs(UnmanagedType.LPUTF8Str)] string json, ref CSparrowConfig config, CPlacedHint[] hints, int hintCount);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int GetStatus(IntPtr handle);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int IsRunning(IntPtr handle);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int IsFinished(IntPtr handle);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int GetErrorCode(IntPtr handle);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int GetResultCount(IntPtr handle);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate IntPtr GetResultPointer(IntPtr handle);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate IntPtr GetItemsPointer(IntPtr handle);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void StopSolver(IntPtr handle);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int SetTimeLimit(float seconds);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void Initialize();

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate float GetDensity();

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int SetLogCallback(SparrowLogCallback callback, nuint userData, int level);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate ulong GetTotalMemory();

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate int ValidateHandle(IntPtr handle);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void ReleaseSession(IntPtr session);

	/// <summary>
	/// [In] sends order to native code only, so native writes are not copied back; count must not
	/// exceed order.Length.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void SetItemOrder(IntPtr handle, [In] int[] order, int count);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate IntPtr AddItemBounds(IntPtr handle, [In] CItemBounds[] bounds, int count);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void ClearSolver(IntPtr handle);
}
