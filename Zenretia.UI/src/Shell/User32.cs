using System.Runtime.InteropServices;

namespace Zenretia.UI.Shell;

/// <summary>
/// The user32 calls that <see cref="Calculator"/> makes.
/// </summary>
internal static class User32
{
    private static readonly IntPtr HwndTopmost = new(-1);
    private const uint SwpNoSize = 0x0001;
    private const uint SwpNoMove = 0x0002;

    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

    /// <summary>Keeps the window above all others, where it is and at its size.</summary>
    public static bool SetWindowPos(IntPtr hWnd) => SetWindowPos(hWnd, HwndTopmost, 0, 0, 0, 0, SwpNoMove | SwpNoSize);
}
