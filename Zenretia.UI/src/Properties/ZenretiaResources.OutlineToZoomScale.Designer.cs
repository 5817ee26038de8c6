namespace Zenretia.UI.Properties
{
    using System;


    public partial class ZenretiaResources
    {
        public static string The_outline_cannot_be_created_because_there_are_unconnected_or_twisted_parts
        {
            get { return ResourceManager.GetString(StringDecoder.Decrypt("", 59081), resourceCulture); }
        }

        public static string The_pattern_cannot_be_recognized
        {
            get { return ResourceManager.GetString(StringDecoder.Decrypt("", 61265), resourceCulture); }
        }

        public static string The_program_is_closing_due_to_an_error
        {
            get { return ResourceManager.GetString(StringDecoder.Decrypt("", 59171), resourceCulture); }
        }

        public static string The_reference_point_is_the_end_point_on_the_side_you_click
        {
            get { return ResourceManager.GetString(StringDecoder.Decrypt("", 60252), resourceCulture); }
        }

        public static string Theme {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 62278), resourceCulture);
            }
        }
        
        public static string This_design_has_unsaved_changes {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61639), resourceCulture);
            }
        }
        
        public static string This_file_format_is_not_supported {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 57816), resourceCulture);
            }
        }
        
        public static string This_is_a_corrupt_file {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61983), resourceCulture);
            }
        }
        
        public static string Threshold {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 62072), resourceCulture);
            }
        }
        
        public static string Tilt {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 62285), resourceCulture);
            }
        }
        
        public static string Tilted_axis_line {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59708), resourceCulture);
            }
        }
        
        public static string Times {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 62625), resourceCulture);
            }
        }
        
        public static string Tip_curve_deviation {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 62247), resourceCulture);
            }
        }
        
        public static string Tip_curve_simplify {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61134), resourceCulture);
            }
        }
        
        public static string Tip_detach_length {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 62683), resourceCulture);
            }
        }
        
        public static string Tip_duplicate_tolerance {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58614), resourceCulture);
            }
        }
        
        public static string Tip_replace_text {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61572), resourceCulture);
            }
        }
        
        public static string Tip_search_text {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 63718), resourceCulture);
            }
        }
        
        public static string Tip_short_line_length {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58739), resourceCulture);
            }
        }
        
        public static string Tip_smoothing_deviation {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 60473), resourceCulture);
            }
        }
        
        public static string Tip_straight_deviation {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 62138), resourceCulture);
            }
        }
        
        public static string Tip_stuck_gap {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 60560), resourceCulture);
            }
        }
        
        public static string Tip_tilt_degree {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 62979), resourceCulture);
            }
        }
        
        public static string Tolerance {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58026), resourceCulture);
            }
        }
        
        public static string Tool {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59829), resourceCulture);
            }
        }
        
        public static string Top {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59927), resourceCulture);
            }
        }
        
        public static string Total_quantity {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 63563), resourceCulture);
            }
        }
        
        public static string Trace {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58856), resourceCulture);
            }
        }
        
        public static string Transform {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59293), resourceCulture);
            }
        }
        
        public static string Translate {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59001), resourceCulture);
            }
        }
        
        public static string Trim {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59964), resourceCulture);
            }
        }
        
        public static string Turn {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61314), resourceCulture);
            }
        }
        
        public static string Turn_points {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61741), resourceCulture);
            }
        }
        
        public static string Twisted_lines_cannot_be_fixed {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 62534), resourceCulture);
            }
        }
        
        public static string Two_points {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 63611), resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61371), resourceCulture);
            }
        }
        
        public static string Type_1 {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 60607), resourceCulture);
            }
        }
        
        public static string UI {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 63413), resourceCulture);
            }
        }
        
        public static string Unable_to_calculate_grading_delta_value {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59828), resourceCulture);
            }
        }
        
        public static string Unable_to_calculate_length {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61978), resourceCulture);
            }
        }
        
        public static string Unable_to_decrease_length_in_this_direction {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58486), resourceCulture);
            }
        }
        
        public static string Undo {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61037), resourceCulture);
            }
        }
        
        public static string Unfold {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 63697), resourceCulture);
            }
        }
        
        public static string Unit {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58829), resourceCulture);
            }
        }
        
        public static string Units {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58458), resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 62168), resourceCulture);
            }
        }
        
        public static string Unlocked_seam {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59566), resourceCulture);
            }
        }
        
        public static string Unlocked_seam_inside {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58828), resourceCulture);
            }
        }
        
        public static string Unlocked_seam_line {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 60130), resourceCulture);
            }
        }
        
        public static string Unlocked_seam_outside {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59322), resourceCulture);
            }
        }
        
        public static string Unlocked_seam_same_as_boundary {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58915), resourceCulture);
            }
        }
        
        public static string Unlocked_seam_straddling {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59912), resourceCulture);
            }
        }
        
        public static string Unsaved_Changes {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 63135), resourceCulture);
            }
        }
        
        public static string Up {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61018), resourceCulture);
            }
        }
        
        public static string Use {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 63741), resourceCulture);
            }
        }
        
        public static string User {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58965), resourceCulture);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58858), resourceCulture);
            }
        }
        
        public static string Variable_input {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58463), resourceCulture);
            }
        }
        
        public static string Variation {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 63618), resourceCulture);
            }
        }
        
        public static string Vender {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59866), resourceCulture);
            }
        }
        
        public static string Version {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61142), resourceCulture);
            }
        }
        
        public static string Vertical {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61947), resourceCulture);
            }
        }
        
        public static string Vertical1 {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59860), resourceCulture);
            }
        }
        
        public static string Video_manual {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61484), resourceCulture);
            }
        }
        
        public static string View {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59656), resourceCulture);
            }
        }
        
        public static string View_folded_side {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 63238), resourceCulture);
            }
        }
        
        public static string View_start {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 60885), resourceCulture);
            }
        }
        
        public static string Visible {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 57369), resourceCulture);
            }
        }
        
        public static string Walking {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 57723), resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58326), resourceCulture);
            }
        }
        
        public static string Wave {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 62025), resourceCulture);
            }
        }
        
        public static string Width {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 59607), resourceCulture);
            }
        }
        
        public static string Width_w {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 57952), resourceCulture);
            }
        }
        
        public static string Would_you_like_to_change_the_pattern_size {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61592), resourceCulture);
            }
        }
        
        public static string Would_you_like_to_continue {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58694), resourceCulture);
            }
        }
        
        public static string WrongFile {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61059), resourceCulture);
            }
        }
        
        public static string Wrongsave_confirm {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 57543), resourceCulture);
            }
        }
        
        public static string X_axis {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 57847), resourceCulture);
            }
        }
        
        public static string XY_axis {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 60641), resourceCulture);
            }
        }
        
        public static string Y_axis {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58051), resourceCulture);
            }
        }
        
        public static string Year {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58851), resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61081), resourceCulture);
            }
        }
        
        public static string Yield {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 60984), resourceCulture);
            }
        }
        
        public static string Zigzag {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 61925), resourceCulture);
            }
        }
        
        public static string Zoom_scale {
            get {
                return ResourceManager.GetString(StringDecoder.Decrypt("", 58773), resourceCulture);
            }
        }
    }
}
