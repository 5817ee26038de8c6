using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Union;

namespace Zenretia.Geometrics
{
    public static class GeometryOperationExtensions
    {
        /// <summary>
        /// Extension method to make LineString simple by reducing vertices where needed
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static IEnumerable<LineString> MakeSimple(this LineString source)
        {
            if (source.IsSimple) yield return source;
            else
            {
                var union = UnaryUnionOp.Union(source);

                if (union is LineString ls)
                {
                    yield return ls;
                }
                else if (union is MultiLineString multiLineString)
                {
                    foreach (var lineString in multiLineString.Cast<LineString>())
                        yield return lineString;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
                
        }
        
        /// <summary>
        /// Extension method to make LineStrings simple by reducing vertices where needed
        /// </summary>
        /// <param name="lineStrings"></param>
        /// <returns></returns>
        public static IEnumerable<LineString> MakeSimple(this IEnumerable<LineString> lineStrings)
        {
            foreach (var lineString in lineStrings)
            {
                foreach (LineString result in lineString.MakeSimple())
                    yield return result;
            }
        }
        
        public static Geometry Polygonize(this IEnumerable<Geometry> geometries)
        {
            Geometry result = GeometryCollection.Empty;
			
            foreach (var obj in geometries.Where(i => !i.IsEmpty))
            {
                if(obj is not LineString)
                    throw new InvalidOperationException();

                result = result.Union(obj);
            }

            var polygonizer = new NetTopologySuite.Operation.Polygonize.Polygonizer();
            polygonizer.Add(result);
				
            var results = polygonizer.GetPolygons();
            if (results.Count == 0) return GeometryCollection.Empty;

            return results.First();
        }
    }
}
