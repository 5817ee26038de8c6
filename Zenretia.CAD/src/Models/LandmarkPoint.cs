/*
 * Named measuring points valued implicitly from 0 in declaration order. Each of the first 42
 * members has a LocalizedDescription whose resource key is checked at compile time through nameof.
 * The upper-case names from HIGH_POINT_SHOULDER onward, and the members after them, have no
 * description, so the converter has no localized text for them. Because numbering is implicit,
 * inserting or removing a member shifts the integer of every later member, and anything that holds
 * those integers then refers to a different point.
 */
using System.ComponentModel;
using Zenretia.CAD.Models.Properties;

namespace Zenretia.CAD.Models;

/// <summary>
/// 标准尺寸坐标表42个测量点
/// </summary>
[TypeConverter(typeof(EnumToDescriptionConverter))]
public enum LandmarkPoint
{
    #region 领型

    /// <summary>
    /// NP_F is 0; this first group runs to SOP_B at 13.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Front_neck_point), typeof(Resources))]
    NP_F,	//前颈点

    [LocalizedDescription(nameof(Resources.Back_neck_point), typeof(Resources))]
    NP_B,	//后颈点

    [LocalizedDescription(nameof(Resources.Side_neck_point), typeof(Resources))]
    NP_S,	//侧颈点

    [LocalizedDescription(nameof(Resources.Front_shoulder_point), typeof(Resources))]
    SP_F,	//肩点

    [LocalizedDescription(nameof(Resources.Back_shoulder_point), typeof(Resources))]
    SP_B,	//后肩点

    [LocalizedDescription(nameof(Resources.Front_raglan_point), typeof(Resources))]
    RP_F,	//前落肩点

    [LocalizedDescription(nameof(Resources.Back_raglan_point), typeof(Resources))]
    RP_B,	//落肩后点

    [LocalizedDescription(nameof(Resources.Side_raglan_point), typeof(Resources))]
    RP_S,	//落肩侧点

    [LocalizedDescription(nameof(Resources.Underarm_point), typeof(Resources))]
    UAP,	//腋下点

    [LocalizedDescription(nameof(Resources.Sleeve_head_point), typeof(Resources))]
    SHP,	//袖山点

    [LocalizedDescription(nameof(Resources.Bicep_line_point), typeof(Resources))]
    BLP,	//袖肥线点

    [LocalizedDescription(nameof(Resources.Forearm_point), typeof(Resources))]
    FAP,	//小袖肥点

    [LocalizedDescription(nameof(Resources.Front_sleeve_opening_point), typeof(Resources))]
    SOP_F,	//袖口点

    [LocalizedDescription(nameof(Resources.Back_sleeve_opening_point), typeof(Resources))]
    SOP_B,	//后袖口点
    #endregion
    #region 衣身，衣摆

    /// <summary>
    /// HeP_F is 14, since the group above has 14 members; this group ends at HP_S, 22.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Front_hem_point), typeof(Resources))]
    HeP_F,	//前下摆点

    [LocalizedDescription(nameof(Resources.Back_hem_point), typeof(Resources))]
    HeP_B,	//后下摆点

    [LocalizedDescription(nameof(Resources.Side_hem_point), typeof(Resources))]
    HeP_S, //侧下摆点

    [LocalizedDescription(nameof(Resources.Front_waist_point), typeof(Resources))]
    WP_F,	//前腰点

    [LocalizedDescription(nameof(Resources.Back_waist_point), typeof(Resources))]
    WP_B,	//后腰点

    [LocalizedDescription(nameof(Resources.Side_waist_point), typeof(Resources))]
    WP_S,	//侧腰点

    [LocalizedDescription(nameof(Resources.Front_hip_point), typeof(Resources))]
    HP_F,	//前臀点

    [LocalizedDescription(nameof(Resources.Back_hip_point), typeof(Resources))]
    HP_B,	//后臀点

    [LocalizedDescription(nameof(Resources.Side_hip_point), typeof(Resources))]
    HP_S,	//侧臀点

    #endregion
    #region 裤子

    /// <summary>
    /// CP_F is 23; the trouser group runs to LO_B at 33.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Front_crotch_point), typeof(Resources))]
    CP_F,	//前直裆点

    [LocalizedDescription(nameof(Resources.Back_crotch_point), typeof(Resources))]
    CP_B,	//后直裆点

    [LocalizedDescription(nameof(Resources.Front_thigh_point), typeof(Resources))]
    TP_F,	//前横裆点

    [LocalizedDescription(nameof(Resources.Back_thigh_point), typeof(Resources))]
    TP_B,	//后横裆点

    [LocalizedDescription(nameof(Resources.Side_thigh_point), typeof(Resources))]
    TP_S,	//侧横裆点

    [LocalizedDescription(nameof(Resources.Front_knee_point), typeof(Resources))]
    KP_F,	//前膝点

    [LocalizedDescription(nameof(Resources.Back_knee_point), typeof(Resources))]
    KP_B,	//后膝点

    [LocalizedDescription(nameof(Resources.Front_calf_line_point), typeof(Resources))]
    CLP_F,	//前小腿围点

    [LocalizedDescription(nameof(Resources.Back_calf_line_point), typeof(Resources))]
    CLP_B,	//后小腿围点

    [LocalizedDescription(nameof(Resources.Front_leg_opening_point), typeof(Resources))]
    LO_F,	//前裤口点

    [LocalizedDescription(nameof(Resources.Back_leg_opening_point), typeof(Resources))]
    LO_B,	//后裤口点

    #endregion
    #region 领型

    /// <summary>
    /// CSP is 34; the collar and hood group runs to HWP at 41.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Collar_start_point), typeof(Resources))]
    CSP,		//领子下部起翘点

    [LocalizedDescription(nameof(Resources.Collar_center_point), typeof(Resources))]
    CCP,		//领子中心定位点

    [LocalizedDescription(nameof(Resources.Collar_height_point), typeof(Resources))]
    CHP,		//领子中部高度点

    [LocalizedDescription(nameof(Resources.Collar_tip_point), typeof(Resources))]
    CTP,	//领子上部高度点

    [LocalizedDescription(nameof(Resources.Front_hood_neck_point), typeof(Resources))]
    HNP_F,	//前帽领点

    [LocalizedDescription(nameof(Resources.Back_hood_neck_point), typeof(Resources))]
    HNP_B,	//后帽领点

    [LocalizedDescription(nameof(Resources.Hood_height_point), typeof(Resources))]
    HHP,	//帽领高

    [LocalizedDescription(nameof(Resources.Hood_width_point), typeof(Resources))]
    HWP,	//帽领宽

    #endregion

    // The measuring points the POM data and the POM rules look up by name.
    HIGH_POINT_SHOULDER,
    /// <summary>
    /// HIGH_POINT_SHOULDER takes 42, right after HWP, so CENTER_FRONT_NECK is 43, and the
    /// upper-case block ends with ATTACHMENT_WIDTH_LINE at 74.
    /// </summary>
    CENTER_FRONT_NECK,
    CENTER_BACK_NECK,
    FRONT_SHOULDER_POINT,
    BACK_SHOULDER_POINT,
    UNDERARM,
    SLEEVE_CAP_TOP,
    SLEEVE_UNDERARM,
    CUFF_FRONT,
    CUFF_BACK,
    SIDE_HEM,
    CENTER_FRONT_HEM,
    CENTER_BACK_HEM,
    CENTER_FRONT_WAIST,
    CENTER_BACK_WAIST,
    FRONT_SIDE_WAIST,
    BACK_SIDE_WAIST,
    FRONT_WAISTBAND_SIDE,
    BACK_WAISTBAND_SIDE,
    CROTCH_POINT,
    FRONT_THIGH,
    BACK_THIGH,
    FRONT_KNEE,
    BACK_KNEE,
    FRONT_LEG_HEM,
    BACK_LEG_HEM,
    SIDE_LEG_HEM,
    FRONT_ZIPPER_TOP,
    BACK_ZIPPER_TOP,
    ZIPPER_BOTTOM,
    ATTACHMENT_START,
    ATTACHMENT_END,
    ATTACHMENT_WIDTH_LINE,
    A,
    B,
    C,
    D,
    VX,
    /// <summary>
    /// ArcStart is 80, ArcEnd 81 and ArcMidpoint 82, the last value of the enum.
    /// </summary>
    ArcStart,
    ArcEnd,
    ArcMidpoint
}
