/*
 * Defines bit flags for ten section kinds, one bit per kind, plus named unions that let a caller
 * select several kinds at once.
 */
using System;

namespace Zenretia.CAD.Picking
{
    [Flags()]
    public enum SectionType : int
    {
        None = 0,
        Point = 0x1,
        Line = 0x2,
        Curve = 0x4,
        Polyline = 0x8,
        Path = 0x10,
        /// <summary>
        /// Circle is 0x20 here but 0x8 in SegmentType, so casting a value between the two enums
        /// does not keep its member names.
        /// </summary>
        Circle = 0x20,
        Arc = 0x40,
        Text = 0x80,
        Symbol = 0x100,
        Bitmap = 0x200,
        LineCurve = Line | Curve,
        LinePolyline = Line | Polyline,
        LineText = Line | Text,
        LineCurvePolyline = Line | Curve | Polyline,
        LineCurvePolylinePath = Line | Curve | Polyline | Path,
        LineCurvePolylinePathArc = Line | Curve | Polyline | Path | Arc,
        LineCurvePolylinePathCircleArc = Line | Curve | Polyline | Path | Circle | Arc,
        LineCurvePolylinePathCircleArcPoint = Line | Curve | Polyline | Path | Circle | Arc | Point,
        LineCurvePolylinePathCircleArcText = Line | Curve | Polyline | Path | Circle | Arc | Text,
        LineCurvePolylinePathCircleArcTextSymbol = Line | Curve | Polyline | Path | Circle | Arc | Text | Symbol,
        /// <summary>
        /// All is 0x3FF, the union of the ten single bits, while None (0) matches nothing under a
        /// bitwise AND.
        /// </summary>
        All = Point | Line | Curve | Polyline | Path | Circle | Arc | Text | Symbol | Bitmap,
    }
}
