/*
 * Describes a fixed binary header made of a three-byte signature followed by two 32-bit integers.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

namespace Zenretia.CAD.IO;

/// <summary>
/// Pack = 1 removes padding between the fields, so the marshalled size is 3 + 4 + 4 = 11 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZenretiaHeader

{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    [JsonIgnore]
    public byte[] Signature;

    public int Version;
    public int BodySize;
}
