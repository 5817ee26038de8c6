/*
 * Renders CAD model objects onto a SkiaSharp canvas: entities, pieces, sections, segments, edges,
 * notches, bitmaps, text labels and interaction markers such as snap points and direction arrows.
 * Colours and paints come from one shared CPaints theme and its paint cache, so each draw method
 * resolves a paint (caller-supplied, per-object, or theme state colour) and then delegates to a
 * lower-level draw call. DrawObjects and DrawStrokeEntity dispatch on the runtime type and fan out
 * to the per-kind methods, which in turn draw notches when DrawNotches is on. Text is drawn
 * through RichTextKit TextBlocks inside a canvas snapshot whose matrix scales, mirrors, rotates
 * and places the text. Start and Stop bracket a paint pass to count passes and time the latest
 * one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SkiaSharp;
using Topten.RichTextKit;
using Zenretia.CAD.Models;
using Zenretia.CAD.Picking;
using Zenretia.Common;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Painting
{ 
  public class CPainter
  {
    /// <summary>
    /// Paints and SelectedTheme both return the same CPaints instance created in the constructor;
    /// there is only one theme per painter.
    /// </summary>
    public CPaints Paints => paints;

    public CPaints SelectedTheme => paints;

    readonly CPaints paints;

    public CPainter()
    {
      stopwatch = new Stopwatch();
      paints = new CPaints();
    }

    /// <summary>
    /// Resolves the paint for one object: the colour falls back from the entity's own colour to its
    /// layer colour to the theme default, and a non-solid line type asks the cache for a patterned
    /// paint built with pixelScale. Any PaintType other than Stroke or Fill gets the theme's shared
    /// StrokePaint.
    /// </summary>
    public SKPaint GetPaints(CObject obj, float pixelScale = 1, PaintType paintType = PaintType.Stroke)
    {
      // TakeToEntity may yield null, in which case both the colour and the line type fall through
      // to their defaults (DefaultColor and Solid).
      var ent = obj.TakeToEntity();
      var color = ent?.Color ?? ent?.Layer?.Color ?? paints.DefaultColor;
      var lineType = obj.TakeToEntity()?.LineType ?? CLineType.Solid;

      return paintType switch
      {
        PaintType.Stroke => lineType != CLineType.Solid ?
          paints.Cache.GetPaint(color, lineType ,pixelScale) : paints.Cache.StrokePaint(color),
        PaintType.Fill => paints.Cache.FillPaint(color),
        _ => paints.StrokePaint
      };
    }

    public Stopwatch Stopwatch => stopwatch;
    readonly Stopwatch stopwatch;

    public int PaintCount { get; private set; }

    /// <summary>
    /// Milliseconds of the most recent pass only, because Start resets the stopwatch before
    /// starting it.
    /// </summary>
    public long PaintTime => stopwatch.ElapsedMilliseconds;

    /// <summary>
    /// Call at the start of each paint pass and Stop at its end; PaintCount grows by one per Start,
    /// and PaintTime is read after Stop.
    /// </summary>
    public void Start()
    {
      ++PaintCount;
      stopwatch.Reset();
      stopwatch.Start();
    }

    public void Stop()
    {
      stopwatch.Stop();
    }

    public void DrawBackground(SKCanvas canvas)
    {
      canvas.Clear(paints.BackgroundColor);
    }

    /// <summary>
    /// When false, no notches are drawn for sections, segments or paths through DrawObjects and
    /// DrawStrokeEntity; DrawStrokeNotch itself does not check it.
    /// </summary>
    public bool DrawNotches { get; set; } = true;

    public bool ExportNotchFollowsLineColor { get; set; } = false;

    /// <summary>
    /// Builds one override paint from a colour for every object in the list; with a null colour the
    /// paint stays null and each object resolves its own paint further down.
    /// </summary>
    public void DrawObjects(SKCanvas canvas, IEnumerable<CObject> objects, SKColor? color, CLineType lineType = CLineType.Solid)
    {
      SKPaint? paint = null;
      if (color != null)
      {
        paint = paints.Cache.StrokePaint(color.Value);

        // Dashed and other patterned types need the current canvas scale so the pattern is built
        // from the canvas's current scale value.
        if (lineType != CLineType.Solid)
        {
          paint = paints.Cache.GetPaint(color.Value, lineType, canvas.GetScale());
        }
      }

      DrawObjects(canvas, objects, paint);
    }

    /// <summary>
    /// Dispatches each object by runtime type; a null paint means every object picks its own colour
    /// via GetPaints or the notch state colours.
    /// </summary>
    public void DrawObjects(SKCanvas canvas, IEnumerable<CObject> objects, SKPaint? paint)
    {
      foreach (var obj in objects)
      {
        switch (obj)
        {
          case CPiece piece:
            DrawStrokeEntities(canvas, piece.Entities, paint);
            break;

          case CEntity entity:
            DrawStrokeEntity(canvas, entity, paint);
            break;

          // The section stroke is drawn first; the continue statements below then skip only its
          // notches and move to the next object.
          case CSection section:
            DrawStrokeSection(canvas, section, paint);

            // A section with no edges still had its stroke drawn above, but no notches are queried
            // for it.
            if (section.Edges.Count == 0) continue;
            if (!DrawNotches) continue;

            section.Notches().ForEach(i =>
            {
              DrawStrokeNotch(canvas, i, paint);
            });

            break;

          // Segments follow the same pattern as sections, except Notches is a property here rather
          // than a method call.
          case CSegment segment:
            DrawStrokeSegment(canvas, segment, paint);

            if (segment.Edges.Count == 0) continue;
            if (!DrawNotches) continue;

            segment.Notches.ForEach(i =>
            {
              DrawStrokeNotch(canvas, i, paint);
            });

            break;

          case CNotch notch:
            DrawStrokeNotch(canvas, notch, paint);
            break;
        }
      }
    }

    /// <summary>
    /// Fills closed pieces: the seam path is filled first and the cut path is filled over it, so
    /// where they overlap the cut colour ends on top.
    /// </summary>
    public void DrawFillPieces(SKCanvas canvas, IEnumerable<CPiece> pieces, bool showMaterialColor, SKColor? fillColor)
    {
      // A caller-supplied fill colour is forced to alpha 64 of 255, roughly a quarter opacity,
      // whatever alpha it came with, and it then overrides every seam and material colour below.
      if (fillColor != null)
      {
        var color = (SKColor)fillColor;
        fillColor = color.WithAlpha(64);
      }

      foreach (var piece in pieces)
      {
        var seamPath = piece.SeamPath;

        if (piece.IsSeamVisible
          && seamPath != null
          && seamPath.IsVisible
          && seamPath.IsClosed)
        {
          // Seam colour priority: override colour, then the seam path's own colour, then the theme
          // fill colour.
          var s = fillColor ?? seamPath.Color ?? paints.FillColor;
          var paint = paints.Cache.FillPaint(s);

          canvas.DrawPath(seamPath.SeamSKPath, paint);
        }

        var cutPath = piece.CutPath;
        if (cutPath != null && cutPath.IsVisible && cutPath.IsClosed)
        {
          var count = CPaints.MaterialColors.Length;
          var material = piece.ManuInfo.Material;

          SKColor color;
          // Material colours are picked from a fixed palette by wrapping ColorNo with modulo; for
          // example with a palette of 8 colours, ColorNo 10 uses index 2. Without
          // showMaterialColor or a material, the theme fill colour is used.
          if (showMaterialColor && material != null)
          {
            var index = material.ColorNo % count;
            color = fillColor ?? CPaints.MaterialColors[index];
          }
          else
          {
            color = fillColor ?? paints.FillColor;
          }

          var paint = paints.Cache.FillPaint(color);
          canvas.DrawPath(cutPath.SKPath, paint);
        }
      }
    }

    public void DrawStrokeEntities(SKCanvas canvas, IEnumerable<CEntity> entities, SKPaint? paint)
    {
      foreach (var entity in entities)
      {
        DrawStrokeEntity(canvas, entity, paint);
      }
    }

    /// <summary>
    /// Draws one entity by kind; for paths it also draws notches when DrawNotches is on, and
    /// symbols recurse into their child entities with the paint resolved here.
    /// </summary>
    public void DrawStrokeEntity(SKCanvas canvas, CEntity entity, SKPaint? paint)
    {
      // Notches get a paint only when the caller passed one, or when the entity's resolved colour
      // differs from the theme default; otherwise notchPaint stays null so DrawStrokeNotch chooses
      // colours from the notch's selection, active and cut state.
      SKPaint? notchPaint = null;

      if (paint != null)
      {
        notchPaint = paint;
      }

      // Resolved after notchPaint captures the caller's paint, so a null from the caller still
      // leaves notchPaint null at this point.
      paint ??= GetPaints(entity, canvas.GetScale(), PaintType.Stroke);

      if (notchPaint == null && paint.Color != paints.DefaultColor)
      {
        notchPaint = paint;
      }

      switch (entity)
      {
        case CPath path:
          DrawStrokePath(canvas, path, paint);

          if (DrawNotches is false)
          {
            return;
          }

          path.Notches().ForEach(a => DrawStrokeNotch(canvas, a, notchPaint));
          return;

        case CCircle circle:
          DrawStrokeCircle(canvas, circle, paint);
          return;

        case Arc arc:
          DrawStrokeArc(canvas, arc, paint);
          return;

        case CText text:
          DrawStrokeText(canvas, text, paint);
          return;

        case CSymbol symbol:
          DrawStrokeSymbol(canvas, symbol, paint);
          return;

        case CBitmap bitmap:
          DrawStrokeBitmap(canvas, bitmap, paint);
          return;
      }
    }

    /// <summary>
    /// A path split into several sections is drawn section by section, skipping sections whose path
    /// is the shared empty sentinel; a path with zero or one section is drawn as a whole. The
    /// sentinel checks compare references with CPath.EmptySKPath and CSection.EmptySKPath.
    /// </summary>
    public void DrawStrokePath(SKCanvas canvas, CPath path, SKPaint? paint)
    {
      if (path.SKPath == CPath.EmptySKPath)
      {
        return;
      }

      if (path.Sections.Count <= 1)
      {
        canvas.DrawPath(path.SKPath, paint);
        return;
      }

      foreach (var loc in path.Sections)
      {
        if (loc.SKPath == CSection.EmptySKPath)
        {
          continue;
        }

        canvas.DrawPath(loc.SKPath, paint);
      }
    }

    public void DrawStrokeCircle(SKCanvas canvas, CCircle circle, SKPaint paint)
    {
      canvas.DrawCircle(circle.Center.AsSKPoint(), (float)circle.Radius, paint);
    }

    /// <summary>
    /// The arc is inscribed in the square bounding the full circle; SkiaSharp's DrawArc takes start
    /// and sweep in degrees, and passing false draws an open arc without lines to the centre.
    /// </summary>
    public void DrawStrokeArc(SKCanvas canvas, Arc arc, SKPaint paint)
    {
      var bounds = BoundsD.Circle(arc.Center, arc.Radius).AsSKRect();

      canvas.DrawArc(bounds, (float)arc.StartAngle, (float)arc.SweepAngle, false, paint);
    }

    /// <summary>
    /// Draws the text with its own transform; the snapshot restores the canvas matrix when disposed
    /// at the end of the method.
    /// </summary>
    public void DrawStrokeText(SKCanvas canvas, CText text, SKPaint paint)
    {
      if (string.IsNullOrWhiteSpace(text.String))
      {
        return;
      }

      var textMatrix = text.TextMatrix.AsSKMatrix();
      using var state = canvas.Snapshot(textMatrix);

      var tb = text.GetTextBlock(paint.Color);

      // Painting at (0, -MeasuredHeight) puts the bottom-left corner of the laid-out block at the
      // text matrix origin.
      tb.Paint(canvas, new SKPoint(0, -tb.MeasuredHeight), null);
    }

    /// <summary>
    /// Draws text at a size that follows the canvas scale: the font transform is 3 / scale, so at
    /// scale 2 the text is scaled by 1.5 and at scale 6 by 0.5.
    /// </summary>
    public void DrawStrokeScaleText(SKCanvas canvas, CText text, SKPaint paint)
    {
      if (string.IsNullOrWhiteSpace(text.String))
      {
        return;
      }

      var scale = canvas.GetScale();

      // UpdateScale is called on the CText before the transform is built.
      text.UpdateScale(scale);

      var fsize = 3.0 / scale;

      var matrix = Matrix3x2d.Identity;

      matrix *= Matrix3x2d.CreateScale(fsize, fsize);

      // The negative Y scale mirrors the text vertically before it is moved to the text position.
      matrix *= Matrix3x2d.CreateScale(1, -1);

      matrix *= Matrix3x2d.CreateTranslation(text.Position.X, text.Position.Y);

      using (var state = canvas.Snapshot(matrix.AsSKMatrix()))
      {
        var style = new Style { TextColor = paint.Color };

        var tb = new TextBlock();

        tb.AddText(text.String, style);

        tb.Paint(canvas, new SKPoint(0, -tb.MeasuredHeight), null);
      }
    }

    public void DrawStrokeSymbol(SKCanvas canvas, CSymbol symbol, SKPaint paint)
    {
      foreach (var ent in symbol.Entities)
      {
        DrawStrokeEntity(canvas, ent, paint);
      }
    }

    /// <summary>
    /// Draws the image with a nearly transparent theme paint (alpha 16 on a dark theme, 8 on a
    /// light one) and then, if a paint is passed and the bounds are not empty, overlays the
    /// bitmap's outline path in that paint's colour at alpha 0x40.
    /// </summary>
    public void DrawStrokeBitmap(SKCanvas canvas, CBitmap bitmap, SKPaint? paint)
    {
      if (bitmap.Bitmap is not null)
      {
        const int fw = 8;
        SKPaint imagePaint;
        if (this.paints.IsDarkTheme)
        {
          imagePaint = this.paints.Cache.FillPaint(SKColors.Transparent.WithAlpha(2 * fw));
        }
        else
        {
          imagePaint = this.paints.Cache.FillPaint(SKColors.Transparent.WithAlpha(fw));
        }

        using (var state = canvas.Snapshot())
        {
          // This sets anti-aliasing on the paint object returned by the theme cache, not on a
          // private copy made here.
          imagePaint.IsAntialias = true;

          canvas.Translate((float)bitmap.Location.X, (float)bitmap.Location.Y);

          canvas.RotateDegrees((float)bitmap.Rotation);

          // Translating by the width and then scaling X by -1 mirrors the image about its vertical
          // centre line while keeping it inside the same rectangle.
          if (bitmap.IsFlipped)
          {
            canvas.Translate((float)bitmap.Width, 0);
            canvas.Scale(-1, 1);
          }

          var sampling = new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None);

          var desiredRect = new SKRect(0, 0, (float)bitmap.Width, (float)bitmap.Height);

          // A new SKImage is created from the bitmap on every call and disposed when the snapshot
          // block ends.
          using var image = SKImage.FromBitmap(bitmap.Bitmap);
          canvas.DrawImage(image, desiredRect, sampling, imagePaint);
        }

        var bounds = bitmap.Bounds;

        if (bounds.IsEmpty == false)
        {
          if (paint != null)
          {
            // The caller's paint variable is replaced locally with a cached fill in the same
            // colour at alpha 0x40 for the outline overlay.
            paint = this.paints.Cache.FillPaint(paint.Color.WithAlpha(0x40));
            canvas.DrawPath(bitmap.SKPath, paint);
          }
        }
      }
    }

    /// <summary>
    /// Like DrawStrokeBitmap but without the overlay: location, width and height are multiplied by
    /// scale (rotation is not), and the image is drawn with a fresh anti-aliased paint instead of a
    /// themed one.
    /// </summary>
    public void DrawBitmap(SKCanvas canvas, CBitmap bitmap, float scale = 1)
    {
      if (bitmap.Bitmap is not null)
      {
        using var state = canvas.Snapshot();
        {
          canvas.Translate((float)bitmap.Location.X * scale, (float)bitmap.Location.Y * scale);

          canvas.RotateDegrees((float)bitmap.Rotation);

          if (bitmap.IsFlipped)
          {
            canvas.Translate((float)bitmap.Width * scale, 0);
            canvas.Scale(-1, 1);
          }

          var desiredRect = new SKRect(0, 0, (float)bitmap.Width * scale, (float)bitmap.Height * scale);

          var bitmapPaint = new SKPaint();
          bitmapPaint.IsAntialias = true;

          var sampling = new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None);

          using var image = SKImage.FromBitmap(bitmap.Bitmap);
          canvas.DrawImage(image, desiredRect, sampling, bitmapPaint);
        }
      }
    }

    /// <summary>
    /// Writes up to four stacked lines inside a piece (name, size, material, perimeter length),
    /// rotated to follow the outline's chord from its first to its last vertex. Lines are dropped
    /// from the bottom up when the chord is too short to hold them.
    /// </summary>
    public void DrawPieceInfo(SKCanvas canvas, CPiece piece, DisplayUnit? unit = null, bool showSize = true)
    {
      // Both the outline and the cut path must exist and be visible; otherwise nothing is drawn.
      if (piece.OutlinePath == null || piece.CutPath == null)
      {
        return;
      }

      if (piece.OutlinePath.IsVisible == false || piece.CutPath.IsVisible == false)
      {
        return;
      }

      // scale here is the canvas scale times 16; DrawStrokeName divides by it, so this factor sets
      // the label size and all the 7 and 8 unit line offsets below.
      var scale = canvas.GetScale() * 16.0;

      var segments = piece.OutlinePath.Segments;
      // The first edge of the first segment and the last edge of the last segment give the chord
      // endpoints; an outline with no segments or no edges would throw on these index reads.
      var begin = segments[0].Edges[0].PrevVertex.Position;
      var lastEdges = segments[segments.Count - 1].Edges;
      var end = lastEdges[lastEdges.Count - 1].NextVertex.Position;

      // Text runs along the chord's normal; the normal is then flipped so its rounded X is
      // positive, or, when X rounds to zero, so Y is not positive. A direction and its opposite
      // therefore give the same angle, and the text orientation does not depend on which way the
      // chord was traced.
      var direction = (end - begin).Normalized().GetNormal(true);

      if (Math.Round(direction.X, 4) < 0)
      {
        direction = -direction;
      }
      else if (Math.Round(direction.X, 4) == 0 && Math.Round(direction.Y, 4) > 0)
      {
        direction = -direction;
      }

      var d = direction.Angle();

      var bounds = piece.OutlinePath.Bounds;

      // Starts 7 units below the bounds centre along the text's rotated Y axis; each extra visible
      // line below the name shifts the start up 7 units so the block sits near the centre.
      var textInsertion = bounds.Center() - new Vector2d(0, 7 / scale).Rotated(d);

      var showArray = new bool[4];
      showArray[0] = true; //name
      showArray[1] = showSize; //size

      var lineCount = 1;

      if (showSize)
      {
        lineCount = 2;
      }

      //material

      if (piece.ManuInfo.Material != null)
      {
        lineCount += 1;
        showArray[2] = true;
      }

      //perimeter

      if (unit.HasValue)
      {
        lineCount += 1;
        showArray[3] = true;
      }

      // One line fits per 8 units of chord length in label space; for example a chord that
      // measures 20 after scaling gives lineLimit 2.
      var lineLimit = (int)(begin.DistanceTo(end) * scale / 8);

      // Walks from the last line (perimeter) to the first (name): a line is hidden while more
      // lines remain than the limit allows, otherwise it is kept and the limit shrinks by one.
      // With all four requested and lineLimit 2, perimeter and material are hidden and name and
      // size are kept; with lineLimit 0 even the name is hidden.
      for (var i = 3; i > -1; i--)
      {
        if (!showArray[i])
        {
          continue;
        }

        if (lineCount > lineLimit)
        {
          lineCount -= 1;
          showArray[i] = false;
        }
        else
        {
          lineCount -= 1;
          --lineLimit;
        }
      }

      if (showArray[3])
      {
        textInsertion += new Vector2d(0, 7 / scale).Rotated(d);
      }

      if (showArray[2])
      {
        textInsertion += new Vector2d(0, 7 / scale).Rotated(d);
      }

      if (showArray[1])
      {
        textInsertion += new Vector2d(0, 7 / scale).Rotated(d);
      }

      // All lines use the default colour, or the locked colour when the cut path is locked.
      var textColor = paints.DefaultColor;

      if (piece.CutPath.IsLocked)
      {
        textColor = paints.LockedColor;
      }

      // Each drawn line moves the insertion point down 8 units along the rotated Y axis, one unit
      // more than the 7-unit step used to lift the start.
      if (showArray[0])
      {
        DrawStrokeName(canvas, scale, piece.ManuInfo.PieceName, textInsertion, d, textColor);

        textInsertion -= new Vector2d(0, 8 / scale).Rotated(d);
      }

      if (showArray[1])
      {
        DrawStrokeName(canvas, scale, piece.ManuInfo.Size, textInsertion, d, textColor);

        textInsertion -= new Vector2d(0, 8 / scale).Rotated(d);
      }

      if (showArray[2])
      {
        DrawStrokeName(canvas, scale, piece.ManuInfo.Material.Name, textInsertion, d, textColor);

        textInsertion -= new Vector2d(0, 8 / scale).Rotated(d);
      }

      if (showArray[3])
      {
        // The perimeter line is written only when the cut path length exceeds 1; the length is
        // converted from millimetres to the requested display unit and appended to a fixed label
        // prefix.
        var targetlength = piece.CutPath?.Length ?? 0;
        if (targetlength > 1)
        {
          var tValue = $"{"寸法計算(周長): "}{targetlength.MMto(unit.Value)}";
          DrawStrokeName(canvas, scale, tValue, textInsertion, d, textColor);
        }
      }
    }

    /// <summary>
    /// Draws only the piece name in the select colour, using the same chord-based orientation and
    /// starting point as DrawPieceInfo; visibility of the paths is not checked here.
    /// </summary>
    public void DrawTargetPieceInfo(SKCanvas canvas, CPiece piece)
    {
      if (piece.OutlinePath == null || piece.CutPath == null)
      {
        return;
      }

      var scale = canvas.GetScale() * 16.0;

      var segments = piece.OutlinePath.Segments;
      var begin = segments[0].Edges[0].PrevVertex.Position;
      var lastEdges = segments[segments.Count - 1].Edges;
      var end = lastEdges[lastEdges.Count - 1].NextVertex.Position;

      var direction = (end - begin).Normalized().GetNormal(true);

      if (Math.Round(direction.X, 4) < 0)
      {
        direction = -direction;
      }
      else if (Math.Round(direction.X, 4) == 0 && Math.Round(direction.Y, 4) > 0)
      {
        direction = -direction;
      }

      var d = direction.Angle();

      var bounds = piece.OutlinePath.Bounds;

      var textInsertion = bounds.Center() - new Vector2d(0, 7 / scale).Rotated(d);

      // Returns when the scaled chord is shorter than 7 units, so the integer division yields zero
      // and there is no room for even one line.
      if ((int)(begin.DistanceTo(end) * scale / 7) == 0)
      {
        return;
      }

      DrawStrokeName(canvas, scale, piece.ManuInfo.PieceName, textInsertion, d, paints.SelectColor);
    }

    /// <summary>
    /// Print variant of DrawPieceInfo with a caller colour and no perimeter line; a scale of 0
    /// means derive it from the canvas as canvas scale times 16, and any other value is used as
    /// given.
    /// </summary>
    public void DrawPieceInfoForPrint(SKCanvas canvas, CPiece piece, SKColor color, double scale = 0)
    {
      if (piece.OutlinePath == null || piece.CutPath == null)
      {
        return;
      }

      if (scale == 0)
      {
        scale = canvas.GetScale() * 16;
      }

      var segments = piece.OutlinePath.Segments;
      var begin = segments[0].Edges[0].PrevVertex.Position;
      var lastEdges = segments[segments.Count - 1].Edges;
      var end = lastEdges[lastEdges.Count - 1].NextVertex.Position;

      var direction = (end - begin).Normalized().GetNormal(true);

      if (Math.Round(direction.X, 4) < 0)
      {
        direction = -direction;
      }
      else if (Math.Round(direction.X, 4) == 0 && Math.Round(direction.Y, 4) > 0)
      {
        direction = -direction;
      }

      var d = direction.Angle();

      var bounds = piece.OutlinePath.Bounds;

      var textInsertion = bounds.Center() - new Vector2d(0, 7 / scale).Rotated(d);

      // Name and size are always requested here, so lineCount starts at 2 and the fit loop can
      // still hide them when the chord is short.
      var showArray = new bool[3];
      showArray[0] = true; //name
      showArray[1] = true; //size

      var lineCount = 2;

      if (piece.ManuInfo.Material != null)
      {
        lineCount += 1;
        showArray[2] = true; //material
      }

      var lineLimit = (int)(begin.DistanceTo(end) * scale / 8);

      for (var i = 2; i > -1; i--)
      {
        if (!showArray[i])
        {
          continue;
        }

        if (lineCount > lineLimit)
        {
          lineCount -= 1;
          showArray[i] = false;
        }
        else
        {
          lineCount -= 1;
          --lineLimit;
        }
      }

      if (showArray[2])
      {
        textInsertion += new Vector2d(0, 7 / scale).Rotated(d);
      }

      if (showArray[1])
      {
        textInsertion += new Vector2d(0, 7 / scale).Rotated(d);
      }

      if (showArray[0])
      {
        DrawStrokeName(canvas, scale, piece.ManuInfo.PieceName, textInsertion, d, color);

        textInsertion -= new Vector2d(0, 8 / scale).Rotated(d);
      }

      if (showArray[1])
      {
        DrawStrokeName(canvas, scale, piece.ManuInfo.Size, textInsertion, d, color);

        textInsertion -= new Vector2d(0, 8 / scale).Rotated(d);
      }

      if (showArray[2])
      {
        DrawStrokeName(canvas, scale, piece.ManuInfo.Material.Name, textInsertion, d, color);
      }
    }

    /// <summary>
    /// Draws text centred horizontally on position and rotated by angle (radians), with its bottom
    /// on the insertion point's local baseline. The final text scale is 3 / scale / 7 * 8; for
    /// example scale 32 gives about 0.107.
    /// </summary>
    public void DrawStrokeName(SKCanvas canvas, double scale, string text, Vector2d position, double angle, SKColor color)
    {
      if (string.IsNullOrWhiteSpace(text))
      {
        return;
      }

      var fsize = 3 / scale / 7;

      var matrix = Matrix3x2d.Identity;

      matrix *= Matrix3x2d.CreateScale(fsize, fsize);

      matrix *= Matrix3x2d.CreateScale(8, 8);

      matrix *= Matrix3x2d.CreateScale(1, -1);

      matrix *= Matrix3x2d.CreateRotation(angle);

      matrix *= Matrix3x2d.CreateTranslation(position.X, position.Y);

      // The snapshot restores the canvas matrix when the using block ends, so the rotated and
      // mirrored transform does not leak to later draws.
      using (SKAutoCanvasRestore state = canvas.Snapshot(matrix.AsSKMatrix()))
      {
        var style = new Style { TextColor = color };

        var tb = new TextBlock();

        tb.AddText(text, style);

        tb.Paint(canvas, new SKPoint(-(tb.MeasuredWidth / 2), -tb.MeasuredHeight), null);
      }
    }

    /// <summary>
    /// Draws text sized by the canvas scale (3 / scale), unrotated, centred on the position both
    /// horizontally and vertically; a null colour becomes the theme default.
    /// </summary>
    public void DrawStrokeValue(SKCanvas canvas, string text, Vector2d position, SKColor? color)
    {
      if (string.IsNullOrWhiteSpace(text))
      {
        return;
      }

      var scale = canvas.GetScale();

      var fsize = 3.0 / scale;

      var matrix = Matrix3x2d.Identity;

      matrix *= Matrix3x2d.CreateScale(fsize, fsize);

      matrix *= Matrix3x2d.CreateScale(1, -1);

      matrix *= Matrix3x2d.CreateTranslation(position.X, position.Y);

      color ??= this.paints.DefaultColor;

      using (SKAutoCanvasRestore state = canvas.Snapshot(matrix.AsSKMatrix()))
      {
        var style = new Style { TextColor = color.Value };

        var tb = new TextBlock();

        tb.AddText(text, style);

        tb.Paint(canvas, new SKPoint(-(tb.MeasuredWidth / 2), -(tb.MeasuredHeight / 2)), null);
      }
    }

    /// <summary>
    /// Labels each position with its ID; selection overrides the active highlight, and otherwise
    /// the given colour (or the default when null) is used.
    /// </summary>
    public void DrawStrokeID(SKCanvas canvas, IEnumerable<CPosition> positions, SKColor? color)
    {
      foreach (var pos in positions)
      {
        var color2 = color;

        if (pos.IsSelected)
        {
          color2 = paints.SelectColor;
        }
        else if (pos.IsActive)
        {
          color2 = paints.HighlightColor;
        }

        DrawStrokeID(canvas, pos.ID.ToString(), pos.Position, color2);
      }
    }

    /// <summary>
    /// Same scaling as DrawStrokeValue, but the block is offset 10 units right and 10 units beyond
    /// its height in text space, so the label sits beside the point rather than over it.
    /// </summary>
    public void DrawStrokeID(SKCanvas canvas, string text, Vector2d position, SKColor? color)
    {
      if (string.IsNullOrWhiteSpace(text))
      {
        return;
      }

      var scale = canvas.GetScale();

      var fsize = 3.0 / scale;

      var matrix = Matrix3x2d.Identity;

      matrix *= Matrix3x2d.CreateScale(fsize, fsize);

      matrix *= Matrix3x2d.CreateScale(1, -1);

      matrix *= Matrix3x2d.CreateTranslation(position.X, position.Y);

      color ??= this.paints.DefaultColor;

      using (SKAutoCanvasRestore state = canvas.Snapshot(matrix.AsSKMatrix()))
      {
        var style = new Style { TextColor = color.Value };

        var tb = new TextBlock();

        tb.AddText(text, style);

        tb.Paint(canvas, new SKPoint(10.0f, -tb.MeasuredHeight - 10.0f), null);
      }
    }

    /// <summary>
    /// Only vertices with a landmark are labelled; the label uses DrawStrokeName with canvas scale
    /// times 12, so it is slightly larger than piece labels drawn with times 16, and it is never
    /// rotated.
    /// </summary>
    public void DrawLandmark(SKCanvas canvas, IEnumerable<CPosition> positions, SKColor? color)
    {
      var scale = canvas.GetScale() * 12.0;

      foreach (var pos in positions)
      {
        if (pos is not CVertex vertex || vertex.Landmark is null)
        {
          continue;
        }

        var c = paints.MarkColor;

        if (vertex.IsSelected)
        {
          c = paints.SelectColor;
        }
        else if (vertex.IsActive)
        {
          c = paints.HighlightColor;
        }

        DrawStrokeName(canvas, scale, vertex.Landmark.ToString(), vertex.Position, 0, c);
      }
    }

    /// <summary>
    /// The paint is resolved before the empty-path check; the shared empty sentinel path is never
    /// drawn.
    /// </summary>
    public void DrawStrokeSection(SKCanvas canvas, CSection section, SKPaint? paint)
    {
      if(paint is null)
      {
        paint = GetPaints(section, canvas.GetScale(), PaintType.Stroke);
      }

      if(section.SKPath == CSection.EmptySKPath)
        return;

      canvas.DrawPath(section.SKPath, paint);
    }

    public void DrawStrokeSegment(SKCanvas canvas, CSegment segment, SKPaint? paint)
    {
      if(paint is null)
      {
        paint = GetPaints(segment, canvas.GetScale(), PaintType.Stroke);
      }

      if(segment.SKPath == CSegment.EmptySKPath)
      {
        return;
      }

      canvas.DrawPath(segment.SKPath, paint);
    }

    /// <summary>
    /// Draws a single edge as a straight line or as a cubic curve through its two knobs. Hidden
    /// edges, edges missing an end vertex, edges whose ends are within 2.0 of each other, and
    /// curves missing either knob are skipped.
    /// </summary>
    public void DrawStrokeEdge(SKCanvas canvas, CEdge edge, SKPaint? paint)
    {
      if (!edge.IsVisible)
      {
        return;
      }

      var begin = edge.PrevVertex;
      var end = edge.NextVertex;

      if (begin is null || end is null)
      {
        return;
      }

      if (begin.Position.IsNear(end.Position, 2.0))
      {
        return;
      }

      paint ??= GetPaints(edge, canvas.GetScale(), PaintType.Stroke);

      using var path = new SKPathBuilder();

      path.MoveTo(begin.Position.AsSKPoint());
      if (edge.IsLine)
      {
        path.LineTo(end.Position.AsSKPoint());
      }
      else
      {
        var k1 = edge.PrevKnob;
        var k2 = edge.NextKnob;

        if (k1 is null || k2 is null) return;

        path.CubicTo(k1.Position.AsSKPoint(), k2.Position.AsSKPoint(), end.Position.AsSKPoint());
      }

      // The builder is detached into an SKPath for drawing; both the builder and the detached path
      // are disposed when the method returns.
      using var detached = path.Detach();
      canvas.DrawPath(detached, paint);
    }

    /// <summary>
    /// Draws one notch as polylines of its flattened points, choosing the paint from the notch's
    /// state when no useful paint is passed.
    /// </summary>
    public void DrawStrokeNotch(SKCanvas canvas, CNotch notch, SKPaint? paint)
    {
      if (notch.Type == CNotchType.None)
      {
        return;
      }

      // The owning path is updated before the flattened points are read.
      notch.Path?.Update();

      _ = notch.FlattenPoints;

      var print = paint;

      // A caller paint whose colour matches the boundary layer, the sew layer or the mark colour
      // is treated like no paint, so notches on those lines still show their own state. Within the
      // state choice, selection wins over active, and both win over cut.
      if (print is null
        || print.Color == CLayerGroup.Instance.BoundaryLayer.Color
        || print.Color == CLayerGroup.Instance.SewLayer.Color
        || print.Color == paints.MarkColor)
      {
        print = paints.StrokePaint;

        if (notch.IsCut)
        {
          print = paints.QuillNotchPaint;
        }

        if (notch.IsSelected)
        {
          print = paints.SelectNotchPaint;
        }
        else if (notch.IsActive)
        {
          print = paints.HighlightNotchPaint;
        }
      }

      // Square notches are drawn as two separate two-point lines (points 0-1 and 2-3), not a
      // closed shape; any other point count draws nothing.
      if (notch.Type == CNotchType.Square)
      {
        var ps = notch.FlattenPoints.Select(a => a.AsSKPoint()).ToArray();

        if (ps.Length != 4)
        {
          return;
        }

        canvas.DrawPoints(SKPointMode.Polygon, [ps[0], ps[1]], print);

        canvas.DrawPoints(SKPointMode.Polygon, [ps[2], ps[3]], print);

        return;
      }

      // Other notch types draw all flattened points as one open polyline; fewer than two points
      // draws nothing.
      var pv = notch.FlattenPoints.Select(a => a.AsSKPoint()).ToArray();

      if (pv.Length >= 2)
      {
        canvas.DrawPoints(SKPointMode.Polygon, pv, print);
      }
    }

    /// <summary>
    /// Plot-output notch drawing with fixed colours from a fresh CPaintCache per call instead of
    /// the theme: black by default and a fixed cut colour for cut notches.
    /// </summary>
    public void DrawPlottingNotch(SKCanvas canvas, CNotch notch)
    {
      if (notch.Type == CNotchType.None)
      {
        return;
      }

      notch.Path?.Update();

      _ = notch.FlattenPoints;

      var cache = new CPaintCache();

      var print = cache.StrokePaint(SKColors.Black);

      if (notch.IsCut)
      {
        print = cache.StrokePaint(new SKColor(0xFF_0F_FB_00));
      }

      var p = notch.Path;

      // A visible owning path on a layer other than boundary or sew resets the paint to black,
      // which also replaces the cut colour chosen above.
      if (p != null
        && p.IsVisible
        && p.Layer != CLayerGroup.Instance.BoundaryLayer
        && p.Layer != CLayerGroup.Instance.SewLayer)
      {
        print = cache.StrokePaint(SKColors.Black);
      }

      if (notch.Type == CNotchType.Square)
      {
        var ps = notch.FlattenPoints.Select(a => a.AsSKPoint()).ToArray();

        if (ps.Length == 4)
        {
          canvas.DrawPoints(SKPointMode.Polygon, [ps[0], ps[1]], print);

          canvas.DrawPoints(SKPointMode.Polygon, [ps[2], ps[3]], print);
        }

        return;
      }

      var pv = notch.FlattenPoints.Select(a => a.AsSKPoint()).ToArray();

      if (pv.Length >= 2)
      {
        canvas.DrawPoints(SKPointMode.Polygon, pv, print);
      }
    }

    public void DrawPositions(SKCanvas canvas, IEnumerable<CPosition> positions, SKPaint? paint)
    {
      foreach (var pt in positions)
      {
        DrawPosition(canvas, pt, paint);
      }
    }

    /// <summary>
    /// Draws a position marker in screen-pixel size: a circle for turn vertices, a square for all
    /// others. Locked positions use a filled paint and unlocked ones an outline paint.
    /// </summary>
    public void DrawPosition(SKCanvas canvas, CPosition position, SKPaint? paint)
    {
      var layer = position.Layer;
      
      // Positions on auxiliary layers are never drawn, even when a paint is passed.
      if (layer != null)
        if (layer.Type == CLayerType.Auxiliary)
          return;

      // Without a caller paint, positions on boundary, assist, line or block layers are skipped;
      // with a paint they are drawn.
      var skip = paint == null;

      if (skip)
      {
        skip = layer?.Type is
            CLayerType.Boundary or
            CLayerType.Assist or
            CLayerType.Line or
            CLayerType.Block;
      }

      if (skip)
      {
        return;
      }

      var fillPaint = paints.PointPaint;

      var strokePaint = paints.StrokePaint;

      // A caller paint overrides the layer colour; with no paint, a layer colour different from
      // the point paint colour is used for both fill and stroke.
      if (paint == null)
      {
        if (layer != null && layer.Color != fillPaint.Color)
        {
          fillPaint = paints.Cache.FillPaint(layer.Color);
          strokePaint = paints.Cache.StrokePaint(layer.Color);
        }
      }
      else if (paint.Color != fillPaint.Color)
      {
        fillPaint = paints.Cache.FillPaint(paint.Color);
        strokePaint = paints.Cache.StrokePaint(paint.Color);
      }

      // Base marker size is 27 pixels, plus 12 when active, selected or drawn in the location
      // colour, plus 3 for square markers; for example a selected non-turn vertex gets 27 + 12 + 3
      // = 42.
      var appendPointSize = 27.0f;

      if (position.IsActive || position.IsSelected || fillPaint.Color == paints.LocationColor)
      {
        appendPointSize += 12.0f;
      }

      if (position is CVertex vertex && vertex.IsTurn)
      {
        var vertexSize = canvas.GetPixelSize(appendPointSize);

        canvas.DrawCircleMarker(vertex.Position.AsSKPoint(), vertexSize, position.IsLocked ? fillPaint : strokePaint);

        return;
      }

      appendPointSize += 3;

      var pointSize = canvas.GetPixelSize(appendPointSize);

      canvas.DrawRectMarker(position.Position.AsSKPoint(), pointSize, position.IsLocked ? fillPaint : strokePaint);
    }

    public void DrawBoxMark(SKCanvas canvas, IEnumerable<Vector2d> points, SKColor color)
    {
      SKPaint paint = paints.Cache.FillPaint(color);

      foreach (var pt in points)
      {
        var scale = canvas.GetPixelSize(13.0f);

        canvas.DrawRectMarker(pt.AsSKPoint(), scale, paint);
      }
    }

    /// <summary>
    /// Each entry marks one end of a direction object: true draws at Start, false at End. The
    /// chosen end is assumed non-null because of the null-forgiving operator.
    /// </summary>
    public void DrawBoxMark(SKCanvas canvas, IEnumerable<KeyValuePair<IDirectionObject, bool>> Marks)
    {
      SKPaint paint = paints.SnapMarkPaint;

      foreach (var mark in Marks)
      {
        var scale = canvas.GetPixelSize(13.0f);

        if (mark.Value)
        {
          canvas.DrawRectMarker(mark.Key.Start!.Value.AsSKPoint(), scale, paint);
        }
        else
        {
          canvas.DrawRectMarker(mark.Key.End!.Value.AsSKPoint(), scale, paint);
        }
      }
    }

    public void DrawCircleMark(SKCanvas canvas, IEnumerable<Vector2d> points, SKColor color)
    {
      SKPaint paint = paints.Cache.FillPaint(color);

      foreach (var pt in points)
      {
        var scale = canvas.GetPixelSize(10.0f);

        canvas.DrawCircleMarker(pt.AsSKPoint(), scale, paint);
      }
    }

    public void DrawCrossMark(SKCanvas canvas, IEnumerable<Vector2d> points, SKColor color)
    {
      SKPaint paint = paints.Cache.FillPaint(color);

      foreach (var pt in points)
      {
        var scale = canvas.GetPixelSize(15.0f);

        canvas.DrawCrossMarker(pt.AsSKPoint(), scale, paint);
      }
    }

    public void DrawPlusMark(SKCanvas canvas, IEnumerable<Vector2d> points, SKColor color)
    {
      SKPaint paint = paints.Cache.FillPaint(color);

      foreach (var pt in points)
      {
        var scale = canvas.GetPixelSize(15.0f);

        canvas.DrawPlusMarker(pt.AsSKPoint(), scale, paint);
      }
    }

    /// <summary>
    /// Draws the snap marker whose shape depends on the snap type; a selected snap uses the snap
    /// mark paint and a larger size. Node and intersection types grow by 2 pixels when selected,
    /// while inside intersections, horizontal and vertical snaps grow by 12. A snap with no point,
    /// or of a type not listed, draws nothing.
    /// </summary>
    public void DrawSnapMark(SKCanvas canvas, CSnap snap, bool isSelected)
    {
      SKPaint mark = isSelected ? paints.SnapMarkPaint : paints.MarkPaint;
	  
      if (snap.Point is not {} snapPoint)
      {
        return;
      }

      float scale;

      switch (snap.Type)
      {
        case SnapType.Node:
          scale = 16.0f;
          if (isSelected)
          {
            scale += 2.0f;
          }
          canvas.DrawRectMarker(snapPoint.AsSKPoint(), canvas.GetPixelSize(scale), mark);
          break;

        case SnapType.Intersection:
          scale = 17.0f;
          if (isSelected)
          {
            scale += 2.0f;
          }
          canvas.DrawCrossMarker(snapPoint.AsSKPoint(), canvas.GetPixelSize(scale), mark);
          break;

        case SnapType.InsideIntersection:
          scale = 16.0f;
          if (isSelected)
          {
            scale += 12.0f;
          }
          canvas.DrawDiamondMarker(snapPoint.AsSKPoint(), canvas.GetPixelSize(scale), mark);
          break;

        case SnapType.AnchorEnd:
          scale = 17.0f;
          if (isSelected)
          {
            scale += 2.0f;
          }
          canvas.DrawPlusMarker(snapPoint.AsSKPoint(), canvas.GetPixelSize(scale), mark);
          break;

        case SnapType.Horizontal:
        case SnapType.Vertical:
          scale = 16.0f;
          if (isSelected)
          {
            scale += 12.0f;
          }
          canvas.DrawCircleMarker(snapPoint.AsSKPoint(), canvas.GetPixelSize(scale), mark);
          break;
      }
    }

    /// <summary>
    /// A non-solid line type replaces the passed paint with a cached patterned one of the same
    /// colour, built with the current canvas scale.
    /// </summary>
    public void DrawBounds(SKCanvas canvas, BoundsD bounds, SKPaint paint, CLineType lineType = CLineType.Solid)
    {
      if (lineType != CLineType.Solid)
      {
        paint = paints.Cache.GetPaint(paint.Color, lineType, canvas.GetScale());
      }

      canvas.DrawRect(bounds.AsSKRect(), paint);
    }

    public void DrawBounds(SKCanvas canvas, IEnumerable<BoundsD> boundsList)
    {
      var paint = paints.BoundsPaint;

      foreach (var bounds in boundsList)
      {
        canvas.DrawRect(bounds.AsSKRect(), paint);
      }
    }

    /// <summary>
    /// Draws three squares around one point for the aperture, hit tolerance and near tolerance, all
    /// in the theme bounds paint, so the three sizes can be compared on screen.
    /// </summary>
    public void DrawBounds(SKCanvas canvas, Vector2d point, double aperture, double hitSnapTol, double nearSnapTol)
    {
      var paint = paints.BoundsPaint;

      var bounds = BoundsD.Snap(point, aperture);

      canvas.DrawRect(bounds.AsSKRect(), paint);

      bounds = BoundsD.Snap(point, hitSnapTol);

      canvas.DrawRect(bounds.AsSKRect(), paint);

      bounds = BoundsD.Snap(point, nearSnapTol);

      canvas.DrawRect(bounds.AsSKRect(), paint);
    }

    /// <summary>
    /// Draws a small cross 10 canvas units wide at the canvas origin: the horizontal bar in blue
    /// and the vertical bar in red.
    /// </summary>
    public void DrawOrign(SKCanvas canvas)
    {
      var paint = paints.Cache.StrokePaint(SKColors.Blue);

      var redPaint = paints.Cache.StrokePaint(SKColors.Red);

      canvas.DrawLine(-5, 0, 5, 0, paint);

      canvas.DrawLine(0, -5, 0, 5, redPaint);
    }

    public void DrawViewCenter(SKCanvas canvas, SKPoint viewCenter)
    {
      var paint = paints.Cache.StrokePaint(SKColors.DimGray);

      canvas.DrawLine(viewCenter.X - 5, viewCenter.Y, viewCenter.X + 5, viewCenter.Y, paint);

      canvas.DrawLine(viewCenter.X, viewCenter.Y - 5, viewCenter.X, viewCenter.Y + 5, paint);
    }
        
    /// <summary>
    /// For each vector, draws a 30-unit line from the position in its normalised direction and an
    /// empty axis label at the line end, rotated by the vector's angle in radians. A zero vector
    /// has no defined direction after normalising.
    /// </summary>
    public void DrawDirectionCoordinate(SKCanvas canvas, CPosition position, List<Vector2d> vectors)
    {
      var lineLength = 30;

      var beginPosition = position.Position;

      foreach (var vector in vectors)
      {
        var normalizedVector = vector.Normalized();

        var angle = normalizedVector.Angle();

        var endPosition = beginPosition + normalizedVector * lineLength;

        canvas.DrawLine((float)beginPosition.X, (float)beginPosition.Y,
          (float)endPosition.X, (float)endPosition.Y, paints.LocationPaint);

        DrawStrokeAxisLabel(canvas, "", endPosition, angle, paints.LocationColor, false);
      }
    }

    /// <summary>
    /// Draws an arrow from vector1 toward vector2: a dot at the start, a line of the given length,
    /// and an arrowhead at the line end. The arrow's length is fixed by length, not by the distance
    /// between the two points.
    /// </summary>
    public void DrawDirectionCoordinate(
      SKCanvas canvas,
      Vector2d vector1,
      Vector2d vector2,
      bool isGap = true,
      double length = 5,
      SKColor? color = null)
    {
      var strokePaint = paints.DirectionPaint;

      var fillPaint = paints.MarkPaint;

      // A colour override replaces both the line paint and the dot and arrowhead fill; otherwise
      // the theme direction and mark paints are used.
      if (color.HasValue)
      {
        strokePaint = paints.Cache.StrokePaint(color.Value);

        fillPaint = paints.Cache.FillPaint(color.Value);
      }

      Vector2d beginPosition;

      Vector2d endPosition;

      // With isGap, both endpoints are shifted 2 units sideways along the normal of vector2 -
      // vector1, so the arrow sits beside the line between them rather than on it.
      if (isGap)
      {
        var gap = (vector2 - vector1).GetNormal(true).Normalized();

        beginPosition = vector1 + gap * 2.0;

        endPosition = vector2 + gap * 2.0;
      }
      else
      {
        beginPosition = vector1;

        endPosition = vector2;
      }

      var directionVector = (endPosition - beginPosition).Normalized();

      // The arrowhead angle is the direction angle minus a quarter turn, converted to degrees; for
      // a direction of (0, 1) that is π/2 - π/2 = 0 degrees.
      var angle = directionVector.Angle() - Math.PI / 2;

      var lineEnd = beginPosition + directionVector * length;

      canvas.DrawLine((float)beginPosition.X, (float)beginPosition.Y,
        (float)lineEnd.X, (float)lineEnd.Y, strokePaint);

      var markSize = canvas.GetPixelSize(3.0f);

      canvas.DrawCircle((float)beginPosition.X, (float)beginPosition.Y, markSize, fillPaint);

      markSize = canvas.GetPixelSize(10.0f);

      canvas.DrawArrowHead((float)lineEnd.X, (float)lineEnd.Y, (float)angle.ToDegree(), markSize, fillPaint);
    }

    /// <summary>
    /// Draws two 30-unit axes from the position: X along GRuleAngle (in degrees) and Y at that
    /// angle plus 90, each with a letter label at its end.
    /// </summary>
    public void DrawGradingCoordinate(SKCanvas canvas, CPosition position)
    {
      var lineLength = 30;

      var angle = position.GRuleAngle;

      var beginPosition = position.Position;

      var textPosition = beginPosition + (Vector2d.UnitX * lineLength).Rotated(angle.ToRadian());

      canvas.DrawLine((float)beginPosition.X, (float)beginPosition.Y,
        (float)textPosition.X, (float)textPosition.Y, paints.LocationPaint);

      DrawStrokeAxisLabel(canvas, "X", textPosition, angle.ToRadian(), paints.LocationColor, false);

      textPosition = beginPosition + (Vector2d.UnitX * lineLength).Rotated((angle + 90).ToRadian());

      canvas.DrawLine((float)beginPosition.X, (float)beginPosition.Y,
        (float)textPosition.X, (float)textPosition.Y, paints.LocationPaint);

      // The Y label is rotated by the base angle, not the Y axis angle, and is drawn with isNormal
      // so it is centred horizontally above its point.
      DrawStrokeAxisLabel(canvas, "Y", textPosition, angle.ToRadian(), paints.LocationColor, true);
    }
        
    /// <summary>
    /// Draws a label at a fixed text scale of 20 / 7 * 8, about 22.9, that does not depend on the
    /// canvas scale. With isNormal it is centred horizontally and sits above the position;
    /// otherwise it starts at the position and is centred vertically on it.
    /// </summary>
    public void DrawStrokeAxisLabel(
      SKCanvas canvas, 
      string text, 
      Vector2d position,
      double angle,
      SKColor? color,
      bool isNormal = false)
    {
      var fs = 20.0 / 7.0;

      var matrix = Matrix3x2d.Identity;

      matrix *= Matrix3x2d.CreateScale(fs, fs);

      matrix *= Matrix3x2d.CreateScale(8, 8);

      matrix *= Matrix3x2d.CreateScale(1, -1);

      matrix *= Matrix3x2d.CreateRotation(angle);

      matrix *= Matrix3x2d.CreateTranslation(position.X, position.Y);

      color ??= paints.DefaultColor;

      using (var state = canvas.Snapshot(matrix.AsSKMatrix()))
      {
        var style = new Style { TextColor = color.Value };

        var tb = new TextBlock();

        tb.AddText(text, style);

        if (isNormal)
        {
          tb.Paint(canvas, new SKPoint(-(tb.MeasuredWidth / 2), -tb.MeasuredHeight), null);
          return;
        }

        tb.Paint(canvas, new SKPoint(0, -(tb.MeasuredHeight / 2)), null);
      }
    }
  }
}
