/*
 * Geometric queries and helpers for a path made of segments, each holding an ordered list of
 * edges. Several methods take the path's ends from the first edge of the first segment and the
 * last edge of the last segment, and then sample points, map ratios or build blend and nesting
 * data from them. Length-based methods step along the summed segment lengths through GetByLength.
 * RefreshDivideByLength rebuilds the shared Sections list only when a fresh division differs from
 * it. EndPoints and GetNestingPoints call Refresh before reading edges.
 */
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// パス
/// </summary>
public partial class CPath : CCurve, IDirectionObject
{
	/// <summary>
	/// 全く同じ経路のPathであるかをチェックし、方向が違う場合はPathの方向を修正する
	/// </summary>
	internal void CheckDirection ( CPath path )
	{
		// Directions are aligned only when both paths have the same segment count. Segments are
		// then paired by index, so the two paths are assumed to list matching segments in the same
		// order.
		if ( Segments.Count != path.Segments.Count )
		{
			return;
		}
			
		for ( int i = 0 ; i < Segments.Count ; i++ )
		{
			CCurve.RefreshDirection( Segments [ i ], path. Segments [ i ] );
		}
	}
		
	/// <summary>
	/// 開始方向ベクトル
	/// </summary>
	internal ( Vector2d Point , Vector2d Direction )? EndPoints
	{
		get
		{
			Refresh( );
			// The start point and direction are worked out on every read, as an edit that keeps the
			// edge count can move them; the edge count is kept for EdgeCount. Refresh runs first so
			// the count reflects current state.
			cachedEdgeCount = Edges( ).Count( );
			return GetFirstDirectionVector( );
		}
	}
		
	/// <summary>
	/// Holds the edge count from the most recent EndPoints read, and stays at its earlier value
	/// until EndPoints is read again.
	/// </summary>
	internal int? EdgeCount => cachedEdgeCount;

	/// <summary>
	/// 開始端点のベクトルを取得する
	/// </summary>
	private (Vector2d Point, Vector2d Direction)? GetFirstDirectionVector ( )
	{
		if ( IsEmpty )
		{
			return null;
		}

		// The start vertex is the previous vertex of the path's very first edge. It is null when
		// that edge has no predecessor link.
		var vertex = Segments [ 0 ]. Edges [ 0 ]. PrevVertex;
		if ( vertex == null )
		{
			return null;
		}
		Vector2d? v = null;
		Vector2d? w = null;
		SetVertexStartEnd( vertex. Position, ref v, ref w, null );
		if ( !v.HasValue )
		{
			return null;
		}
		// The second item is a point one unit along the start direction, not the direction itself.
		// For example, position (3,4) with v = (0,5) gives (3,5).
		return ( vertex. Position, vertex. Position + v. Value. Normalize( ) );
	}

	/// <summary>
	/// 長さで分割する
	/// </summary>
	private void RefreshDivideByLength ( )
	{
		//変更があるデータは分割情報をリセットする
		var edgeLists = DivideEdgesByLength( );
		// An empty division leaves the existing sections as they are.
		if ( edgeLists. Count == 0 )
		{
			return;
		}
		bool isChanged = false;
		// Sections count as unchanged only when the list counts match, each edge count matches,
		// and every edge length matches exactly by index.
		if ( edgeLists. Count != Sections. Count )
		{
			isChanged = true;
		}
		else
		{
			for ( int i = 0 ; i < edgeLists. Count ; i++ )
			{
				var edges = edgeLists [ i ];
				var sectionEdges = Sections [ i ]. Edges;
				if ( edges. Count != sectionEdges. Count )
				{
					isChanged = true;
					break;
				}

				bool differs = false;
				for ( int j = 0 ; j < edges. Count ; j++ )
				{
					if ( edges [ j ]. Length != sectionEdges [ j ]. Length )
					{
						differs = true;
						break;
					}
				}

				if ( differs )
				{
					isChanged = true;
					break;
				}
			}
		}

		if ( !isChanged )
		{
			return;
		}

		// Old sections are invalidated before being dropped. New ones are built one per edge list, in
		// the same order.
		Sections. ForEach ( s => s. InvalidateGeometry ( ) );
		Sections. Clear ( );
			
		for ( int j = 0 ; j < edgeLists. Count ; j++ )
		{
			Sections. Add( new CSection( ) );
			foreach ( var edge in edgeLists [ j ] )
			{
				Sections [ j ]. Edges. Add( edge );
			}
		}
	}

		
	/// <summary>
	/// エッジのイテレータを取得する
	/// </summary>
	public IEnumerable < CEdge > Edges ( )
	{
		// Edges are yielded lazily in segment order, so changing Segments during enumeration
		// affects the sequence.
		foreach ( var seg in Segments )
		{
			foreach ( var edge in seg. Edges )
			{
				yield return edge;
			}
		}
	}
		
	/// <summary>
	/// 端点のイテレータを取得する
	/// </summary>
	public IEnumerable < CVertex > Vertices ( )
	{
		return new PathVertexEnumerator( IntConstants.IntConstant( 55 ) ) { Source = this };
	}
		
	/// <summary>
	/// 多角形で表現したポイントを取得する
	/// </summary>
	public IEnumerable < Vector2d > GetFlattenPoints ( double appScale = 10 )
	{
		// Only the first segment's edges are flattened. The tolerance passed is the whole path
		// length times the factor, so a length of 200 with no flatness and appScale 10 gives 2000.
		foreach ( var edge in Segments. First ( ). Edges )
		{
			double? flatness = null;
			// This expression is discarded and kept only for its assignments. Flatness is read
			// from edge.Path, and only when edge.Path is a CPath.
			_ = edge. Path is CPath path
				&& (
					( flatness = ( edge. Path as CCurve )?. MaxFlatness ) != null
					|| ( flatness = ( edge. Path as CCurve )?. MaxFlatness ) != null
				);
			foreach ( var p in edge. GetFlattenPoints( GetLength( ) * ( flatness ?? appScale ) ) )
			{
				yield return p;
			}
		}
	}
		
	/// <summary>
	/// 分割点のイテレータを取得する
	/// </summary>
	public IEnumerable < Vector2d > GetEdgeDividePoints ( int n = 32 )
	{
		foreach ( var edge in Segments. First ( ). Edges )
		{
			double? flatness = null;
			_ = edge. Path is CPath path
				&& (
					( flatness = ( edge. Path as CCurve )?. MaxFlatness ) != null
					|| ( flatness = ( edge. Path as CCurve )?. MaxFlatness ) != null
				);
			// With no flatness set, the division count is capped at 128, so n = 200 samples as
			// 128.
			foreach ( var p in ( flatness != null
				? edge. GetFlattenPoints( flatness. Value )
				: getEdgeIterator( edge, n<128?n:128 ) ) )
			{
				yield return p;
			}
		}
	}
		
	/// <summary>
	/// 分割点を取得する
	/// </summary>
	public IEnumerable < Vector2d > GetDividePoints ( int n )
	{
		// Points lie at lengths 0, L/n, …, (n−1)L/n, so the far end is never included. For
		// example, length 100 and n = 4 give 0, 25, 50 and 75. Any point that GetByLength cannot
		// locate is skipped.
		var length = GetLength( ) / n;
		for ( int i = 0 ; i < n ; i++ )
		{
			var point = GetByLength( length * i );
			if ( point.HasValue )
			{
				yield return point.Value;
			}
		}
	}

	#region 計算

	/// <summary>
	/// ブレンドのためのシミュレーション線形のポイントを取得する
	/// </summary>
	public List < Vector2d > GetBlendCheckPoints ( CPath path )
	{
		// These reads assume both paths have at least one edge whose Start and End are set;
		// otherwise reading Value throws.
		var thisPoint = Segments [ 0 ]. Edges [ 0 ]. Start. Value;
		var thatpoint = path. Segments [ 0 ]. Edges [ 0 ]. Start. Value;
		List < Vector2d > list = [ ];
		var thisEdges = Segments [ Segments. Count - 1 ]. Edges;
		var thisEnd = thisEdges [ thisEdges. Count - 1 ]. End. Value;
		var thatEdges = path. Segments [ path. Segments. Count - 1 ]. Edges;
		var thatEnd = thatEdges [ thatEdges. Count - 1 ]. End. Value;
		double blendLength = Tolerance.BlendLength;
		double delta = Tolerance.Tolerant2Times;
		// The other path's start is checked first and its end only if that fails. The result is
		// this path's far end, the shared point, a point blendLength along the other path from
		// that shared point (or its far end), and then the other path's far end. When no ends
		// meet, the list is empty.
		if ( thisPoint. IsNear( thatpoint, delta ) ||
		     thisEnd. IsNear( thatpoint, delta ) )
		{
			if ( thisPoint. IsNear( thatpoint, delta ) )
			{
				list. Add( thisEnd );
			}
			else
				list. Add( thisPoint );

			list. Add( thatpoint );
			Vector2d? v = null;
			// The inner point is taken only when the other path is longer than the blend length by
			// more than the tolerance. Otherwise its far end is repeated.
			if ( path. End. HasValue && path. GetLength( ) > blendLength + Tolerance.Tolerant2Times )
			{
				v = path. GetByLength( blendLength, true );
			}

			if ( v.HasValue )
			{
				list. Add( v.Value );
			}
			else
				list. Add( thatEnd );

			list. Add( thatEnd );
		}
		else if ( thisPoint. IsNear( thatEnd, delta ) ||
		          thisEnd. IsNear( thatEnd, delta ) )
		{
			if ( thisPoint. IsNear( thatEnd, delta ) )
			{
				list. Add( thisEnd );
			}
			else
				list. Add( thisPoint );

			list. Add( thatEnd );
			Vector2d? v = null;
			if ( path. End. HasValue && path. GetLength( ) > blendLength + Tolerance.Tolerant2Times )
			{
				v = path. GetByLength( blendLength, false );
			}

			if ( v.HasValue )
			{
				list. Add( v.Value );
			}
			else
				list. Add( thatpoint );

			list. Add( thatpoint );
		}

		return list;
	}
		
	/// <summary>
	/// 指定した端点の反対側の端点を取得する
	/// </summary>
	public Vector2d? GetOppositeEndPoint ( Vector2d point, double tolerance = 0.0001 )
	{
		if ( IsEmpty )
		{
			return null;
		}
		
		// A closed path has no distinct opposite end, so the given point is returned unchanged.
		if ( IsClosed )
		{
			return point;
		}
		var thisPoint = Segments [ 0 ]. Edges [ 0 ]. Start. Value;
		var lastEdges = Segments [ Segments. Count - 1 ]. Edges;
		var thatPoint = lastEdges [ lastEdges. Count - 1 ]. End. Value;
		if ( thisPoint. IsNear( point, tolerance ) )
		{
			return thatPoint;
		}
		if ( thatPoint. IsNear( point, tolerance ) )
		{
			return thisPoint;
		}

		return null;
	}
	
	
	/// <summary>
	/// ベジェ曲線から分割点を取得する
	/// </summary>
	public List < Vector2d > GetDivideBezierPoints ( double tolerance = 0.01 )
	{
		if ( IsEmpty )
		{
			return [ ];
		}
		List < CBezier > beziers = [ ];
		foreach ( var edge in Edges( ) )
		{
			var list = edge. DivideByBezier( [ ], Tolerance.DividePrecision ).
				ToList( );
			beziers.AddRange( list );
		}

		List < Vector2d > points = [ ];
		for ( int i = 0 ; i < beziers. Count ; i++ )
		{
			var bezier = beziers [ i ];
			points.Add( bezier.p0 );
			// The start point of every Bézier piece is kept, and the end point is added only for
			// the last piece.
			if ( bezier != beziers [ ^1 ] )
			{
				continue;
			}
			points.Add( bezier.p3 );
		}

		return points. ToArray( ). Incrementer( IsClosed, tolerance ). ToList( );
	}

	/// <summary>
	/// 率で分割する点を取得する
	/// </summary>
	public List < Vector2d > GetRatioPoints ( CPath path, List < Vector2d > pathPoints )
	{
		if ( IsEmpty ||
		     path. IsEmpty ||
		     GetLength( ) < Tolerance.Tolerant2Times ||
		     path. GetLength( ) < Tolerance.Tolerant2Times )
		{
			return [ ];
		}
		var length = path. GetLength( );

		List< Vector2d > list = [ ];
		for ( int i = 0 ; i < pathPoints. Count ; i++ )
		{
			// Each given point is measured along the other path, and the same fraction of this
			// path's length is located. For example, a point 10 along a 50-long path gives a ratio
			// of 0.2, which maps to 40 on a 200-long path. Points that cannot be located are
			// dropped, so the result can be shorter than the input.
			var ratio = path. GetLength( pathPoints[ i ], true ) / length;
			var start = GetLength( ) * ratio;
			var point = GetByLength( start, true );
			if ( point.HasValue )
			{
				list. Add( point.Value );
			}
		}

		return list;
	}
		
	/// <summary>
	/// 一発でネスティングに必要な情報を計算する
	/// </summary>
	public List < Vector2d > GetNestingPoints ( out CPath? nestPath )
	{
		nestPath = null;
		if ( IsEmpty )
		{
			return [ ];
		}
		Refresh( );
		var notches = GetNotches( ).Where( n => n.Points != null ).ToList( );
		if ( notches. Count == 0 )
		{
			return [ ];
		}

		// The work is done on a reversed copy, and the path itself is not split.
		var clone = Reversal( false ); 
		List < Tuple < List < CPath >, List < bool >, bool > > values;
		List < Vector2d > notchPoints = [ ];
		List < Vector2d > points = [ ];
		List < CPath > paths = [ ];
		
		foreach ( var notch in notches )
		{
			var np = notch. Points;
			points.Add( np[ 0 ] );
			points.Add( np[ ^1 ] );
			var notchPath = CPath. FromPoints( np, false );
			paths. Add( notchPath );
			Console. Out. WriteLine( notch. Angle. ToRadian( ) );
			notchPoints. Add( notch. Point );
		}

		// The copy is split at every notch end point, and a piece is kept only when no notch point
		// lies on it. The notch outlines replace the pieces that were dropped.
		foreach ( var part in clone. GetEdgesByPoint( points, false ). Cast < CPath >( ). ToList( ) )
		{
			bool hasNotch = false;
			foreach ( var point in notchPoints )
			{
				if ( part. IsOnPath( point ) )
				{
					hasNotch = true;
					break;
				}
			}

			if ( !hasNotch )
			{
				paths. Add( part );
			}
		}

		values = GetGroup( paths );
			
		// A nesting outline is produced only when all pieces join into a single group. Otherwise
		// nestPath stays null and an empty list is returned.
		if ( values. Count != 1 )
		{
			return [ ];
		}
			
		nestPath = Join( values[ 0 ].Item1, values[ 0 ].Item2, values[ 0 ].Item3 );
		nestPath. Source = this;
		
		
		return nestPath.GetEdgePoints( DivideLengthPerMille ).ToList( );
	}

	
	/// <summary>
	/// 境界ボックスを取得する
	/// </summary>
	public override BoundsD GetBounds( )
	{
		BoundsD bounds = BoundsD.Empty;
		
		// Notch positions are included in the bounds, so a notch can extend the box beyond the
		// segments.
		GetNotches( ).ForEach( notch => bounds.Union( notch.Position ) );
		LinqExtensions.ForEach( Segments, segment => bounds.Union( segment.Bounds ) );
		return bounds;
	}

	
	/// <summary>
	/// 全体の長さを取得する
	/// </summary>
	protected override double GetLength ( )
	{
		return Segments.Select( s => s.GetLength( ) ).Sum( );
	}

	
	/// <summary>
	/// 回転した角度を取得する
	/// </summary>
	public double GetAngle ( )
	{
		var start = Segments [ 0 ]. Edges [ 0 ]. Start;
		var lastEdges = Segments [ Segments. Count - 1 ]. Edges;
		var end = lastEdges [ lastEdges. Count - 1 ]. End;
		if ( start == null || end == null )
		{
			return 0;
		}
		// The angle is that of the chord from the path's start to its end, in degrees. For
		// example, a start at (0,0) and an end at (0,1) give 90.
		return ( end. Value - start. Value ). Angle( ). ToDegree( );
	}

	
	/// <summary>
	///     面積を取得する
	/// </summary>
	protected override double GetArea ( )
	{
		if ( !IsClosed )
		{
			return 0;
		}
		// The area is found from a polygon sampled along the edges, so curved edges are
		// approximated. Fewer than three points enclose no area and return 0.
		var points = GetEdgePoints( DivideLengthPerMille ).ToList( );
		if ( points. Count <= 2 )
		{
			return 0;
		}

		Vector2d? triangleCenter = null;
		return points [ 0 ]. Area( points, out triangleCenter );
	}

	#endregion
}
