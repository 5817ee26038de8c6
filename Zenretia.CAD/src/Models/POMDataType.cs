/*
 * Enumerates the POM data kinds and gives each one display text. The enum's TypeConverter
 * attribute ties it to EnumToDescriptionConverter, and GetDisplayString obtains that converter
 * through TypeDescriptor, so display text comes from the converter rather than from ToString. Only
 * the first 33 members, SideTotalLength through SkirtLength, carry a LocalizedDescription. Every
 * value is implicit and rises by one in declaration order, so the last member, Q_FRONT_WIDTH, is
 * 153.
 */
using System.ComponentModel;
using Zenretia.CAD.Models.Properties;

namespace Zenretia.CAD.Models;

/// <summary>
/// Display text comes from resource keys named with nameof, so a renamed key fails the build rather
/// than showing the wrong text.
/// </summary>
[TypeConverter(typeof(EnumToDescriptionConverter))]
public enum POMDataType
{
    /// <summary>
    /// Implicit values 0–32 follow declaration order; inserting a member renumbers everything after
    /// it.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Side_total_length), typeof(Resources))]
    SideTotalLength, //侧总长

    /// <summary>
    /// Front and back variants sit in adjacent pairs with the front first, e.g. FrontTotalLength 1
    /// and BackTotalLength 2.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Front_total_length), typeof(Resources))]
    FrontTotalLength, //前总长

    [LocalizedDescription(nameof(Resources.Back_total_length), typeof(Resources))]
    BackTotalLength, //后总长

    /// <summary>
    /// NeckWidth (3) has no front or back variant, so the front-first pairing pauses here.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Neck_width), typeof(Resources))]
    NeckWidth, //领宽

    /// <summary>
    /// FrontNeckDrop 4 and BackNeckDrop 5 resume the front-then-back pairs.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Front_neck_drop), typeof(Resources))]
    FrontNeckDrop, //前领深

    [LocalizedDescription(nameof(Resources.Back_neck_drop), typeof(Resources))]
    BackNeckDrop, //后领深

    /// <summary>
    /// Shoulder width takes 6 and 7, and shoulder slope takes 8 and 9.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Front_shoulder_width), typeof(Resources))]
    FrontShoulderWidth, //前肩宽

    [LocalizedDescription(nameof(Resources.Back_shoulder_width), typeof(Resources))]
    BackShoulderWidth, //后肩宽

    [LocalizedDescription(nameof(Resources.Front_shoulder_slope), typeof(Resources))]
    FrontShoulderSlope, //前肩斜

    [LocalizedDescription(nameof(Resources.Back_shoulder_slope), typeof(Resources))]
    BackShoulderSlope, //后肩斜

    /// <summary>
    /// ChestWidth (10) stands alone between the shoulder pairs and the bottom-opening pair at 11
    /// and 12.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Chest_width), typeof(Resources))]
    ChestWidth, //胸围

    [LocalizedDescription(nameof(Resources.Front_bottom_opening), typeof(Resources))]
    FrontBottomOpening, //前下摆

    [LocalizedDescription(nameof(Resources.Back_bottom_opening), typeof(Resources))]
    BackBottomOpening, //后下摆

    /// <summary>
    /// ArmholeStraight is 13, and the two high armhole measures after it are 14 and 15.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Armhole_straight), typeof(Resources))]
    ArmholeStraight, //袖窿直量

    [LocalizedDescription(nameof(Resources.High_chast_of_armhole_across_chast), typeof(Resources))]
    HighChastOfArmholeAcrossChast,

    [LocalizedDescription(nameof(Resources.High_back_of_armhole_across_back), typeof(Resources))]
    HighBackOfArmholeAcrossBack,

    /// <summary>
    /// Sleeve and hood measures take values 16–20.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Sleeve_length), typeof(Resources))]
    SleeveLength, //袖长

    /// <summary>
    /// Bicep is 17 and SleeveOpening 18, after SleeveLength at 16.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Bicep), typeof(Resources))]
    Bicep, //袖肥

    [LocalizedDescription(nameof(Resources.Sleeve_opening), typeof(Resources))]
    SleeveOpening, //袖口

    /// <summary>
    /// HoodLength 19 and HoodWidth 20 close the upper-body measures before the waist group.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Hood_length), typeof(Resources))]
    HoodLength, //帽子长

    [LocalizedDescription(nameof(Resources.Hood_width), typeof(Resources))]
    HoodWidth, //帽子宽

    /// <summary>
    /// WaistGirth (21) onward holds the waist, trouser and skirt measures, up to SkirtLength (32).
    /// </summary>
    [LocalizedDescription(nameof(Resources.Waist_girth), typeof(Resources))]
    WaistGirth, //腰围

    /// <summary>
    /// OutSeam here is 22, while POMGroupType.OutSeam is 0, so casting a value between the two
    /// enums does not keep the name; LegOpening likewise is 27 here and 2 there.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Out_seam), typeof(Resources))]
    OutSeam, //外裆

    /// <summary>
    /// In-seam takes 23 (front) and 24 (back), and rise takes 25 and 26, both keeping the
    /// front-first order.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Front_in_seam), typeof(Resources))]
    FrontInSeam, //前内长

    [LocalizedDescription(nameof(Resources.Back_in_seam), typeof(Resources))]
    BackInSeam, //后内长

    [LocalizedDescription(nameof(Resources.Front_rise), typeof(Resources))]
    FrontRise, //前直档

    [LocalizedDescription(nameof(Resources.Back_rise), typeof(Resources))]
    BackRise, //后直档

    [LocalizedDescription(nameof(Resources.Leg_opening), typeof(Resources))]
    LegOpening, //裤口

    /// <summary>
    /// HipGirth is 28, and the girth measures after it run ThighGirth 29, KneeGirth 30 and
    /// CalfGirth 31.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Hip_girth), typeof(Resources))]
    HipGirth, //臀围

    [LocalizedDescription(nameof(Resources.Thigh_girth), typeof(Resources))]
    ThighGirth, //横裆

    [LocalizedDescription(nameof(Resources.Knee_girth), typeof(Resources))]
    KneeGirth, //膝围

    [LocalizedDescription(nameof(Resources.Calf_girth), typeof(Resources))]
    CalfGirth, //小腿围

    /// <summary>
    /// SkirtLength, at 32, is the last member with a LocalizedDescription.
    /// </summary>
    [LocalizedDescription(nameof(Resources.Skirt_length), typeof(Resources))]
    SkirtLength, //裙长

    /// <summary>
    /// From here on no member has a description attribute, and values continue from 33, so this
    /// first one is 33. Adding members at the end keeps every stored value above unchanged.
    /// </summary>
    POM_36_1_4_CUP_TO_1_2_CUP_SIDE_VALUE,
    POM_34_1_INCH_SEAM_ALLOWANCE_SIDE_FROM_SMALLEST_SIZE,
    POM_31_1_2_THE_SIZES_BUTTONS,
    POM_29_1_4_DIA_OF_ELASTIC_CORD_APPLIED,
    POM_32_1_INCH_SEAM_ALLOWANCE_AND_HALF_INCH_PLACKET_TO_SIDE_OF_PLACKET,
    POM_18_1_INCH_SEAM_ALLOWANCE_TO_SIDE_OF_PLACKET,
    POM_23_0_5_OF_BOX_PLEAT_LWR_LEFT_SIDE_BOX_FOLDED_UPWD,
    POM_24_1_0_OF_BOX_PLEAT_LWR_LEFT_SIDE_BOX_DOUBLE_FOLDED_UPWD,
    POM_22_1_INCH_FOLDED_UNDER_RIGHT_SIDE_OF_BOX_PLEAT,
    POM_19_3_8_UPP_RIGHT_OF_BOX_PLEAT_RT_SIDE_BOX_DOUBLE_FOLDED_UP,
    POM_32_3_4_UPP_RIGHT_OF_BOX_PLT_RT_SIDE_BOX_FLDED_AND_DFLDED_UP,
    POM_18_0_5_ALLOWANCE_SEAM_ALLOWANCES_CENTER_BACK,
    POM_29_2_5_OF_FRONT_BASEBALL_PLACKET_BOX_DOUBLE_FOLDED_DOWN,
    POM_18_1_INCH_SIDE_OF_FRONT_BASEBALL_PLACKET_BOX_DOUBLE_FOLDED,
    POM_16_2_3_4_INCH_LINE_TO_LINE_INCLUDING_SEAM_ALLOWANCE_CENTER_BACK,
    POM_16_3_CENTER_BACK_SEAM_ALLOWANCE_APPLIED,
    POM_32_4_ALLOWANCES_RIGHT_BACK_BAND_CENTER_BACK_TO_BTTM_EDGE,
    POM_15_1_2_INCH_LINE_TO_LINE_POCKET_OPENING_INCLUDING_SEAM_ALLOWANCE,
    POM_15_1_ALLOWANCES_SEAM_ALLOWANCES_CENTER_BACK,
    POM_1_4_INCH_LINE_TO_LINE_INCLUDING_TOP_STITCH_ALLOWANCE,
    POM_2_10_INCH_LINE_TO_LINE_AMOUNT_TAKEN_IN_ON_BACK_LINES,
    POM_3_160_INCH_DIAMETER_GATHERING_LINE_INCLUDING_SEAM_ALLOWANCE,
    POM_8_5_8_INCH_LINE_TO_LINE_INCLUDING_SEAM_ALLOWANCE,
    POM_8_3_4_INCH_LINE_TO_LINE_INCLUDING_SEAM_ALLOWANCE,
    POM_15_3_4_INSIDE_HEM_TO_INSIDE_HEM_SIDE_SEAM,
    POM_10_1_4_INCH_STITCHLINE_TO_BOTTOM_FOLD_POCKET,
    POM_10_3_4_INCH_STITCHLINE_TO_BOTTOM_FOLD_POCKET,
    POM_22_5_8_INCH_SMOCKING_CUP_TO_1_4_CUP_ON_BACK,
    POM_16_1_2_FRENCH_SEAM_ALLOWANCE,
    /// <summary>
    /// WAIST_LOCATION_FRONT is 62, the 30th member after SkirtLength.
    /// </summary>
    WAIST_LOCATION_FRONT,
    CFYOKE,
    PLEASE_RECHECK,
    INTERLINING_TO_BE_ADDED_UNDER_CENTER_FRONT_BAND_TUCKS,
    INTERLINING_TO_BE_ADDED_BEHIND_ZIPPER_OPENING,
    INTERLINING_TO_BE_ADDED_ON_SIDE_FRONT_BAND,
    CENTER_BACK_YOKE_SLIT_TO_BE_LEFT_UNATTACHED,
    YOKE_NOT_TO_BE_ATTACHED_CENTER_BACK,
    INTERLINING_TO_BE_ADDED_BEHIND_CENTER_FRONT_BAND,
    INTERLINING_TO_BE_ADDED_TO_CENTER_BACK,
    INTERLINING_TO_BE_ADDED_BEHIND_PLACKET,
    INTERLINING_TO_BE_ADDED_BEHIND_THESE_AREAS,
    INTERLINING_TO_BE_ADDED_ON_SIDE_BACK_BAND,
    CENTER_FRONT_PLACKET_TOP_STITCH_ALLOWANCE,
    INCREASE_INSEAM_AT_CROTCH_FOR_FABRIC_WIDTH,
    /// <summary>
    /// CENTER_BACK_OPEN 77 and CENTER_BACK_CLOSED 78 are separate values, not flags, so a single
    /// value holds only one of them.
    /// </summary>
    CENTER_BACK_OPEN,
    CENTER_BACK_CLOSED,
    INTERLINING_TO_BE_ADDED_ACROSS_COMPLETE_CENTER_BACK,
    SIDE_ZIPPER_REQUIRED,
    INTERLINING_TO_BE_ADDED_ON_THESE_PIECES,
    PLEASE_MATCH,
    CONTRAST_FABRIC,
    SAME_FABRIC,
    NO_SMOCKING_ON_CENTER_BACK,
    SMOCKING_ON_CENTER_BACK,
    ATTACH_RIB_TO_LOWER_EDGE_CNTR_FRNT,
    ATTACH_RIB_TO_LOWER_EDGE_CNTR_BACK,
    CLOSURE_PLEASE_MATCH_PLACEMENT,
    /// <summary>
    /// The _1 suffix makes a distinct member, 90, apart from USE_CONTRAST_FABRIC_BACK_AREAS at 91;
    /// code that tests for one does not match the other.
    /// </summary>
    USE_CONTRAST_FABRIC_BACK_AREAS_1,
    USE_CONTRAST_FABRIC_BACK_AREAS,
    USE_CONTRAST_FABRIC_INSIDE_AREAS,
    /// <summary>
    /// The button-count members run from WITH_1_BUTTON 93 to WITH_6_BUTTONS 98, so the count is not
    /// the value itself.
    /// </summary>
    WITH_1_BUTTON,
    WITH_2_BUTTONS,
    WITH_3_BUTTONS,
    WITH_4_BUTTONS,
    WITH_5_BUTTONS,
    WITH_6_BUTTONS,
    WITH_1_PAIR_BUTTONS,
    WITH_2_PAIR_BUTTONS,
    WITH_HORIZONTAL_BUTTONHOLES,
    WITH_VERTICAL_BUTTONHOLES,
    /// <summary>
    /// The CSL_ members occupy 103 through 108.
    /// </summary>
    CSL_FOR_SPOT_ON_REF,
    CSL_FOR_SEWING,
    CSL_STITCH_GAUGE,
    CSL_WASH_REFERENCE,
    CSL_TAPE,
    CSL_ONLINE,
    CLATHS_APPLIED,
    TAILORING,
    CENTER_BACK_SEAM_ALLOWANCE_APPLIED,
    SEAM_ALLOWANCES_APPLIED,
    /// <summary>
    /// CENTER_BACK_ALLOWANCE_APPLIED (113) and its _1 twin (117) are different values.
    /// </summary>
    CENTER_BACK_ALLOWANCE_APPLIED,
    SEAM_ALLOWANCE_APPLIED,
    /// <summary>
    /// The three DOUBLE_F_HEM_APPLIED_TO_KNEE_LENGTH_DRESSES_SKIRTS members sit at 115, 118 and
    /// 121, each a value of its own.
    /// </summary>
    DOUBLE_F_HEM_APPLIED_TO_KNEE_LENGTH_DRESSES_SKIRTS,
    SEAM_ALLOWANCES_APPLIED_BELOW_LINE,
    CENTER_BACK_ALLOWANCE_APPLIED_1,
    DOUBLE_F_HEM_APPLIED_TO_KNEE_LENGTH_DRESSES_SKIRTS_1,
    DBL_F_HEM_APPLD_THE_START_LINE_INDICATES_THE_START_OF_HEM,
    DBL_F_HEM_APPLD_INDICATES_THE_END_OF_HEM,
    DOUBLE_F_HEM_APPLIED_TO_KNEE_LENGTH_DRESSES_SKIRTS_2,
    ELASTIC_WAIST_RECEIVES_2_INCHES_EXTRA,
    WITH_PROTECTION_LAYER,
    COLLAR_ATTACHMENT_APPLIED,
    /// <summary>
    /// HEM_WIDTH (125) begins the run of uppercase width and length names that ends with
    /// ATTACHMENT_WIDTH at 142.
    /// </summary>
    HEM_WIDTH,
    SWEEP,
    BODY_LENGTH,
    CENTER_FRONT_LENGTH,
    CENTER_BACK_LENGTH,
    ACROSS_SHOULDER_FRONT,
    ACROSS_SHOULDER_BACK,
    FRONT_SHOULDER_DROP,
    BACK_SHOULDER_DROP,
    BACK_HEM_WIDTH,
    SLEEVE_WIDTH,
    CUFF_WIDTH,
    ZIPPER_LENGTH,
    OUTSEAM_LENGTH,
    KNEE_WIDTH,
    THIGH_WIDTH,
    ATTACHMENT_LENGTH,
    ATTACHMENT_WIDTH,
    /// <summary>
    /// The Q_ members take the last values, 143 to 153.
    /// </summary>
    Q_SHOULDER_SEAM_WIDTH,
    Q_KNEEDIAMETER,
    Q_KNEE_CIRCUMFERENCE,
    Q_INNER_DIAMETER,
    Q_APEX_CURVE_DIM_APEX_CURVE_VERTEX,
    Q_FRONT_PATTERN_SQUARE,
    Q_SKIRT_WAIST_GIRTH,
    Q_SKIRT_LENGTH,
    Q_FRONT_BOTTOM_CIRCUMFERENCE_HALF,
    Q_SMOCK_LENGTH,
    /// <summary>
    /// Q_FRONT_WIDTH is last at 153, so a new member added after it would take 154.
    /// </summary>
    Q_FRONT_WIDTH
}

/// <summary>
/// GetDisplayString looks the converter up on every call and falls back to the enum name only when
/// ConvertToString returns null.
/// </summary>
public static class POMDataTypeExtensions
{
    /// <summary>The display text of the type: its description where it has one, else its name.</summary>
    public static string GetDisplayString(this POMDataType type)
        => TypeDescriptor.GetConverter(typeof(POMDataType)).ConvertToString(type) ?? type.ToString();
}
