/*
 * Defines bit flags for eight segment kinds, one bit each, plus named unions for selecting several
 * at once; All is 0xFF.
 */
using System;

namespace Zenretia.CAD.Picking
{
    [Flags()]
    public enum SegmentType : int
    {
        None = 0,
        Point = 0x1,
        Line = 0x2,
        Curve = 0x4,
        /// <summary>
        /// Circle here has the same value, 0x8, as SectionType.Polyline.
        /// </summary>
        Circle = 0x8,
        Arc = 0x10,
        Text = 0x20,
        Symbol = 0x40,
        Bitmap = 0x80,
        LineCurve = Line | Curve,
        LineCurveArc = Line | Curve | Arc,
        CurveCircleArc = Curve | Circle | Arc,
        LineCurveCircleArc = Line | Curve | Circle | Arc,
        PointLineCurveCircleArc = Point | Line | Curve | Circle | Arc,
        All = Point | Line | Curve | Circle | Arc | Text | Symbol | Bitmap,
    }
}
