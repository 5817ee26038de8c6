/*
 * Draws CAD model entities onto a SkiaSharp canvas with a paint chosen by the caller, and times
 * each paint pass. Start counts a pass and restarts the stopwatch, and Stop halts it, so PaintTime
 * reports the latest pass once both have run. DrawStrokeEntities sends each entity through a type
 * switch to a drawing method for its kind. Symbols feed their child entities back through that
 * same switch. Text and labels are laid out as RichTextKit text blocks under a pushed matrix.
 */
using SkiaSharp;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using Topten.RichTextKit;

namespace Zenretia.CAD.Painting
{
    public abstract class CBasePainter
    {
        private readonly Stopwatch _Stopwatch;
        private int _PaintCount;

        protected CBasePainter()
        {
            _Stopwatch = new Stopwatch();
        }

        public Stopwatch Stopwatch => _Stopwatch;

        public int PaintCount { get => _PaintCount; private set => _PaintCount = value; }

        public long PaintTime => _Stopwatch.ElapsedMilliseconds;

        /// <summary>
        /// Reset before Start makes each pass time from zero rather than adding onto earlier
        /// passes.
        /// </summary>
        public void Start()
        {
            PaintCount++;
            Stopwatch.Reset();
            Stopwatch.Start();
        }

        public void Stop()
        {
            _Stopwatch.Stop();
        }

        public void DrawStrokeEntities(SKCanvas canvas, IEnumerable<CEntity> entities, SKPaint paint)
        {
            foreach (var entity in entities)
            {
                DrawStrokeEntity(canvas, entity, paint);
            }
        }

        public void DrawStrokeEntity(SKCanvas canvas, CEntity entity, SKPaint paint)
        {
            // An entity of any type not matched below falls through and draws nothing.
            switch (entity)
            {
                case CPath path: DrawStrokePath(canvas, path, paint); break;
                case CCircle circle: DrawStrokeCircle(canvas, circle, paint); break;
                case Arc arc: DrawStrokeArc(canvas, arc, paint); break;
                case CText text: DrawStrokeText(canvas, text, paint); break;
                case CSymbol symbol: DrawStrokeSymbol(canvas, symbol, paint); break;
                case CBitmap bitmap: DrawStrokeBitmap(canvas, bitmap, paint); break;
            }
        }

        public void DrawStrokePath(SKCanvas canvas, CPath path, SKPaint paint)
        {
            // A path holding the shared empty sentinel is skipped by reference comparison.
            if (path.SKPath == CPath.EmptySKPath) return;
            canvas.DrawPath(path.SKPath, paint);
        }

        public void DrawStrokeCircle(SKCanvas canvas, CCircle circle, SKPaint paint)
        {
            canvas.DrawCircle(circle.Center.ToSKPoint(), (float)circle.Radius, paint);
        }

        public void DrawStrokeArc(SKCanvas canvas, Arc arc, SKPaint paint)
        {
            var rect = arc.Oval().ToSKRect();
            // The angles come from the arc in degrees. Passing false for useCenter strokes only
            // the curve, without lines back to the centre.
            canvas.DrawArc(rect, (float)arc.StartAngle, (float)arc.SweepAngle, false, paint);
        }

        public void DrawStrokeText(SKCanvas canvas, CText text, SKPaint paint)
        {
            if (string.IsNullOrWhiteSpace(text.Value)) return;
            // Set the matrix before drawing the text.
            var matrix = text.Matrix.ToSKMatrix();
            using (var count = canvas.PushMatrix(matrix))
            {
                // Create the root Text Block. All the text we want to draw is contained in this.
                var block = text.ToTextBlock(paint.Color);
                // Painting at y = -MeasuredHeight puts the block's bottom edge on the local
                // origin. For example, a block 20 tall spans y = -20 to 0, above the anchor.
                block.Paint(canvas, new SKPoint(0, -block.MeasuredHeight));
            }
        }

        public void DrawStrokeName(SKCanvas canvas, string text, Vector2d position, double angle, SKPaint paint)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            var matrix = Matrix3x2d.Identity;
            // The three translations add up to an offset of (6 - 12 + 0, 6 - 12 - 6) = (-6, -12).
            // That offset is composed before the rotation by angle and the move to position.
            matrix = matrix * Matrix3x2d.CreateTranslation(6.0d, 6.0d);
            matrix = matrix * Matrix3x2d.CreateTranslation(-12.0d, -12.0d);
            matrix = matrix * Matrix3x2d.CreateTranslation(0.0d, -6.0d);
            matrix = matrix * Matrix3x2d.CreateRotation(angle);
            matrix = matrix * Matrix3x2d.CreateTranslation(position.X, position.Y);
            using (var count = canvas.PushMatrix(matrix.ToSKMatrix()))
            {
                var style = new Style();
                style.TextColor = paint.Color;
                var block = new TextBlock();
                block.AddText(text, style);
                // The origin (-width / 2, -height) centres the text on the anchor and sits it
                // above. A block 40 wide and 10 tall spans (-20, -10) to (20, 0).
                block.Paint(canvas, new SKPoint(-block.MeasuredWidth / 2.0f, -block.MeasuredHeight));
            }
        }

        public void DrawStrokeValue(SKCanvas canvas, string text, Vector2d position, SKPaint paint)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            var matrix = Matrix3x2d.Identity;
            // These offsets sum to (6 - 24 + 0, 6 - 24 - 6) = (-18, -24). With no rotation, the
            // value text stays axis-aligned.
            matrix = matrix * Matrix3x2d.CreateTranslation(6.0d, 6.0d);
            matrix = matrix * Matrix3x2d.CreateTranslation(-24.0d, -24.0d);
            matrix = matrix * Matrix3x2d.CreateTranslation(0.0d, -6.0d);
            matrix = matrix * Matrix3x2d.CreateTranslation(position.X, position.Y);
            using (var count = canvas.PushMatrix(matrix.ToSKMatrix()))
            {
                var style = new Style();
                style.TextColor = paint.Color;
                var block = new TextBlock();
                block.AddText(text, style);
                // Halving both sizes centres the block on the anchor in both directions.
                block.Paint(canvas, new SKPoint(-block.MeasuredWidth / 2.0f, -block.MeasuredHeight / 2.0f));
            }
        }

        public void DrawStrokeSymbol(SKCanvas canvas, CSymbol symbol, SKPaint paint)
        {
            // Children go back through DrawStrokeEntity, so nested symbols recurse to any depth,
            // all drawn with the same paint.
            foreach (var path in symbol.Entities)
            {
                DrawStrokeEntity(canvas, path, paint);
            }
        }

        public void DrawStrokeBitmap(SKCanvas canvas, CBitmap bitmap, SKPaint paint)
        {
            // With a null bitmap nothing is drawn, not even the outline.
            if (bitmap.Bitmap != null)
            {
                // Restoring on dispose keeps the translate and rotation from affecting the outline or
                // later draws.
                using (var count = new SKAutoCanvasRestore(canvas))
                {
                    canvas.Translate((float)bitmap.Location.X, (float)bitmap.Location.Y);
                    canvas.RotateDegrees((float)bitmap.Rotation);
                    var sampling = new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None);
                    // The image is drawn at the translated origin, so Location marks its corner
                    // and Rotation turns it about that corner.
                    canvas.DrawBitmap(bitmap.Bitmap, 0.0f, 0.0f, sampling, null);
                }
                // The outline is drawn after the restore, outside the translate and rotation. A
                // null paint draws only the image.
                if (!bitmap.Bounds.IsEmpty && paint != null)
                {
                    canvas.DrawPath(bitmap.SKPath, paint);
                }
            }
        }

        public void DrawStrokeSegment(SKCanvas canvas, CSegment segment, SKPaint paint)
        {
            if (segment.SKPath == CPath.EmptySKPath) return;
            canvas.DrawPath(segment.SKPath, paint);
        }

        public void DrawStrokeEdge(SKCanvas canvas, CEdge edge, SKPaint paint)
        {
            var vectors = edge.FlattenPoints;
            var points = vectors.Select(v => v.ToSKPoint()).ToArray();
            if (points.Length >= 2)
            {
                // Polygon mode joins consecutive points with line segments. Fewer than two points
                // give no segment, so that case is skipped.
                canvas.DrawPoints(SKPointMode.Polygon, points, paint);
            }
        }

        public void DrawDotCircle(SKCanvas canvas, CCircle circle, SKPaint paint)
        {
            // The dot size comes from the constant 3 passed through ConvertPixelsToMM, not from
            // circle.Radius.
            var pointSize = canvas.ConvertPixelsToMM(3.0f);
            canvas.DrawCircle(circle.Center.ToSKPoint(), pointSize, paint);
            canvas.DrawCircle(circle.Center.ToSKPoint(), pointSize, paint);
        }
    }
}
