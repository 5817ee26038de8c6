using NetTopologySuite.Geometries;

namespace Zenretia.Geometrics
{
    public sealed class CoordinateToleranceComparer : IEqualityComparer<Coordinate>
    {
        public bool Equals(Coordinate? a, Coordinate? b)
        {
            if (a == null || b == null)
                return false;

            return Math.Abs(a.X - b.X) < .0001 && Math.Abs(a.Y - b.Y) < .0001;
        }

        public int GetHashCode(Coordinate obj)
            => HashCode.Combine
                ( BitConverter.DoubleToInt64Bits(Math.Round(obj.X, 4))
                , BitConverter.DoubleToInt64Bits(Math.Round(obj.Y, 4))
                );
    }
}
