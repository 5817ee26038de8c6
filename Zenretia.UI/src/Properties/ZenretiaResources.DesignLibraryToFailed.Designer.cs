namespace Zenretia.UI.Properties {
    public partial class ZenretiaResources {
        
        public static string DesignLibrary {
            get {
                return ResourceManager.GetString("DesignLibrary", resourceCulture);
            }
        }
        
        public static string Detached_endpoint {
            get {
                return ResourceManager.GetString("Detached_endpoint", resourceCulture);
            }
        }
        
        public static string Diagonal_line {
            get {
                return ResourceManager.GetString("Diagonal_line", resourceCulture);
            }
        }
        
        public static string Diagonal_stitch {
            get {
                return ResourceManager.GetString("Diagonal_stitch", resourceCulture);
            }
        }
        
        public static string Dialog {
            get {
                return ResourceManager.GetString("Dialog", resourceCulture);
            }
        }
        
        public static string Diameter_d {
            get {
                return ResourceManager.GetString("Diameter_d", resourceCulture);
            }
        }
        
        public static string Diff {
            get {
                return ResourceManager.GetString("Diff", resourceCulture);
            }
        }
        
        public static string Difference {
            get {
                return ResourceManager.GetString("Difference", resourceCulture);
            }
        }
        
        public static string Different_with_piececount_sizecount {
            get {
                return ResourceManager.GetString("Different_with_piececount_sizecount", resourceCulture);
            }
        }
        
        public static string Digitizer {
            get {
                return ResourceManager.GetString("Digitizer", resourceCulture);
            }
        }
        
        public static string Dimension {
            get {
                return ResourceManager.GetString("Dimension", resourceCulture);
            }
        }
        
        public static string Direction {
            get {
                return ResourceManager.GetString("Direction", resourceCulture);
            }
        }
        
        public static string Display {
            get {
                return ResourceManager.GetString("Display", resourceCulture);
            }
        }
        
        public static string Display_calibration {
            get {
                return ResourceManager.GetString("Display_calibration", resourceCulture);
            }
        }
        
        public static string Distance {
            get {
                return ResourceManager.GetString("Distance", resourceCulture);
            }
        }
        
        public static string Distance_d {
            get {
                return ResourceManager.GetString("Distance_d", resourceCulture);
            }
        }
        
        public static string Distance_measure {
            get {
                return ResourceManager.GetString("Distance_measure", resourceCulture);
            }
        }
        
        public static string Ditto {
            get {
                return ResourceManager.GetString("Ditto", resourceCulture);
            }
        }
        
        public static string Ditto_auto {
            get {
                return ResourceManager.GetString("Ditto_auto", resourceCulture);
            }
        }
        
        public static string Ditto_Board_not_detect {
            get {
                return ResourceManager.GetString("Ditto_Board_not_detect", resourceCulture);
            }
        }
        
        public static string Ditto_Board_not_found {
            get {
                return ResourceManager.GetString("Ditto_Board_not_found", resourceCulture);
            }
        }
        
        public static string Ditto_Open_Image {
            get {
                return ResourceManager.GetString("Ditto_Open_Image", resourceCulture);
            }
        }
        
        public static string Ditto_Open_Scan_Image {
            get {
                return ResourceManager.GetString("Ditto_Open_Scan_Image", resourceCulture);
            }
        }
        
        public static string Ditto_Photo {
            get {
                return ResourceManager.GetString("Ditto_Photo", resourceCulture);
            }
        }
        
        public static string Ditto_Smart_Edit {
            get {
                return ResourceManager.GetString("Ditto_Smart_Edit", resourceCulture);
            }
        }
        
        public static string Ditto_wait_until_all_processing_is_complete {
            get {
                return ResourceManager.GetString("Ditto_wait_until_all_processing_is_complete", resourceCulture);
            }
        }
        
        public static string DittoImageCorrection {
            get {
                return ResourceManager.GetString("DittoImageCorrection", resourceCulture);
            }
        }
        
        public static string DittoImageError {
            get {
                return ResourceManager.GetString("DittoImageError", resourceCulture);
            }
        }
        
        public static string DittoTrace {
            get {
                return ResourceManager.GetString("DittoTrace", resourceCulture);
            }
        }
        
        public static string DittoZoomFit {
            get {
                return ResourceManager.GetString("DittoZoomFit", resourceCulture);
            }
        }
        
        public static string Divide {
            get {
                return ResourceManager.GetString("Divide", resourceCulture);
            }
        }
        
        public static string Do_you_want_to_force_logout_and_use_your_current_PC {
            get {
                return ResourceManager.GetString("Do_you_want_to_force_logout_and_use_your_current_PC", resourceCulture);
            }
        }
        
        public static string Do_you_want_to_move_the_pattern_to_its_initial_position {
            get {
                return ResourceManager.GetString("Do_you_want_to_move_the_pattern_to_its_initial_position", resourceCulture);
            }
        }
        
        public static string Do_you_want_to_replace_it {
            get {
                return ResourceManager.GetString("Do_you_want_to_replace_it", resourceCulture);
            }
        }
        
        public static string Document {
            get {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }
        
        public static string Document_manual {
            get {
                return ResourceManager.GetString("Document_manual", resourceCulture);
            }
        }
        
        public static string Down {
            get {
                return ResourceManager.GetString("Down", resourceCulture);
            }
        }
        
        public static string Drag_the_area_to_zoom_in {
            get {
                return ResourceManager.GetString("Drag_the_area_to_zoom_in", resourceCulture);
            }
        }
        
        public static string Drag_to_select_the_lines_to_create_the_pattern {
            get {
                return ResourceManager.GetString("Drag_to_select_the_lines_to_create_the_pattern", resourceCulture);
            }
        }
        
        public static string Drag_zoom {
            get {
                return ResourceManager.GetString("Drag_zoom", resourceCulture);
            }
        }
        
        public static string Draw {
            get {
                return ResourceManager.GetString("Draw", resourceCulture);
            }
        }
        
        public static string Draw_pen {
            get {
                return ResourceManager.GetString("Draw_pen", resourceCulture);
            }
        }
        
        public static string Drawing {
            get {
                return ResourceManager.GetString("Drawing", resourceCulture);
            }
        }
        
        public static string Drill {
            get {
                return ResourceManager.GetString("Drill", resourceCulture);
            }
        }
        
        public static string Duplicate {
            get {
                return ResourceManager.GetString("Duplicate", resourceCulture);
            }
        }
        
        public static string Duplicate_line {
            get {
                return ResourceManager.GetString("Duplicate_line", resourceCulture);
            }
        }
        
        public static string DXF_astm {
            get {
                return ResourceManager.GetString("DXF_astm", resourceCulture);
            }
        }
        
        public static string EA {
            get {
                return ResourceManager.GetString("EA", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string Edit_layer {
            get {
                return ResourceManager.GetString("Edit_layer", resourceCulture);
            }
        }
        
        public static string Edit_pattern {
            get {
                return ResourceManager.GetString("Edit_pattern", resourceCulture);
            }
        }
        
        public static string Editing {
            get {
                return ResourceManager.GetString("Editing", resourceCulture);
            }
        }
        
        public static string Editing_mode {
            get {
                return ResourceManager.GetString("Editing_mode", resourceCulture);
            }
        }
        
        public static string Efficiency {
            get {
                return ResourceManager.GetString("Efficiency", resourceCulture);
            }
        }
        
        public static string Encoding {
            get {
                return ResourceManager.GetString("Encoding", resourceCulture);
            }
        }
        
        public static string End {
            get {
                return ResourceManager.GetString("End", resourceCulture);
            }
        }
        
        public static string End_distance {
            get {
                return ResourceManager.GetString("End_distance", resourceCulture);
            }
        }
        
        public static string End_point {
            get {
                return ResourceManager.GetString("End_point", resourceCulture);
            }
        }
        
        public static string English {
            get {
                return ResourceManager.GetString("English", resourceCulture);
            }
        }
        
        public static string Enter_the_distance {
            get {
                return ResourceManager.GetString("Enter_the_distance", resourceCulture);
            }
        }
        
        public static string Enterprise_license {
            get {
                return ResourceManager.GetString("Enterprise_license", resourceCulture);
            }
        }
        
        public static string Entity {
            get {
                return ResourceManager.GetString("Entity", resourceCulture);
            }
        }
        
        public static string Equal_divide_point {
            get {
                return ResourceManager.GetString("Equal_divide_point", resourceCulture);
            }
        }
        
        public static string Equal_division {
            get {
                return ResourceManager.GetString("Equal_division", resourceCulture);
            }
        }
        
        public static string Equal_interval {
            get {
                return ResourceManager.GetString("Equal_interval", resourceCulture);
            }
        }
        
        public static string ERROR {
            get {
                return ResourceManager.GetString("ERROR", resourceCulture);
            }
        }
        
        public static string Error_during_auto_processing {
            get {
                return ResourceManager.GetString("Error_during_auto_processing", resourceCulture);
            }
        }
        
        public static string Error_reading_index {
            get {
                return ResourceManager.GetString("Error_reading_index", resourceCulture);
            }
        }
        
        public static string Exception_message {
            get {
                return ResourceManager.GetString("Exception_message", resourceCulture);
            }
        }
        
        public static string Exclude {
            get {
                return ResourceManager.GetString("Exclude", resourceCulture);
            }
        }
        
        public static string Exclude_marker {
            get {
                return ResourceManager.GetString("Exclude_marker", resourceCulture);
            }
        }
        
        public static string Execute {
            get {
                return ResourceManager.GetString("Execute", resourceCulture);
            }
        }
        
        public static string Existing_dart {
            get {
                return ResourceManager.GetString("Existing_dart", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string Export_all {
            get {
                return ResourceManager.GetString("Export_all", resourceCulture);
            }
        }
        
        public static string Export_cut {
            get {
                return ResourceManager.GetString("Export_cut", resourceCulture);
            }
        }
        
        public static string Export_DXF {
            get {
                return ResourceManager.GetString("Export_DXF", resourceCulture);
            }
        }
        
        public static string Export_fabric_library {
            get {
                return ResourceManager.GetString("Export_fabric_library", resourceCulture);
            }
        }
        
        public static string Export_hpgl {
            get {
                return ResourceManager.GetString("Export_hpgl", resourceCulture);
            }
        }
        
        public static string Export_images {
            get {
                return ResourceManager.GetString("Export_images", resourceCulture);
            }
        }
        
        public static string Export_option {
            get {
                return ResourceManager.GetString("Export_option", resourceCulture);
            }
        }
        
        public static string Export_PDF {
            get {
                return ResourceManager.GetString("Export_PDF", resourceCulture);
            }
        }
        
        public static string Export_pdf_fail {
            get {
                return ResourceManager.GetString("Export_pdf_fail", resourceCulture);
            }
        }
        
        public static string Export_Piece_Info {
            get {
                return ResourceManager.GetString("Export_Piece_Info", resourceCulture);
            }
        }
        
        public static string Export_pom_data {
            get {
                return ResourceManager.GetString("Export_pom_data", resourceCulture);
            }
        }
        
        public static string Export_report {
            get {
                return ResourceManager.GetString("Export_report", resourceCulture);
            }
        }
        
        public static string Export_rule_library {
            get {
                return ResourceManager.GetString("Export_rule_library", resourceCulture);
            }
        }
        
        public static string Export_selections {
            get {
                return ResourceManager.GetString("Export_selections", resourceCulture);
            }
        }
        
        public static string Export_size_library {
            get {
                return ResourceManager.GetString("Export_size_library", resourceCulture);
            }
        }
        
        public static string ExportDesignLibraryItem {
            get {
                return ResourceManager.GetString("ExportDesignLibraryItem", resourceCulture);
            }
        }
        
        public static string Extend {
            get {
                return ResourceManager.GetString("Extend", resourceCulture);
            }
        }
        
        public static string Extend_grading {
            get {
                return ResourceManager.GetString("Extend_grading", resourceCulture);
            }
        }
        
        public static string Extracted_lines_exist_exit_without_applying {
            get {
                return ResourceManager.GetString("Extracted_lines_exist_exit_without_applying", resourceCulture);
            }
        }
        
        public static string Fabric {
            get {
                return ResourceManager.GetString("Fabric", resourceCulture);
            }
        }
        
        public static string Fabric_color {
            get {
                return ResourceManager.GetString("Fabric_color", resourceCulture);
            }
        }
        
        public static string Fabric_library {
            get {
                return ResourceManager.GetString("Fabric_library", resourceCulture);
            }
        }
        
        public static string Failed_save_canvas_library {
            get {
                return ResourceManager.GetString("Failed_save_canvas_library", resourceCulture);
            }
        }
        
        public static string Failed_to_extract_outline {
            get {
                return ResourceManager.GetString("Failed_to_extract_outline", resourceCulture);
            }
        }
        
        public static string FailedToExportDesignLibraryItem {
            get {
                return ResourceManager.GetString("FailedToExportDesignLibraryItem", resourceCulture);
            }
        }
        
        public static string FailedToImportDesignLibraryItem {
            get {
                return ResourceManager.GetString("FailedToImportDesignLibraryItem", resourceCulture);
            }
        }
    }
}
