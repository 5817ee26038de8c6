using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using Zenretia.CAD.IO;
using Zenretia.CAD.Models;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.IO
{
    public static class ProjectReader
    {
        #region fields
        /// <summary>
        /// Last/Current version of file
        /// </summary>
        public static string LastFileVersion { get; } = "1.0.0.0";
        #endregion
        /// <summary>
        /// Read and assemble MkProject from nestpack file
        /// </summary>
        /// <param name="archive">Input archive (zip)</param> 
        public static List<MkMarker> Load(ZipArchive archive)
        {
            #region Version Checker
            var index = ReadIndex(archive.GetEntry(ProjectWriter.IndexFileName));
            var projectVersion = new Version(index.Version);
            var readerVersion = new Version(LastFileVersion);
            if (projectVersion > readerVersion) { throw new IncompatibleProjectFileVersionException(); }
            #endregion

            #region Project
            return AssembleProject(ReadProject(archive.GetEntry(ProjectWriter.ProjectFileName)));
            #endregion
        }

        #region Methods

        /// <summary>
        /// Assemble project's markers
        /// </summary>
        private static List<MkMarker> AssembleProject(
            JProject a
            )
        {
            #region Get prepared Styles
            var styles = PrepareStyles(a);
            #endregion

            #region Assemble Parts
            var partTree = new Dictionary<CPiece, JPart>();
            foreach (var jPart in a.Parts)
            {
                var bundlePart = styles[jPart.StyleId];
                var piece = bundlePart.Item2.SelectMany(x => x)
                    .First(x =>
                        (string.Equals(x.Name, jPart.Name) &&
                        string.Equals(x.Info.Size, jPart.Size))
                        );
                partTree.Add(piece, jPart);
            }
            #endregion

            var markers = new List<MkMarker>();
            #region Assemble Markers
            foreach (var jMarker in a.Markers)
            {
                var selectedParts = new List<MkPart>();
                #region Assemble StylePack(Sheets)
                foreach (var bundleSet in styles.Values)
                {
                    var size = bundleSet.Item1;
                    var pieces = bundleSet.Item2;
                    #region Assemble MkBundle
                    selectedParts.AddRange(size.GetAll().Select(x => x.Key)
                        .ToList()
                        .PrepareGeometry(pieces, size)
                        );
                    #endregion
                }
                #endregion

                if (jMarker.Places == null) { jMarker.Places = new List<JPlace>(); }
                var groupIndices = jMarker.Places
                    .GroupBy(p => p.PartId)
                    .Select(g => g.Key)
                    .ToList();

                List<CPiece> markerPieces;
                if (jMarker.Places.Count == 0 && groupIndices.Count == 0 && partTree.Count > 0)
                {
                    markerPieces = partTree.Select(p => p.Key).ToList();
                }
                else
                {
                    markerPieces = partTree
                        .Where(p => groupIndices.Contains(p.Value.Id))
                        .Select(p => p.Key)
                        .ToList();
                }

                var markerParts = selectedParts
                    .Where(p => markerPieces.Any(x => ReferenceEquals(x, p.Piece)))
                    .ToList();

                var filteredSizeBundle = styles.Values
                    .Select(x => x.Item1)
                    .SelectMany(x => x.GetAll())
                    .DistinctBy(kvp => kvp.Key.Name)
                    .ToList()
                    .Where(sbi => markerPieces.Select(p => p.Info.Size).Contains(sbi.Key.Name));

                var length = jMarker.Dimension.Length * jMarker.Dimension.LengthUnit.GetUnit().Factor;
                var width = jMarker.Dimension.Width * jMarker.Dimension.WidthUnit.GetUnit().Factor;
                var height = jMarker.Dimension.Height * jMarker.Dimension.HeightUnit.GetUnit().Factor;

                var sizeBundle = new MkSizeBundle(filteredSizeBundle.ToDictionary(sbi => sbi.Key, sbi => sbi.Value));

                var sizeGroups = jMarker.SizeGroups?
                    .Select(sizes => sizes
                        .GroupBy(s => s.Name)
                        .Select(g => (Name: g.Key, Count: g.Count()))
                        .Select(g => new MkSizeGroup(
                            g.Name,
                            true,
                            g.Count,
                            sizeBundle.GetAll().Keys.First(s => string.Equals(s.Name, g.Name)).Color))
                        .ToArray())
                    .ToArray() ?? Array.Empty<MkSizeGroup[]>();

                var partPlacements = new Dictionary<JPart, MkPart>();
                var sourceParts = groupIndices.Count == 0
                    ? a.Parts
                    : a.Parts.Where(p => groupIndices.Contains(p.Id));
                foreach (var jPart in sourceParts)
                {
                    var angle = jPart.InitialAngle;
                    var sourcePart = markerParts.FirstOrDefault(p =>
                        string.Equals(p.Piece.Name, jPart.Name) &&
                        string.Equals(p.Size?.Name, jPart.Size));
                    var part = new MkPart(
                        0, 0, angle,
                        jPart.Flip, (PieceRotation)(int)jPart.RotationStep, jPart.Buffer, jPart.Quantity,
                        sourcePart.Size, sourcePart.Shape, sourcePart.Piece, sourcePart.DefaultAngle,
                        null, false);
                    partPlacements.Add(jPart, part);
                }

                var availableParts = new List<MkPart>();
                foreach (var part in selectedParts.Where(p => !partPlacements.Values.Any(x => ReferenceEquals(x.Piece, p.Piece))))
                {
                    part.Piece.PieceData.Exclude = false;
                    availableParts.Add(part);
                }

                var placements = new List<MkPlacement>();
                foreach (var jPlace in jMarker.Places)
                {
                    var placedPart = partPlacements.Single(p => p.Key.Id == jPlace.PartId);
                    var part = placedPart.Value;
                    var position = new Clipper2Lib.Point64(jPlace.Offset[0] * MkPart.ExactScale, jPlace.Offset[1] * MkPart.ExactScale);
                    placements.Add(new MkPlacement(part, jPlace.Angle, position, jPlace.IsLocked, jPlace.RegionIndex, 0, 0, false, false));
                }

                var title = jMarker.Name ?? jMarker.Id.ToString();
                var sheetTitle = jMarker?.Materials?.Count > 0
                    ? jMarker.Materials[0].Name ?? title
                    : title;

                #region MkMarker
                var marker = new MkMarker(
                    sheetTitle,
                    width, length, height,
                    sizeBundle,
                    sizeGroups,
                    partPlacements.Values.ToArray(),
                    placements.ToArray(),
                    availableParts.ToArray(),
                    -1,
                    -1,
                    -1);

                marker.Name = title;
                markers.Add(marker);
                #endregion
            }
            #endregion

            return markers;
        }
        private static Dictionary<int, (MkSizeBundle, List<List<CPiece>>)> PrepareStyles(
                JProject a
                )
        {
            var styles = new Dictionary<int, (MkSizeBundle, List<List<CPiece>>)>();

            foreach (var jStyle in a.Styles)
            {
                styles[jStyle.Id] = (new MkSizeBundle(new Dictionary<MkSize, SizeBundleItem>()), new List<List<CPiece>>());
                if (jStyle.Payloads == null || jStyle.Payloads.Length != 1) { continue; }

                var designFolder = Path.Combine(Path.GetTempPath(), $"{ProjectWriter.TempFolderPrefix}{Guid.NewGuid()}");
                Directory.CreateDirectory(designFolder);
                var designPath = Path.Combine(designFolder, Path.GetFileName(jStyle.Payloads[0].FileName));
                File.WriteAllBytes(designPath, jStyle.Payloads[0].Content);
                try
                {
                    var design = CDesign.Load(designPath);
                    if (design is null) { continue; }
                    var availablePieces = design.Pieces.Where(x => !x.IsExcluded)
                        .ToList();
                    design.Pieces.Replace(availablePieces.Select(x => x.Clone()).ToList(), availablePieces);

                    var _disjointPieces = design.GetDisjointPieces()
                        .Select(x => x.Item2.Prepend(x.Item1).ToList())
                        .ToList();

                    var pieceSizes = design.StyleData.Sizes
                        .Select(x => new MkSize(x, string.Equals(x, design.StyleData.SampleSize)))
                        .ToList();

                    if (a.SizeBundles == null)
                    {
                        styles[jStyle.Id] = (
                            new MkSizeBundle(pieceSizes.ToDictionary(x => x, x => new SizeBundleItem(1, 1, 0))),
                            _disjointPieces
                            );
                        continue;
                    }

                    var bundles = a.SizeBundles.Where(x => x.StyleId == jStyle.Id).ToList();
                    styles[jStyle.Id] = (
                        new MkSizeBundle(pieceSizes.ToDictionary(x => x, x =>
                        {
                            var bundle = bundles.FirstOrDefault(b => string.Equals(b.SizeName, x.Name), new JSizeBundle { Quantity = 1 });
                            return new SizeBundleItem(bundle.Quantity, bundle.Quantity, 0);
                        })),
                        _disjointPieces
                        );
                }
                finally
                {
                    try
                    {
                        Directory.Delete(designFolder, true);
                    }
                    catch (IOException)
                    { }
                    catch (UnauthorizedAccessException)
                    { }
                }
            }

            return styles;
        }
        private static JIndex ReadIndex(ZipArchiveEntry? a)
        {
            if (a == null) { throw new FileFormatException("Project is not contain the index properties."); }

            using var stream = a.Open();

            var index = JsonSerializer.Deserialize<JIndex>(stream) ?? null!;
            return index;
        }
        private static JProject ReadProject(ZipArchiveEntry? a)
        {
            if (a == null) { throw new FileFormatException("Project is not contain the properties."); }

            using var stream = a.Open();

            var project = JsonSerializer.Deserialize<JProject>(stream) ?? null!;
            UpdateProjectStyles(project);

            return project;
        }
        private static void UpdateProjectStyles(JProject a)
        {
            var objectVersion = new Version(a.Version);
            var payloadsVersion = new Version(0, 13);
            var fileNamesVersion = new Version(0, 28);

            if (objectVersion < payloadsVersion)
            {
                foreach (var jStyle in a.Styles)
                {
                    if (jStyle.Payload != null)
                    {
                        if (jStyle.Payloads == null)
                        {
                            jStyle.Payloads = new JFile[] { jStyle.Payload };
                            jStyle.Payload = null;
                        }
                    }
                }

                foreach (var jMarker in a.Markers)
                {
                    if (jMarker.Dimension == null)
                    {
                        jMarker.Dimension = new JMarkerDimension
                        {
                            Length = jMarker.Length.GetValueOrDefault(),
                            LengthUnit = jMarker.LengthUnit,
                            Width = jMarker.Width.GetValueOrDefault(),
                            WidthUnit = jMarker.WidthUnit,
                            Height = jMarker.Height.GetValueOrDefault(),
                            HeightUnit = jMarker.HeightUnit,
                        };
                        jMarker.Length = null;
                        jMarker.LengthUnit = null;
                        jMarker.Width = null;
                        jMarker.WidthUnit = null;
                        jMarker.Height = null;
                        jMarker.HeightUnit = null;
                    }
                }
            }

            if (objectVersion < fileNamesVersion)
            {
                var index = 0;
                foreach (var jStyle in a.Styles)
                {
                    index += 1;
                    if (jStyle.Payloads != null && jStyle.Payloads.Length != 0)
                    {
                        if (jStyle.Payloads.Length > 1)
                        {
                            jStyle.Payloads = new JFile[] { jStyle.Payloads[0] };
                        }
                        foreach (var file in jStyle.Payloads)
                        {
                            if (file.Extension != ProjectWriter.DesignFileExtension)
                            {
                                file.Extension = ProjectWriter.DesignFileExtension;
                            }
                            if (file.FileName == null)
                            {
                                file.FileName = $"{ProjectWriter.DesignFilePrefix}{index}{file.Extension}";
                            }
                        }
                    }
                }
            }

            foreach (var jMarker in a.Markers)
            {
                if (jMarker.Stripe != null)
                {
                    if (!jMarker.Stripe.WidthOffset.HasValue && !jMarker.Stripe.WidthRepeat.HasValue && !jMarker.Stripe.LengthOffset.HasValue && !jMarker.Stripe.LengthRepeat.HasValue)
                    {
                        continue;
                    }
                    jMarker.Stripe.WidthOffsetValue = jMarker.Stripe.WidthOffset;
                    jMarker.Stripe.WidthRepeatValue = jMarker.Stripe.WidthRepeat;
                    jMarker.Stripe.WidthUnit = jMarker.Stripe.Unit;
                    jMarker.Stripe.LengthOffsetValue = jMarker.Stripe.LengthOffset;
                    jMarker.Stripe.LengthRepeatValue = jMarker.Stripe.LengthRepeat;
                    jMarker.Stripe.LengthUnit = jMarker.Stripe.Unit;
                    jMarker.Stripe.WidthOffset = null;
                    jMarker.Stripe.WidthRepeat = null;
                    jMarker.Stripe.LengthOffset = null;
                    jMarker.Stripe.LengthRepeat = null;
                    jMarker.Stripe.Unit = null;
                }
            }
        }

        #endregion
    }
}
