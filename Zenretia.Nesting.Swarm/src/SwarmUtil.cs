using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;

namespace Zenretia.Nesting.Swarm;

public class SwarmUtil
{
    public static int GetSwarmVersionToInteger(string Ver)
    {
        return Int32.TryParse(Ver.Replace(".", "").Replace(" ", ""), out var Ret) ? Ret : 0;
    }

    public static string? PtrToStringUTF8(nint ptr)
    {
        if (ptr == IntPtr.Zero) return null;

        var len = 0;
        while (Marshal.ReadByte(ptr, len) != 0) len++;
        byte[] buffer = new byte[len];
        Marshal.Copy(ptr, buffer, 0, buffer.Length);
        Encoding UTF8 = new UTF8Encoding();
        return UTF8.GetString(buffer);
    }
}
