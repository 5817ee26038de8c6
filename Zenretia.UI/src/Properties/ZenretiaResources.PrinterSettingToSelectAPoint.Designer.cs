namespace Zenretia.UI.Properties {
    public partial class ZenretiaResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Printer setting.
        /// </summary>
        public static string PrinterSetting {
            get {
                return ResourceManager.GetString("PrinterSetting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Prior.
        /// </summary>
        public static string Prior {
            get {
                return ResourceManager.GetString("Prior", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pro license.
        /// </summary>
        public static string Pro_license {
            get {
                return ResourceManager.GetString("Pro_license", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product.
        /// </summary>
        public static string Product {
            get {
                return ResourceManager.GetString("Product", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Program.
        /// </summary>
        public static string Program {
            get {
                return ResourceManager.GetString("Program", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Property.
        /// </summary>
        public static string Property {
            get {
                return ResourceManager.GetString("Property", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Punch%hole.
        /// </summary>
        public static string Punch_hole {
            get {
                return ResourceManager.GetString("Punch_hole", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quantity.
        /// </summary>
        public static string Quantity {
            get {
                return ResourceManager.GetString("Quantity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quit digitizing.
        /// </summary>
        public static string Quit_digitizing {
            get {
                return ResourceManager.GetString("Quit_digitizing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Radius.
        /// </summary>
        public static string Radius {
            get {
                return ResourceManager.GetString("Radius", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ratio.
        /// </summary>
        public static string Ratio {
            get {
                return ResourceManager.GetString("Ratio", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ratio grading.
        /// </summary>
        public static string Ratio_grading {
            get {
                return ResourceManager.GetString("Ratio_grading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Re search.
        /// </summary>
        public static string Re_search {
            get {
                return ResourceManager.GetString("Re_search", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Real size.
        /// </summary>
        public static string Real_size {
            get {
                return ResourceManager.GetString("Real_size", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recent files.
        /// </summary>
        public static string Recent_files {
            get {
                return ResourceManager.GetString("Recent_files", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rectangle.
        /// </summary>
        public static string Rectangle {
            get {
                return ResourceManager.GetString("Rectangle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Redo.
        /// </summary>
        public static string Redo {
            get {
                return ResourceManager.GetString("Redo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Register.
        /// </summary>
        public static string Register {
            get {
                return ResourceManager.GetString("Register", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Regular delta.
        /// </summary>
        public static string Regular_delta {
            get {
                return ResourceManager.GetString("Regular_delta", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reindex.
        /// </summary>
        public static string Reindex {
            get {
                return ResourceManager.GetString("Reindex", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Release.
        /// </summary>
        public static string Release {
            get {
                return ResourceManager.GetString("Release", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remains.
        /// </summary>
        public static string Remains {
            get {
                return ResourceManager.GetString("Remains", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove empty page.
        /// </summary>
        public static string Remove_empty_page {
            get {
                return ResourceManager.GetString("Remove_empty_page", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove from list.
        /// </summary>
        public static string Remove_from_list {
            get {
                return ResourceManager.GetString("Remove_from_list", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All files in the folder connected to this library are also deleted.
        ///Are you sure you want to remove this library?.
        /// </summary>
        public static string Remove_library_confirm {
            get {
                return ResourceManager.GetString("Remove_library_confirm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove the line used in the pattern.
        /// </summary>
        public static string Remove_the_line_used_in_the_pattern {
            get {
                return ResourceManager.GetString("Remove_the_line_used_in_the_pattern", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rename.
        /// </summary>
        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to reopen it?.
        /// </summary>
        public static string reopen_confirm {
            get {
                return ResourceManager.GetString("reopen_confirm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Replace.
        /// </summary>
        public static string Replace {
            get {
                return ResourceManager.GetString("Replace", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Replace text.
        /// </summary>
        public static string Replace_text {
            get {
                return ResourceManager.GetString("Replace_text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset axis.
        /// </summary>
        public static string Reset_axis {
            get {
                return ResourceManager.GetString("Reset_axis", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset grading value.
        /// </summary>
        public static string Reset_grading_value {
            get {
                return ResourceManager.GetString("Reset_grading_value", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset grading x value.
        /// </summary>
        public static string Reset_grading_x_value {
            get {
                return ResourceManager.GetString("Reset_grading_x_value", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset grading y value.
        /// </summary>
        public static string Reset_grading_y_value {
            get {
                return ResourceManager.GetString("Reset_grading_y_value", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Result.
        /// </summary>
        public static string Result {
            get {
                return ResourceManager.GetString("Result", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reverse.
        /// </summary>
        public static string Reverse {
            get {
                return ResourceManager.GetString("Reverse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reverse direction.
        /// </summary>
        public static string Reverse_direction {
            get {
                return ResourceManager.GetString("Reverse_direction", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reverse direction of the baseline.
        /// </summary>
        public static string Reverse_direction_of_the_baseline {
            get {
                return ResourceManager.GetString("Reverse_direction_of_the_baseline", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reverse direction of the trim line.
        /// </summary>
        public static string Reverse_direction_of_the_trim_line {
            get {
                return ResourceManager.GetString("Reverse_direction_of_the_trim_line", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reverse reference point.
        /// </summary>
        public static string Reverse_reference_point {
            get {
                return ResourceManager.GetString("Reverse_reference_point", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Review.
        /// </summary>
        public static string Review {
            get {
                return ResourceManager.GetString("Review", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        public static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rotate.
        /// </summary>
        public static string Rotate {
            get {
                return ResourceManager.GetString("Rotate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rotation.
        /// </summary>
        public static string Rotation {
            get {
                return ResourceManager.GetString("Rotation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Roughly.
        /// </summary>
        public static string Roughly {
            get {
                return ResourceManager.GetString("Roughly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Round corner.
        /// </summary>
        public static string Round_corner {
            get {
                return ResourceManager.GetString("Round_corner", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rule apply.
        /// </summary>
        public static string Rule_apply {
            get {
                return ResourceManager.GetString("Rule_apply", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rule file.
        /// </summary>
        public static string Rule_file {
            get {
                return ResourceManager.GetString("Rule_file", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rule library.
        /// </summary>
        public static string Rule_library {
            get {
                return ResourceManager.GetString("Rule_library", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rule register.
        /// </summary>
        public static string Rule_register {
            get {
                return ResourceManager.GetString("Rule_register", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ruler.
        /// </summary>
        public static string Ruler {
            get {
                return ResourceManager.GetString("Ruler", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Same length.
        /// </summary>
        public static string Same_length {
            get {
                return ResourceManager.GetString("Same_length", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sample data.
        /// </summary>
        public static string Sample_data {
            get {
                return ResourceManager.GetString("Sample_data", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sample size.
        /// </summary>
        public static string Sample_size {
            get {
                return ResourceManager.GetString("Sample_size", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save as.
        /// </summary>
        public static string Save_as {
            get {
                return ResourceManager.GetString("Save_as", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Hpgl.
        /// </summary>
        public static string Save_Hpgl {
            get {
                return ResourceManager.GetString("Save_Hpgl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save location.
        /// </summary>
        public static string Save_location {
            get {
                return ResourceManager.GetString("Save_location", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select a new storage location for the library. All files stored in the library are also moved to the location.
        ///If you do not move file locations, select the current folder.
        ///
        ///(All files will be copied. Original files will not be deleted or changed.).
        /// </summary>
        public static string Save_location_placeholder {
            get {
                return ResourceManager.GetString("Save_location_placeholder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save path.
        /// </summary>
        public static string Save_path {
            get {
                return ResourceManager.GetString("Save_path", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save this design.
        /// </summary>
        public static string Save_this_design {
            get {
                return ResourceManager.GetString("Save_this_design", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scale.
        /// </summary>
        public static string Scale {
            get {
                return ResourceManager.GetString("Scale", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scale1.
        /// </summary>
        public static string Scale1 {
            get {
                return ResourceManager.GetString("Scale1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scan image.
        /// </summary>
        public static string Scan_image {
            get {
                return ResourceManager.GetString("Scan_image", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scissors.
        /// </summary>
        public static string Scissors {
            get {
                return ResourceManager.GetString("Scissors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seam.
        /// </summary>
        public static string Seam {
            get {
                return ResourceManager.GetString("Seam", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seam amount.
        /// </summary>
        public static string Seam_amount {
            get {
                return ResourceManager.GetString("Seam_amount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seam corner.
        /// </summary>
        public static string Seam_corner {
            get {
                return ResourceManager.GetString("Seam_corner", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seam delete.
        /// </summary>
        public static string Seam_delete {
            get {
                return ResourceManager.GetString("Seam_delete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seam edit.
        /// </summary>
        public static string Seam_edit {
            get {
                return ResourceManager.GetString("Seam_edit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seam link.
        /// </summary>
        public static string Seam_link {
            get {
                return ResourceManager.GetString("Seam_link", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seam match.
        /// </summary>
        public static string Seam_match {
            get {
                return ResourceManager.GetString("Seam_match", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seam size.
        /// </summary>
        public static string Seam_size {
            get {
                return ResourceManager.GetString("Seam_size", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seam switch.
        /// </summary>
        public static string Seam_switch {
            get {
                return ResourceManager.GetString("Seam_switch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search count.
        /// </summary>
        public static string Search_count {
            get {
                return ResourceManager.GetString("Search_count", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search folder not found.
        /// </summary>
        public static string Search_folder_not_found {
            get {
                return ResourceManager.GetString("Search_folder_not_found", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search mode.
        /// </summary>
        public static string Search_mode {
            get {
                return ResourceManager.GetString("Search_mode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to HIVE.
        /// </summary>
        public static string Search_mode_hive {
            get {
                return ResourceManager.GetString("Search_mode_hive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Local.
        /// </summary>
        public static string Search_mode_local {
            get {
                return ResourceManager.GetString("Search_mode_local", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search text.
        /// </summary>
        public static string Search_text {
            get {
                return ResourceManager.GetString("Search_text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Season.
        /// </summary>
        public static string Season {
            get {
                return ResourceManager.GetString("Season", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to sec.
        /// </summary>
        public static string Sec {
            get {
                return ResourceManager.GetString("Sec", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select.
        /// </summary>
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a curve.
        /// </summary>
        public static string Select_a_curve {
            get {
                return ResourceManager.GetString("Select_a_curve", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a end line to angle measure.
        /// </summary>
        public static string Select_a_end_line_to_angle_measure {
            get {
                return ResourceManager.GetString("Select_a_end_line_to_angle_measure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a end point to distance measure.
        /// </summary>
        public static string Select_a_end_point_to_distance_measure {
            get {
                return ResourceManager.GetString("Select_a_end_point_to_distance_measure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a first point to angle measure.
        /// </summary>
        public static string Select_a_first_point_to_angle_measure {
            get {
                return ResourceManager.GetString("Select_a_first_point_to_angle_measure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a grain line.
        /// </summary>
        public static string Select_a_grain_line {
            get {
                return ResourceManager.GetString("Select_a_grain_line", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a grainline and drag it to move or select an end point of grainline and drag it to adjust its length.
        /// </summary>
        public static string Select_a_grainline_and_drag_it_to_move_or_select_an_end_point_of_grainline_and_drag_it_to_adjust_its_length {
            get {
                return ResourceManager.GetString("Select_a_grainline_and_drag_it_to_move_or_select_an_end_point_of_grainline_and_dr" +
                        "ag_it_to_adjust_its_length", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a line.
        /// </summary>
        public static string Select_a_line {
            get {
                return ResourceManager.GetString("Select_a_line", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a line to adjust the length.
        /// </summary>
        public static string Select_a_line_to_adjust_the_length {
            get {
                return ResourceManager.GetString("Select_a_line_to_adjust_the_length", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a line to copy the length.
        /// </summary>
        public static string Select_a_line_to_copy_the_length {
            get {
                return ResourceManager.GetString("Select_a_line_to_copy_the_length", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a outline on pattern to add dart.
        /// </summary>
        public static string Select_a_outline_on_pattern_to_add_dart {
            get {
                return ResourceManager.GetString("Select_a_outline_on_pattern_to_add_dart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a pattern in the &quot;rule apply&quot; window.
        /// </summary>
        public static string Select_a_pattern_in_the_rule_apply_window {
            get {
                return ResourceManager.GetString("Select_a_pattern_in_the_rule_apply_window", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a pattern to decompose.
        /// </summary>
        public static string Select_a_pattern_to_decompose {
            get {
                return ResourceManager.GetString("Select_a_pattern_to_decompose", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a point in the &quot;rule apply&quot; window.
        /// </summary>
        public static string Select_a_point_in_the_rule_apply_window {
            get {
                return ResourceManager.GetString("Select_a_point_in_the_rule_apply_window", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a point on the line.
        /// </summary>
        public static string Select_a_point_on_the_line {
            get {
                return ResourceManager.GetString("Select_a_point_on_the_line", resourceCulture);
            }
        }
    }
}
