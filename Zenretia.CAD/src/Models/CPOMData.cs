/*
 * Builds point-of-measure items for one garment outline. EnsureUpdated or Update calls Rebuild,
 * which indexes the outline's vertices by their parsed landmark names and sets _lastUpdated. It
 * then runs the measurement passes in a fixed order, each appending CPOMItem entries built from
 * the first one or two vertices of a landmark. The seam pass instead walks the closed outline
 * around the crotch vertex, splits its edges into inseam, rise, hem, outseam and waist runs, and
 * can drop mirrored edge pairs from the rise. A final step keeps only the first item of each type,
 * so the order of the passes decides which duplicate survives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

[TypeConverter(typeof(ExpandableObjectConverter))]
public partial class CPOMData
{
	/// <summary>
	/// Outline that the measurement passes read; Rebuild assigns it only after at least one
	/// landmark is found, and every pass returns early while it is null.
	/// </summary>
	private CPath _lastUpdated = null;
	/// <summary>
	/// Snapshot of the last outline given to Update; together with the next two fields it lets
	/// EnsureUpdated tell whether a rebuild is needed.
	/// </summary>
	private CPath _lastBoundary = null;
	private int lastSeamCount = 0;
	private double lastSeamLength = 0;
	/// <summary>
	/// Becomes true after the first Update; until then EnsureUpdated always rebuilds.
	/// </summary>
	private bool _isUpdated = false;

	/// <summary>
	/// Returned by GetItemTypes when notSnapAlong is false.
	/// </summary>
	private static readonly POMDataType[] SnapPresets = [
		POMDataType.POM_36_1_4_CUP_TO_1_2_CUP_SIDE_VALUE,
		POMDataType.POM_34_1_INCH_SEAM_ALLOWANCE_SIDE_FROM_SMALLEST_SIZE,
		POMDataType.POM_31_1_2_THE_SIZES_BUTTONS,
		POMDataType.POM_29_1_4_DIA_OF_ELASTIC_CORD_APPLIED,
		POMDataType.POM_32_1_INCH_SEAM_ALLOWANCE_AND_HALF_INCH_PLACKET_TO_SIDE_OF_PLACKET,
		POMDataType.POM_18_1_INCH_SEAM_ALLOWANCE_TO_SIDE_OF_PLACKET,
		POMDataType.POM_23_0_5_OF_BOX_PLEAT_LWR_LEFT_SIDE_BOX_FOLDED_UPWD,
		POMDataType.POM_24_1_0_OF_BOX_PLEAT_LWR_LEFT_SIDE_BOX_DOUBLE_FOLDED_UPWD,
		POMDataType.POM_22_1_INCH_FOLDED_UNDER_RIGHT_SIDE_OF_BOX_PLEAT,
		POMDataType.POM_19_3_8_UPP_RIGHT_OF_BOX_PLEAT_RT_SIDE_BOX_DOUBLE_FOLDED_UP,
		POMDataType.POM_32_3_4_UPP_RIGHT_OF_BOX_PLT_RT_SIDE_BOX_FLDED_AND_DFLDED_UP,
		POMDataType.POM_18_0_5_ALLOWANCE_SEAM_ALLOWANCES_CENTER_BACK,
		POMDataType.POM_29_2_5_OF_FRONT_BASEBALL_PLACKET_BOX_DOUBLE_FOLDED_DOWN,
		POMDataType.POM_18_1_INCH_SIDE_OF_FRONT_BASEBALL_PLACKET_BOX_DOUBLE_FOLDED,
		POMDataType.POM_16_2_3_4_INCH_LINE_TO_LINE_INCLUDING_SEAM_ALLOWANCE_CENTER_BACK,
		POMDataType.POM_16_3_CENTER_BACK_SEAM_ALLOWANCE_APPLIED,
		POMDataType.POM_32_4_ALLOWANCES_RIGHT_BACK_BAND_CENTER_BACK_TO_BTTM_EDGE,
		POMDataType.POM_15_1_2_INCH_LINE_TO_LINE_POCKET_OPENING_INCLUDING_SEAM_ALLOWANCE,
		POMDataType.POM_15_1_ALLOWANCES_SEAM_ALLOWANCES_CENTER_BACK,
		POMDataType.POM_1_4_INCH_LINE_TO_LINE_INCLUDING_TOP_STITCH_ALLOWANCE,
		POMDataType.POM_2_10_INCH_LINE_TO_LINE_AMOUNT_TAKEN_IN_ON_BACK_LINES,
		POMDataType.POM_3_160_INCH_DIAMETER_GATHERING_LINE_INCLUDING_SEAM_ALLOWANCE,
		POMDataType.POM_8_5_8_INCH_LINE_TO_LINE_INCLUDING_SEAM_ALLOWANCE,
		POMDataType.POM_8_3_4_INCH_LINE_TO_LINE_INCLUDING_SEAM_ALLOWANCE,
		POMDataType.POM_15_3_4_INSIDE_HEM_TO_INSIDE_HEM_SIDE_SEAM,
		POMDataType.POM_10_1_4_INCH_STITCHLINE_TO_BOTTOM_FOLD_POCKET,
		POMDataType.POM_10_3_4_INCH_STITCHLINE_TO_BOTTOM_FOLD_POCKET,
		POMDataType.POM_22_5_8_INCH_SMOCKING_CUP_TO_1_4_CUP_ON_BACK,
		POMDataType.POM_16_1_2_FRENCH_SEAM_ALLOWANCE
	];

	/// <summary>
	/// Returned by GetItemTypes when notSnapAlong is true.
	/// </summary>
	private static readonly POMDataType[] NotSnapAlongPreset = [
		POMDataType.WAIST_LOCATION_FRONT,
		POMDataType.CFYOKE,
		POMDataType.PLEASE_RECHECK,
		POMDataType.INTERLINING_TO_BE_ADDED_UNDER_CENTER_FRONT_BAND_TUCKS,
		POMDataType.INTERLINING_TO_BE_ADDED_BEHIND_ZIPPER_OPENING,
		POMDataType.INTERLINING_TO_BE_ADDED_ON_SIDE_FRONT_BAND,
		POMDataType.CENTER_BACK_YOKE_SLIT_TO_BE_LEFT_UNATTACHED,
		POMDataType.YOKE_NOT_TO_BE_ATTACHED_CENTER_BACK,
		POMDataType.INTERLINING_TO_BE_ADDED_BEHIND_CENTER_FRONT_BAND,
		POMDataType.INTERLINING_TO_BE_ADDED_TO_CENTER_BACK,
		POMDataType.INTERLINING_TO_BE_ADDED_BEHIND_PLACKET,
		POMDataType.INTERLINING_TO_BE_ADDED_BEHIND_THESE_AREAS,
		POMDataType.INTERLINING_TO_BE_ADDED_ON_SIDE_BACK_BAND,
		POMDataType.CENTER_FRONT_PLACKET_TOP_STITCH_ALLOWANCE,
		POMDataType.INCREASE_INSEAM_AT_CROTCH_FOR_FABRIC_WIDTH,
		POMDataType.CENTER_BACK_OPEN,
		POMDataType.CENTER_BACK_CLOSED,
		POMDataType.INTERLINING_TO_BE_ADDED_ACROSS_COMPLETE_CENTER_BACK,
		POMDataType.SIDE_ZIPPER_REQUIRED,
		POMDataType.INTERLINING_TO_BE_ADDED_ON_THESE_PIECES,
		POMDataType.PLEASE_MATCH,
		POMDataType.CONTRAST_FABRIC,
		POMDataType.SAME_FABRIC,
		POMDataType.NO_SMOCKING_ON_CENTER_BACK,
		POMDataType.SMOCKING_ON_CENTER_BACK,
		POMDataType.ATTACH_RIB_TO_LOWER_EDGE_CNTR_FRNT,
		POMDataType.ATTACH_RIB_TO_LOWER_EDGE_CNTR_BACK,
		POMDataType.CLOSURE_PLEASE_MATCH_PLACEMENT,
		POMDataType.USE_CONTRAST_FABRIC_BACK_AREAS_1,
		POMDataType.USE_CONTRAST_FABRIC_BACK_AREAS,
		POMDataType.USE_CONTRAST_FABRIC_INSIDE_AREAS,
		POMDataType.WITH_1_BUTTON,
		POMDataType.WITH_2_BUTTONS,
		POMDataType.WITH_3_BUTTONS,
		POMDataType.WITH_4_BUTTONS,
		POMDataType.WITH_5_BUTTONS,
		POMDataType.WITH_6_BUTTONS,
		POMDataType.WITH_1_PAIR_BUTTONS,
		POMDataType.WITH_2_PAIR_BUTTONS,
		POMDataType.WITH_HORIZONTAL_BUTTONHOLES,
		POMDataType.WITH_VERTICAL_BUTTONHOLES,
		POMDataType.CSL_FOR_SPOT_ON_REF,
		POMDataType.CSL_FOR_SEWING,
		POMDataType.CSL_STITCH_GAUGE,
		POMDataType.CSL_WASH_REFERENCE,
		POMDataType.CSL_TAPE,
		POMDataType.CSL_ONLINE,
		POMDataType.CLATHS_APPLIED,
		POMDataType.TAILORING,
		POMDataType.CENTER_BACK_SEAM_ALLOWANCE_APPLIED,
		POMDataType.SEAM_ALLOWANCES_APPLIED,
		POMDataType.CENTER_BACK_ALLOWANCE_APPLIED,
		POMDataType.SEAM_ALLOWANCE_APPLIED,
		POMDataType.DOUBLE_F_HEM_APPLIED_TO_KNEE_LENGTH_DRESSES_SKIRTS,
		POMDataType.SEAM_ALLOWANCES_APPLIED_BELOW_LINE,
		POMDataType.CENTER_BACK_ALLOWANCE_APPLIED_1,
		POMDataType.DOUBLE_F_HEM_APPLIED_TO_KNEE_LENGTH_DRESSES_SKIRTS_1,
		POMDataType.DBL_F_HEM_APPLD_THE_START_LINE_INDICATES_THE_START_OF_HEM,
		POMDataType.DBL_F_HEM_APPLD_INDICATES_THE_END_OF_HEM,
		POMDataType.DOUBLE_F_HEM_APPLIED_TO_KNEE_LENGTH_DRESSES_SKIRTS_2,
		POMDataType.ELASTIC_WAIST_RECEIVES_2_INCHES_EXTRA,
		POMDataType.WITH_PROTECTION_LAYER,
		POMDataType.COLLAR_ATTACHMENT_APPLIED		
	];

	/// <summary>
	/// One list per landmark, filled in the outline's vertex enumeration order, so index 0 and 1
	/// are the first and second vertex carrying that landmark; passes that need two marks, such as
	/// two SIDE_HEM vertices, read both.
	/// </summary>
	public readonly Dictionary<LandmarkPoint, List<CVertex>> LandmarkToVertices = [];

	public List<CPOMItem> Items { get; set; } = [];

	internal bool IsUpdated { get; private set; }

	internal static POMDataType[] GetItemTypes(bool notSnapAlong)
		=> notSnapAlong ? NotSnapAlongPreset : SnapPresets;

	/// <summary>
	/// These two types are kept every time they occur when ApplyPomPreset removes duplicates.
	/// </summary>
	private static bool IsExemptFromPresets(POMDataType type)
		=> type is POMDataType.HEM_WIDTH or POMDataType.SWEEP;

	/// <summary>
	/// Rebuilds only when the outline differs under == or its seam count or total seam length
	/// changed since the last Update; the seam length is compared exactly as a double.
	/// </summary>
	public void EnsureUpdated(CPath boundary)
	{
		// Skip if POM already computed for this path
		if (_isUpdated && boundary == _lastBoundary)
		{
			// Null was already processed as an empty rebuild, so there is nothing to compare.
			if (boundary == null)
				return;

			// Also check if boundary was structurally modified (same object, but seams changed)
			if (lastSeamCount == boundary.Seams.Length && lastSeamLength == boundary.SeamLength)
				return;
		}

		Update(boundary);
	}

	/// <summary>
	/// Updates POM data when path changes. Call this when boundary points change.
	/// </summary>
	public void Update(CPath boundary)
	{
		// The snapshot below is taken after the rebuild, so a throw inside Rebuild leaves the
		// previous snapshot and the next EnsureUpdated call tries again.
		Rebuild(boundary);

		_lastBoundary = boundary;
		// A null outline is recorded as zero seams and zero length.
		lastSeamCount = boundary != null ? boundary.Seams.Length : 0;
		lastSeamLength = boundary != null ? boundary.SeamLength : 0;
		_isUpdated = true;
	}

	private void Rebuild(CPath boundary)
	{
		// Both collections are cleared first, so a null or landmark-free outline leaves no stale
		// items or landmarks behind.
		LandmarkToVertices.Clear();
		Items.Clear();

		if (boundary == null)
			return;

		foreach (CVertex vertex in boundary.EnumerateVertices())
		{
			CLandmark landmark = vertex.Landmark;
			if (landmark == null)
				continue;

			// Only names that parse to a LandmarkPoint member are indexed; the parse is
			// case-sensitive, so a vertex whose name differs only in case is skipped.
			if (!Enum.TryParse(landmark.Name, out LandmarkPoint point))
				continue;

			if (!LandmarkToVertices.ContainsKey(point))
				LandmarkToVertices.Add(point, []);

			LandmarkToVertices[point].Add(vertex);
		}

		// Without landmarks no pass runs and Items stays empty; _lastUpdated is not reassigned.
		if (LandmarkToVertices.Count == 0)
			return;

		_lastUpdated = boundary;

		// Order matters because ApplyPomPreset keeps the first item of each type: a LegOpening
		// built by UpdatePOM_Seams wins over the one UpdatePOM_Bottoms adds from leg-hem marks.
		UpdatePOM_BodyMeasurements();
		UpdatePOM_ShoulderWidths();
		UpdatePOM_ShoulderDrops();
		UpdatePOM_HemWidths();
		UpdatePOM_ChestWidth();
		UpdatePOM_Neck();
		UpdatePOM_Armhole();
		UpdatePOM_SleeveMeasurements();
		UpdatePOM_Attachments();
		UpdatePOM_Seams();
		UpdatePOM_Bottoms();
		ApplyPomPreset();
	}

	/// <summary>
	/// Each seam group of a trouser half becomes one item that measures its edges along the
	/// outline.
	/// </summary>
	private void UpdatePOM_Seams()
	{
		if (_lastUpdated == null)
			return;

		Dictionary<POMGroupType, List<CEdge>> groups = BuildSeamGroups();
		FillMissingGroups(groups);
		// The piece counts as front unless a center back waist mark exists; this only picks
		// between the front and back inseam and rise types.
		bool front = !IsPresent(LandmarkPoint.CENTER_BACK_WAIST);
		foreach (var (group, edges) in groups)
		{
			if (edges.Count == 0)
				continue;

			// BuildSeamGroups stores a side-hem run under POMGroupType.Hem, which falls to the
			// default arm and becomes SWEEP.
			POMDataType type = group switch
			{
				POMGroupType.OutSeam => POMDataType.OutSeam,
				POMGroupType.Waist => POMDataType.WaistGirth,
				POMGroupType.LegOpening => POMDataType.LegOpening,
				POMGroupType.Opening => POMDataType.SleeveOpening,
				POMGroupType.InSeam => front ? POMDataType.FrontInSeam : POMDataType.BackInSeam,
				POMGroupType.Rise => front ? POMDataType.FrontRise : POMDataType.BackRise,
				_ => POMDataType.SWEEP,
			};
			// The value is the length along the outline, the sum of the group's edge lengths, not
			// the straight distance between its ends.
			CPOMItem item = new(type, edges.Sum(e => e.Length));
			item.Edges.AddRange(edges);
			// The end points are the vertex before the first edge and the vertex after the last;
			// if either link is null, the item keeps its length but gets no points.
			if (edges[0].PrevVertex is CVertex first && edges[^1].NextVertex is CVertex last)
				item.Points.AddRange([first.Position, last.Position]);
			Items.Add(item);
		}
	}

	/// <summary>
	/// A measure is kept once, the first found; the hem measures may stand more than once.
	/// </summary>
	private void ApplyPomPreset()
	{
		HashSet<POMDataType> seen = [];
		// HashSet.Add returns false on a repeat, so the second and later items of a type are
		// removed. Exempt types are tested first and never enter the set; for example, [NeckWidth,
		// SWEEP, NeckWidth, SWEEP] becomes [NeckWidth, SWEEP, SWEEP].
		Items.RemoveAll(item => !IsExemptFromPresets(item.Type) && !seen.Add(item.Type));
	}

	private void AddItem(POMDataType type, Vector2d from, Vector2d to)
	{
		// The value is the straight distance between the two points; callers that build `to` as
		// `from` plus a vector along one axis make it a purely horizontal or vertical measure.
		CPOMItem item = new(type, (to - from).Length);
		item.Points.AddRange([from, to]);
		Items.Add(item);
	}

	/// <summary>
	/// Each length runs vertically from a top mark down to the height of the first hem mark found
	/// in a fixed preference order, e.g. high shoulder point (10, 5) with side hem (30, 65) gives
	/// an end point of (10, 65) and a length of 60.
	/// </summary>
	private void UpdatePOM_BodyMeasurements()
	{
		if (_lastUpdated == null)
			return;

		List<CVertex> hps = GetVertices(LandmarkPoint.HIGH_POINT_SHOULDER),
			sideHem = GetVertices(LandmarkPoint.SIDE_HEM),
			cfNeck = GetVertices(LandmarkPoint.CENTER_FRONT_NECK),
			cfHem = GetVertices(LandmarkPoint.CENTER_FRONT_HEM),
			cbNeck = GetVertices(LandmarkPoint.CENTER_BACK_NECK),
			cbHem = GetVertices(LandmarkPoint.CENTER_BACK_HEM);

		// Body length prefers the side hem, then center front, then center back.
		if (hps.Count > 0)
		{
			Vector2d a = hps[0].Position;
			Vector2d? b = null;
			if (sideHem.Count > 0)
				b = sideHem[0].Position;
			else if (cfHem.Count > 0)
				b = cfHem[0].Position;
			else if (cbHem.Count > 0)
				b = cbHem[0].Position;

			if (b.HasValue)
				AddItem(POMDataType.BODY_LENGTH, a, a + new Vector2d(0, (b.Value - a).Y));
		}

		// Center front length prefers the center front hem, then side, then center back.
		if (cfNeck.Count > 0)
		{
			Vector2d a = cfNeck[0].Position;
			Vector2d? b = null;
			if (cfHem.Count > 0)
				b = cfHem[0].Position;
			else if (sideHem.Count > 0)
				b = sideHem[0].Position;
			else if (cbHem.Count > 0)
				b = cbHem[0].Position;

			if (b.HasValue)
				AddItem(POMDataType.CENTER_FRONT_LENGTH, a, a + new Vector2d(0, (b.Value - a).Y));
		}

		// Center back length prefers the center back hem, then side, then center front.
		if (cbNeck.Count > 0)
		{
			Vector2d a = cbNeck[0].Position;
			Vector2d? b = null;
			if (cbHem.Count > 0)
				b = cbHem[0].Position;
			else if (sideHem.Count > 0)
				b = sideHem[0].Position;
			else if (cfHem.Count > 0)
				b = cfHem[0].Position;

			if (b.HasValue)
				AddItem(POMDataType.CENTER_BACK_LENGTH, a, a + new Vector2d(0, (b.Value - a).Y));
		}
	}

	/// <summary>
	/// With two shoulder marks the width is their direct distance. With one, the piece is treated
	/// as a half, and the horizontal gap to the center neck is doubled: shoulder x 4 and center
	/// neck x 10 give an end at x 16 and a width of 12.
	/// </summary>
	private void UpdatePOM_ShoulderWidths()
	{
		if (_lastUpdated == null)
			return;

		List<CVertex> frontShoulder = GetVertices(LandmarkPoint.FRONT_SHOULDER_POINT),
			backShoulder = GetVertices(LandmarkPoint.BACK_SHOULDER_POINT);

		if (frontShoulder.Count > 0)
		{
			Vector2d a = frontShoulder[0].Position;
			if (frontShoulder.Count > 1)
			{
				AddItem(POMDataType.ACROSS_SHOULDER_FRONT, a, frontShoulder[1].Position);
			}
			else
			{
				List<CVertex> cfNeck = GetVertices(LandmarkPoint.CENTER_FRONT_NECK);
				if (cfNeck.Count > 0)
					AddItem(POMDataType.ACROSS_SHOULDER_FRONT, a, a + new Vector2d((cfNeck[0].Position - a).X * 2, 0));
			}
		}

		if (backShoulder.Count > 0)
		{
			Vector2d a = backShoulder[0].Position;
			if (backShoulder.Count > 1)
			{
				AddItem(POMDataType.ACROSS_SHOULDER_BACK, a, backShoulder[1].Position);
				return;
			}

			List<CVertex> cbNeck = GetVertices(LandmarkPoint.CENTER_BACK_NECK);
			if (cbNeck.Count > 0)
				AddItem(POMDataType.ACROSS_SHOULDER_BACK, a, a + new Vector2d((cbNeck[0].Position - a).X * 2, 0));
		}
	}

	/// <summary>
	/// Each drop is the vertical gap between a shoulder point and the first high shoulder point,
	/// measured at the shoulder point's x.
	/// </summary>
	private void UpdatePOM_ShoulderDrops()
	{
		if (_lastUpdated == null)
			return;

		List<CVertex> hps = GetVertices(LandmarkPoint.HIGH_POINT_SHOULDER);
		if (hps.Count == 0)
			return;

		Vector2d top = hps[0].Position;

		List<CVertex> frontShoulder = GetVertices(LandmarkPoint.FRONT_SHOULDER_POINT);
		if (frontShoulder.Count > 0)
		{
			Vector2d a = frontShoulder[0].Position;
			AddItem(POMDataType.FRONT_SHOULDER_DROP, a, a + new Vector2d(0, (top - a).Y));
		}

		List<CVertex> backShoulder = GetVertices(LandmarkPoint.BACK_SHOULDER_POINT);
		if (backShoulder.Count > 0)
		{
			Vector2d a = backShoulder[0].Position;
			AddItem(POMDataType.BACK_SHOULDER_DROP, a, a + new Vector2d(0, (top - a).Y));
		}
	}

	private void UpdatePOM_HemWidths()
	{
		if (_lastUpdated == null)
			return;

		// Trouser pieces, marked by a crotch point, get their hem measure from the seam pass
		// instead.
		if (GetVertices(LandmarkPoint.CROTCH_POINT).Count > 0)
			return;

		List<CVertex> sideHem = GetVertices(LandmarkPoint.SIDE_HEM);
		if (sideHem.Count == 0)
			return;

		List<CVertex> cfHem = GetVertices(LandmarkPoint.CENTER_FRONT_HEM),
			cbHem = GetVertices(LandmarkPoint.CENTER_BACK_HEM);

		Vector2d a = sideHem[0].Position;

		// With two side hems only their horizontal gap counts, and the type follows which center
		// hem exists; with neither center hem, nothing is added.
		if (sideHem.Count > 1)
		{
			Vector2d b = a + new Vector2d((sideHem[1].Position - a).X, 0);

			if (cfHem.Count > 0)
				AddItem(POMDataType.HEM_WIDTH, a, b);
			else if (cbHem.Count > 0)
				AddItem(POMDataType.BACK_HEM_WIDTH, a, b);
		}
		else if (cfHem.Count > 0)
		{
			// One side hem is doubled across the center, as for the shoulders.
			AddItem(POMDataType.HEM_WIDTH, a, a + new Vector2d((cfHem[0].Position - a).X * 2, 0));
		}
		else if (cbHem.Count > 0)
		{
			AddItem(POMDataType.BACK_HEM_WIDTH, a, a + new Vector2d((cbHem[0].Position - a).X * 2, 0));
		}
	}

	/// <summary>
	/// Uses two underarm marks when present, otherwise doubles the horizontal gap from one underarm
	/// to the center front neck, or else to the center back neck.
	/// </summary>
	private void UpdatePOM_ChestWidth()
	{
		if (_lastUpdated == null)
			return;

		List<CVertex> underarm = GetVertices(LandmarkPoint.UNDERARM);
		if (underarm.Count == 0)
			return;

		Vector2d a = underarm[0].Position;

		if (underarm.Count > 1)
		{
			AddItem(POMDataType.ChestWidth, a, a + new Vector2d((underarm[1].Position - a).X, 0));
			return;
		}

		List<CVertex> cfNeck = GetVertices(LandmarkPoint.CENTER_FRONT_NECK),
			cbNeck = GetVertices(LandmarkPoint.CENTER_BACK_NECK);

		if (cfNeck.Count > 0)
		{
			AddItem(POMDataType.ChestWidth, a, a + new Vector2d((cfNeck[0].Position - a).X * 2, 0));
			return;
		}

		if (cbNeck.Count > 0)
			AddItem(POMDataType.ChestWidth, a, a + new Vector2d((cbNeck[0].Position - a).X * 2, 0));
	}

	private void UpdatePOM_Neck()
	{
		if (_lastUpdated == null)
			return;

		List<CVertex> hps = GetVertices(LandmarkPoint.HIGH_POINT_SHOULDER);
		if (hps.Count == 0)
			return;

		List<CVertex> cfNeck = GetVertices(LandmarkPoint.CENTER_FRONT_NECK),
			cbNeck = GetVertices(LandmarkPoint.CENTER_BACK_NECK);

		Vector2d a = hps[0].Position;

		// With two high shoulder points the neck width is their horizontal gap, and each drop runs
		// vertically from a center neck mark up to the first high shoulder point's height.
		if (hps.Count > 1)
		{
			AddItem(POMDataType.NeckWidth, a, a + new Vector2d((hps[1].Position - a).X, 0));

			if (cfNeck.Count > 0)
			{
				Vector2d b = cfNeck[0].Position;
				AddItem(POMDataType.FrontNeckDrop, b, b + new Vector2d(0, (a - b).Y));
			}

			if (cbNeck.Count > 0)
			{
				Vector2d b = cbNeck[0].Position;
				AddItem(POMDataType.BackNeckDrop, b, b + new Vector2d(0, (a - b).Y));
			}
		}
		else
		{
			// With one high shoulder point the width is doubled to each center neck mark found;
			// when both exist, two NeckWidth items are added and ApplyPomPreset keeps the front
			// one.
			if (cfNeck.Count > 0)
			{
				Vector2d b = cfNeck[0].Position;
				AddItem(POMDataType.NeckWidth, a, a + new Vector2d((b - a).X * 2, 0));
				AddItem(POMDataType.FrontNeckDrop, b, b + new Vector2d(0, (a - b).Y));
			}

			if (cbNeck.Count > 0)
			{
				Vector2d b = cbNeck[0].Position;
				AddItem(POMDataType.NeckWidth, a, a + new Vector2d((b - a).X * 2, 0));
				AddItem(POMDataType.BackNeckDrop, b, b + new Vector2d(0, (a - b).Y));
			}
		}
	}

	private void UpdatePOM_Armhole()
	{
		if (_lastUpdated == null)
			return;

		List<CVertex> underarm = GetVertices(LandmarkPoint.UNDERARM),
			frontShoulder = GetVertices(LandmarkPoint.FRONT_SHOULDER_POINT),
			backShoulder = GetVertices(LandmarkPoint.BACK_SHOULDER_POINT);

		// The front shoulder is used when present; the back is only a fallback and is not measured
		// when a front armhole is found.
		if (underarm.Count > 0 && frontShoulder.Count > 0)
		{
			Vector2d a = underarm[0].Position, b = frontShoulder[0].Position;

			// Take the shoulder point closest to the underarm
			for (int i = 1; i < frontShoulder.Count; i++)
			{
				Vector2d candidate = frontShoulder[i].Position;
				// The test uses <=, so on equal distances the later shoulder vertex is chosen.
				if ((candidate - a).Length <= (b - a).Length)
					b = candidate;
			}

			AddItem(POMDataType.ArmholeStraight, a, b);
			return;
		}

		if (underarm.Count > 0 && backShoulder.Count > 0)
		{
			Vector2d a = underarm[0].Position, b = backShoulder[0].Position;

			for (int i = 1; i < backShoulder.Count; i++)
			{
				Vector2d candidate = backShoulder[i].Position;
				if ((candidate - a).Length <= (b - a).Length)
					b = candidate;
			}

			AddItem(POMDataType.ArmholeStraight, a, b);
		}
	}

	private void UpdatePOM_SleeveMeasurements()
	{
		if (_lastUpdated == null)
			return;

		List<CVertex> capTop = GetVertices(LandmarkPoint.SLEEVE_CAP_TOP);
		if (capTop.Count > 0)
		{
			Vector2d a = capTop[0].Position;
			BoundsD bounds = _lastUpdated.GetBounds();
			Vector2d top = new(a.X, bounds.MinY),
				bottom = new(a.X, bounds.MaxY);

			// Farthest crossing of the vertical line through the cap top
			List<Vector2d> crossings = _lastUpdated.GetIntersections(top, bottom, true);
			Vector2d? farthest = null;
			double maxDistance = 0;
			foreach (Vector2d crossing in crossings)
			{
				double distance = (crossing - a).Length;
				if (distance > maxDistance)
				{
					maxDistance = distance;
					farthest = crossing;
				}
			}

			if (farthest.HasValue)
				AddItem(POMDataType.SleeveLength, a, farthest.Value);
		}

		List<CVertex> sleeveUnderarm = GetVertices(LandmarkPoint.SLEEVE_UNDERARM);
		// Sleeve width needs two underarm marks and measures straight between them.
		if (sleeveUnderarm.Count > 1)
			AddItem(POMDataType.SLEEVE_WIDTH, sleeveUnderarm[0].Position, sleeveUnderarm[1].Position);

		List<CVertex> cuffFront = GetVertices(LandmarkPoint.CUFF_FRONT),
			cuffBack = GetVertices(LandmarkPoint.CUFF_BACK);
		if (cuffFront.Count > 0 && cuffBack.Count > 0)
			AddItem(POMDataType.CUFF_WIDTH, cuffFront[0].Position, cuffBack[0].Position);
	}

	private void UpdatePOM_Bottoms()
	{
		if (_lastUpdated == null)
			return;

		List<CVertex> hps = GetVertices(LandmarkPoint.HIGH_POINT_SHOULDER),
			cfNeck = GetVertices(LandmarkPoint.CENTER_FRONT_NECK),
			cbNeck = GetVertices(LandmarkPoint.CENTER_BACK_NECK);

		// Any neck or high shoulder mark means a top, so the bottom measures are skipped entirely.
		if (hps.Count > 0 || cfNeck.Count > 0 || cbNeck.Count > 0)
			return;

		List<CVertex> zipperBottom = GetVertices(LandmarkPoint.ZIPPER_BOTTOM),
			frontZipperTop = GetVertices(LandmarkPoint.FRONT_ZIPPER_TOP),
			backZipperTop = GetVertices(LandmarkPoint.BACK_ZIPPER_TOP);

		if (zipperBottom.Count > 0)
		{
			Vector2d a = zipperBottom[0].Position;
			if (frontZipperTop.Count > 0)
				AddItem(POMDataType.ZIPPER_LENGTH, a, frontZipperTop[0].Position);
			else if (backZipperTop.Count > 0)
				AddItem(POMDataType.ZIPPER_LENGTH, a, backZipperTop[0].Position);
		}

		List<CVertex> sideLegHem = GetVertices(LandmarkPoint.SIDE_LEG_HEM);
		if (sideLegHem.Count > 0)
		{
			// The waist end falls back through front waistband, back waistband, front side waist
			// and back side waist, using the first that exists.
			List<CVertex> waistSide = GetVertices(LandmarkPoint.FRONT_WAISTBAND_SIDE);
			if (waistSide.Count == 0)
				waistSide = GetVertices(LandmarkPoint.BACK_WAISTBAND_SIDE);
			if (waistSide.Count == 0)
				waistSide = GetVertices(LandmarkPoint.FRONT_SIDE_WAIST);
			if (waistSide.Count == 0)
				waistSide = GetVertices(LandmarkPoint.BACK_SIDE_WAIST);

			if (waistSide.Count > 0)
				AddItem(POMDataType.OUTSEAM_LENGTH, sideLegHem[0].Position, waistSide[0].Position);
		}

		ProcessItemPair(
			LandmarkPoint.FRONT_KNEE,
			LandmarkPoint.BACK_KNEE,
			POMDataType.KNEE_WIDTH);

		ProcessItemPair(
			LandmarkPoint.FRONT_THIGH,
			LandmarkPoint.BACK_THIGH,
			POMDataType.THIGH_WIDTH);

		ProcessItemPair(
			LandmarkPoint.FRONT_LEG_HEM,
			LandmarkPoint.BACK_LEG_HEM,
			POMDataType.LegOpening);
	}

	/// <summary>
	/// Adds a width across two vertices of one landmark, only when exactly one of the pair is
	/// present; when both are present it returns, and when neither is, GetVertices(second) is empty
	/// and the count test returns.
	/// </summary>
	private void ProcessItemPair(LandmarkPoint first, LandmarkPoint second, POMDataType type)
	{
		if (IsPresent(first) && IsPresent(second))
			return;

		List<CVertex> vertices = GetVertices(IsPresent(first) ? first : second);
		if (vertices.Count < 2)
			return;

		AddItem(type, vertices[0].Position, vertices[1].Position);
	}

	/// <summary>
	/// Splits a closed trouser-half outline into seam runs. It requires a crotch point, one center
	/// waist and one hem mark, and bails out when both front and back forms of any paired landmark
	/// exist, as on a whole rather than a half piece. Whenever it returns early, the groups
	/// assigned so far stay in the result.
	/// </summary>
	private Dictionary<POMGroupType, List<CEdge>> BuildSeamGroups()
	{
		Dictionary<POMGroupType, List<CEdge>> groups = [];
		if (_lastUpdated == null || !_lastUpdated.IsClosed)
			return groups;

		if (IsPresent(LandmarkPoint.CENTER_FRONT_WAIST) && IsPresent(LandmarkPoint.CENTER_BACK_WAIST))
			return groups;

		if (IsPresent(LandmarkPoint.FRONT_LEG_HEM) && IsPresent(LandmarkPoint.BACK_LEG_HEM))
			return groups;

		if (IsPresent(LandmarkPoint.FRONT_SIDE_WAIST) && IsPresent(LandmarkPoint.BACK_SIDE_WAIST))
			return groups;

		if (IsPresent(LandmarkPoint.CENTER_FRONT_HEM) && IsPresent(LandmarkPoint.CENTER_BACK_HEM))
			return groups;

		CVertex crotch = GetVertex(LandmarkPoint.CROTCH_POINT);
		if (crotch == null)
			return groups;

		LandmarkPoint waist;
		if (IsPresent(LandmarkPoint.CENTER_FRONT_WAIST))
			waist = LandmarkPoint.CENTER_FRONT_WAIST;
		else if (IsPresent(LandmarkPoint.CENTER_BACK_WAIST))
			waist = LandmarkPoint.CENTER_BACK_WAIST;
		else
			return groups;

		LandmarkPoint hem;
		if (IsPresent(LandmarkPoint.FRONT_LEG_HEM))
			hem = LandmarkPoint.FRONT_LEG_HEM;
		else if (IsPresent(LandmarkPoint.BACK_LEG_HEM))
			hem = LandmarkPoint.BACK_LEG_HEM;
		else if (IsPresent(LandmarkPoint.SIDE_HEM))
			hem = LandmarkPoint.SIDE_HEM;
		else
			return groups;

		// One more than the vertex count is enough for a walk around a closed loop to return to
		// its start.
		int maxSteps = _lastUpdated.EnumerateVertices().Count() + 1;
		// Each list holds (edge, vertex reached) pairs for a full loop from the crotch, so its
		// last entry is the crotch again.
		List<(CEdge, CVertex)> forward = CompleteCircle(crotch, true, maxSteps),
			backward = CompleteCircle(crotch, false, maxSteps);

		if (forward.Count == 0 || backward.Count == 0)
			return groups;

		int forwardWaist = FindLandmark(forward, waist),
			forwardHem = FindLandmark(forward, hem),
			backwardWaist = FindLandmark(backward, waist),
			backwardHem = FindLandmark(backward, hem);

		if (forwardWaist < 0 || forwardHem < 0 || backwardWaist < 0 || backwardHem < 0)
			return groups;

		bool forwardWaistFirst = forwardWaist < forwardHem,
			backwardWaistFirst = backwardWaist < backwardHem;

		// A valid half meets the waist first in one direction and the hem first in the other;
		// equal results mean the marks are not in the expected order.
		if (forwardWaistFirst == backwardWaistFirst)
			return groups;

		// Walk in the direction that reaches the hem before the waist
		List<(CEdge, CVertex)> path = forwardWaistFirst ? backward : forward;
		int hemIndex = FindLandmark(path, hem);
		// The last waist occurrence is used, so the rise covers only the edges from there back to
		// the crotch.
		int waistIndex = FindLastLandmark(path, waist);

		if (hemIndex < 0 || waistIndex <= hemIndex)
			return groups;

		// Index layout example for a 10-entry path with hem 2, hem end 4, side waist 6 and waist
		// 8: InSeam takes edges 0-2, the hem run 3-4, OutSeam 5-6, Waist 7-8 and Rise 9.
		groups[POMGroupType.InSeam] = ValidatePathStructure(path, 0, hemIndex);
		groups[POMGroupType.Rise] = Snap(path, waistIndex + 1, path.Count - 1);

		int hemEnd;
		if (hem is LandmarkPoint.FRONT_LEG_HEM or LandmarkPoint.BACK_LEG_HEM)
		{
			// A leg hem spans two vertices with the same landmark, so its end is the second
			// occurrence counted from the path start.
			hemEnd = FindLandmark(path, hem, 1);
		}
		else
		{
			// A side hem ends at the first center front hem after it, or else the first center
			// back hem.
			hemEnd = FindLandmark(path, LandmarkPoint.CENTER_FRONT_HEM, 0, hemIndex + 1);
			if (hemEnd < 0)
				hemEnd = FindLandmark(path, LandmarkPoint.CENTER_BACK_HEM, 0, hemIndex + 1);
		}

		if (hemEnd <= hemIndex || hemEnd >= waistIndex)
			return groups;

		groups[hem == LandmarkPoint.SIDE_HEM ? POMGroupType.Hem : POMGroupType.LegOpening] = ValidatePathStructure(path, hemIndex + 1, hemEnd);

		int sideWaist = FindLandmark(path, LandmarkPoint.FRONT_SIDE_WAIST, 0, hemEnd + 1);
		if (sideWaist < 0)
			sideWaist = FindLandmark(path, LandmarkPoint.BACK_SIDE_WAIST, 0, hemEnd + 1);

		if (sideWaist < 0 || sideWaist >= waistIndex)
			return groups;

		groups[POMGroupType.OutSeam] = ValidatePathStructure(path, hemEnd + 1, sideWaist);
		groups[POMGroupType.Waist] = ValidatePathStructure(path, sideWaist + 1, waistIndex);
		return groups;
	}

	/// <summary>
	/// Adds only the rise and waist groups still missing, and only when exactly one center waist
	/// mark exists.
	/// </summary>
	private void FillMissingGroups(Dictionary<POMGroupType, List<CEdge>> groups)
	{
		if (_lastUpdated == null || !_lastUpdated.IsClosed)
			return;

		LandmarkPoint? waist = FindClosestLandmark(LandmarkPoint.CENTER_FRONT_WAIST, LandmarkPoint.CENTER_BACK_WAIST);
		if (!waist.HasValue)
			return;

		if (!groups.ContainsKey(POMGroupType.Rise) && IsPresent(LandmarkPoint.CROTCH_POINT))
		{
			List<(CEdge, CVertex)> path = FindPath(waist.Value, LandmarkPoint.CROTCH_POINT, null);
			if (path != null)
				groups[POMGroupType.Rise] = Snap(path, 0, path.Count - 1);
		}

		if (!groups.ContainsKey(POMGroupType.Waist))
		{
			LandmarkPoint? sideWaist = FindClosestLandmark(LandmarkPoint.FRONT_SIDE_WAIST, LandmarkPoint.BACK_SIDE_WAIST);
			if (sideWaist.HasValue)
			{
				LandmarkPoint zipperTop = waist.Value == LandmarkPoint.CENTER_FRONT_WAIST
					? LandmarkPoint.FRONT_ZIPPER_TOP
					: LandmarkPoint.BACK_ZIPPER_TOP;

				// The same side's zipper top is excluded from the blocking landmarks so the waist
				// path may pass over it.
				List<(CEdge, CVertex)> path = FindPath(sideWaist.Value, waist.Value, zipperTop);
				if (path != null)
					groups[POMGroupType.Waist] = ValidatePathStructure(path, 0, path.Count - 1);
			}
		}
	}

	/// <summary>
	/// Returns whichever of the two landmarks is present when exactly one is; null when both or
	/// neither are.
	/// </summary>
	private System.Nullable<LandmarkPoint> FindClosestLandmark(LandmarkPoint point1, LandmarkPoint point2)
	{
		bool firstIs1 = IsPresent(point1);

		if (!firstIs1)
		{
			if (!IsPresent(point2))
				return null;
		}

		bool firstIs2 = IsPresent(point2);

		if (firstIs1 == firstIs2)
			return null;

		return firstIs1 ? point1 : point2;
	}

	/// <summary>
	/// Finds the shortest run along the outline from any start vertex to the nearest end vertex in
	/// either direction, where no other landmark vertex lies between them. It returns null when
	/// nothing qualifies.
	/// </summary>
	private List<(CEdge, CVertex)> FindPath(
		LandmarkPoint start,
		LandmarkPoint end,
		System.Nullable<LandmarkPoint> excludeLandmark = null)
	{
		if (_lastUpdated == null)
			return null;

		List<CVertex> startVertices = GetVertices(start),
			endVertices = GetVertices(end);

		if (startVertices.Count == 0 || endVertices.Count == 0)
			return null;

		// With no exclusion, comparing each key with a null LandmarkPoint? is always unequal, so
		// every landmark vertex counts.
		HashSet<CVertex> landmarksVertices = [.. LandmarkToVertices.Where(pair => pair.Key != excludeLandmark).SelectMany(pair => pair.Value)];
		int maxSteps = _lastUpdated.EnumerateVertices().Count() + 1;
		double delta = double.MaxValue;
		List<(CEdge, CVertex)> bestSegment = null;

		foreach (CVertex startVertex in startVertices)
		{
			foreach (bool dir in new[] { true, false })
			{
				List<(CEdge, CVertex)> forward = CompleteCircle(startVertex, dir, maxSteps);

				// A broken loop from any start vertex abandons the whole search, even if an
				// earlier candidate was found.
				if (forward.Count == 0)
					return null;

				// Only the first end vertex met in this direction is considered.
				int index = forward.FindIndex(pair => endVertices.Contains(pair.Item2));
				if (index < 0)
					continue;

				// The path may not pass another landmark before reaching the end
				bool blocked = false;
				// The start vertex appears only as the loop's last entry, so it never blocks;
				// entries before the end vertex are intermediate vertices.
				for (int i = 0; i < index; i++)
				{
					if (landmarksVertices.Contains(forward[i].Item2))
					{
						blocked = true;
						break;
					}
				}

				if (blocked)
					continue;

				List<(CEdge, CVertex)> selected = forward.GetRange(0, index + 1);
				double d = selected.Sum(v => v.Item1.Length);

				if (d < delta)
				{
					bestSegment = selected;
					delta = d;
				}
			}
		}

		return bestSegment;
	}

	/// <summary>
	/// Follows NextEdge/NextVertex when clockwise is true, else PrevEdge/PrevVertex, until the
	/// start vertex comes back. It returns an empty list on a missing link or when the loop does
	/// not close within maxSteps.
	/// </summary>
	private static List<(CEdge, CVertex)> CompleteCircle(CVertex start, bool clockwise, int maxSteps)
	{
		List<(CEdge, CVertex)> segment = [];
		CVertex current = start;

		while (segment.Count < maxSteps)
		{
			CEdge nextEdge = clockwise ? current.NextEdge : current.PrevEdge;

			if (nextEdge == null)
				return [];

			CVertex nextVertex = clockwise ? nextEdge.NextVertex : nextEdge.PrevVertex;

			if (nextVertex == null)
				return [];

			segment.Add((nextEdge, nextVertex));

			if (nextVertex == start)
				return segment;

			current = nextVertex;
		}

		return [];
	}

	/// <summary>
	/// Collects the edges of entries start through end inclusive; an out-of-range bound gives an
	/// empty list, and start greater than end gives an empty list as well.
	/// </summary>
	private static List<CEdge> ValidatePathStructure(List<(CEdge, CVertex)> path, int start, int end)
	{
		List<CEdge> edges = [];

		if (start < 0 || end >= path.Count)
			return edges;

		for (int i = start; i <= end; i++)
			edges.Add(path[i].Item1);

		return edges;
	}

	/// <summary>
	/// Removes from a seam run each adjacent pair of segments that mirror each other around their
	/// shared vertex. Segments are cut where the edges change similar-seam membership. If any edge
	/// belongs to no similar seam, or fewer than two segments result, the run is returned
	/// unchanged.
	/// </summary>
	private List<CEdge> Snap(List<(CEdge, CVertex)> path, int start, int end)
	{
		// if the path is unavailable, that's all.
		List<CEdge> seam = ValidatePathStructure(path, start, end);
		if (_lastUpdated == null || seam.Count == 0)
			return seam;

		// if there are no similar seams, that's all.
		List<List<CEdge>> similarSeams = _lastUpdated.GetSimilarSeams();
		if (similarSeams.Count < 2)
			return seam;

		// Build edge->index mapping from similar seams
		Dictionary<CEdge, int> edgeToSimilarSeamIndex = [];
		for (int i = 0; i < similarSeams.Count; ++i)
		{
			// An edge listed in several similar seams keeps the index of the last one.
			foreach (CEdge edge in similarSeams[i])
				edgeToSimilarSeamIndex[edge] = i;
		}

		// Find segments using edge->seam mapping
		List<(int, int)> foundSegments = [];
		int segStart = start, currentSeam = -1;
		for (int i = start; i <= end; i++)
		{
			if (edgeToSimilarSeamIndex.TryGetValue(path[i].Item1, out int seamIdx))
			{
				if (i == start)
					currentSeam = seamIdx;
				else if (seamIdx != currentSeam)
				{
					foundSegments.Add((segStart, i - 1));
					segStart = i;
					currentSeam = seamIdx;
				}
			}
			else
			{
				// Edge not in any similar seam, return original seam
				return seam;
			}
		}
		foundSegments.Add((segStart, end));

		if (foundSegments.Count < 2)
			return seam;

		// Try to snap alternating segments
		HashSet<CEdge> snappedEdges = [];
		for (int i = 0; i < foundSegments.Count - 1; ++i)
		{
			if (!IsValidPair(path, foundSegments[i], foundSegments[i + 1]))
				continue;

			// Add both segments to snapped edges
			for (int idx = foundSegments[i].Item1; idx <= foundSegments[i + 1].Item2; ++idx)
			{
				snappedEdges.Add(path[idx].Item1);
			}

			// Skipping the partner keeps pairs from overlapping: with segments A, B and C, a
			// matching A-B removes both and C is left unpaired, while a non-matching A-B moves on
			// to try B-C.
			i++;
		}

		if (snappedEdges.Count == 0)
			return seam;

		// Return the seam without the snapped edges.
		return [.. seam.Where(edge => !snappedEdges.Contains(edge))];
	}

	/// <summary>
	/// Tests whether two equal-length segments mirror each other across the bisector of the angle
	/// at their shared vertex p1.
	/// </summary>
	private static bool IsValidPair(List<(CEdge, CVertex)> path, (int, int) seg1, (int, int) seg2)
	{
		int len = seg1.Item2 - seg1.Item1 + 1;
		if (len < 1)
			return false;

		// Must have same length
		if (len != seg2.Item2 - seg2.Item1 + 1)
			return false;

		// Need a vertex before the first segment
		if (seg1.Item1 < 1)
			return false;

		// Pivot between both segments
		Vector2d p1 = path[seg1.Item2].Item2.Position;

		// v1 points from the pivot to the vertex where the first segment starts, and v2 to the
		// vertex where the second segment ends; the first test demands an entry before seg1 so
		// that start vertex exists.
		Vector2d v1 = path[seg1.Item1 - 1].Item2.Position - p1;
		Vector2d v2 = path[seg2.Item2].Item2.Position - p1;

		if (v1.Length < 1e-3 || v2.Length < 1e-3)
			return false;

		// Axis of symmetry through the pivot
		Vector2d sum = Vector2d.Normalize(v1) + Vector2d.Normalize(v2);
		// A near-zero sum means the two arms point in opposite directions, as on a straight run,
		// so there is no usable bisector.
		if (sum.Length < 1e-3)
			return false;

		Vector2d mid = p1 + Vector2d.Normalize(sum);

		// Each vertex of the first segment must mirror onto its partner in the second
		for (int l = 1; l <= len; l++)
		{
			// For l = 1 these are the vertices one step either side of the pivot; for l = len they
			// are the two outer ends, checked against a reflection computed by Vector2d.Mirror
			// from the pivot and mid.
			Vector2d pA1 = path[seg1.Item2 - l].Item2.Position;
			Vector2d pA2 = path[seg2.Item1 + l - 1].Item2.Position;

			Vector2d vpA = Vector2d.Mirror(pA1, p1, mid) - pA2;

			if (vpA.Length > 1e-3)
				return false;
		}

		return true;
	}

	/// <summary>
	/// Returns the index of the occurrence-th vertex, counting from zero, that carries the landmark
	/// at or after entry, or -1.
	/// </summary>
	private int FindLandmark(List<(CEdge, CVertex)> path, LandmarkPoint landmark, int occurrence = 0, int entry = 0)
	{
		int index = 0;
		for (int i = entry; i < path.Count; ++i)
		{
			if (HasLandmark(path[i].Item2, landmark))
			{
				if (index == occurrence)
					return i;

				++index;
			}
		}

		return -1;
	}

	private int FindLastLandmark(List<(CEdge, CVertex)> path, LandmarkPoint end)
	{
		for (int i = path.Count - 1; i >= 0; --i)
		{
			if (HasLandmark(path[i].Item2, end))
				return i;
		}

		return -1;
	}

	/// <summary>
	/// Checks membership in the landmark's list by linear search.
	/// </summary>
	private bool HasLandmark(CVertex v, LandmarkPoint point)
	{
		if (LandmarkToVertices.TryGetValue(point, out List<CVertex> list))
			return list.Contains(v);

		return false;
	}

	private bool IsPresent(LandmarkPoint lp)
		=> LandmarkToVertices.TryGetValue(lp, out List<CVertex> list) && list.Count > 0;

	private CVertex GetVertex(LandmarkPoint lp)
	{
		if (!LandmarkToVertices.TryGetValue(lp, out List<CVertex> list) || list.Count <= 0)
			return null;

		return list[0];
	}

	/// <summary>
	/// Gets all vertices for a landmark point.
	/// Returns an empty list when the landmark is absent.
	/// </summary>
	private List<CVertex> GetVertices(LandmarkPoint lp)
	{
		if (!LandmarkToVertices.TryGetValue(lp, out List<CVertex> list) || list.Count <= 0)
			return [];

		return list;
	}
}
