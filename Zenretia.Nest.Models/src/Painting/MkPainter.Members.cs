using SkiaSharp;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Painting;

/// <summary>The drawing steps of a marker preview (see <see cref="MkMarker.ScreenShot"/>) under their own names.</summary>
public partial class MkPainter
{
    public void DrawBackground(SKCanvas canvas, double markerWidth, double markerMargin)
    {
        DrawBackground(canvas);
        DrawMarkerDimension(canvas, markerWidth, markerMargin);
    }

    public void DrawBorder(SKCanvas canvas, MkMarker marker) => DrawMarkerEndLine(canvas, marker);

    /// <summary>A line across the marker every 100 mm of its length.</summary>
    public void DrawGrid(SKCanvas canvas, MkMarker marker)
    {
        using var gridStroke = SKPaintFactory.Stroke(SKColors.LightGray, DataTables.GetFloat(4));
        for (var x = 100.0; x < marker.MaxLength; x += 100.0)
            canvas.DrawLine((float)x, 0, (float)x, (float)marker.Width, gridStroke);
    }

    public void DrawPlaces(SKCanvas canvas, MkMarker marker) => DrawPlace(canvas, marker);

    public void DrawLabels(SKCanvas canvas, MkMarker marker) => DrawPlaceLabel(canvas, marker);

    public void DrawOverlaps(SKCanvas canvas, MkMarker marker) =>
        DrawPlaceHighlight(canvas, marker, marker.Places.Where(p => p.Overlapping || p.OutOfBounds));

    public void DrawSelection(SKCanvas canvas, MkMarker marker) => DrawPlaceGroup(canvas, marker);

    public void DrawLength(SKCanvas canvas, MkMarker marker) => DrawMarkerEndLine(canvas, marker);
}
