namespace Zenretia.Nest.IO;

internal enum NestObjectType {
  Piece,
  Part,
  Place,
  Size
}

/// <summary>Header of a <see cref="ZenretiaNestBody"/></summary>
public struct ZenretiaNestHeader {
  public int Version;
  public int BodySize;
  public int? BodyVersion;
}

public static class ZenretiaNestStatic {
  public static readonly byte[] ZipSign = [(byte)'P', (byte)'K', 0x03, 0x04];
  internal static readonly int ZipSignLength = 0;
  internal static readonly byte[] ZipEndSign = { 0xFE, (byte)'U', (byte)'t', (byte)'t', (byte)'u' };
}
