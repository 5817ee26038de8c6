using Zenretia.Nest.Models;

namespace Zenretia.Nest.IO
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Text.Json;

    /// <summary>Saves a <see cref="MkMarker"/> as a zip archive.</summary>
    public static class NestWriter
    {
        /// <summary>
        /// Saves the marker to a zip archive at <paramref name="filePath"/>.
        /// Returns true when the archive, read back, holds the header, body and serial entries
        /// and the header matches the written body.
        /// </summary>
        public static bool Save(MkMarker marker, string filePath)
        {
            try
            {
                string serial = NestSerializer.Serialize(marker);
                var preview = marker.CreatePreview();
                if (preview is null)
                    throw new InvalidOperationException();

                if (!TryCreateHeader(marker, out var header, out byte[] bodyBytes))
                    throw new InvalidOperationException();
                if (header is null || bodyBytes is null)
                    throw new InvalidOperationException();

                using (ZipArchive archive = new ZipArchive(File.Create(filePath), ZipArchiveMode.Create, false))
                {
                    WriteEntry(archive, ZenretiaNestStatic.EntryPreview,
                        preview.Encode(ZenretiaNestStatic.preview.Type, ZenretiaNestStatic.preview.Quality).ToArray());
                    WriteEntry(archive, ZenretiaNestStatic.EntryHeader,
                        JsonSerializer.SerializeToUtf8Bytes(header, JsonOptions.Header));
                    WriteEntry(archive, ZenretiaNestStatic.EntryBody, bodyBytes);
                    WriteEntry(archive, ZenretiaNestStatic.EntrySerial, serial);
                }

                // === Verification: re-open the just-written archive and validate ===
                using ZipArchive check = ZipFile.OpenRead(filePath);
                var headerEntry = check.GetEntry(ZenretiaNestStatic.EntryHeader);
                if (headerEntry == null) return false;
                var bodyEntry = check.GetEntry(ZenretiaNestStatic.EntryBody);
                if (bodyEntry == null) return false;
                if (check.GetEntry(ZenretiaNestStatic.EntrySerial) == null) return false;

                ZenretiaNestHeader? rHeader;
                using (var s = headerEntry.Open())
                    rHeader = JsonSerializer.Deserialize<ZenretiaNestHeader>(s, JsonOptions.Header);

                if (rHeader.Value.Version != ZenretiaNestStatic.ZipSignLength) return false;
                if (rHeader.Value.BodyVersion != NestBody.CurrentVersion) return false;
                if (rHeader.Value.BodySize != bodyEntry.Length) return false;

                return true;
            }
            catch
            {
                return false;
            }
        }

        private static void WriteEntry(ZipArchive archive, string name, byte[] data)
        {
            using Stream stream = archive.CreateEntry(name, CompressionLevel.Optimal).Open();
            stream.Write(data);
            stream.Flush();
        }

        private static void WriteEntry(ZipArchive archive, string name, string text)
        {
            using Stream stream = archive.CreateEntry(name, CompressionLevel.Optimal).Open();
            using (var writer = new StreamWriter(stream))
            {
                writer.Write(text);
                writer.Flush();
            }
        }

        private static bool TryCreateHeader(MkMarker marker, out ZenretiaNestHeader? header, out byte[] bodyBytes)
        {
            header = null;
            bodyBytes = null;
            using var bodyStream = new MemoryStream();
            using (var writer = new NestJsonWriter(bodyStream))
            {
                NestBody.WriteTo(writer, marker);
            }
            bodyBytes = bodyStream.ToArray();
            bodyBytes = NestBody.Compress(bodyBytes);
            bodyBytes = NestBody.AppendEndSign(bodyBytes, ZenretiaNestStatic.ZipEndSign);
            header = new ZenretiaNestHeader
            {
                Version = ZenretiaNestStatic.ZipSignLength,
                BodySize = bodyBytes.Length,
                BodyVersion = NestBody.CurrentVersion
            };
            return true;
        }
    }
}
