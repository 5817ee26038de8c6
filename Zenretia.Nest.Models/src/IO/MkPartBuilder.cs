/*
 * Builds one nesting part per CAD piece, building each group's base-size piece first so that its
 * part serves as the weighting sample for the group's other pieces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.CAD.Models;
using Zenretia.Common;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.IO
{
  public class MkPartBuilder
  {
    public static List<MkPart> MakeParts(List<MkSize> sizes,
      List<List<CPiece>> piecesList, MkSizeBundle sizeBundle)
    {
      MkPart sample;

      var firstSizeName = sizes.First(s => s.IsBase).Name;

      var parts = new List<MkPart>();

      foreach (var piecesInGroup in piecesList)
      {
        // Falls back to the group's first piece when no piece has the base size; an empty group
        // throws.
        var firstPiece = piecesInGroup.FirstOrDefault(p => p.Info.Size == firstSizeName)
          ?? piecesInGroup.First();

        MkPart firstPart = MakePart(firstPiece, sizes.Single(s => s.Name == firstPiece.Info.Size), 
          sizeBundle);

        parts.Add(firstPart);

        // Skips only the chosen piece; every other piece gets firstPart as its sample.
        foreach (var piece in piecesInGroup.Where(p => p != firstPiece))
        {
          sample = (piece == firstPiece ? null : firstPart);

          var part = MakePart(piece, sizes.Single(s => s.Name == piece.Info.Size),
            sizeBundle, sample);

          parts.Add(part);
        }
      }

      return parts;
    }

    protected static MkPart MakePart(CPiece piece, MkSize size, 
      MkSizeBundle sizeBundle, MkPart sample = null)
    {
      var shape = MkPieceShape.From(piece);

      // A null shape weighs zero; otherwise the sample's unit weight, if there is one, is passed
      // to the shape's weight calculation.
      var weight = (shape == null
        ? 0
        : shape.GetWeight(sample == null ? null : sample.unitWeight));

      // For example, quantity 3 with ratio 2 gives demand 6.
      var demand = piece.Info.Quantity * Convert.ToInt32(sizeBundle.GetRatio(size));

      return new MkPart(size, shape, piece, weight, demand);
    }
  }
}
