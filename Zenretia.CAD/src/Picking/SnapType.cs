namespace Zenretia.CAD.Picking
{
    /// <summary>
    /// Values are exclusive, not flags: Divide equals Node | Intersection.
    /// </summary>
    public enum SnapType
    {
        None = 0,
        Node = 0x1,
        Intersection = 0x2,
        Divide = 0x3,
        Near = 0x4,
        /// <summary>
        /// A point with known value such as center of circle, beginning of arc.
        /// </summary>
        Point = 0x5,
        Center = 0x6,
        Vertex = 0x7,
        InsideIntersection = 0x8,
        AnchorEnd = 0x9,
        Horizontal = 0xA,
        Vertical = 0xB,
    }
}
