/*
 * Contract for enumerating vertices; CEdge yields its start, then its end.
 */
using System.Collections.Generic;

using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// 方向オブジェクト
/// </summary>
public partial interface IDirectionObject
{
    public IEnumerable<CVertex> Vertices();
}
