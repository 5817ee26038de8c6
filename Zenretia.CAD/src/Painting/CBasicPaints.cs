/*
 * Holds a background colour and default stroke and fill paints, and hands them out through virtual
 * getters. In this class, every stroke getter returns the one Default paint and every fill getter
 * returns the one DefaultFill paint. The getters ignore any canvas, object, colour or path-effect
 * argument they are given. Reset, run from the constructor, builds the paints and sets the
 * background to transparent.
 */
using SkiaSharp;
using Zenretia.CAD.Models;

namespace Zenretia.CAD.Painting
{
    public class CBasicPaints
    {
        private readonly CPaintCache _Cache;
        private SKColor _Background;
        private SKPaint _Default;
        private SKPaint _DefaultFill;

        public CBasicPaints()
        {
            _Cache = new CPaintCache();
            // Reset is virtual, so an override runs here before the derived constructor body has
            // run.
            Reset();
        }

        public CPaintCache Cache => _Cache;
        protected internal SKColor Background { get => _Background; set => _Background = value; }
        protected internal SKPaint Default { get => _Default; set => _Default = value; }
        protected internal SKPaint DefaultFill { get => _DefaultFill; set => _DefaultFill = value; }

        /// <summary>
        /// Each call creates new paint objects. Paints handed out earlier keep referring to the old
        /// instances.
        /// </summary>
        public virtual void Reset()
        {
            Background = SKColors.Transparent;
            Default = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                IsAntialias = true,
                Color = SKColors.Black,
                PathEffect = null
            };
            DefaultFill = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                IsAntialias = true,
                Color = SKColors.Black,
                PathEffect = null
            };
        }

        public virtual SKPaint GetStroke(SKCanvas canvas, CObject @object)
        {
            return Default;
        }

        public virtual SKPaint GetNotchStroke(SKCanvas canvas, CNotch notch)
        {
            return Default;
        }

        /// <summary>
        /// The color and pathEffect arguments are ignored. The returned paint is the same instance
        /// given to every caller, so changing it affects all of them.
        /// </summary>
        public virtual SKPaint GetStroke(SKColor? color = null, SKPathEffect pathEffect = null)
        {
            return Default;
        }

        public virtual SKPaint GetSnapStroke(SKColor? color = null, SKPathEffect pathEffect = null)
        {
            return Default;
        }

        public virtual SKPaint GetFill(CObject @object)
        {
            return DefaultFill;
        }

        public virtual SKPaint GetFill(SKColor? color = null, SKPathEffect pathEffect = null)
        {
            return DefaultFill;
        }

        public virtual SKPaint GetSnapFill(SKColor? color = null, SKPathEffect pathEffect = null)
        {
            return DefaultFill;
        }

        public virtual SKPaint GetWorldOrign()
        {
            return Default;
        }

        public virtual SKPaint GetViewCenter()
        {
            return Default;
        }
    }
}
