/*
 * Places a raster image in a drawing as a rotated rectangle: Location is one corner, and Width and
 * Height run along axes turned by Rotation degrees. IsFlipped changes which side local x is
 * measured from. The four corner points and the SkiaSharp outline built from them are computed
 * lazily and cached. Every geometry setter clears both caches through InvalidateGeometry, so
 * bounds, hit tests and drawing are rebuilt from the current values on next access. Move, rotate,
 * mirror and scale work by changing only these few values and leave the pixel data untouched.
 */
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
    public class CBitmap : CFrame
    {
        private Vector2d location;
        private double width;
        private double height;
        private double rotation;
        private bool isFlipped;
        private SKBitmap bitmap;
        /// <summary>
        /// Cached closed outline; null means it is rebuilt from BoundsPoints on the next read of
        /// SKPath.
        /// </summary>
        private SKPath skPath;
        /// <summary>
        /// Cached corners in the order origin, width corner, far corner, height corner; null until
        /// BoundsPoints is read.
        /// </summary>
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
                // Assigning the value already held skips InvalidateGeometry, so repeated sets with the same
                // value trigger no extra call. The other setters follow the same rule.
                if (location != value)
                {
                    location = value;
                    this.InvalidateGeometry();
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
                    this.InvalidateGeometry();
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
                    this.InvalidateGeometry();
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
                    this.InvalidateGeometry();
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
                    this.InvalidateGeometry();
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
                    // A null assignment is ignored, so the previous image and the cached geometry
                    // are kept.
                    if (value == null)
                    {
                        return;
                    }
                    bitmap = value;
                    this.InvalidateGeometry();
                }
            }
        }

        public double Length
        {
            get
            {
                // Diagonal from Location to the far corner; for example, Width 3 and Height 4 give
                // 5 at any rotation.
                return Vector2d.Distance(BoundsPoints[0], BoundsPoints[2]);
            }
        }

        public CBitmap()
        {
            // New instances start on the layer the layer group holds for child bitmap frames;
            // Clone overwrites it afterwards.
            this.Layer = CLayerGroup.Instance[CLayerType.ChildBitmapFrame];
        }

        [Browsable(false)]
        public SKPath SKPath
        {
            get
            {
                SKPath path = skPath;
                if (path == null)
                {
                    // Built once and reused until InvalidateGeometry clears the field.
                    path = (skPath = CreatePath());
                }
                return path;
            }
        }

        private SKPath CreatePath()
        {
            SKPath path;
            using (SKPathBuilder builder = new SKPathBuilder())
            {
                // Traces the corners in BoundsPoints order and closes back to the first, giving
                // one quadrilateral.
                builder.MoveTo(BoundsPoints[0].ToSKPoint());
                for (int i = 1; i < BoundsPoints.Count; i++)
                {
                    Vector2d point = BoundsPoints[i];
                    builder.LineTo(point.ToSKPoint());
                }
                builder.Close();
                path = builder.Detach();
            }
            return path;
        }

        protected internal override void InvalidateGeometry()
        {
            // Both caches must be dropped together so that the outline and the corner list never
            // describe different rectangles.
            skPath = null;
            boundsPoints = null;
            base.InvalidateGeometry();
        }

        public override BoundsD GetBounds()
        {
            return BoundsPoints.GetBounds();
        }

        [Browsable(false)]
        public List<Vector2d> BoundsPoints
        {
            get
            {
                List<Vector2d> points = boundsPoints;
                if (points == null)
                {
                    // ToList materializes the lazy iterator once, so GetCornerPoints runs only
                    // after an invalidation.
                    points = (boundsPoints = GetCornerPoints().ToList<Vector2d>());
                }
                return points;
            }
        }

        private IEnumerable<Vector2d> GetCornerPoints()
        {
            Vector2d origin = Location;
            // Rotation is stored in degrees and converted here; IsFlipped plays no part, so the
            // outline is the same flipped or not.
            double angle = Rotation.ToRadian();
            // Each offset from Location is turned by the same angle, so the rectangle rotates
            // about its Location corner.
            Vector2d widthCorner = origin.Rotate(new Vector2d(Width, 0.0), angle);
            Vector2d farCorner = origin.Rotate(new Vector2d(Width, Height), angle);
            Vector2d heightCorner = origin.Rotate(new Vector2d(0.0, Height), angle);
            yield return origin;
            yield return widthCorner;
            yield return farCorner;
            yield return heightCorner;
        }

        protected override double GetArea()
        {
            // Uses the unrotated size, so the area does not depend on Rotation.
            return Width * Height;
        }

        public override CBitmap Clone(bool isPicking = false)
        {
            CBitmap clone = new CBitmap();
            clone.IsVisible = _isVisible;
            clone.IsLocked = _isLocked;
            clone.Layer = this.Layer;
            clone.LayerID = this.LayerID;
            clone.LineWeight = this.LineWeight;
            clone.LineType = this.LineType;
            // Each value goes through its setter, so the clone gets its own empty caches; the
            // SKBitmap object itself is shared, not copied.
            clone.Location = Location;
            clone.Width = Width;
            clone.Height = Height;
            clone.Rotation = Rotation;
            clone.IsFlipped = IsFlipped;
            clone.Bitmap = this.Bitmap;
            clone.Color = this.Color;
            clone.CommonType = this.CommonType;
            clone.LineTypeName = this.LineTypeName;
            clone.LayerName = this.LayerName;
            clone.ColorNumber = this.ColorNumber;
            clone.Ext = this.Ext;
            CBitmap result = clone;
            // A picking clone keeps its default Handle and LineNumber and so is not tied to the
            // source entity's identity.
            if (!isPicking)
            {
                result.Handle = this.Handle;
                result.LineNumber = this.LineNumber;
            }
            return result;
        }

        public override bool IsDuplicate(CEntity entity, double tolerance = 0.0001)
        {
            return false;
        }

        public override void Transform(Matrix3x2d m)
        {
            // Only the anchor corner is mapped; Width, Height and Rotation stay as they were, so a
            // matrix that rotates or scales moves the image without turning or resizing it.
            Location = Location.Transform(m);
        }

        public override void Translate(Vector2d v)
        {
            Location = Location + v;
        }

        public override void Rotate(Vector2d v, double r)
        {
            // Rotates the anchor about v by r radians and adds the same turn, in degrees, to
            // Rotation.
            Location = v.Rotate(Location - v, r);
            Rotation = Rotation + r.ToDegree();
        }

        public override void Mirror(Vector2d v0, Vector2d v1)
        {
            // Both drawn points are taken before IsFlipped toggles, so they use the old
            // orientation.
            Vector2d origin = DrawnPoint(0.0, 0.0).Mirror(v0, v1);
            Vector2d widthPoint = DrawnPoint(Width, 0.0).Mirror(v0, v1);
            double lineAngle = (v1 - v0).Angle().ToDegree();
            // Fallback angle from the mirror line and the current rotation, used only when the
            // mirrored width edge is too short to give a direction.
            double mirroredRotation = IntConstants.DoubleConstant(17) * lineAngle - Rotation;
            IsFlipped = !IsFlipped;
            // After toggling, the anchor moves to the mirrored end that DrawnPoint treats as local
            // x 0 in the new state, and the direction points along the image's width.
            Vector2d newLocation = IsFlipped ? widthPoint : origin;
            Vector2d direction = IsFlipped ? origin - widthPoint : widthPoint - origin;
            Location = newLocation;
            // The direction vector must exceed the IntConstants threshold to be trusted; otherwise
            // the fallback angle is used.
            Rotation = (direction.Length > IntConstants.DoubleConstant(9)) ? direction.Angle().ToDegree() : mirroredRotation;
        }

        public Vector2d DrawnPoint(double x, double y)
        {
            // When flipped, x is measured from the far side; for example, Width 10 and x 2 give
            // local x 8.
            Vector2d local = IsFlipped ? new Vector2d(Width - x, y) : new Vector2d(x, y);
            return Location.Rotate(local, Rotation.ToRadian());
        }

        public override void Scale(double scale)
        {
            // Scales about the world origin, so the anchor moves as well as the size changing;
            // Rotation is unchanged.
            Location = Location * scale;
            Width = Width * scale;
            Height = Height * scale;
        }

        public void Scale(Vector2d scale)
        {
            Location = Location * scale;
            // Width and Height are scaled along the image's own axes even when Rotation is not
            // zero.
            Width = Width * scale.X;
            Height = Height * scale.Y;
        }

        public override void SelectedGlobalTranslate(Vector2d v)
        {
            // Global, local and grading moves all reduce to a plain translation for a bitmap.
            this.Translate(v);
        }

        public override void SelectedLocalTranslate(Vector2d v)
        {
            this.Translate(v);
        }

        public override void SelectedGradingTranslate(Vector2d v)
        {
            this.Translate(v);
        }

        public override bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint)
        {
            bool isStart;
            int lineIndex;
            ValueTuple<Vector2d, Vector2d> line;
            // Keeps only the hit and discards which edge was hit and where on it.
            return GetNearest(position, maxDistance, out nearestPoint, out isStart, out line, out lineIndex);
        }

        public bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint, out bool isStart, out ValueTuple<Vector2d, Vector2d> line, out int lineIndex)
        {
            bool found = false;
            nearestPoint = null;
            line.Item1 = Vector2d.Zero;
            line.Item2 = Vector2d.Zero;
            lineIndex = -1;
            // With no hit, the outputs stay as nearestPoint null, zero line ends, lineIndex -1 and
            // isStart true.
            isStart = true;
            // Only hits closer than this starting distance can be kept.
            double nearestDistance = IntConstants.DoubleConstant(18);
            for (int i = 0; i < BoundsPoints.Count; i++)
            {
                // The modulo wraps the last corner back to the first, so all four edges are
                // tested, the last running from the height corner to Location.
                int nextIndex = (i + 1) % BoundsPoints.Count;
                Vector2d segmentStart = BoundsPoints[i];
                Vector2d segmentEnd = BoundsPoints[nextIndex];
                if (!position.GetNearest(segmentStart, segmentEnd, maxDistance, out double _, out Vector2d? intersectionPoint, out Vector2d? _, out Vector2d? _, out double? _))
                {
                    continue;
                }
                if (intersectionPoint.HasValue)
                {
                    Vector2d offset = intersectionPoint.Value - position;
                    double distance = offset.Length;
                    if (distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        found = true;
                        nearestPoint = intersectionPoint;
                        line.Item1 = segmentStart;
                        line.Item2 = segmentEnd;
                        // lineIndex is the index of the edge's first corner, so 0 is the
                        // Location-to-width-corner edge.
                        lineIndex = i;
                    }
                }
            }
            if (found && nearestPoint.HasValue)
            {
                Vector2d v = line.Item1 - nearestPoint.Value;
                double startDistance = v.Length;
                v = line.Item1 - line.Item2;
                // isStart becomes false when the hit's distance from the edge start, as a fraction
                // of the edge length, exceeds the IntConstants threshold.
                if (startDistance / v.Length > IntConstants.DoubleConstant(6))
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
            // Containment is tested against the rotated corner polygon, not the axis-aligned
            // bounds.
            return BoundsPoints.ContainsPoint(v);
        }

        public override CEntity InitializeGradingPositions()
        {
            // Grading leaves a bitmap as it is, so the entity itself is returned and the update
            // methods below change nothing.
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
