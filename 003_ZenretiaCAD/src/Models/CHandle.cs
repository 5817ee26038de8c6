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

        /// <summary>
        /// Each graphic rule is copied into a new CGRule, so mirroring the copy leaves this
        /// handle's rules unchanged.
        /// </summary>
        public CHandle Clone(CEntity entity, bool isPicking = false)
        {
            var e = new CHandle(entity, Position)
            {
                _isVisible = _isVisible,
                _isLocked = _isLocked,
                _pickingColor = _pickingColor,
                _lineTypeScale = _lineTypeScale,
                GraphicRules = GraphicRules.Select(r => new CGRule() { Weight = r.Weight, LineType = r.LineType, CColor = r.CColor }).ToList(),
                LayerName = LayerName,
                ClipMode = ClipMode,
                ClipGeometry = ClipGeometry,
                MediaAnchor = MediaAnchor,
                MediaScale = MediaScale,
                MediaOffset = MediaOffset,
                ImageMaskPolygon = ImageMaskPolygon
            };
            // Picking copies leave ImageMaskGeometry and ImageMask unset.
            if (!isPicking)
            {
                e.ImageMaskGeometry = ImageMaskGeometry;
                e.ImageMask = ImageMask;
            }
            return e;
        }

        public virtual void Mirror(Vector2d v0, Vector2d v1)
        {
            // from and to are opposite unit directions along the mirror line.
            var from = (v0 - v1).Normalize();
            var to = (v1 - v0).Normalize();

            // Only line type and colour are reflected; Position is unchanged.
            GraphicRules.ForEach(m =>
            {
                m.LineType = m.LineType.Mirror(from, to);
                m.CColor = m.CColor.Mirror(from, to);
            });
        }
    }
}
