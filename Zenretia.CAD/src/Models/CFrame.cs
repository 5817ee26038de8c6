using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public abstract class CFrame : CEntity
    {
        private protected Vector2d RotatePointAroundBounds(Vector2d point, Vector2d lineStart, Vector2d lineEnd)
        {
            BoundsD bounds = aqn.naw(this);
            Vector2d center = yq.lrg(ref bounds);
            // The point keeps its offset from the bounds centre. It is moved by the same shift
            // that takes the centre to its image under tbc, and is not itself reflected.
            return InstanceHolder0802.tbc(center, lineStart, lineEnd) - (center - point);
        }

        private protected void RotateAroundBounds(double angle, Vector2d lineStart, Vector2d lineEnd)
        {
            var frame = this;
            var bounds = aqn.naw(this);
            cbu.pxn(frame, yq.lrg(ref bounds), -ConsoleMessage.ToRadians(angle) + ConsoleMessage.ToRadians(IntConstants.DoubleConstant(23) - angle));
            double num = AngleConverter.lye(RadianSelector.lre(lineStart - lineEnd));
            num %= IntConstants.DoubleConstant(62);
            num *= IntConstants.DoubleConstant(17);
            num -= IntConstants.DoubleConstant(62);
            if (num == 0.0)
            {
                return;
            }
            // Bounds are read again because the first rotation moved them. The second rotation is
            // skipped when the computed angle is zero.
            bounds = aqn.naw(this);
            cbu.pxn(this, yq.lrg(ref bounds), ConsoleMessage.ToRadians(num));
        }
    }
}
