/*
 * Base for framed entities, with helpers that reposition a frame relative to a line using the
 * centre of its current bounds.
 */
using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public abstract class CFrame : CEntity
    {
        private protected Vector2d RotatePointAroundBounds(Vector2d point, Vector2d lineStart, Vector2d lineEnd)
        {
            BoundsD bounds = this.GetBounds();
            Vector2d center = bounds.Center();
            // Mirrors only the bounds centre and keeps the point's offset from it, so the point is
            // translated with the centre rather than reflected.
            return center.Mirror(lineStart, lineEnd) - (center - point);
        }

        private protected void RotateAroundBounds(double angle, Vector2d lineStart, Vector2d lineEnd)
        {
            var frame = this;
            var bounds = this.GetBounds();
            // Turns the frame about its bounds centre by a combined angle built from IntConstants
            // and the given angle.
            frame.Rotate(bounds.Center(), -angle.ToRadian() + (IntConstants.DoubleConstant(23) - angle).ToRadian());
            double num = (lineStart - lineEnd).Angle().ToDegree();
            num %= IntConstants.DoubleConstant(62);
            num *= IntConstants.DoubleConstant(17);
            num -= IntConstants.DoubleConstant(62);
            if (num == 0.0)
            {
                return;
            }
            // Bounds are read again because the first rotation moved them.
            bounds = this.GetBounds();
            this.Rotate(bounds.Center(), num.ToRadian());
        }
    }
}
