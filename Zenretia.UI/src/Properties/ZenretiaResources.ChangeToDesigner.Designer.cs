namespace Zenretia.UI.Properties {
    using System;
    
    
    public partial class ZenretiaResources {
        
        public static string Change_Mouse_Wheel_Zoom_Direction {
            get {
                return ResourceManager.GetString("Change_Mouse_Wheel_Zoom_Direction", resourceCulture);
            }
        }
        
        public static string Change_starting_point {
            get {
                return ResourceManager.GetString("Change_starting_point", resourceCulture);
            }
        }
        
        public static string Check_exit {
            get {
                return ResourceManager.GetString("Check_exit", resourceCulture);
            }
        }
        
        public static string Checker_board {
            get {
                return ResourceManager.GetString("Checker_board", resourceCulture);
            }
        }
        
        public static string Checker_Board_not_found {
            get {
                return ResourceManager.GetString("Checker_Board_not_found", resourceCulture);
            }
        }
        
        public static string Circle {
            get {
                return ResourceManager.GetString("Circle", resourceCulture);
            }
        }
        
        public static string Clear_login_history {
            get {
                return ResourceManager.GetString("Clear_login_history", resourceCulture);
            }
        }
        
        public static string Clear_recents {
            get {
                return ResourceManager.GetString("Clear_recents", resourceCulture);
            }
        }
        
        public static string Clear_results {
            get {
                return ResourceManager.GetString("Clear_results", resourceCulture);
            }
        }
        
        public static string Click_the_direction_of_diagonal_lines {
            get {
                return ResourceManager.GetString("Click_the_direction_of_diagonal_lines", resourceCulture);
            }
        }
        
        public static string Click_the_direction_of_perpendicular {
            get {
                return ResourceManager.GetString("Click_the_direction_of_perpendicular", resourceCulture);
            }
        }
        
        public static string Clipboard {
            get {
                return ResourceManager.GetString("Clipboard", resourceCulture);
            }
        }
        
        public static string Clockwise {
            get {
                return ResourceManager.GetString("Clockwise", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string Color {
            get {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }
        
        public static string ColumnLengthMM {
            get {
                return ResourceManager.GetString("ColumnLengthMM", resourceCulture);
            }
        }
        
        public static string Combine {
            get {
                return ResourceManager.GetString("Combine", resourceCulture);
            }
        }
        
        public static string Common {
            get {
                return ResourceManager.GetString("Common", resourceCulture);
            }
        }
        
        public static string Company_name {
            get {
                return ResourceManager.GetString("Company_name", resourceCulture);
            }
        }
        
        public static string Compass {
            get {
                return ResourceManager.GetString("Compass", resourceCulture);
            }
        }
        
        public static string Compass_line {
            get {
                return ResourceManager.GetString("Compass_line", resourceCulture);
            }
        }
        
        public static string Configuration_error {
            get {
                return ResourceManager.GetString("Configuration_error", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteAllDesignLibraryItems {
            get {
                return ResourceManager.GetString("ConfirmDeleteAllDesignLibraryItems", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteDesignLibraryItem {
            get {
                return ResourceManager.GetString("ConfirmDeleteDesignLibraryItem", resourceCulture);
            }
        }
        
        public static string Connected {
            get {
                return ResourceManager.GetString("Connected", resourceCulture);
            }
        }
        
        public static string Connection_failed {
            get {
                return ResourceManager.GetString("Connection_failed", resourceCulture);
            }
        }
        
        public static string Convert {
            get {
                return ResourceManager.GetString("Convert", resourceCulture);
            }
        }
        
        public static string Convert_boundary {
            get {
                return ResourceManager.GetString("Convert_boundary", resourceCulture);
            }
        }
        
        public static string Convert_to_curve {
            get {
                return ResourceManager.GetString("Convert_to_curve", resourceCulture);
            }
        }
        
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        public static string Copy_delta {
            get {
                return ResourceManager.GetString("Copy_delta", resourceCulture);
            }
        }
        
        public static string Corner {
            get {
                return ResourceManager.GetString("Corner", resourceCulture);
            }
        }
        
        public static string Corner_type {
            get {
                return ResourceManager.GetString("Corner_type", resourceCulture);
            }
        }
        
        public static string could_not_be_opened {
            get {
                return ResourceManager.GetString("could_not_be_opened", resourceCulture);
            }
        }
        
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        public static string Counterclockwise {
            get {
                return ResourceManager.GetString("Counterclockwise", resourceCulture);
            }
        }
        
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        public static string Create_marker {
            get {
                return ResourceManager.GetString("Create_marker", resourceCulture);
            }
        }
        
        public static string Create_marker_desc {
            get {
                return ResourceManager.GetString("Create_marker_desc", resourceCulture);
            }
        }
        
        public static string Create_new {
            get {
                return ResourceManager.GetString("Create_new", resourceCulture);
            }
        }
        
        public static string Create_pdf {
            get {
                return ResourceManager.GetString("Create_pdf", resourceCulture);
            }
        }
        
        public static string Create_Piece_Info {
            get {
                return ResourceManager.GetString("Create_Piece_Info", resourceCulture);
            }
        }
        
        public static string Creation_date {
            get {
                return ResourceManager.GetString("Creation_date", resourceCulture);
            }
        }
        
        public static string Crosshair {
            get {
                return ResourceManager.GetString("Crosshair", resourceCulture);
            }
        }
        
        public static string Cumulative_delta {
            get {
                return ResourceManager.GetString("Cumulative_delta", resourceCulture);
            }
        }
        
        public static string Current {
            get {
                return ResourceManager.GetString("Current", resourceCulture);
            }
        }
        
        public static string Current_folder {
            get {
                return ResourceManager.GetString("Current_folder", resourceCulture);
            }
        }
        
        public static string Current_screen {
            get {
                return ResourceManager.GetString("Current_screen", resourceCulture);
            }
        }
        
        public static string Current_Size {
            get {
                return ResourceManager.GetString("Current_Size", resourceCulture);
            }
        }
        
        public static string Curve {
            get {
                return ResourceManager.GetString("Curve", resourceCulture);
            }
        }
        
        public static string Curve_blend {
            get {
                return ResourceManager.GetString("Curve_blend", resourceCulture);
            }
        }
        
        public static string Curve_candidate {
            get {
                return ResourceManager.GetString("Curve_candidate", resourceCulture);
            }
        }
        
        public static string Curve_points {
            get {
                return ResourceManager.GetString("Curve_points", resourceCulture);
            }
        }
        
        public static string Curve_ruler {
            get {
                return ResourceManager.GetString("Curve_ruler", resourceCulture);
            }
        }
        
        public static string Curve_ruler_add_shape {
            get {
                return ResourceManager.GetString("Curve_ruler_add_shape", resourceCulture);
            }
        }
        
        public static string Curve_ruler_built_in_shapes {
            get {
                return ResourceManager.GetString("Curve_ruler_built_in_shapes", resourceCulture);
            }
        }
        
        public static string Curve_ruler_capture_hint {
            get {
                return ResourceManager.GetString("Curve_ruler_capture_hint", resourceCulture);
            }
        }
        
        public static string Curve_ruler_invalid_pose {
            get {
                return ResourceManager.GetString("Curve_ruler_invalid_pose", resourceCulture);
            }
        }
        
        public static string Curve_ruler_place_anchor_hint {
            get {
                return ResourceManager.GetString("Curve_ruler_place_anchor_hint", resourceCulture);
            }
        }
        
        public static string Curve_ruler_place_direction_hint {
            get {
                return ResourceManager.GetString("Curve_ruler_place_direction_hint", resourceCulture);
            }
        }
        
        public static string Curve_ruler_place_unreachable {
            get {
                return ResourceManager.GetString("Curve_ruler_place_unreachable", resourceCulture);
            }
        }
        
        public static string Curve_ruler_selection_hint {
            get {
                return ResourceManager.GetString("Curve_ruler_selection_hint", resourceCulture);
            }
        }
        
        public static string Curve_ruler_shape_delete_confirm {
            get {
                return ResourceManager.GetString("Curve_ruler_shape_delete_confirm", resourceCulture);
            }
        }
        
        public static string Curve_ruler_shape_disconnected {
            get {
                return ResourceManager.GetString("Curve_ruler_shape_disconnected", resourceCulture);
            }
        }
        
        public static string Curve_ruler_shape_invalid {
            get {
                return ResourceManager.GetString("Curve_ruler_shape_invalid", resourceCulture);
            }
        }
        
        public static string Curve_ruler_shape_name_duplicate {
            get {
                return ResourceManager.GetString("Curve_ruler_shape_name_duplicate", resourceCulture);
            }
        }
        
        public static string Curve_ruler_shape_name_invalid {
            get {
                return ResourceManager.GetString("Curve_ruler_shape_name_invalid", resourceCulture);
            }
        }
        
        public static string Curve_ruler_shape_name_required {
            get {
                return ResourceManager.GetString("Curve_ruler_shape_name_required", resourceCulture);
            }
        }
        
        public static string Curve_ruler_shape_not_editable {
            get {
                return ResourceManager.GetString("Curve_ruler_shape_not_editable", resourceCulture);
            }
        }
        
        public static string Curve_ruler_shape_save_failed {
            get {
                return ResourceManager.GetString("Curve_ruler_shape_save_failed", resourceCulture);
            }
        }
        
        public static string Curve_ruler_user_shapes {
            get {
                return ResourceManager.GetString("Curve_ruler_user_shapes", resourceCulture);
            }
        }
        
        public static string Curve_simplify {
            get {
                return ResourceManager.GetString("Curve_simplify", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        public static string Cut {
            get {
                return ResourceManager.GetString("Cut", resourceCulture);
            }
        }
        
        public static string Cut_pen {
            get {
                return ResourceManager.GetString("Cut_pen", resourceCulture);
            }
        }
        
        public static string Cutting_line {
            get {
                return ResourceManager.GetString("Cutting_line", resourceCulture);
            }
        }
        
        public static string Dark {
            get {
                return ResourceManager.GetString("Dark", resourceCulture);
            }
        }
        
        public static string Dart {
            get {
                return ResourceManager.GetString("Dart", resourceCulture);
            }
        }
        
        public static string Dart_add {
            get {
                return ResourceManager.GetString("Dart_add", resourceCulture);
            }
        }
        
        public static string Dart_blend {
            get {
                return ResourceManager.GetString("Dart_blend", resourceCulture);
            }
        }
        
        public static string Dart_create {
            get {
                return ResourceManager.GetString("Dart_create", resourceCulture);
            }
        }
        
        public static string Dart_fill {
            get {
                return ResourceManager.GetString("Dart_fill", resourceCulture);
            }
        }
        
        public static string Dart_insert {
            get {
                return ResourceManager.GetString("Dart_insert", resourceCulture);
            }
        }
        
        public static string Dart_move {
            get {
                return ResourceManager.GetString("Dart_move", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string Decompose {
            get {
                return ResourceManager.GetString("Decompose", resourceCulture);
            }
        }
        
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string Delete_all {
            get {
                return ResourceManager.GetString("Delete_all", resourceCulture);
            }
        }
        
        public static string Delete_layer {
            get {
                return ResourceManager.GetString("Delete_layer", resourceCulture);
            }
        }
        
        public static string Delta {
            get {
                return ResourceManager.GetString("Delta", resourceCulture);
            }
        }
        
        public static string Delta_table {
            get {
                return ResourceManager.GetString("Delta_table", resourceCulture);
            }
        }
        
        public static string Depth {
            get {
                return ResourceManager.GetString("Depth", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string Design {
            get {
                return ResourceManager.GetString("Design", resourceCulture);
            }
        }
        
        public static string Design_library_canvasover_message {
            get {
                return ResourceManager.GetString("Design_library_canvasover_message", resourceCulture);
            }
        }
        
        public static string Design_library_select_qty {
            get {
                return ResourceManager.GetString("Design_library_select_qty", resourceCulture);
            }
        }
        
        public static string Designer {
            get {
                return ResourceManager.GetString("Designer", resourceCulture);
            }
        }
    }
}
