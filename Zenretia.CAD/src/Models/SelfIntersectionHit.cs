using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    /// <summary>
    /// Represents an immutable geometric self-intersection result between
    /// two segments in a <see cref="CPath"/>.
    /// </summary>
    /// <param name="SegmentA">The first participating segment.</param>
    /// <param name="SegmentB">The second participating segment.</param>
    /// <param name="Position">The intersection position.</param>
    /// <param name="Kind">The classification of the intersection event.</param>
    public readonly record struct SelfIntersectionHit(
        CSegment SegmentA,
        CSegment SegmentB,
        Zenretia.Numerics.Vector2d Position,
        SelfIntersectionKind Kind)
    {
        /// <summary>
        /// Gets the first participating segment.
        /// </summary>
        public CSegment SegmentA { get; init; } = SegmentA;
        /// <summary>
        /// Gets the second participating segment.
        /// </summary>
        public CSegment SegmentB { get; init; } = SegmentB;
        /// <summary>
        /// Gets the intersection position.
        /// </summary>
        public Zenretia.Numerics.Vector2d Position { get; init; } = Position;
        /// <summary>
        /// Gets the classification of the intersection event.
        /// </summary>
        public SelfIntersectionKind Kind { get; init; } = Kind;

        /// <summary>
        /// Gets the start position of the overlap range between the two segments.
        /// Defaults to <see cref="Position"/>.
        /// </summary>
        public Zenretia.Numerics.Vector2d SpanStart { get; init; } = Position;
        /// <summary>
        /// Gets the end position of the overlap range between the two segments.
        /// Defaults to <see cref="Position"/>.
        /// </summary>
        public Zenretia.Numerics.Vector2d SpanEnd { get; init; } = Position;

        /// <summary>
        /// The self-intersections of the path.
        /// </summary>
        public static List<SelfIntersectionHit> GetHits(CPath path) => path.FindSelfIntersections();
    }
}
