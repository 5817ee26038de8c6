using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace System.Runtime.InteropServices;

/// <summary>
/// Provides P/Invoke methods and supporting structures/classes.
/// </summary>
public static class PInvokeHelper {

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr SetClipboardViewer(IntPtr hWnd);

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr
        hWndNewNext);

    /// <summary>
    /// Stores status information about the mouse in a convenient structure for
    /// mouse hook handlers.
    /// </summary>
    /// <remarks> This is a recasting of Windows' MOUSEHOOKSTRUCT. </remarks>
    public struct MouseHookStruct {

        public int x;
        public int y;
        public IntPtr hwnd;
        public int wHitTestCode;
        public int dwExtraInfo;

        public static MouseHookStruct Create(IntPtr ptr) {
            return Marshal.PtrToStructure<MouseHookStruct>(ptr);
        }

        public Point Point => new(x, y);

        public override string ToString() {
            return $"{Point}, {LOWORD(wHitTestCode)}, "
                + $"{HIWORD(wHitTestCode)}, {dwExtraInfo}";
        }
    }

    public struct MessageHookStruct {

        public IntPtr hwnd;
        public int message;
        public IntPtr wParam;
        public IntPtr lParam;
        public int time;
        public int x;
        public int y;

        public static MessageHookStruct Create(IntPtr ptr) {
            return Marshal.PtrToStructure<MessageHookStruct>(ptr);
        }

        public Point Point => new(x, y);

        public readonly short LOWPARAM => LOWORD(wParam);
        public readonly short HIWPARAM => HIWORD(wParam);
        public readonly short LOLPARAM => LOWORD(lParam);
        public readonly short HILPARAM => HIWORD(lParam);

        public override string ToString() {
            return $"{LOLPARAM}, , {message}; {HILPARAM}; "
                + $"{HIWPARAM}{Point}{LOWPARAM}, ";
        }
    }

    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern int GetCurrentThreadId();

    public static short LOWORD(IntPtr dword) {
        return (short) (dword & 0xFFFF);
    }

    public static short HIWORD(IntPtr dword) {
        return (short) ((dword >> 16) & 0xFFFF);
    }
}
