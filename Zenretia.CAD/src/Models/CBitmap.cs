using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;

using Zenretia.Dxf;

using Zenretia.Numerics;
using Zenretia.Geometrics;

using SkiaSharp;

namespace Zenretia.CAD.Models
{
    /// <summary>
    /// Picture frame whose outline is the rectangle at Location, rotated by Rotation degrees.
    /// IsFlipped changes only how points inside the picture map to the drawing (see DrawnPoint),
    /// not the outline.
    /// </summary>
    public class CBitmap : CFrame
    {
        private Vector2d location;
        private double width;
        private double height;
        private double rotation;
        private bool isFlipped;
        private SKBitmap bitmap;
        private SKPath skPath;
        private List<Vector2d> boundsPoints;

        [CategoryAttribute("Attribute")]
        [Display(Order = 11)]
        [Editable(false)]
        public Vector2d Location
        {
            get
            {
                return location;
            }

            set
            {
                // Assigning the value already held skips ahg.mik, so repeated sets with the same
                // value trigger no extra call. The other setters follow the same rule.
                if (location != value)
                {
                    location = value;
                    ahg.mik(this);
                }
            }
        }

        [CategoryAttribute("Attribute")]
        [Display(Order = 12)]
        [Editable(false)]
        public double Width
        {
            get
            {
                return width;
            }

            set
            {
                if (width != value)
                {
                    width = value;
                    ahg.mik(this);
                }
            }
        }

        [CategoryAttribute("Attribute")]
        [Display(Order = 13)]
        [Editable(false)]
        public double Height
        {
            get
            {
                return height;
            }

            set
            {
                if (height != value)
                {
                    height = value;
                    ahg.mik(this);
                }
            }
        }

        [CategoryAttribute("Attribute")]
        [Display(Order = 14)]
        [Editable(false)]
        public double Rotation
        {
            get
            {
                return rotation;
            }

            set
            {
                if (value != rotation)
                {
                    rotation = value;
                    ahg.mik(this);
                }
            }
        }

        [CategoryAttribute("Frame")]
        [Display(Name = "Flipped", Order = 5)]
        [Editable(false)]
        public bool IsFlipped
        {
            get
            {
                return isFlipped;
            }

            set
            {
                if (isFlipped != value)
                {
                    isFlipped = value;
                    ahg.mik(this);
                }
            }
        }

        [Browsable(false)]
        public SKBitmap Bitmap
        {
            get
            {
                return bitmap;
            }

            set
            {
                if (value != bitmap)
                {
                    // A null bitmap is ignored and the previous one is kept.
                    if (value == null)
                    {
                        return;
                    }
                    bitmap = value;
                    ahg.mik(this);
                }
            }
        }

        public double Length
        {
            get
            {
                // Corners 0 and 2 are opposite corners (origin and far corner), so this uses the
                // diagonal rather than one side.
                return yt.lrm(BoundsPoints[0], BoundsPoints[2]);
            }
        }

        public CBitmap()
        {
            InstanceHolder2903.trh(this, InstanceHolder4722.snb(DefaultContext.luo(), CLayerType.ChildBitmapFrame));
        }

        [Browsable(false)]
        public SKPath SKPath
        {
            get
            {
                // The path is built on first read and reused until InvalidateGeometry drops it.
                SKPath path = skPath;
                if (path == null)
                {
                    path = (skPath = CreatePath());
                }
                return path;
            }
        }

        private SKPath CreatePath()
        {
            SKPath path;
            using (SKPathBuilder builder = PathBuilderFactory.lto())
            {
                // The path visits the corners in BoundsPoints order, starting at the origin
                // corner.
                PathMoveToWriter.ltq(builder, SkPointConverter.lmw(BoundsPoints[0]));
                for (int i = 1; i < BoundsPoints.Count; i++)
                {
                    Vector2d point = BoundsPoints[i];
                    PathLineToWriter.ltu(builder, SkPointConverter.lmw(point));
                }
                ayz.nru(builder);
                path = PathBuilderFinisher.lue(builder);
            }
            return path;
        }

        protected internal override void InvalidateGeometry()
        {
            // Both caches are cleared together. CreatePath reads BoundsPoints, so keeping either
            // one would let the path and the corners disagree.
            skPath = null;
            boundsPoints = null;
            base.InvalidateGeometry();
        }

        public override BoundsD GetBounds()
        {
            return asy.nfr(BoundsPoints);
        }

        [Browsable(false)]
        public List<Vector2d> BoundsPoints
        {
            get
            {
                List<Vector2d> points = boundsPoints;
                if (points == null)
                {
                    points = (boundsPoints = GetCornerPoints().ToList<Vector2d>());
                }
                return points;
            }
        }

        /// <summary>
        /// Corners are yielded in order: origin, width corner, far corner, height corner.
        /// GetNearest edge indexes and Length depend on this order. Flip is not applied because
        /// mirroring x inside [0, Width] maps the rectangle onto itself. With Location (10,0),
        /// Width 4, Height 2 and Rotation 0, this gives (10,0), (14,0), (14,2), (10,2).
        /// </summary>
        private IEnumerable<Vector2d> GetCornerPoints()
        {
            Vector2d origin = Location;
            // Rotation is stored in degrees and converted only here and in DrawnPoint.
            double angle = ConsoleMessage.ToRadians(Rotation);
            Vector2d widthCorner = amy.mtu(origin, new Vector2d(Width, 0.0), angle);
            Vector2d farCorner = amy.mtu(origin, new Vector2d(Width, Height), angle);
            Vector2d heightCorner = amy.mtu(origin, new Vector2d(0.0, Height), angle);
            yield return origin;
            yield return widthCorner;
            yield return farCorner;
            yield return heightCorner;
        }

        protected override double GetArea()
        {
            // Rotation does not change the area. For example, Width 4 by Height 2 gives 8.
            return Width * Height;
        }

        public override CBitmap Clone(bool isPicking = false)
        {
            CBitmap clone = new CBitmap();
            StartWidthWriter.mri(clone, _isVisible);
            StartColorWriter.mrk(clone, _isLocked);
            LayerWriter.mro(clone, alu.mrm(this));
            EndWidthWriter.mrs(clone, alw.mrq(this));
            ThicknessWriter.mru(clone, tj.lgs(this));
            LineTypeSetter.mrw(clone, to.lhc(this));
            ahj.miq(clone, Location);
            clone.Width = Width;
            clone.Height = Height;
            ahk.mis(clone, Rotation);
            ahl.miu(clone, IsFlipped);
            InstanceHolder3033.tsi(clone, InstanceHolder3023.tsg(this));
            CircleRadiusWriter.msc(clone, amb.msa(this));
            CircleStartWriter.msg(clone, amd.mse(this));
            CircleEndWriter.msk(clone, amf.msi(this));
            CircleSweepWriter.mso(clone, amh.msm(this));
            CircleFlagWriter.mss(clone, amj.msq(this));
            CircleTagWriter.msw(clone, aml.msu(this));
            CBitmap result = clone;
            // A picking clone skips the two copies below.
            if (!isPicking)
            {
                SmoothFlagSetter.mta(result, amn.msy(this));
                amq.mte(result, amp.mtc(this));
            }
            return result;
        }

        public override bool IsDuplicate(CEntity entity, double tolerance = 0.0001)
        {
            // A bitmap is never reported as a duplicate of another entity.
            return false;
        }

        public override void Transform(Matrix3x2d m)
        {
            // Only Location is mapped through the matrix. Width, Height and Rotation keep their
            // values.
            Location = amw.mtq(Location, m);
        }

        public override void Translate(Vector2d v)
        {
            Location = Location + v;
        }

        public override void Rotate(Vector2d v, double r)
        {
            Location = amy.mtu(v, Location - v, r);
            // r is passed through lye before being added because Rotation is kept in degrees.
            Rotation = Rotation + AngleConverter.lye(r);
        }

        public override void Mirror(Vector2d v0, Vector2d v1)
        {
            // Both reflected points are taken before the flip toggles, so DrawnPoint still uses
            // the old flag.
            Vector2d origin = InstanceHolder0802.tbc(DrawnPoint(0.0, 0.0), v0, v1);
            Vector2d widthPoint = InstanceHolder0802.tbc(DrawnPoint(Width, 0.0), v0, v1);
            double lineAngle = AngleConverter.lye(RadianSelector.lre(v1 - v0));
            double mirroredRotation = IntConstants.DoubleConstant(17) * lineAngle - Rotation;
            // The flag must change before the choice below, which reads the new value. When the
            // result is flipped, the old width point becomes the new Location.
            IsFlipped = !IsFlipped;
            Vector2d newLocation = IsFlipped ? widthPoint : origin;
            Vector2d direction = IsFlipped ? origin - widthPoint : widthPoint - origin;
            Location = newLocation;
            // The angle of the reflected width edge is used. Only when that edge is not longer
            // than the threshold does the rotation fall back to the value computed from the mirror
            // line.
            Rotation = (VectorLength.lbn(ref direction) > IntConstants.DoubleConstant(9)) ? AngleConverter.lye(RadianSelector.lre(direction)) : mirroredRotation;
        }

        /// <summary>
        /// Maps a point given in picture coordinates to the drawing. When flipped, x is measured
        /// from the far side. With Width 4, Rotation 0, Location (10,0) and the flip set, (1,2)
        /// maps to (13,2).
        /// </summary>
        public Vector2d DrawnPoint(double x, double y)
        {
            Vector2d local = IsFlipped ? new Vector2d(Width - x, y) : new Vector2d(x, y);
            return amy.mtu(Location, local, ConsoleMessage.ToRadians(Rotation));
        }

        public override void Scale(double scale)
        {
            // Scales about the coordinate origin, not about Location. For example, factor 2 turns
            // Location (10,0) with Width 4 into (20,0) with Width 8.
            Location = Location * scale;
            Width = Width * scale;
            Height = Height * scale;
        }

        public void Scale(Vector2d scale)
        {
            Location = InstanceHolder390.owc(Location, scale);
            // X always scales Width and Y always scales Height, whatever the rotation.
            Width = Width * scale.X;
            Height = Height * scale.Y;
        }

        public override void SelectedGlobalTranslate(Vector2d v)
        {
            // All three selected-translate modes go through the same call for a bitmap.
            ane.mue(this, v);
        }

        public override void SelectedLocalTranslate(Vector2d v)
        {
            ane.mue(this, v);
        }

        public override void SelectedGradingTranslate(Vector2d v)
        {
            ane.mue(this, v);
        }

        public override bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint)
        {
            bool isStart;
            int lineIndex;
            ValueTuple<Vector2d, Vector2d> line;
            return GetNearest(position, maxDistance, out nearestPoint, out isStart, out line, out lineIndex);
        }

        public bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint, out bool isStart, out ValueTuple<Vector2d, Vector2d> line, out int lineIndex)
        {
            bool found = false;
            nearestPoint = null;
            line.Item1 = pr.kzh();
            line.Item2 = pr.kzh();
            lineIndex = -1;
            isStart = true;
            double nearestDistance = IntConstants.DoubleConstant(18);
            // Walks the four edges of the outline, in BoundsPoints order.
            for (int i = 0; i < BoundsPoints.Count; i++)
            {
                // Wraps so the last edge runs from the height corner back to the origin.
                int nextIndex = (i + 1) % BoundsPoints.Count;
                Vector2d segmentStart = BoundsPoints[i];
                Vector2d segmentEnd = BoundsPoints[nextIndex];
                if (!sj.ler(position, segmentStart, segmentEnd, maxDistance, out double _, out Vector2d? intersectionPoint, out Vector2d? _, out Vector2d? _, out double? _))
                {
                    continue;
                }
                if (intersectionPoint.HasValue)
                {
                    Vector2d offset = intersectionPoint.Value - position;
                    double distance = VectorLength.lbn(ref offset);
                    // The comparison is strict, so on equal distances the earlier edge is kept.
                    if (distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        found = true;
                        nearestPoint = intersectionPoint;
                        line.Item1 = segmentStart;
                        line.Item2 = segmentEnd;
                        lineIndex = i;
                    }
                }
            }
            if (found && nearestPoint.HasValue)
            {
                Vector2d v = line.Item1 - nearestPoint.Value;
                double startDistance = VectorLength.lbn(ref v);
                v = line.Item1 - line.Item2;
                // isStart stays true unless the hit lies farther from the edge start than this
                // fraction of the edge length.
                if (startDistance / VectorLength.lbn(ref v) > IntConstants.DoubleConstant(6))
                {
                    isStart = false;
                }
            }
            return found;
        }

        public override bool IsOverlapLine(CObject obj, double tolerance = 0.01)
        {
            return false;
        }

        public override bool IsInside(Vector2d v)
        {
            // Tested against the rotated four-corner outline, not the axis-aligned bounds.
            return InstanceHolder259.olz(BoundsPoints, v);
        }

        /// <summary>
        /// A bitmap carries no grading data, so it is returned unchanged and the grading updates
        /// below do nothing.
        /// </summary>
        public override CEntity InitializeGradingPositions()
        {
            return this;
        }

        public override void UpdateGrading(int sizeID)
        {
        }

        public override void UpdateGRules(CPosition position, int sampleIndex = -1)
        {
        }
    }
}
