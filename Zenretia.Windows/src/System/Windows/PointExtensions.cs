using System.Collections.Generic;
using System.Windows;
using Zenretia.Numerics;

namespace System.Windows
{
    public static class PointExtensions
    {
        public static List<List<Point>> GetGroup(this List<List<Point>> points)
        {
            var group = new List<List<Point>>();

            while (points.Count > 0)
            {
                group.Add(points[0]);

                points.RemoveAt(0);

                for (var i = 0; i < points.Count; i++)
                {
                    if (points[i].Count > 0)
                    {
                        if (
                            points[i][0].ToVector2d().DistanceSquared(
                            group[group.Count - 1][group[group.Count - 1].Count - 1].
                            ToVector2d()) <= 1.0)
                        {
                            AppendUnlessCollinear(group[group.Count - 1], points[i]);

                            points.RemoveAt(i);

                            i--;

                            continue;
                        }

                        if (points[i][points[i].Count - 1].ToVector2d().
                            DistanceSquared(group[group.Count - 1][0].ToVector2d()) <= 1.0)
                        {
                            PrependUnlessCollinear(group[group.Count - 1], points[i].Behind());

                            points.RemoveAt(i);

                            i--;

                            continue;
                        }

                        if (points[i][points[i].Count - 1].ToVector2d().
                            DistanceSquared(group[group.Count - 1][group[group.Count - 1].Count - 1].
                            ToVector2d()) <= 1.0)
                        {
                            AppendUnlessCollinear(group[group.Count - 1], points[i].Behind());

                            points.RemoveAt(i);

                            i--;

                            continue;
                        }

                        if (points[i][0].ToVector2d().
                            DistanceSquared(group[group.Count - 1][0].ToVector2d()) <= 1.0)
                        {
                            PrependUnlessCollinear(group[group.Count - 1], points[i]);

                            points.RemoveAt(i);

                            i--;

                            continue;
                        }
                    }
                }
            }

            return group;
        }

        internal static void AppendUnlessCollinear(List<Point> dest, IEnumerable<Point> source)
        {
            using var e = source.GetEnumerator();

            while (e.MoveNext())
            {
                var p = e.Current;

                if (dest[dest.Count - 1].ToVector2d().DistanceSquared(p.ToVector2d()) <= 1.0)
                {
                    continue;
                }

                dest.Add(p);
            }
        }

        internal static void PrependUnlessCollinear(List<Point> dest, IEnumerable<Point> source)
        {
            using var e = source.GetEnumerator();

            while (e.MoveNext())
            {
                var p = e.Current;

                if (dest[0].ToVector2d().DistanceSquared(p.ToVector2d()) <= 1.0)
                {
                    continue;
                }

                dest.Insert(0, p);
            }
        }
    }
}
