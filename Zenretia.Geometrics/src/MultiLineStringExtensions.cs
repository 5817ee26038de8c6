/*
 * Lazily walks a MultiLineString's members and casts each one to LineString, so a member of
 * another geometry type throws InvalidCastException when it is reached.
 */
using NetTopologySuite.Geometries;
using System.Collections;
using System.Collections.Generic;

namespace Zenretia.Geometrics;

public static class MultiLineStringExtensions
{
    public static IEnumerable<LineString> LineStrings(this MultiLineString multi)
    {
        for(int i = 0; i < multi.Count; i++) {
            yield return (LineString)multi[i];
        }
    }
}
