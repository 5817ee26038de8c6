namespace Zenretia.UI.Properties {
    using System;
    
    
    /// <summary>
    ///   指定された型指定のリソース クラス。文字列のローカライズなどを行います。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    public partial class ZenretiaResources {
        
        public static string Self_intersection_crossing {
            get {
                return ResourceManager.GetString("Self_intersection_crossing", resourceCulture);
            }
        }
        
        public static string Self_intersection_line {
            get {
                return ResourceManager.GetString("Self_intersection_line", resourceCulture);
            }
        }
        
        public static string Self_intersection_overlap {
            get {
                return ResourceManager.GetString("Self_intersection_overlap", resourceCulture);
            }
        }
        
        public static string Self_intersection_touch {
            get {
                return ResourceManager.GetString("Self_intersection_touch", resourceCulture);
            }
        }
        
        public static string Serial_port {
            get {
                return ResourceManager.GetString("Serial_port", resourceCulture);
            }
        }
        
        public static string Serial_port_is_not_configured {
            get {
                return ResourceManager.GetString("Serial_port_is_not_configured", resourceCulture);
            }
        }
        
        public static string Serial_port_not_found_format {
            get {
                return ResourceManager.GetString("Serial_port_not_found_format", resourceCulture);
            }
        }
        
        public static string Server_address_is_empty {
            get {
                return ResourceManager.GetString("Server_address_is_empty", resourceCulture);
            }
        }
        
        public static string Setting_sample_size {
            get {
                return ResourceManager.GetString("Setting_sample_size", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string Shaped_curve {
            get {
                return ResourceManager.GetString("Shaped_curve", resourceCulture);
            }
        }
        
        public static string Short_line {
            get {
                return ResourceManager.GetString("Short_line", resourceCulture);
            }
        }
        
        public static string Short_line_under_length {
            get {
                return ResourceManager.GetString("Short_line_under_length", resourceCulture);
            }
        }
        
        public static string Short_line_zero_length {
            get {
                return ResourceManager.GetString("Short_line_zero_length", resourceCulture);
            }
        }
        
        public static string Shortcut_key {
            get {
                return ResourceManager.GetString("Shortcut_key", resourceCulture);
            }
        }
        
        public static string Show {
            get {
                return ResourceManager.GetString("Show", resourceCulture);
            }
        }
        
        public static string Show_all {
            get {
                return ResourceManager.GetString("Show_all", resourceCulture);
            }
        }
        
        public static string Show_patterns_only {
            get {
                return ResourceManager.GetString("Show_patterns_only", resourceCulture);
            }
        }
        
        public static string Similarity {
            get {
                return ResourceManager.GetString("Similarity", resourceCulture);
            }
        }
        
        public static string Simplify {
            get {
                return ResourceManager.GetString("Simplify", resourceCulture);
            }
        }
        
        public static string Simplify_on_zoom_out {
            get {
                return ResourceManager.GetString("Simplify_on_zoom_out", resourceCulture);
            }
        }
        
        public static string Single {
            get {
                return ResourceManager.GetString("Single", resourceCulture);
            }
        }
        
        public static string Size {
            get {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }
        
        public static string Size_bundle {
            get {
                return ResourceManager.GetString("Size_bundle", resourceCulture);
            }
        }
        
        public static string Size_edit {
            get {
                return ResourceManager.GetString("Size_edit", resourceCulture);
            }
        }
        
        public static string Size_group {
            get {
                return ResourceManager.GetString("Size_group", resourceCulture);
            }
        }
        
        public static string Size_library {
            get {
                return ResourceManager.GetString("Size_library", resourceCulture);
            }
        }
        
        public static string Size_library_list {
            get {
                return ResourceManager.GetString("Size_library_list", resourceCulture);
            }
        }
        
        public static string Size_list {
            get {
                return ResourceManager.GetString("Size_list", resourceCulture);
            }
        }
        
        public static string Size_merge_confirm_partial {
            get {
                return ResourceManager.GetString("Size_merge_confirm_partial", resourceCulture);
            }
        }
        
        public static string Size_merge_partial_detail {
            get {
                return ResourceManager.GetString("Size_merge_partial_detail", resourceCulture);
            }
        }
        
        public static string Size_merge_partial_groups {
            get {
                return ResourceManager.GetString("Size_merge_partial_groups", resourceCulture);
            }
        }
        
        public static string Size_merge_reason_boundary_mismatch {
            get {
                return ResourceManager.GetString("Size_merge_reason_boundary_mismatch", resourceCulture);
            }
        }
        
        public static string Size_merge_reason_duplicate_sample {
            get {
                return ResourceManager.GetString("Size_merge_reason_duplicate_sample", resourceCulture);
            }
        }
        
        public static string Size_merge_reason_entity_count {
            get {
                return ResourceManager.GetString("Size_merge_reason_entity_count", resourceCulture);
            }
        }
        
        public static string Size_merge_reason_entity_order {
            get {
                return ResourceManager.GetString("Size_merge_reason_entity_order", resourceCulture);
            }
        }
        
        public static string Size_merge_reason_grading_count {
            get {
                return ResourceManager.GetString("Size_merge_reason_grading_count", resourceCulture);
            }
        }
        
        public static string Size_merge_reason_no_sample_piece {
            get {
                return ResourceManager.GetString("Size_merge_reason_no_sample_piece", resourceCulture);
            }
        }
        
        public static string Size_merge_reason_piece_count {
            get {
                return ResourceManager.GetString("Size_merge_reason_piece_count", resourceCulture);
            }
        }
        
        public static string Size_merge_reason_unknown_size {
            get {
                return ResourceManager.GetString("Size_merge_reason_unknown_size", resourceCulture);
            }
        }
        
        public static string Size_merge_result {
            get {
                return ResourceManager.GetString("Size_merge_result", resourceCulture);
            }
        }
        
        public static string Size1 {
            get {
                return ResourceManager.GetString("Size1", resourceCulture);
            }
        }
        
        public static string Sizeedit_confirm {
            get {
                return ResourceManager.GetString("Sizeedit_confirm", resourceCulture);
            }
        }
        
        public static string Sketch {
            get {
                return ResourceManager.GetString("Sketch", resourceCulture);
            }
        }
        
        public static string Snap {
            get {
                return ResourceManager.GetString("Snap", resourceCulture);
            }
        }
        
        public static string Sort {
            get {
                return ResourceManager.GetString("Sort", resourceCulture);
            }
        }
        
        public static string Sort_by_name {
            get {
                return ResourceManager.GetString("Sort_by_name", resourceCulture);
            }
        }
        
        public static string Sort_by_size {
            get {
                return ResourceManager.GetString("Sort_by_size", resourceCulture);
            }
        }
        
        public static string Sort_pattern {
            get {
                return ResourceManager.GetString("Sort_pattern", resourceCulture);
            }
        }
        
        public static string Sorting_by_grainline {
            get {
                return ResourceManager.GetString("Sorting_by_grainline", resourceCulture);
            }
        }
        
        public static string Sorting_by_none {
            get {
                return ResourceManager.GetString("Sorting_by_none", resourceCulture);
            }
        }
        
        public static string Sorting_by_startpoint {
            get {
                return ResourceManager.GetString("Sorting_by_startpoint", resourceCulture);
            }
        }
        
        public static string Sorting_method {
            get {
                return ResourceManager.GetString("Sorting_method", resourceCulture);
            }
        }
        
        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        public static string Source_piece {
            get {
                return ResourceManager.GetString("Source_piece", resourceCulture);
            }
        }
        
        public static string Special {
            get {
                return ResourceManager.GetString("Special", resourceCulture);
            }
        }
        
        public static string Specify_correct_save_path {
            get {
                return ResourceManager.GetString("Specify_correct_save_path", resourceCulture);
            }
        }
        
        public static string Specify_photo_area {
            get {
                return ResourceManager.GetString("Specify_photo_area", resourceCulture);
            }
        }
        
        public static string Specify_valid_file_name {
            get {
                return ResourceManager.GetString("Specify_valid_file_name", resourceCulture);
            }
        }
        
        public static string Splash_Creating_new {
            get {
                return ResourceManager.GetString("Splash_Creating_new", resourceCulture);
            }
        }
        
        public static string Splash_Editing_pattern {
            get {
                return ResourceManager.GetString("Splash_Editing_pattern", resourceCulture);
            }
        }
        
        public static string Split_print {
            get {
                return ResourceManager.GetString("Split_print", resourceCulture);
            }
        }
        
        public static string Spooler {
            get {
                return ResourceManager.GetString("Spooler", resourceCulture);
            }
        }
        
        public static string Spread {
            get {
                return ResourceManager.GetString("Spread", resourceCulture);
            }
        }
        
        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }
        
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        public static string Start_angle {
            get {
                return ResourceManager.GetString("Start_angle", resourceCulture);
            }
        }
        
        public static string Start_distance {
            get {
                return ResourceManager.GetString("Start_distance", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string Step {
            get {
                return ResourceManager.GetString("Step", resourceCulture);
            }
        }
        
        public static string Stitch {
            get {
                return ResourceManager.GetString("Stitch", resourceCulture);
            }
        }
        
        public static string Straight_candidate {
            get {
                return ResourceManager.GetString("Straight_candidate", resourceCulture);
            }
        }
        
        public static string Structure {
            get {
                return ResourceManager.GetString("Structure", resourceCulture);
            }
        }
        
        public static string Stuck_point {
            get {
                return ResourceManager.GetString("Stuck_point", resourceCulture);
            }
        }
        
        public static string Style_information {
            get {
                return ResourceManager.GetString("Style_information", resourceCulture);
            }
        }
        
        public static string Style_name {
            get {
                return ResourceManager.GetString("Style_name", resourceCulture);
            }
        }
        
        public static string Sum {
            get {
                return ResourceManager.GetString("Sum", resourceCulture);
            }
        }
        
        public static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }
        
        public static string Switch {
            get {
                return ResourceManager.GetString("Switch", resourceCulture);
            }
        }
        
        public static string Symbol {
            get {
                return ResourceManager.GetString("Symbol", resourceCulture);
            }
        }
        
        public static string Symmetry {
            get {
                return ResourceManager.GetString("Symmetry", resourceCulture);
            }
        }
        
        public static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }
        
        public static string Take_photo {
            get {
                return ResourceManager.GetString("Take_photo", resourceCulture);
            }
        }
        
        public static string Tangent {
            get {
                return ResourceManager.GetString("Tangent", resourceCulture);
            }
        }
        
        public static string Target {
            get {
                return ResourceManager.GetString("Target", resourceCulture);
            }
        }
        
        public static string Target_ip {
            get {
                return ResourceManager.GetString("Target_ip", resourceCulture);
            }
        }
        
        public static string Target_piece {
            get {
                return ResourceManager.GetString("Target_piece", resourceCulture);
            }
        }
        
        public static string Target_port {
            get {
                return ResourceManager.GetString("Target_port", resourceCulture);
            }
        }
        
        public static string Target_type {
            get {
                return ResourceManager.GetString("Target_type", resourceCulture);
            }
        }
        
        public static string Template {
            get {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }
        
        public static string Temporary {
            get {
                return ResourceManager.GetString("Temporary", resourceCulture);
            }
        }
        
        public static string Term {
            get {
                return ResourceManager.GetString("Term", resourceCulture);
            }
        }
        
        public static string Test_connection {
            get {
                return ResourceManager.GetString("Test_connection", resourceCulture);
            }
        }
        
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        public static string TextPlot {
            get {
                return ResourceManager.GetString("TextPlot", resourceCulture);
            }
        }
        
        public static string The_grading_size_list_is_different {
            get {
                return ResourceManager.GetString("The_grading_size_list_is_different", resourceCulture);
            }
        }
        
        public static string The_number_of_grading_points_and_size_list_are_different {
            get {
                return ResourceManager.GetString("The_number_of_grading_points_and_size_list_are_different", resourceCulture);
            }
        }
        
        public static string The_number_of_grading_points_is_different {
            get {
                return ResourceManager.GetString("The_number_of_grading_points_is_different", resourceCulture);
            }
        }
    }
}
