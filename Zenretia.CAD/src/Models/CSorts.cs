using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;
using Zenretia.Geometrics;

namespace Zenretia.CAD.Models
{
    /// <summary>
    /// Collection of sorted CAD entities.
    /// </summary>
    public class CSorts
    {
        /// <summary>
        /// Each GetObjects call clears and refills every collection below; an empty Bounds leaves
        /// all of them empty.
        /// </summary>
        private readonly BoundsD bounds = BoundsD.Empty;

        private readonly bool isSegment;

        private readonly bool withGrain;

        private readonly bool withStartPoints;

        /// <summary>
        /// Get the bounds.
        /// </summary>
        public BoundsD Bounds => bounds;

        /// <summary>
        /// Get whether the sort is as a segment.
        /// </summary>
        public bool IsSegment => isSegment;

        /// <summary>
        /// Get whether it has grain line.
        /// </summary>
        public bool WithGrain => withGrain;

        /// <summary>
        /// Get whether it has start point data.
        /// </summary>
        public bool WithStartPoints => withStartPoints;

        private readonly List<CObject> bitmaps = [];

        private readonly HashSet<CPiece> pieces = [];

        private readonly HashSet<CObject> seamLines = [];

        private readonly HashSet<CObject> lengthLines = [];

        /// <summary>
        /// Each tuple holds the start and end point of one path lying on a seam line or cut-out
        /// layer.
        /// </summary>
        private readonly List<( Vector2d StartPoint, Vector2d EndPoint )> boundaryStartPoints = [];

        /// <summary>
        /// Each tuple holds the start and end point of one path on any other layer.
        /// </summary>
        private readonly List<( Vector2d StartPoint, Vector2d EndPoint )> internalStartPoints = [];

        private readonly List<CObject> lockedSolids = [];

        private readonly List<CObject> originalSolids = [];

        private readonly List<CObject> solids = [];

        private readonly List<CObject> lockedDotteds = [];

        private readonly List<CObject> originalDotteds = [];

        private readonly List<CObject> dotteds = [];

        private readonly List<CObject> lockedDasheds = [];

        private readonly List<CObject> originalDasheds = [];

        private readonly List<CObject> dasheds = [];

        private readonly List<CObject> lockedLongDasheds = [];

        private readonly List<CObject> originalLongDasheds = [];

        private readonly List<CObject> longDasheds = [];

        private readonly List<CObject> lockedDashSingleDotteds = [];

        private readonly List<CObject> originalDashSingleDotteds = [];

        private readonly List<CObject> dashSingleDotteds = [];

        private readonly List<CObject> lockedDashDoubleDotteds = [];

        private readonly List<CObject> originalDashDoubleDotteds = [];

        private readonly List<CObject> dashDoubleDotteds = [];

        private readonly List<CObject> lockedMirrorLines = [];

        private readonly List<CObject> originalMirrorLines = [];

        private readonly List<CObject> mirrorLines = [];

        private readonly List<CPosition> gradeTurns = [];

        private readonly List<CPosition> gradeControls = [];

        private readonly List<CPosition> turns = [];

        private readonly List<CPosition> controls = [];

        private readonly List<CPosition> gradeHandles = [];

        private readonly List<CPosition> handles = [];

        private readonly List<CPosition> originalTurns = [];

        private readonly List<CPosition> boundaryPositions = [];

        private readonly List<CPosition> internalPositions = [];

        /// <summary>
        /// Get the bitmaps.
        /// </summary>
        public List<CObject> Bitmaps => bitmaps;

        /// <summary>
        /// Get the pieces.
        /// </summary>
        public HashSet<CPiece> Pieces => pieces;

        /// <summary>
        /// Get the seam lines.
        /// </summary>
        public HashSet<CObject> SeamLines => seamLines;

        /// <summary>
        /// Get the length lines.
        /// </summary>
        public HashSet<CObject> LengthLines => lengthLines;

        /// <summary>
        /// Get the boundary start points.
        /// </summary>
        public List<( Vector2d StartPoint, Vector2d EndPoint )> BoundaryStartPoints => boundaryStartPoints;

        /// <summary>
        /// Get the internal start points.
        /// </summary>
        public List<( Vector2d StartPoint, Vector2d EndPoint )> InternalStartPoints => internalStartPoints;

        /// <summary>
        /// Get the locked solid lines.
        /// </summary>
        public List<CObject> LockedSolids => lockedSolids;

        /// <summary>
        /// Get the original solid lines.
        /// </summary>
        public List<CObject> OriginalSolids => originalSolids;

        /// <summary>
        /// Get the normal solid lines.
        /// </summary>
        public List<CObject> Solids => solids;

        /// <summary>
        /// Get the locked dotted lines.
        /// </summary>
        public List<CObject> LockedDotteds => lockedDotteds;

        /// <summary>
        /// Get the original dotted lines.
        /// </summary>
        public List<CObject> OriginalDotteds => originalDotteds;

        /// <summary>
        /// Get the normal dotted lines.
        /// </summary>
        public List<CObject> Dotteds => dotteds;

        /// <summary>
        /// Get the locked dashed lines.
        /// </summary>
        public List<CObject> LockedDasheds => lockedDasheds;

        /// <summary>
        /// Get the original dashed lines.
        /// </summary>
        public List<CObject> OriginalDasheds => originalDasheds;

        /// <summary>
        /// Get the normal dashed lines.
        /// </summary>
        public List<CObject> Dasheds => dasheds;

        /// <summary>
        /// Get the locked long dashed lines.
        /// </summary>
        public List<CObject> LockedLongDasheds => lockedLongDasheds;

        /// <summary>
        /// Get the original long dashed lines.
        /// </summary>
        public List<CObject> OriginalLongDasheds => originalLongDasheds;

        /// <summary>
        /// Get the normal long dashed lines.
        /// </summary>
        public List<CObject> LongDasheds => longDasheds;

        /// <summary>
        /// Get the locked dash-single dotted lines.
        /// </summary>
        public List<CObject> LockedDashSingleDotteds => lockedDashSingleDotteds;

        /// <summary>
        /// Get the original dash-single dotted lines.
        /// </summary>
        public List<CObject> OriginalDashSingleDotteds => originalDashSingleDotteds;

        /// <summary>
        /// Get the normal dash-single dotted lines.
        /// </summary>
        public List<CObject> DashSingleDotteds => dashSingleDotteds;

        /// <summary>
        /// Get the locked dash-double dotted lines.
        /// </summary>
        public List<CObject> LockedDashDoubleDotteds => lockedDashDoubleDotteds;

        /// <summary>
        /// Get the original dash-double dotted lines.
        /// </summary>
        public List<CObject> OriginalDashDoubleDotteds => originalDashDoubleDotteds;

        /// <summary>
        /// Get the normal dash-double dotted lines.
        /// </summary>
        public List<CObject> DashDoubleDotteds => dashDoubleDotteds;

        /// <summary>
        /// Get the locked mirror lines.
        /// </summary>
        public List<CObject> LockedMirrorLines => lockedMirrorLines;

        /// <summary>
        /// Get the original mirror lines.
        /// </summary>
        public List<CObject> OriginalMirrorLines => originalMirrorLines;

        /// <summary>
        /// Get the normal mirror lines.
        /// </summary>
        public List<CObject> MirrorLines => mirrorLines;

        /// <summary>
        /// Get the grade turn positions.
        /// </summary>
        public List<CPosition> GradeTurns => gradeTurns;

        /// <summary>
        /// Get the grade control positions.
        /// </summary>
        public List<CPosition> GradeControls => gradeControls;

        /// <summary>
        /// Get the turn positions.
        /// </summary>
        public List<CPosition> Turns => turns;

        /// <summary>
        /// Get the control positions.
        /// </summary>
        public List<CPosition> Controls => controls;

        /// <summary>
        /// Get the grade handle positions.
        /// </summary>
        public List<CPosition> GradeHandles => gradeHandles;

        /// <summary>
        /// Get the handle positions.
        /// </summary>
        public List<CPosition> Handles => handles;

        /// <summary>
        /// Get the original turn positions.
        /// </summary>
        public List<CPosition> OriginalTurns => originalTurns;

        /// <summary>
        /// Get the boundary positions.
        /// </summary>
        public List<CPosition> BoundaryPositions => boundaryPositions;

        /// <summary>
        /// Get the internal positions.
        /// </summary>
        public List<CPosition> InternalPositions => internalPositions;

        /// <summary>
        /// Construct a CAD sort.
        /// </summary>
        /// <param name="bounds">
        /// The bounds.
        /// </param>
        /// <param name="isSegment">
        /// The value which indicates whether is the sort as a segment.
        /// </param>
        /// <param name="withGrain">
        /// The value which indicates if has grain line.
        /// </param>
        /// <param name="withStartPoints">
        /// The value which indicates if has start point data.
        /// </param>
        public CSorts( BoundsD bounds, bool isSegment = true, bool withGrain = false, bool withStartPoints = true )
        {
            // With empty bounds, every GetObjects call returns right after clearing and collects
            // nothing.
            this.bounds = bounds;
            this.isSegment = isSegment;
            this.withGrain = withGrain;
            this.withStartPoints = withStartPoints;
        }

        /// <summary>
        /// Clear all collections.
        /// </summary>
        public void Clear( )
        {
            // Every collection must be cleared here. GetObjects relies on this to start from
            // nothing, so a collection left out would keep growing across calls.
            bitmaps.Clear( );
            pieces.Clear( );
            seamLines.Clear( );
            lengthLines.Clear( );
            boundaryStartPoints.Clear( );
            internalStartPoints.Clear( );
            lockedSolids.Clear( );
            originalSolids.Clear( );
            solids.Clear( );
            lockedDotteds.Clear( );
            originalDotteds.Clear( );
            dotteds.Clear( );
            lockedDasheds.Clear( );
            originalDasheds.Clear( );
            dasheds.Clear( );
            lockedLongDasheds.Clear( );
            originalLongDasheds.Clear( );
            longDasheds.Clear( );
            lockedDashSingleDotteds.Clear( );
            originalDashSingleDotteds.Clear( );
            dashSingleDotteds.Clear( );
            lockedDashDoubleDotteds.Clear( );
            originalDashDoubleDotteds.Clear( );
            dashDoubleDotteds.Clear( );
            lockedMirrorLines.Clear( );
            originalMirrorLines.Clear( );
            mirrorLines.Clear( );
            gradeTurns.Clear( );
            gradeControls.Clear( );
            turns.Clear( );
            controls.Clear( );
            gradeHandles.Clear( );
            handles.Clear( );
            originalTurns.Clear( );
            boundaryPositions.Clear( );
            internalPositions.Clear( );
        }

        /// <summary>
        /// Get the CAD objects from the entities.
        /// </summary>
        /// <param name="entities">
        /// The entities.
        /// </param>
        public void GetObjects( IEnumerable<CEntity> entities )
        {
            // Detail layers are included by default.
            GetObjects( entities, withDetail: true );
        }

        /// <summary>
        /// Get the CAD objects from the entities.
        /// </summary>
        /// <param name="entities">
        /// The entities.
        /// </param>
        /// <param name="withDetail">
        /// The value which indicates if get the objects with detail.
        /// </param>
        public void GetObjects( IEnumerable<CEntity> entities, bool withDetail )
        {
            // Clearing comes before the empty-bounds check, so empty bounds still wipe earlier
            // results.
            Clear( );

            var objects = new List<CObject>( );
            var bounds = Bounds;
            if ( bounds.IsEmpty ) return;

            foreach ( var entity in entities )
            {
                if ( entity is null ) continue;

                // An entity of a locked piece is kept only when the whole piece fits in the
                // bounds, even if the entity alone would fit.
                if ( entity.GetPiece( ) is { IsLocked:true } piece )
                {
                    bounds = Bounds;
                    if ( !bounds.Contains( piece.Bounds ) ) continue;
                }

                bounds = Bounds;
                // The entity must fit wholly in the bounds; entities that only overlap are
                // skipped.
                if ( !bounds.Contains( entity.ToBounds( ) ) ) continue;

                // With detail off, detail-layer entities are dropped before their start points are
                // recorded.
                if ( !withDetail && IsDetailLayer( entity.GetLayerType( ) ) ) continue;

                if ( WithStartPoints )
                {
                    // This runs before the lock and exclusion checks, so locked or excluded
                    // entities inside the bounds still add start points.
                    From( entity );
                }

                if ( entity.GetPiece( ) is { } piece1 )
                {
                    if ( !piece1.IsLocked )
                    {
                        if ( !piece1.IsExcluded )
                        {
                            // Only unlocked, non-excluded pieces are listed. The set already keeps
                            // one entry per piece.
                            if ( !this.pieces.Contains( piece1 ) )
                            {
                                this.pieces.Add( piece1 );
                            }
                        }
                    }
                }

                if ( entity is CBitmap bitmap )
                {
                    if ( !bitmap.IsLocked )
                    {
                        if ( !bitmap.IsExcluded )
                        {
                            if ( !this.bitmaps.Contains( bitmap ) )
                            {
                                this.bitmaps.Add( bitmap );
                            }
                        }
                    }
                }
                else if ( entity is CPath path )
                {
                    // Section mode. If any section is a spline or ellipse, only the spline
                    // and ellipse sections are collected and the path itself is not. A path with
                    // no spline or ellipse falls through and is kept whole below.
                    if ( !IsSegment )
                    {
                        if ( path.Sections.Any( m => m.IsSpline( ) || m.IsEllipse( ) ) )
                        {
                            foreach ( var section in path.Sections )
                            {
                                if ( !section.IsSpline( ) && !section.IsEllipse( ) ) continue;

                                if ( !section.IsLocked )
                                {
                                    if ( !section.IsExcluded )
                                    {
                                        objects.Add( section );

                                        From( section );

                                        // This continues the section loop, so only this section's
                                        // ToEntity is skipped.
                                        if ( !withDetail ) continue;

                                        From( section.ToEntity( ) );
                                    }
                                }
                            }

                            // Skips the whole-path handling below, so the path is not added a
                            // second time.
                            continue;
                        }
                    }

                    // Segment mode, with the same rule as the section mode above, applied to
                    // segments.
                    if ( IsSegment )
                    {
                        if ( path.Segments.Any( m => m.IsSpline( ) || m.IsEllipse( ) ) )
                        {
                            foreach ( var segment in path.Segments )
                            {
                                if ( !segment.IsSpline( ) && !segment.IsEllipse( ) ) continue;

                                if ( !segment.IsLocked )
                                {
                                    if ( !segment.IsExcluded )
                                    {
                                        objects.Add( segment );

                                        From( segment );

                                        if ( !withDetail ) continue;

                                        From( segment.ToEntity( ) );
                                    }
                                }
                            }

                            continue;
                        }
                    }

                    if ( !path.IsLocked )
                    {
                        if ( !path.IsExcluded )
                        {
                            objects.Add( path );

                            From( (CObject)path );

                            if ( !withDetail ) continue;

                            From( path.ToEntity( ) );
                        }
                    }
                }
                else
                {
                    if ( !entity.IsLocked )
                    {
                        if ( !entity.IsExcluded )
                        {
                            objects.Add( entity );

                            From( (CObject)entity );

                            if ( !withDetail ) continue;

                            From( entity.ToEntity( ) );
                        }
                    }
                }
            }

            // Position groups are filled only with detail. With detail off, the grade, turn,
            // control, handle and position lists stay empty.
            if ( withDetail )
            {
                // True is passed here and false from the CObject overload; GetPositionGroup receives the
                // flag.
                GetObjects( objects, isStartPoints: true );
            }
        }

        /// <summary>
        /// Get whether is the detail layer type.
        /// </summary>
        /// <param name="type">
        /// The layer type.
        /// </param>
        /// <returns>
        /// Whether is the detail layer type.
        /// </returns>
        public static bool IsDetailLayer( CLayerType type )
        {
            // Layers not listed, such as Annotation and the start-point layers, count as
            // non-detail.
            var isDetailLayer = false;
            switch ( type )
            {
                case CLayerType.Dot_Dash_Long_Dash:
                case CLayerType.Dot_Dash:
                case CLayerType.Grain_Line:
                case CLayerType.Long_Dash:
                case CLayerType.Mirror_Line:
                case CLayerType.Seam_Line:
                case CLayerType.Dot_Dash_Dot_Dash:
                case CLayerType.Cut_Out:
                case CLayerType.Trim:
                case CLayerType.Length_Line:
                case CLayerType.Dart:
                case CLayerType.Others:
                    isDetailLayer = true;
                    break;
                default:
                    isDetailLayer = false;
                    break;
            }
            return isDetailLayer;
        }

        /// <summary>
        /// Get the CAD objects from the objects.
        /// </summary>
        /// <param name="objects">
        /// The objects.
        /// </param>
        public void GetObjects( IEnumerable<CObject> objects )
        {
            // Detail layers are included by default.
            GetObjects( objects, withDetail: true );
        }

        /// <summary>
        /// Get the CAD objects from the objects.
        /// </summary>
        /// <param name="objects">
        /// The objects.
        /// </param>
        /// <param name="withDetail">
        /// The value which indicates if get the objects with detail.
        /// </param>
        public void GetObjects( IEnumerable<CObject> objects, bool withDetail )
        {
            Clear( );

            var objects1 = new List<CObject>( );
            var bounds = Bounds;
            if ( bounds.IsEmpty ) return;

            foreach ( var @object in objects )
            {
                if ( @object is null ) continue;
                // Only the piece or object as a whole is tested against the bounds. Entities of a
                // contained piece are not tested one by one.
                if ( Bounds.Contains( @object.GetBounds( true ) ) )
                {
                    if ( @object is CPiece piece )
                    {
                        // Unlike the entity overload, the piece is added without checking whether
                        // it is locked or excluded. Its entities are checked only for exclusion,
                        // not for lock.
                        this.pieces.Add( piece );
                        var entities = piece.Entities;
                        foreach ( var entity in entities )
                        {
                            if ( entity is null ) continue;
                            if ( !entity.IsExcluded )
                            {
                                // Detail-layer entities of the piece are skipped only when detail
                                // is off.
                                if ( withDetail || !IsDetailLayer( entity.GetLayerType( ) ) )
                                {
                                    if ( entity is CPath path )
                                    {
                                        // This test matches the entity overload. Here a
                                        // path holding any spline or ellipse is replaced by those
                                        // sections, and a path with none is kept whole.
                                        if ( path.Sections.Any( m => m.IsSpline( ) || m.IsEllipse( ) ) )
                                        {
                                            foreach ( var section in path.Sections )
                                            {
                                                if ( !section.IsExcluded )
                                                {
                                                    if ( section.IsSpline( ) || section.IsEllipse( ) )
                                                    {
                                                        From( section );
                                                        objects1.Add( section );
                                                        if ( withDetail )
                                                        {
                                                            From( section.ToEntity( ) );
                                                        }
                                                    }
                                                }
                                            }
                                            continue;
                                        }
                                    }
                                    From( (CObject)entity );
                                    objects1.Add( entity );
                                    if ( withDetail )
                                    {
                                        From( entity.ToEntity( ) );
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if ( !withDetail )
                        {
                            var layer = @object.Layer;
                            // An object without a layer is kept even when detail is off.
                            if ( layer is not null && IsDetailLayer( layer.Type ) )
                            {
                                continue;
                            }
                        }

                        if ( @object is CPath path )
                        {
                            if ( path.Sections.Any( m => m.IsSpline( ) || m.IsEllipse( ) ) )
                            {
                                foreach ( var section in path.Sections )
                                {
                                    if ( !section.IsExcluded )
                                    {
                                        if ( section.IsSpline( ) || section.IsEllipse( ) )
                                        {
                                            objects1.Add( section );
                                            From( section );
                                            if ( withDetail )
                                            {
                                                From( section.ToEntity( ) );
                                            }
                                        }
                                    }
                                }
                                // Skips adding the path itself after its spline and ellipse
                                // sections were taken.
                                continue;
                            }
                        }

                        objects1.Add( @object );
                        From( @object );

                        if ( withDetail )
                        {
                            From( @object.ToEntity( ) );
                        }
                    }
                }
            }

            if ( withDetail )
            {
                GetObjects( objects1, isStartPoints: false );
            }
        }

        /// <summary>
        /// Fills the seam-line and length-line sets. Objects on start-point layers add nothing.
        /// </summary>
        private void From( CObject m )
        {
            bool isStartPoint;
            var layer = m.Layer;
            var layerType = layer?.Type;
            switch ( layerType )
            {
                case CLayerType.Start_Point:
                case CLayerType.Grainline_Start_Point:
                    isStartPoint = true;
                    break;
                default:
                    isStartPoint = false;
                    break;
            }

            if ( isStartPoint ) return;

            if ( m is CPath path )
            {
                var layerType1 = path.GetLayerType( );
                // Grain-line and long-dash paths add to neither set.
                var isGrainLine1 = layerType1 is CLayerType.Grain_Line || layerType1 is CLayerType.Long_Dash;
                if ( isGrainLine1 ) return;

                if ( path.GetPiece( ) is { } piece )
                {
                    // Seam lines are taken only from closed pieces. The same sections are also
                    // added to the length lines below, so seam sections appear in both sets.
                    if ( piece.IsClosed && path.GetLayerType( ) is CLayerType.Seam_Line )
                    {
                        path.Sections.ForEach( m => this.seamLines.Add( m ) );
                    }
                }
                // Both sections and segments of the path go into the length-line set; being a set,
                // it holds each one once.
                path.Sections.ForEach( m => this.lengthLines.Add( m ) );
                path.Segments.ForEach( m => this.lengthLines.Add( m ) );
            }
            else if ( m is CSection section )
            {
                var path1 = section.Path;
                // A section without a path skips the grain and seam tests and is still added as a
                // length line.
                if ( path1 is not null )
                {
                    var layerType1 = path1.GetLayerType();
                    var isGrainLine1 = layerType1 is CLayerType.Grain_Line || layerType1 is CLayerType.Long_Dash;
                    if ( isGrainLine1 ) return;

                    if ( path1.GetPiece( ) is { } piece )
                    {
                        if ( piece is { IsClosed: true } && path1.GetLayerType( ) is CLayerType.Seam_Line )
                        {
                            this.seamLines.Add( section );
                        }
                    }
                }
                this.lengthLines.Add( section );
            }
            else if ( m is CSegment segment )
            {
                var path1 = segment.Path;
                // A segment without a path skips the grain and seam tests and is still added as a
                // length line.
                if ( path1 is not null )
                {
                    var layerType1 = path1.GetLayerType();
                    var isGrainLine1 = layerType1 is CLayerType.Grain_Line || layerType1 is CLayerType.Long_Dash;
                    if ( isGrainLine1 ) return;

                    if ( path1.GetPiece( ) is { } piece )
                    {
                        if ( piece is { } && piece.IsClosed && path1.GetLayerType( ) is CLayerType.Seam_Line )
                        {
                            this.seamLines.Add( segment );
                        }
                    }
                }
                this.lengthLines.Add( segment );
            }
            else
            {
                // Any other object kind adds nothing.
                if ( m is CCircle or Arc )
                {
                    this.lengthLines.Add( m );
                }
            }
        }

        /// <summary>
        /// Splits the gathered objects into grade, turn, control and handle groups, and into
        /// boundary and internal positions.
        /// </summary>
        private void GetObjects( List<CObject> m, bool isStartPoints = false )
        {
            // With grain, only Annotation is dropped. Without grain, Dot_Dash and Long_Dash layers
            // are dropped as well. The query is lazy and is enumerated inside GetPositionGroup.
            var objects = WithGrain ? m.Where( n => n.GetLayerType( ) != CLayerType.Annotation ) : m.Where( n => n.GetLayerType( ) != CLayerType.Dot_Dash ).Where( n => n.GetLayerType( ) != CLayerType.Long_Dash ).Where( n => n.GetLayerType( ) != CLayerType.Annotation );
            var pairs = objects.GetPositionGroup( isStartPoints );
            // The index order is fixed by GetPositionGroup: 0 grade controls, 1 grade turns, 2 turns, 3
            // handles, 4 grade handles, 5 original turns, 6 controls. Changing either side alone
            // puts positions in the wrong list.
            this.gradeControls.AddRange( pairs[ 0 ] );
            this.gradeTurns.AddRange( pairs[ 1 ] );
            this.turns.AddRange( pairs[ 2 ] );
            this.handles.AddRange( pairs[ 3 ] );
            this.gradeHandles.AddRange( pairs[ 4 ] );
            this.originalTurns.AddRange( pairs[ 5 ] );
            this.controls.AddRange( pairs[ 6 ] );

            // This loop reads the unfiltered list, so Dot_Dash and Long_Dash objects still add
            // positions when grain is off.
            foreach ( var @object in m )
            {
                var layer = @object.Layer;
                var layerType = layer?.Type;

                var isSkipped = layerType is CLayerType.Annotation or CLayerType.Start_Point or CLayerType.Grainline_Start_Point;
                if ( isSkipped ) continue;

                var positions = @object.Positions( );
                // Only seam-line positions count as boundary. Every other layer, and objects
                // without a layer, go to the internal list.
                if ( layerType is CLayerType.Seam_Line )
                {
                    this.boundaryPositions.AddRange( positions );
                }
                else
                {
                    this.internalPositions.AddRange( positions );
                }
            }
        }

        /// <summary>
        /// Records path start and end points. Overload resolution picks this method over
        /// From(CObject) for arguments whose static type is CEntity or derived from it.
        /// </summary>
        private void From( CEntity m )
        {
            bool arePoints;
            var layerType = m.GetLayerType( );
            switch ( layerType )
            {
                case CLayerType.Start_Point:
                case CLayerType.Grainline_Start_Point:
                    arePoints = true;
                    break;
                default:
                    arePoints = false;
                    break;
            }

            if ( arePoints ) return;
            // Entities outside any piece add no start points.
            if ( m.GetPiece( ) is null ) return;
            if ( m.GetLayerType( ) is CLayerType.Grain_Line ) return;

            if ( m is CPath path )
            {
                // Paths on layer index 0 are skipped when that layer is locked.
                if ( m.LayerIndex == 0 && m.IsLayerLocked ) return;

                var points = path.Start is { } start && path.End is { } end ? ( start, end ) : default( (Vector2d, Vector2d)? );
                // Paths without start and end points are skipped.
                if ( !points.HasValue ) return;
                var ( startPoint, endPoint ) = points.Value;

                layerType = m.GetLayerType( );
                // Seam-line and cut-out paths go to the boundary list; all other paths go to the
                // internal list.
                var isBoundary = layerType is CLayerType.Seam_Line or CLayerType.Grain_Line or CLayerType.Cut_Out;
                if ( isBoundary )
                {
                    this.boundaryStartPoints.Add( ( startPoint, endPoint ) );
                    return;
                }

                this.internalStartPoints.Add( ( startPoint, endPoint ) );
            }
        }
    }
}
