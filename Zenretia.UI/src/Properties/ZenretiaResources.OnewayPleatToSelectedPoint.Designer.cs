namespace Zenretia.UI.Properties {
    public partial class ZenretiaResources {
        
        public static string Select_the_lines_to_apply_the_oneway_pleat {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_lines_to_apply_the_oneway_pleat", resourceCulture);
            }
        }
        
        public static string Select_the_lines_to_apply_the_pivot {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_lines_to_apply_the_pivot", resourceCulture);
            }
        }
        
        public static string Select_the_lines_to_length_measure {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_lines_to_length_measure", resourceCulture);
            }
        }
        
        public static string Select_the_lines_you_want_to_merge_to_the_start_line {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_lines_you_want_to_merge_to_the_start_line", resourceCulture);
            }
        }
        
        public static string Select_the_measure_data {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_measure_data", resourceCulture);
            }
        }
        
        public static string Select_the_new_dart_line {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_new_dart_line", resourceCulture);
            }
        }
        
        public static string Select_the_next_reference_point {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_next_reference_point", resourceCulture);
            }
        }
        
        public static string Select_the_notches_to_delete {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_notches_to_delete", resourceCulture);
            }
        }
        
        public static string Select_the_objects {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_objects", resourceCulture);
            }
        }
        
        public static string Select_the_outlines {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_outlines", resourceCulture);
            }
        }
        
        public static string Select_the_part_s_to_delete {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_part_s_to_delete", resourceCulture);
            }
        }
        
        public static string Select_the_pattern {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_pattern", resourceCulture);
            }
        }
        
        public static string Select_the_pattern_outlines {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_pattern_outlines", resourceCulture);
            }
        }
        
        public static string Select_the_pattern_s {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_pattern_s", resourceCulture);
            }
        }
        
        public static string Select_the_pattern_to_apply_the_delta {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_pattern_to_apply_the_delta", resourceCulture);
            }
        }
        
        public static string Select_the_pattern_to_create_the_original {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_pattern_to_create_the_original", resourceCulture);
            }
        }
        
        public static string Select_the_pattern_to_delete_the_original {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_pattern_to_delete_the_original", resourceCulture);
            }
        }
        
        public static string Select_the_pattern_to_register_the_grading_rule {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_pattern_to_register_the_grading_rule", resourceCulture);
            }
        }
        
        public static string Select_the_pattern_with_a_seam {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_pattern_with_a_seam", resourceCulture);
            }
        }
        
        public static string Select_the_pattern_with_a_seam_to_outside_the_boundary {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_pattern_with_a_seam_to_outside_the_boundary", resourceCulture);
            }
        }
        
        public static string Select_the_patterns {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_patterns", resourceCulture);
            }
        }
        
        public static string Select_the_patterns_with_a_seam {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_patterns_with_a_seam", resourceCulture);
            }
        }
        
        public static string Select_the_patterns_with_a_seam_to_outside_the_boundary {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_patterns_with_a_seam_to_outside_the_boundary", resourceCulture);
            }
        }
        
        public static string Select_the_point_s_to_reverse_the_delta_sign {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_point_s_to_reverse_the_delta_sign", resourceCulture);
            }
        }
        
        public static string Select_the_point_to_apply_the_parallel_delta {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_point_to_apply_the_parallel_delta", resourceCulture);
            }
        }
        
        public static string Select_the_point_to_apply_the_ratio_delta {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_point_to_apply_the_ratio_delta", resourceCulture);
            }
        }
        
        public static string Select_the_point_to_move {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_point_to_move", resourceCulture);
            }
        }
        
        public static string Select_the_points {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_points", resourceCulture);
            }
        }
        
        public static string Select_the_points_to_apply_the_delta {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_points_to_apply_the_delta", resourceCulture);
            }
        }
        
        public static string Select_the_points_to_convert {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_points_to_convert", resourceCulture);
            }
        }
        
        public static string Select_the_points_to_convert_property {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_points_to_convert_property", resourceCulture);
            }
        }
        
        public static string Select_the_points_to_convert_type {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_points_to_convert_type", resourceCulture);
            }
        }
        
        public static string Select_the_points_to_copy_the_deltas {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_points_to_copy_the_deltas", resourceCulture);
            }
        }
        
        public static string Select_the_points_to_paste_the_deltas {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_points_to_paste_the_deltas", resourceCulture);
            }
        }
        
        public static string Select_the_points_to_paste_the_deltas_in_order {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_points_to_paste_the_deltas_in_order", resourceCulture);
            }
        }
        
        public static string Select_the_points_to_reset_axis {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_points_to_reset_axis", resourceCulture);
            }
        }
        
        public static string Select_the_polyline_to_fold {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_polyline_to_fold", resourceCulture);
            }
        }
        
        public static string Select_the_polylines {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_polylines", resourceCulture);
            }
        }
        
        public static string Select_the_polylines_inside_the_pattern {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_polylines_inside_the_pattern", resourceCulture);
            }
        }
        
        public static string Select_the_position_to_spread_pattern {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_position_to_spread_pattern", resourceCulture);
            }
        }
        
        public static string Select_the_reference_line_s {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_reference_line_s", resourceCulture);
            }
        }
        
        public static string Select_the_reference_line_to_fold {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_reference_line_to_fold", resourceCulture);
            }
        }
        
        public static string Select_the_reference_line_to_unfold {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_reference_line_to_unfold", resourceCulture);
            }
        }
        
        public static string Select_the_reference_point {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_reference_point", resourceCulture);
            }
        }
        
        public static string Select_the_second_dart_line {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_second_dart_line", resourceCulture);
            }
        }
        
        public static string Select_the_second_line_to_extend {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_second_line_to_extend", resourceCulture);
            }
        }
        
        public static string Select_the_second_point {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_second_point", resourceCulture);
            }
        }
        
        public static string Select_the_second_trim_line {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_second_trim_line", resourceCulture);
            }
        }
        
        public static string Select_the_start_line_to_merge {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_start_line_to_merge", resourceCulture);
            }
        }
        
        public static string Select_the_start_point_of_the_line {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_start_point_of_the_line", resourceCulture);
            }
        }
        
        public static string Select_the_start_point_of_the_pattern_to_fix {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_start_point_of_the_pattern_to_fix", resourceCulture);
            }
        }
        
        public static string Select_the_start_point_of_the_pattern_to_move {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_start_point_of_the_pattern_to_move", resourceCulture);
            }
        }
        
        public static string Select_the_starting_position_of_the_curve_ruler {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_starting_position_of_the_curve_ruler", resourceCulture);
            }
        }
        
        public static string Select_the_top_line {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_the_top_line", resourceCulture);
            }
        }
        
        public static string Select_two_points_to_fold_on_the_boundary {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Select_two_points_to_fold_on_the_boundary", resourceCulture);
            }
        }
        
        public static string Selected_piece {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Selected_piece", resourceCulture);
            }
        }
        
        public static string Selected_point {
            get {
                return global::WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetString("Zenretia.UI.Properties.ZenretiaResources", "Selected_point", resourceCulture);
            }
        }
    }
}
