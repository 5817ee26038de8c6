/*
 * Constants for the zipped nest file: the signature bytes, the names of its four archive entries,
 * the header record written as JSON, and the picture format and quality used for the preview.
 */
namespace Zenretia.Nest.IO;

internal enum NestObjectType {
  Piece,
  Part,
  Place,
  Size
}

/// <summary>Header of a <see cref="ZenretiaNestBody"/></summary>
public struct ZenretiaNestHeader {
  /// <summary>
  /// JsonInclude is needed because System.Text.Json skips public fields by default; without it
  /// these three fields would be neither written nor read.
  /// </summary>
  [System.Text.Json.Serialization.JsonInclude] public int Version;
  [System.Text.Json.Serialization.JsonInclude] public int BodySize;
  [System.Text.Json.Serialization.JsonInclude] public int? BodyVersion;
}

public static class ZenretiaNestStatic {
  public static readonly byte[] ZipSign = [(byte)'P', (byte)'K', 0x03, 0x04];
  internal static readonly int ZipSignLength = 0;
  internal static readonly byte[] ZipEndSign = { 0xFE, (byte)'U', (byte)'t', (byte)'t', (byte)'u' };

  /// <summary>The entries of a marker file.</summary>
  public const string EntryPreview = "preview.png";
  public const string EntryHeader = "header.json";
  public const string EntryBody = "body.bin";
  public const string EntrySerial = "serial.txt";

  /// <summary>How the preview picture is encoded.</summary>
  public static readonly (SkiaSharp.SKEncodedImageFormat Type, int Quality) preview = (SkiaSharp.SKEncodedImageFormat.Png, 100);
}
