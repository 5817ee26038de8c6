/*
 * Keeps a design's pieces and grading state consistent: it names new and duplicate pieces, copies
 * the style's sample size and size list into each piece, and builds per-size annotations and
 * colors from the style's size list. UpdateGradingVisual reads StyleData.SizeList and SampleSize,
 * resets Grading, fills its Annotations and Colors, then calls Load and SetGraded in that order.
 * Every exit path of UpdateGradingVisual ends by invalidating entity geometry. CleanUp drops
 * pieces whose paths fail its closure checks and puts standalone copies of their entities back
 * into the design. EnsureGeometry and NormalizeZeroLengthSections cover both the pieces and the
 * design's own paths.
 */
using Zenretia.Common;  
using Zenretia.CAD.Painting;
using Zenretia.Dxf;

using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;
using Zenretia.Geometrics;



namespace Zenretia.CAD.Models {
    public partial class CDesign : CObject
    { 
        /// <summary>
        /// The size list is split only on ']' and always with TrimEntries and no
        /// RemoveEmptyEntries, so "S]M]" yields three entries, the last one empty.
        /// </summary>
        private static readonly char[] _gradingSeparators = [']'];

        /// <summary>
        /// Walks the lowercase entities collection, not the Entities property used elsewhere, so
        /// that every entity rebuilds its geometry after a grading change.
        /// </summary>
        private void InvalidateGradingEntities()
        {
            foreach (var entity in entities)
                entity.InvalidateGeometry();
        }

        public void InvalidateGradingPiece() {
            // With fewer than two sizes no grading applies. For example, an empty SizeList splits
            // to one empty entry, so HasGradingPiece becomes false without checking the pieces.
            if (this.StyleData.SizeList.Split(_gradingSeparators, StringSplitOptions.TrimEntries).ToList().Count < 2) {
                HasGradingPiece = false;
                return;
            }
            // Null slots in Pieces are skipped before the key match, so one null piece does not
            // stop the check.
            HasGradingPiece = this.Pieces.Where(p => p != null).Any(DelegateCache.Instance.IsPieceKeyMatch);
        }

        public void Clear()
        {
            Entities.Clear();
            this.Pieces.Clear();
            // Grading may never have been created, because UpdateGradingVisual creates it on
            // demand.
            if (this.Grading != null) Grading.Clear();
            ClearSelection();
        }


        /// <summary>
        /// Gets a piece name with an auto-incremented number relative to the root piece name. Root defaults to "A"
        /// </summary>
        /// <param name="pieceName">Root name to use for the next piece name.</param>
        /// <returns>The next piece name</returns>
        /// <example>Example: rootName is B, so the next piece name will be B1, or B2, or B3, etc.</example>
        public string GetNextPieceName(string pieceName = null) {
            return GetNextPieceName(Pieces.ToList(), pieceName);
        }


        /// <summary>
        /// The requested name is returned as is when no piece uses it. Otherwise its trailing
        /// digits are dropped and the lowest free number from 1 is appended, so with pieces A and
        /// A1 and no name given the result is A2.
        /// </summary>
        public static string GetNextPieceName(List<CPiece> pieces, string pieceName = null)
        {
            String rootName = pieceName;
            if (string.IsNullOrWhiteSpace(rootName)) rootName = "A";

            int rootNumber = 1;
            // This check uses the name before its digits are stripped, so requesting "B12" when
            // only "B" exists returns "B12" itself.
            if (!pieces.Any(p => p.Name == rootName)) return rootName;

            // Detect a digit at the end of the rootName
            // if there is a number, reduce the rootName
            int trailingDigitIndex =
                rootName.Reverse()
                .FindIndex(c => !Char.IsDigit(c));

            // A positive index counts the trailing digits. For "B12" the reversed text is "21B",
            // the index is 2, and the root becomes "B", so the result may be B1 even though B12 is
            // taken.
            if (trailingDigitIndex > 0)
            {
                rootName = rootName.Substring(0, rootName.Length - trailingDigitIndex);
            }
            else if (trailingDigitIndex == -1)
            {
                // all the name is digit
                if (Char.IsDigit(rootName[0]))
                    rootName = "";
            }

            // Numbering restarts at 1 for every call, so gaps left by deleted pieces are filled
            // first.
            while (pieces.Any(p => p.Name == rootName + rootNumber.ToString()))
            {
                rootNumber += 1;
            }
            return rootName + rootNumber.ToString();
        }


        /// <summary>
        /// Returns one (old name, new name) pair for each renamed piece. A clashing name gets the
        /// lowest free "-n" suffix, so with A and A-1 known, an incoming A becomes A-2.
        /// </summary>
        public List<(string, string)> UpdatePieceName(IEnumerable<CPiece> pieces, bool addOrigin = true) {
            (string, int) data = default((string, int));

            List<(string, string)> changes = new();

            List<CPiece> known = new();
            // When addOrigin is false, only the incoming pieces are checked against each other,
            // not the design's existing pieces.
            if (addOrigin) known.AddRange(this.Pieces);
                
            foreach (var p in pieces) {
                // Blank names are normalized to the empty string, so several unnamed pieces end up
                // renamed "-1", "-2" and so on.
                if (string.IsNullOrWhiteSpace(p.Pack().PieceName)) p.Pack().PieceName = "";

                if (known.Any(pc => pc.Name == p.Pack().PieceName)) {
                    data = (p.Pack().PieceName, 1);
                    while (known.Any(pc => pc.Name == (data.Item1 + "-" + data.Item2))) {
                        data.Item2 = data.Item2 + 1;
                    }
                    changes.Add((data.Item1, data.Item1 + "-" + data.Item2));
                    p.Pack().PieceName = data.Item1 + "-" + data.Item2;
                    // Each processed piece joins the known list, renamed or not, so duplicates
                    // within the input are also separated.
                    known.Add(p);
                } else {
                    known.Add(p);
                }
            }

            return changes;
        }


        public void UpdatePieceSize(IEnumerable<CPiece> pieces = null) {
            if (pieces == null) { pieces = Pieces;  }
            // Only pieces accepted by MatchesPieceKey are passed to SyncPieceKey. When no list is
            // given, all of the design's pieces are used.
            pieces.Where(MatchesPieceKey).ForEach(SyncPieceKey);
        }


        /// <summary>
        /// Removes old annotations from the design (used for grading module) and regenerates new ones based on the grading string..
        /// </summary>
        public void UpdateGradingVisual()
        {
            var gradingData = this.StyleData.SizeList;
            var piece = this.StyleData.SampleSize;

            // Grading is created lazily. All four outputs are reset before any early return, so a
            // rejected size list leaves no stale sizes or reference.
            if (Grading == null) Grading = new();
            this.Grading.Annotations.Clear();
            this.Grading.Colors.Clear();
            this.Grading.Reference = string.Empty;
            this.Grading.Sizes = Array.Empty<string>();

            if (string.IsNullOrWhiteSpace(gradingData)) {
                this.Grading.ClearGraded();

                InvalidateGradingEntities();

                return;
            }

            var gradingPieces = gradingData.Split(_gradingSeparators, StringSplitOptions.TrimEntries).ToList();

            // This membership test is exact, while the loop below compares sizes ignoring case, so
            // a reference written in a different case is rejected here.
            if (!gradingPieces.Contains(piece)) {
                this.Grading.ClearGraded();

                InvalidateGradingEntities();

                return;
            }

            if (gradingPieces.Count < 2) {
                this.Grading.ClearGraded();

                InvalidateGradingEntities();

                return;
            }
            this.Grading.Sizes = gradingPieces.ToArray();
            this.Grading.Reference = piece;

            var front = new List<string>();
            var back = new List<string>();

            bool seenReference = false;

            // Sizes before the reference are collected in reverse order,
            // sizes after it in their own order.
            foreach (var gP in gradingPieces) {
                if (string.Equals(gP, piece, StringComparison.OrdinalIgnoreCase)) {
                    seenReference = true;
                    continue;
                }
                if (!seenReference) {
                    // Inserting at index 0 puts the size nearest the reference first. For
                    // "S]M]L]XL" with reference L, back is [M, S] and front is [XL].
                    back.Insert(0, gP);
                } else {
                    front.Add(gP);
                }
            }

            for (int i = back.Count - 1; i >= 0; i--) {
                this.Grading.Annotations[back.ElementAt(i)] = true;
                // The index counts down from 3 and wraps. M (i=0) gets (39 % 12 + 12) % 12 = 3, S
                // (i=1) gets 2, and i=4 would get 11, while the sizes after the reference use 0,
                // 1, 2 and so on.
                this.Grading.Colors[back.ElementAt(i)] = CPaints.GradingColors[((39 - i) % 12 + 12) % 12];
            }

            this.Grading.Annotations[piece] = true;
            // Colors was cleared above, so Add does not meet an earlier entry for the reference.
            this.Grading.Colors.Add(piece, CPaints.GradingDefault);

            for (int i = 0; i < front.Count; i++) {
                this.Grading.Annotations[front.ElementAt(i)] = true;
                this.Grading.Colors[front.ElementAt(i)] = CPaints.GradingColors[i % 12];
            }

            // Load runs after Annotations and Colors are filled, and only then are entities with a
            // piece entry marked as graded.
            this.Grading.Load();

            this.Grading.SetGraded(this.Entities.Where(DelegateCache.Instance.HasPieceEntry));

            InvalidateGradingEntities();
        }


        /// <summary>
        /// Copies the style's sample size and size list into every given piece, or into all pieces
        /// when none are given, and then moves each off-sample piece onto the sample size.
        /// </summary>
        public void SetGrading(IEnumerable<CPiece> pieces = null) {
            if (pieces == null) { pieces = Pieces; }
            foreach (var p in pieces) {
                var parameter = p.Pack();
                parameter.SampleSize = this.StyleData.SampleSize;
                parameter.SizeList = this.StyleData.SizeList;

                // A piece already at the sample size is not graded from anything, so its
                // GradedSource is cleared and its name is left unchanged.
                if (parameter.Size == this.StyleData.SampleSize) {
                    p.GradedSource = null;
                    continue;
                }

                if (!string.IsNullOrWhiteSpace(parameter.Size)) {
                    // The piece's own size is appended to its name once. For example, name "A"
                    // with size "L" and sample "M" becomes "AL", with Size "M" and GradedSource
                    // "L".
                    if (!parameter.PieceName.Contains("" + parameter.Size + "")) {
                        parameter.PieceName = parameter.PieceName + "" + parameter.Size + "";
                    }
                }

                var old = parameter.Size;
                parameter.Size = this.StyleData.SampleSize;
                p.GradedSource = old;
            }
        }


        /// <summary>
        /// Removes the pieces whose entry or exit path is missing or not closed
        /// and replaces their entities with standalone copies.
        /// </summary>
        public void CleanUp() {
            CLayerType layerType = default;
            bool isSpecial = default;

            // Positions are cleared on every entity that has them, even when no piece is removed
            // afterwards.
            foreach (var entity in this.Entities.Where(DelegateCache.Instance.HasPositions)) {
                entity.ClearPositions();
            }

            List<CPiece> remove = new();
            foreach (var piece in this.Pieces) {
                var ei = piece.Entry;
                var exits = piece.Exit;

                // A piece is removed when Entry or Exit is null or Entry is open. A closed piece
                // is also removed when it has an open BasePath. Exit is only tested for null.
                if (ei == null || exits == null) {
                    remove.Add(piece);
                } else if (!ei.IsClosed) {
                    remove.Add(piece);
                }
                else if (piece.IsClosed) {
                    var basePath = piece.BasePath;
                    if (basePath != null && !basePath.IsClosed) {
                        remove.Add(piece);
                    }
                }
            }

            if (remove.Count == 0)
                return;
            
            List<CEntity> invalidEntityList = new();
            List<CEntity> improperlyConvertedLinkSections = new();

            foreach (var piece in remove) {
                foreach (var entity in piece.Entities) {
                    invalidEntityList.Add(entity);
                    layerType = entity.Layer.Type;
                    // Entities on Reference, Grading or Internal layers are removed with the piece
                    // and not copied back.
                    isSpecial = layerType is CLayerType.Reference or CLayerType.Grading;

                    if (!isSpecial && entity.Layer.Type != CLayerType.Internal) {
                        // The copy's path is cleaned and detached at both ends so that it no
                        // longer links to the removed piece's neighbours.
                        var copy = entity.Clone(false);
                        if (copy != null) {
                            if (copy is CPath path) {
                                path.CleanUp();
                                path.DetachStart();
                                path.DetachEnd();
                                layerType = path.Layer.Type;
                                // The test is repeated on the copy's own layer. Cut, seam, fold
                                // and notch paths are reset to the default line width.
                                isSpecial = layerType is CLayerType.Cut or CLayerType.Seam or CLayerType.Fold or CLayerType.Notch;
                                if (isSpecial) {
                                    path.EndWidth = CSettings.Default.LineWidth;
                                }
                            }
                            // A new handle keeps each copy distinct from the removed original, and
                            // Modified together with ResetSegments marks it for rebuilding.
                            copy.AssignNewHandle();
                            copy.Modified = true;
                            copy.ResetSegments();
                            improperlyConvertedLinkSections.Add(copy);
                        }
                    }
                }
            }

            this.Entities.RemoveRange(invalidEntityList);
            this.Pieces.RemoveRange(remove);
            // The copies are added only after the originals and the pieces have been removed.
            this.Entities.AddRange(improperlyConvertedLinkSections);
        }


        public void EnsureGeometry() {

            // Pieces are handled first, then the paths held directly in Entities.
            foreach (var piece in Pieces)
            {
                piece.EnsureGeometry();
            }
            
            foreach (var entity in Entities.OfType<CPath>())
            {
                entity.EnsureGeometry();
            }
        }

        /// <summary>
        /// Normalizes the zero-length sections of all paths of the design and its pieces.
        /// </summary>
        /// <returns>Number of section references rebound.</returns>
        public int NormalizeZeroLengthSections() {
            int rebound = 0;
            // The set removes duplicates, so a path present in both Entities and a piece is
            // normalized only once, and the return value is the sum of the per-path counts.
            HashSet<CPath> allPathsSet = Entities.OfType<CPath>().ToHashSet();

            foreach (var piece in Pieces) {
                allPathsSet.UnionWith(piece.Entities.OfType<CPath>());
            }

            foreach (var path in allPathsSet) {
                rebound += path.NormalizeZeroLengthSections();
            }

            return rebound;
        }
    }
}
