/*
 * Adds the attachment measurements during a rebuild, using only the first vertex of each landmark.
 * The length is the straight distance between the start and end marks. The width runs from the
 * width-line mark to the outline crossing farthest from it, along a horizontal line that spans the
 * outline's bounds.
 */
using System.Collections.Generic;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// POMData partial - Attachments measurements.
/// </summary>
public partial class CPOMData
{
    // ═══════════════════════════════════════════════════════════════════════════════
    // CALCULATION METHODS - Attachments
    // ═══════════════════════════════════════════════════════════════════════════════
	private void UpdatePOM_Attachments()
	{
		if (_lastUpdated == null)
			return;

		List<CVertex> attachmentStart = GetVertices(LandmarkPoint.ATTACHMENT_START),
			attachmentEnd = GetVertices(LandmarkPoint.ATTACHMENT_END);

		if (attachmentStart.Count > 0 && attachmentEnd.Count > 0)
			AddItem(POMDataType.ATTACHMENT_LENGTH, attachmentStart[0].Position, attachmentEnd[0].Position);

		List<CVertex> widthLine = GetVertices(LandmarkPoint.ATTACHMENT_WIDTH_LINE);
		if (widthLine.Count > 0)
		{
			Vector2d a = widthLine[0].Position;
			BoundsD bounds = _lastUpdated.GetBounds();
			Vector2d left = new(bounds.MinX, a.Y),
				right = new(bounds.MaxX, a.Y);

			// Farthest crossing of the horizontal line through the mark
			List<Vector2d> crossings = _lastUpdated.GetIntersections(left, right, true);
			Vector2d? farthest = null;
			double maxDistance = 0;
			foreach (Vector2d crossing in crossings)
			{
				double distance = (crossing - a).Length;
				// maxDistance starts at zero and the test is strict, so a crossing lying on the
				// mark itself never wins; if every crossing coincides with the mark, farthest
				// stays null and no width is added.
				if (distance > maxDistance)
				{
					maxDistance = distance;
					farthest = crossing;
				}
			}

			if (farthest.HasValue)
				AddItem(POMDataType.ATTACHMENT_WIDTH, a, farthest.Value);
		}
	}
}
