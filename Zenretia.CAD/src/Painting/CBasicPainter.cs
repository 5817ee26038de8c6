/*
 * Builds a CBasicPaints set and a fill paint coloured with its background. It then clears the
 * canvas with that colour and strokes entities with the set's stroke paint.
 */
using System.Collections.Generic;
using SkiaSharp;
using Zenretia.CAD.Models;

namespace Zenretia.CAD.Painting
{
    public class CBasicPainter : CBasePainter
    {
        private readonly CBasicPaints _Paints;
        private readonly SKPaint _BackgroundPaint;

        private CBasicPaints Paints => _Paints;
        private SKPaint BackgroundPaint => _BackgroundPaint;

        public CBasicPainter()
        {
            _Paints = new CBasicPaints();
            var paint = new SKPaint();
            paint.Style = SKPaintStyle.Fill;
            paint.IsAntialias = true;
            // SKColor is a struct, so the colour is copied here. A later change to the set's
            // Background does not reach this paint.
            paint.Color = _Paints.Background;
            _BackgroundPaint = paint;
        }

        public void DrawBackground(SKCanvas canvas)
        {
            // Only the colour is used. With the default transparent background, every pixel
            // becomes transparent.
            canvas.Clear(BackgroundPaint.Color);
        }

        public void DrawEntities(SKCanvas canvas, IEnumerable<CEntity> entities)
        {
            DrawStrokeEntities(canvas, entities, Paints.GetStroke());
        }
    }
}
