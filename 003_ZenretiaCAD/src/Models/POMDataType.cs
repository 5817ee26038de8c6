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

    [LocalizedDescription(nameof(Resources.Neck_width), typeof(Resources))]
    NeckWidth, //领宽

    [LocalizedDescription(nameof(Resources.Front_neck_drop), typeof(Resources))]
    FrontNeckDrop, //前领深

    [LocalizedDescription(nameof(Resources.Back_neck_drop), typeof(Resources))]
    BackNeckDrop, //后领深

    [LocalizedDescription(nameof(Resources.Front_shoulder_width), typeof(Resources))]
    FrontShoulderWidth, //前肩宽

    [LocalizedDescription(nameof(Resources.Back_shoulder_width), typeof(Resources))]
    BackShoulderWidth, //后肩宽

    [LocalizedDescription(nameof(Resources.Front_shoulder_slope), typeof(Resources))]
    FrontShoulderSlope, //前肩斜

    [LocalizedDescription(nameof(Resources.Back_shoulder_slope), typeof(Resources))]
    BackShoulderSlope, //后肩斜

    [LocalizedDescription(nameof(Resources.Chest_width), typeof(Resources))]
    ChestWidth, //胸围

    [LocalizedDescription(nameof(Resources.Front_bottom_opening), typeof(Resources))]
    FrontBottomOpening, //前下摆

    [LocalizedDescription(nameof(Resources.Back_bottom_opening), typeof(Resources))]
    BackBottomOpening, //后下摆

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

    [LocalizedDescription(nameof(Resources.Bicep), typeof(Resources))]
    Bicep, //袖肥

    [LocalizedDescription(nameof(Resources.Sleeve_opening), typeof(Resources))]
    SleeveOpening, //袖口

    [LocalizedDescription(nameof(Resources.Hood_length), typeof(Resources))]
    HoodLength, //帽子长

    [LocalizedDescription(nameof(Resources.Hood_width), typeof(Resources))]
    HoodWidth, //帽子宽

    /// <summary>
    /// WaistGirth (21) onward holds the waist, trouser and skirt measures, up to SkirtLength (32).
    /// </summary>
    [LocalizedDescription(nameof(Resources.Waist_girth), typeof(Resources))]
    WaistGirth, //腰围

    [LocalizedDescription(nameof(Resources.Out_seam), typeof(Resources))]
    OutSeam, //外裆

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

    [LocalizedDescription(nameof(Resources.Hip_girth), typeof(Resources))]
    HipGirth, //臀围

    [LocalizedDescription(nameof(Resources.Thigh_girth), typeof(Resources))]
    ThighGirth, //横裆

    [LocalizedDescription(nameof(Resources.Knee_girth), typeof(Resources))]
    KneeGirth, //膝围

    [LocalizedDescription(nameof(Resources.Calf_girth), typeof(Resources))]
    CalfGirth, //小腿围

    [LocalizedDescription(nameof(Resources.Skirt_length), typeof(Resources))]
    SkirtLength //裙长
}
