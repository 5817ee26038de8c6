namespace Zenretia.UI.Properties {
    public partial class ZenretiaResources {
        
        public static string Landmark_apply {
            get {
                return ResourceManager.GetString("Landmark_apply", resourceCulture);
            }
        }
        
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        public static string Layer {
            get {
                return ResourceManager.GetString("Layer", resourceCulture);
            }
        }
        
        public static string Layout {
            get {
                return ResourceManager.GetString("Layout", resourceCulture);
            }
        }
        
        public static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        public static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }
        
        public static string Length_adjust {
            get {
                return ResourceManager.GetString("Length_adjust", resourceCulture);
            }
        }
        
        public static string Length_grading {
            get {
                return ResourceManager.GetString("Length_grading", resourceCulture);
            }
        }
        
        public static string Length_l {
            get {
                return ResourceManager.GetString("Length_l", resourceCulture);
            }
        }
        
        public static string Length_measure {
            get {
                return ResourceManager.GetString("Length_measure", resourceCulture);
            }
        }
        
        public static string Library {
            get {
                return ResourceManager.GetString("Library", resourceCulture);
            }
        }
        
        public static string Library_Create {
            get {
                return ResourceManager.GetString("Library_Create", resourceCulture);
            }
        }
        
        public static string Library_Delete {
            get {
                return ResourceManager.GetString("Library_Delete", resourceCulture);
            }
        }
        
        public static string Library_DeleteAll {
            get {
                return ResourceManager.GetString("Library_DeleteAll", resourceCulture);
            }
        }
        
        public static string Library_Details_Date {
            get {
                return ResourceManager.GetString("Library_Details_Date", resourceCulture);
            }
        }
        
        public static string Library_Details_Name {
            get {
                return ResourceManager.GetString("Library_Details_Name", resourceCulture);
            }
        }
        
        public static string Library_Details_Pattern {
            get {
                return ResourceManager.GetString("Library_Details_Pattern", resourceCulture);
            }
        }
        
        public static string Library_Export {
            get {
                return ResourceManager.GetString("Library_Export", resourceCulture);
            }
        }
        
        public static string Library_Import {
            get {
                return ResourceManager.GetString("Library_Import", resourceCulture);
            }
        }
        
        public static string Library_list {
            get {
                return ResourceManager.GetString("Library_list", resourceCulture);
            }
        }
        
        public static string Library_Refresh {
            get {
                return ResourceManager.GetString("Library_Refresh", resourceCulture);
            }
        }
        
        public static string Library_Rename {
            get {
                return ResourceManager.GetString("Library_Rename", resourceCulture);
            }
        }
        
        public static string Library_server_address {
            get {
                return ResourceManager.GetString("Library_server_address", resourceCulture);
            }
        }
        
        public static string Library_server_id {
            get {
                return ResourceManager.GetString("Library_server_id", resourceCulture);
            }
        }
        
        public static string Library_server_pass {
            get {
                return ResourceManager.GetString("Library_server_pass", resourceCulture);
            }
        }
        
        public static string Library_Sort {
            get {
                return ResourceManager.GetString("Library_Sort", resourceCulture);
            }
        }
        
        public static string Library_Sort_DateAscending {
            get {
                return ResourceManager.GetString("Library_Sort_DateAscending", resourceCulture);
            }
        }
        
        public static string Library_Sort_DateDescending {
            get {
                return ResourceManager.GetString("Library_Sort_DateDescending", resourceCulture);
            }
        }
        
        public static string Library_Sort_NameAscending {
            get {
                return ResourceManager.GetString("Library_Sort_NameAscending", resourceCulture);
            }
        }
        
        public static string Library_Sort_NameDescending {
            get {
                return ResourceManager.GetString("Library_Sort_NameDescending", resourceCulture);
            }
        }
        
        public static string Library_View {
            get {
                return ResourceManager.GetString("Library_View", resourceCulture);
            }
        }
        
        public static string Library_View_Details {
            get {
                return ResourceManager.GetString("Library_View_Details", resourceCulture);
            }
        }
        
        public static string Library_View_ExtraLargeIcons {
            get {
                return ResourceManager.GetString("Library_View_ExtraLargeIcons", resourceCulture);
            }
        }
        
        public static string Library_View_LargeIcons {
            get {
                return ResourceManager.GetString("Library_View_LargeIcons", resourceCulture);
            }
        }
        
        public static string Library_View_List {
            get {
                return ResourceManager.GetString("Library_View_List", resourceCulture);
            }
        }
        
        public static string Library_View_MediumIcons {
            get {
                return ResourceManager.GetString("Library_View_MediumIcons", resourceCulture);
            }
        }
        
        public static string Library_View_SmallIcons {
            get {
                return ResourceManager.GetString("Library_View_SmallIcons", resourceCulture);
            }
        }
        
        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        public static string License_Unknown {
            get {
                return ResourceManager.GetString("License_Unknown", resourceCulture);
            }
        }
        
        public static string Light {
            get {
                return ResourceManager.GetString("Light", resourceCulture);
            }
        }
        
        public static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        public static string Line_clear {
            get {
                return ResourceManager.GetString("Line_clear", resourceCulture);
            }
        }
        
        public static string Line_cut {
            get {
                return ResourceManager.GetString("Line_cut", resourceCulture);
            }
        }
        
        public static string Line_duplicate {
            get {
                return ResourceManager.GetString("Line_duplicate", resourceCulture);
            }
        }
        
        public static string Line_length {
            get {
                return ResourceManager.GetString("Line_length", resourceCulture);
            }
        }
        
        public static string Line_length_adjust {
            get {
                return ResourceManager.GetString("Line_length_adjust", resourceCulture);
            }
        }
        
        public static string Line_length_ratio_adjust {
            get {
                return ResourceManager.GetString("Line_length_ratio_adjust", resourceCulture);
            }
        }
        
        public static string Line_point {
            get {
                return ResourceManager.GetString("Line_point", resourceCulture);
            }
        }
        
        public static string Line_type {
            get {
                return ResourceManager.GetString("Line_type", resourceCulture);
            }
        }
        
        public static string Line1 {
            get {
                return ResourceManager.GetString("Line1", resourceCulture);
            }
        }
        
        public static string Lines_cannot_be_deleted {
            get {
                return ResourceManager.GetString("Lines_cannot_be_deleted", resourceCulture);
            }
        }
        
        public static string Lining {
            get {
                return ResourceManager.GetString("Lining", resourceCulture);
            }
        }
        
        public static string Link {
            get {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }
        
        public static string Local {
            get {
                return ResourceManager.GetString("Local", resourceCulture);
            }
        }
        
        public static string Local_search_folder {
            get {
                return ResourceManager.GetString("Local_search_folder", resourceCulture);
            }
        }
        
        public static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        public static string Lock {
            get {
                return ResourceManager.GetString("Lock", resourceCulture);
            }
        }
        
        public static string Locked_seam {
            get {
                return ResourceManager.GetString("Locked_seam", resourceCulture);
            }
        }
        
        public static string Locked_unlocked {
            get {
                return ResourceManager.GetString("Locked_unlocked", resourceCulture);
            }
        }
        
        public static string Log {
            get {
                return ResourceManager.GetString("Log", resourceCulture);
            }
        }
        
        public static string Log_folder {
            get {
                return ResourceManager.GetString("Log_folder", resourceCulture);
            }
        }
        
        public static string Maintain_ratio {
            get {
                return ResourceManager.GetString("Maintain_ratio", resourceCulture);
            }
        }
        
        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        public static string Manual_grading {
            get {
                return ResourceManager.GetString("Manual_grading", resourceCulture);
            }
        }
        
        public static string Margin {
            get {
                return ResourceManager.GetString("Margin", resourceCulture);
            }
        }
        
        public static string Marker_folder {
            get {
                return ResourceManager.GetString("Marker_folder", resourceCulture);
            }
        }
        
        public static string Marker_Information {
            get {
                return ResourceManager.GetString("Marker_Information", resourceCulture);
            }
        }
        
        public static string Marker_name {
            get {
                return ResourceManager.GetString("Marker_name", resourceCulture);
            }
        }
        
        public static string Marker_name_placeholder {
            get {
                return ResourceManager.GetString("Marker_name_placeholder", resourceCulture);
            }
        }
        
        public static string Match {
            get {
                return ResourceManager.GetString("Match", resourceCulture);
            }
        }
        
        public static string Match_length {
            get {
                return ResourceManager.GetString("Match_length", resourceCulture);
            }
        }
        
        public static string Match_point {
            get {
                return ResourceManager.GetString("Match_point", resourceCulture);
            }
        }
        
        public static string Matched_point_information {
            get {
                return ResourceManager.GetString("Matched_point_information", resourceCulture);
            }
        }
        
        public static string Material {
            get {
                return ResourceManager.GetString("Material", resourceCulture);
            }
        }
        
        public static string Material_list {
            get {
                return ResourceManager.GetString("Material_list", resourceCulture);
            }
        }
        
        public static string Material_settings {
            get {
                return ResourceManager.GetString("Material_settings", resourceCulture);
            }
        }
        
        public static string Material_unsettings {
            get {
                return ResourceManager.GetString("Material_unsettings", resourceCulture);
            }
        }
        
        public static string Material_width {
            get {
                return ResourceManager.GetString("Material_width", resourceCulture);
            }
        }
        
        public static string Maximum_length {
            get {
                return ResourceManager.GetString("Maximum_length", resourceCulture);
            }
        }
        
        public static string Measure {
            get {
                return ResourceManager.GetString("Measure", resourceCulture);
            }
        }
        
        public static string Measure_delta {
            get {
                return ResourceManager.GetString("Measure_delta", resourceCulture);
            }
        }
        
        public static string Measure_length_of_one_side_of_square {
            get {
                return ResourceManager.GetString("Measure_length_of_one_side_of_square", resourceCulture);
            }
        }
        
        public static string Measured_value {
            get {
                return ResourceManager.GetString("Measured_value", resourceCulture);
            }
        }
        
        public static string MeasurementColumnCount {
            get {
                return ResourceManager.GetString("MeasurementColumnCount", resourceCulture);
            }
        }
        
        public static string MeasurementColumnLength {
            get {
                return ResourceManager.GetString("MeasurementColumnLength", resourceCulture);
            }
        }
        
        public static string MeasurementRowCount {
            get {
                return ResourceManager.GetString("MeasurementRowCount", resourceCulture);
            }
        }
        
        public static string MeasurementRowLength {
            get {
                return ResourceManager.GetString("MeasurementRowLength", resourceCulture);
            }
        }
        
        public static string Media_length {
            get {
                return ResourceManager.GetString("Media_length", resourceCulture);
            }
        }
        
        public static string Media_width {
            get {
                return ResourceManager.GetString("Media_width", resourceCulture);
            }
        }
        
        public static string Merge {
            get {
                return ResourceManager.GetString("Merge", resourceCulture);
            }
        }
        
        public static string Merge_by_AreaSize {
            get {
                return ResourceManager.GetString("Merge_by_AreaSize", resourceCulture);
            }
        }
        
        public static string Merge_by_CurrentOrder {
            get {
                return ResourceManager.GetString("Merge_by_CurrentOrder", resourceCulture);
            }
        }
        
        public static string Merge_Method {
            get {
                return ResourceManager.GetString("Merge_Method", resourceCulture);
            }
        }
        
        public static string Merge1 {
            get {
                return ResourceManager.GetString("Merge1", resourceCulture);
            }
        }
        
        public static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }
        
        public static string Mid_line {
            get {
                return ResourceManager.GetString("Mid_line", resourceCulture);
            }
        }
        
        public static string Middle {
            get {
                return ResourceManager.GetString("Middle", resourceCulture);
            }
        }
        
        public static string Minimum_length {
            get {
                return ResourceManager.GetString("Minimum_length", resourceCulture);
            }
        }
        
        public static string Minute {
            get {
                return ResourceManager.GetString("Minute", resourceCulture);
            }
        }
        
        public static string Mode {
            get {
                return ResourceManager.GetString("Mode", resourceCulture);
            }
        }
        
        public static string Model_name {
            get {
                return ResourceManager.GetString("Model_name", resourceCulture);
            }
        }
        
        public static string Modify {
            get {
                return ResourceManager.GetString("Modify", resourceCulture);
            }
        }
        
        public static string Mouse {
            get {
                return ResourceManager.GetString("Mouse", resourceCulture);
            }
        }
        
        public static string Move {
            get {
                return ResourceManager.GetString("Move", resourceCulture);
            }
        }
        
        public static string Move_interval {
            get {
                return ResourceManager.GetString("Move_interval", resourceCulture);
            }
        }
        
        public static string Move_pattern {
            get {
                return ResourceManager.GetString("Move_pattern", resourceCulture);
            }
        }
        
        public static string Multi_curve {
            get {
                return ResourceManager.GetString("Multi_curve", resourceCulture);
            }
        }
    }
}
