/*
 * Creates SkiaSharp paints on first request and keeps them in two dictionaries, one for strokes
 * and one for fills, so repeated draws with the same color and line style reuse the same SKPaint
 * object. Solid strokes are keyed by the SKColor alone. Patterned strokes are keyed by a StrokeKey
 * of color, line kind and scale, and their paint carries a dash path effect built once when the
 * entry is created. Callers receive shared instances, so changing a returned paint changes it for
 * every later caller with the same key.
 */
#nullable disable
using System;
using System.Collections.Generic;

using SkiaSharp;

using Zenretia.CAD.Models;

namespace Zenretia.CAD.Painting
{
    /// <summary>
    /// Cache of SKPaint instances keyed by content, avoiding allocation and
    /// allowing PathEffect reuse across frames.
    /// </summary>
    public class CPaintCache
    {
        /// <summary>
        /// Holds two kinds of keys: boxed SKColor values for solid strokes and StrokeKey values for
        /// patterned ones. Boxed keys compare through Equals, and a StrokeKey never equals an
        /// SKColor, so the two kinds cannot collide.
        /// </summary>
        private readonly Dictionary<object, SKPaint> _strokeTx = new Dictionary<object, SKPaint>();
        private readonly Dictionary<object, SKPaint> _fillTx = new Dictionary<object, SKPaint>();
        public int Count
        {
            // Counts the cached entries in both dictionaries together.
            get { return _strokeTx.Count + _fillTx.Count; }
        }

        /// <summary>
        /// Empties both dictionaries, so the next Get call for any key builds a new paint.
        /// </summary>
        public void Clear()
        {
            _strokeTx.Clear();
            _fillTx.Clear();
        }

        /// <summary>
        /// Returns a cached stroke (solid) paint for the color.
        /// </summary>
        public SKPaint GetStroke(SKColor color)
        {
            var c = color;
            if(!_strokeTx.TryGetValue(c, out var p))
            {
                p = CreateStroke(color);
                _strokeTx[c] = p;
            }
            return p;
        }

        /// <summary>
        /// Returns a cached stroke paint for the color and line kind/scale.
        /// PathEffect instances are reused across calls via the cache.
        /// </summary>
        public SKPaint GetStroke(SKColor color, CLineType kind, float scale)
        {
            // Solid strokes go to the color-only entry, so the scale is ignored and a solid stroke
            // at any scale shares one paint.
            if(kind == CLineType.Solid)
            {
                return GetStroke(color);
            }
            // The float scale is part of the key exactly as given, so scales that differ even
            // slightly get separate paints and separate path effects.
            var k = new StrokeKey(color, kind, scale);
            if(!_strokeTx.TryGetValue(k, out var p))
            {
                p = CreateStroke(k);
                _strokeTx[k] = p;
            }
            return p;
        }

        /// <summary>
        /// Returns a cached filled paint for the solid color.
        /// </summary>
        public SKPaint GetFill(SKColor color)
        {
            var c = color;
            if(!_fillTx.TryGetValue(c, out var p))
            {
                p = CreateFill(color);
                _fillTx[c] = p;
            }
            return p;
        }

        public SKPaint StrokePaint(SKColor color) => GetStroke(color);

        public SKPaint GetPaint(SKColor color, CLineType kind, float scale) => GetStroke(color, kind, scale);

        public SKPaint FillPaint(SKColor color) => GetFill(color);

        /// <summary>
        /// Builds a new paint on every call without storing it in the cache.
        /// </summary>
        public static SKPaint CreateFill(SKColor color)
        {
            var paint = new SKPaint();
            paint.Style = SKPaintStyle.Fill;
            paint.IsAntialias = true;
            paint.Color = color;
            return paint;
        }

        public static SKPaint CreateStroke(SKColor color)
        {
            var paint = new SKPaint();
            paint.Style = SKPaintStyle.Stroke;
            paint.IsAntialias = true;
            paint.Color = color;
            return paint;
        }

        private static SKPaint CreateStroke(StrokeKey key)
        {
            var paint = new SKPaint();
            paint.Style = SKPaintStyle.Stroke;
            paint.IsAntialias = true;
            paint.Color = key.Color;
            paint.PathEffect = CreatePathEffect(key);
            return paint;
        }

        /// <summary>
        /// Interval lengths are divided by the scale, so they shrink as the scale grows; a scale of
        /// 0 gives infinite intervals. Each array alternates drawn and skipped lengths, and the
        /// phase of 1 shifts where the pattern starts. For example, Dashed at scale 2 gives t = 5
        /// and d = 15, so the interval array is {5, 15}: 5 units drawn, then 15 skipped.
        /// </summary>
        private static SKPathEffect CreatePathEffect(StrokeKey key)
        {
            var p = key.Scale;
            switch(key.LineType)
            {
                // GetStroke sends Solid to the color-only path before building a key, so this case
                // is only reached for a StrokeKey built directly with Solid. It gives a plain
                // stroke.
                case CLineType.Solid:
                    return null;
                case CLineType.Dotted:
                {
                    float t = 10.0f / p;
                    return SKPathEffect.CreateDash(new float[] { t, t }, 1.0f);
                }
                case CLineType.Dashed:
                {
                    float t = 10.0f / p;
                    float d = t * 3.0f;

                    return SKPathEffect.CreateDash(new float[] { t, d }, 1.0f);
                }
                case CLineType.LongDashed:
                {
                    float t = 20.0f / p;
                    float d = t * 3.0f;

                    return SKPathEffect.CreateDash(new float[] { t, d }, 1.0f);
                }
                // At scale 1 this gives t = 20, d = 40 and m = 60, so the interval array is {20,
                // 60, 40, 60}.
                case CLineType.DashSingleDotted:
                {
                    float t = 20.0f / p;
                    float d = t * 2.0f;
                    float m = t * 3.0f;
                    return SKPathEffect.CreateDash(new float[] { t, m, d, m }, 1.0f);
                }
                case CLineType.DashDoubleDotted:
                {
                    float t = 20.0f / p;
                    float d = t * 2.0f;
                    float m = t * 3.0f;
                    return SKPathEffect.CreateDash(new float[] { t, m, d, m, d, m }, 1.0f);
                }
            }
            // Any line kind not handled above gets no path effect and draws as a continuous
            // stroke.
            return null;
        }

        internal readonly struct StrokeKey : IEquatable<StrokeKey>
        {
            private readonly SKColor _color;
            private readonly CLineType _kind;
            private readonly float _scale;
            public StrokeKey(SKColor color, CLineType kind, float scale)
            {
                _color = color;
                _kind = kind;
                _scale = scale;
            }

            public SKColor Color
            {
                get { return _color; }
            }

            public CLineType LineType
            {
                get { return _kind; }
            }

            public float Scale
            {
                get { return _scale; }
            }

            public override bool Equals(object obj)
            {
                if(!(obj is StrokeKey kk))
                {
                    return false;
                }
                return Equals(kk);
            }

            /// <summary>
            /// Color, kind and scale must all match, and the scale is compared with exact float
            /// equality.
            /// </summary>
            public bool Equals(StrokeKey other)
            {
                if(_color != other._color)
                {
                    return false;
                }
                if(_kind != other._kind)
                {
                    return false;
                }
                return _scale == other._scale;
            }

            public static bool operator ==(StrokeKey left, StrokeKey right)
            {
                return left.Equals(right);
            }

            public static bool operator !=(StrokeKey left, StrokeKey right)
            {
                return !(left == right);
            }

            public override int GetHashCode()
            {
                // Combines the same three fields that Equals compares, so equal keys always
                // produce equal hash codes.
                return HashCode.Combine(_color, _kind, _scale);
            }
        }
    }
}
