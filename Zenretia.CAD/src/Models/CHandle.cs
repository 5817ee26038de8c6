/*
 * CHandle is a positioned grip tied to an entity, and it carries visibility, lock, layer,
 * clipping, media and image-mask settings together with a list of grading rules. Clone rebuilds
 * this state on a new handle for another entity, and it can leave out the heavier image-mask data.
 * Mirror changes only the grading rules. Owner, Target and TakeEntity all read and write the same
 * Entity.
 */
using System;
using System.Linq;
using Zenretia.Common;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public class CHandle : CPosition
    {
        public CEntity Entity { get; set; }
        public override Vector2d Position 
        { 
            get; 
            set;
        }

        public CHandle(CEntity entity, Vector2d position)
        {
            Entity = entity;
            Position = position;
        }

        public CHandle Clone(CEntity entity, bool isPicking = false)
        {
            // Each grading rule is copied into a new CGRule because Mirror changes X and Y in
            // place. If the clone shared rules with its source, mirroring one handle would also
            // change the other.
            var e = new CHandle(entity, Position)
            {
                _isVisible = _isVisible,
                _isLocked = _isLocked,
                _pickingColor = _pickingColor,
                _lineTypeScale = _lineTypeScale,
                GRules = GRules.Select(r => new CGRule() { Type = r.Type, X = r.X, Y = r.Y }).ToList(),
                LayerName = LayerName,
                ClipMode = ClipMode,
                ClipGeometry = ClipGeometry,
                MediaAnchor = MediaAnchor,
                MediaScale = MediaScale,
                MediaOffset = MediaOffset,
                ImageMaskPolygon = ImageMaskPolygon
            };
            // A picking clone (isPicking true) leaves ImageMaskGeometry and ImageMask at null. It
            // still gets ImageMaskPolygon.
            if (!isPicking)
            {
                e.ImageMaskGeometry = ImageMaskGeometry;
                e.ImageMask = ImageMask;
            }
            return e;
        }

        public virtual void Mirror(Vector2d v0, Vector2d v1)
        {
            // from and to are unit vectors along the line v0–v1 that point in opposite directions.
            // Both are passed to every X and Y of the rules.
            var from = (v0 - v1).Normalize();
            var to = (v1 - v0).Normalize();

            // Only the grading vectors are reflected; Position is unchanged.
            GRules.ForEach(m =>
            {
                m.X = m.X.Mirror(from, to);
                m.Y = m.Y.Mirror(from, to);
            });
        }

        private SkiaSharp.SKColor? _pickingColor;
        private double _lineTypeScale;

        public object? ClipMode { get; set; }
        public object? ClipGeometry { get; set; }
        public Vector2d MediaAnchor { get; set; }
        public Vector2d MediaScale { get; set; }
        public Vector2d MediaOffset { get; set; }
        public List<Vector2d>? ImageMaskPolygon { get; set; }
        public object? ImageMaskGeometry { get; set; }
        public object? ImageMask { get; set; }

        /// <summary>
        /// This constructor leaves Entity null and Position at its default value until a caller
        /// sets them.
        /// </summary>
        public CHandle()
        {
        }

        /// <summary>
        /// The entity the handle belongs to, under the other names its callers use.
        /// </summary>
        public CEntity Owner { get => Entity; set => Entity = value; }
        public CEntity Target { get => Entity; set => Entity = value; }
        public CEntity TakeEntity() => Entity;

        /// <summary>
        /// The grading handle that the other handles of its entity are graded against.
        /// </summary>
        public bool IsBase { get; set; }
        public bool IsOpen { get; set; }
        public bool IsMethodAnchor { get; set; }

        /// <summary>
        /// The position of a handle that is not placed yet.
        /// </summary>
        public static Vector2d Unique() => Vector2d.PositiveInfinity;
    }
}
