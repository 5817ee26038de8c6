namespace Zenretia.UI.Properties {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class ZenretiaResources {
        
        private static global::System.Resources.ResourceManager resourceManager;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ZenretiaResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceManager == null)) {
                    resourceManager = new global::System.Resources.ResourceManager("Zenretia.UI.Properties.ZenretiaResources", typeof(ZenretiaResources).Assembly);
                }
                return resourceManager;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string A_piece_of_the_same_name_exists {
            get {
                object obj = ResourceManager.GetObject("A_piece_of_the_same_name_exists", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string About {
            get {
                object obj = ResourceManager.GetObject("About", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Add {
            get {
                object obj = ResourceManager.GetObject("Add", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Add_back {
            get {
                object obj = ResourceManager.GetObject("Add_back", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Add_front {
            get {
                object obj = ResourceManager.GetObject("Add_front", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Add_layer {
            get {
                object obj = ResourceManager.GetObject("Add_layer", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Add_page {
            get {
                object obj = ResourceManager.GetObject("Add_page", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string AlignLine {
            get {
                object obj = ResourceManager.GetObject("AlignLine", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Alignment {
            get {
                object obj = ResourceManager.GetObject("Alignment", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Alignment_horizontal {
            get {
                object obj = ResourceManager.GetObject("Alignment_horizontal", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Alignment_line {
            get {
                object obj = ResourceManager.GetObject("Alignment_line", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Alignment_vertical {
            get {
                object obj = ResourceManager.GetObject("Alignment_vertical", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Alignment_X_axis {
            get {
                object obj = ResourceManager.GetObject("Alignment_X_axis", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Alignment_XY_axis {
            get {
                object obj = ResourceManager.GetObject("Alignment_XY_axis", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Alignment_Y_axis {
            get {
                object obj = ResourceManager.GetObject("Alignment_Y_axis", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Alignment1 {
            get {
                object obj = ResourceManager.GetObject("Alignment1", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string AlignX {
            get {
                object obj = ResourceManager.GetObject("AlignX", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string AlignXY {
            get {
                object obj = ResourceManager.GetObject("AlignXY", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string AlignY {
            get {
                object obj = ResourceManager.GetObject("AlignY", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string All {
            get {
                object obj = ResourceManager.GetObject("All", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string All_layer_lock_or_unlock {
            get {
                object obj = ResourceManager.GetObject("All_layer_lock_or_unlock", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string All_layer_show_or_hide {
            get {
                object obj = ResourceManager.GetObject("All_layer_show_or_hide", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string All_measure_data_will_be_deleted {
            get {
                object obj = ResourceManager.GetObject("All_measure_data_will_be_deleted", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string All_pattern_information {
            get {
                object obj = ResourceManager.GetObject("All_pattern_information", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string All_patterns {
            get {
                object obj = ResourceManager.GetObject("All_patterns", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string All_Screen {
            get {
                object obj = ResourceManager.GetObject("All_Screen", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string All_unlocked {
            get {
                object obj = ResourceManager.GetObject("All_unlocked", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string AllSize {
            get {
                object obj = ResourceManager.GetObject("AllSize", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Already_exists {
            get {
                object obj = ResourceManager.GetObject("Already_exists", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string An_abnormal_shutdown_file_is_identified_Do_you_want_to_open_it {
            get {
                object obj = ResourceManager.GetObject("An_abnormal_shutdown_file_is_identified_Do_you_want_to_open_it", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Analysis {
            get {
                object obj = ResourceManager.GetObject("Analysis", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Analysis_items {
            get {
                object obj = ResourceManager.GetObject("Analysis_items", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Angle {
            get {
                object obj = ResourceManager.GetObject("Angle", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Angle_between {
            get {
                object obj = ResourceManager.GetObject("Angle_between", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Angle_measure {
            get {
                object obj = ResourceManager.GetObject("Angle_measure", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Angle_theta {
            get {
                object obj = ResourceManager.GetObject("Angle_theta", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Annotation {
            get {
                object obj = ResourceManager.GetObject("Annotation", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Antialias {
            get {
                object obj = ResourceManager.GetObject("Antialias", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Apply {
            get {
                object obj = ResourceManager.GetObject("Apply", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Apply_all {
            get {
                object obj = ResourceManager.GetObject("Apply_all", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Arc {
            get {
                object obj = ResourceManager.GetObject("Arc", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Arc_angle {
            get {
                object obj = ResourceManager.GetObject("Arc_angle", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Arc_circle_center_point {
            get {
                object obj = ResourceManager.GetObject("Arc_circle_center_point", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Arc_radius {
            get {
                object obj = ResourceManager.GetObject("Arc_radius", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Are_you_sure_you_want_to_delete_it {
            get {
                object obj = ResourceManager.GetObject("Are_you_sure_you_want_to_delete_it", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Are_you_sure_you_want_to_quit {
            get {
                object obj = ResourceManager.GetObject("Are_you_sure_you_want_to_quit", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Area {
            get {
                object obj = ResourceManager.GetObject("Area", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Armhole_curve {
            get {
                object obj = ResourceManager.GetObject("Armhole_curve", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Arrange {
            get {
                object obj = ResourceManager.GetObject("Arrange", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Arrow {
            get {
                object obj = ResourceManager.GetObject("Arrow", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Arrow_both {
            get {
                object obj = ResourceManager.GetObject("Arrow_both", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Arrow_end {
            get {
                object obj = ResourceManager.GetObject("Arrow_end", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Arrow_type {
            get {
                object obj = ResourceManager.GetObject("Arrow_type", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Author {
            get {
                object obj = ResourceManager.GetObject("Author", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Auto_align {
            get {
                object obj = ResourceManager.GetObject("Auto_align", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Auto_backup {
            get {
                object obj = ResourceManager.GetObject("Auto_backup", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Auto_Backup_File_Count {
            get {
                object obj = ResourceManager.GetObject("Auto_Backup_File_Count", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Auto_Backup_Interval {
            get {
                object obj = ResourceManager.GetObject("Auto_Backup_Interval", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Auto_Ditto_License_Expire_Message {
            get {
                object obj = ResourceManager.GetObject("Auto_Ditto_License_Expire_Message", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Auto_Ditto_License_Purchase_Message {
            get {
                object obj = ResourceManager.GetObject("Auto_Ditto_License_Purchase_Message", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Auto_grading {
            get {
                object obj = ResourceManager.GetObject("Auto_grading", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Source_piece_has_no_grading_information {
            get {
                object obj = ResourceManager.GetObject("Source_piece_has_no_grading_information", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Auto_grading_library_path_not_configured {
            get {
                object obj = ResourceManager.GetObject("Auto_grading_library_path_not_configured", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Auto_grading_license_expire_message {
            get {
                object obj = ResourceManager.GetObject("Auto_grading_license_expire_message", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Auto_grading_license_purchase_message {
            get {
                object obj = ResourceManager.GetObject("Auto_grading_license_purchase_message", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Auto_grading_purchase_inquiries_kakao {
            get {
                object obj = ResourceManager.GetObject("Auto_grading_purchase_inquiries_kakao", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Auto_login {
            get {
                object obj = ResourceManager.GetObject("Auto_login", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Automatic {
            get {
                object obj = ResourceManager.GetObject("Automatic", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Backup_folder {
            get {
                object obj = ResourceManager.GetObject("Backup_folder", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Backward {
            get {
                object obj = ResourceManager.GetObject("Backward", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Basic {
            get {
                object obj = ResourceManager.GetObject("Basic", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Basic_align {
            get {
                object obj = ResourceManager.GetObject("Basic_align", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Blend {
            get {
                object obj = ResourceManager.GetObject("Blend", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Both_ways {
            get {
                object obj = ResourceManager.GetObject("Both_ways", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Bottom {
            get {
                object obj = ResourceManager.GetObject("Bottom", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Boundary_line_grading_ID {
            get {
                object obj = ResourceManager.GetObject("Boundary_line_grading_ID", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Boundary_line_start_point {
            get {
                object obj = ResourceManager.GetObject("Boundary_line_start_point", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Bounding_box {
            get {
                object obj = ResourceManager.GetObject("Bounding_box", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Brand {
            get {
                object obj = ResourceManager.GetObject("Brand", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Buffer {
            get {
                object obj = ResourceManager.GetObject("Buffer", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Button {
            get {
                object obj = ResourceManager.GetObject("Button", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Button_hole {
            get {
                object obj = ResourceManager.GetObject("Button_hole", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Button_Type {
            get {
                object obj = ResourceManager.GetObject("Button_Type", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Calculator {
            get {
                object obj = ResourceManager.GetObject("Calculator", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Calibration {
            get {
                object obj = ResourceManager.GetObject("Calibration", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Cancel {
            get {
                object obj = ResourceManager.GetObject("Cancel", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Canvas {
            get {
                object obj = ResourceManager.GetObject("Canvas", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Category {
            get {
                object obj = ResourceManager.GetObject("Category", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Center {
            get {
                object obj = ResourceManager.GetObject("Center", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Center_align {
            get {
                object obj = ResourceManager.GetObject("Center_align", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Center_line {
            get {
                object obj = ResourceManager.GetObject("Center_line", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Change {
            get {
                object obj = ResourceManager.GetObject("Change", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Change_completed {
            get {
                object obj = ResourceManager.GetObject("Change_completed", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Change_current_layer {
            get {
                object obj = ResourceManager.GetObject("Change_current_layer", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Change_default_size {
            get {
                object obj = ResourceManager.GetObject("Change_default_size", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Change_length {
            get {
                object obj = ResourceManager.GetObject("Change_length", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Change_licenses {
            get {
                object obj = ResourceManager.GetObject("Change_licenses", resourceCulture);
                return ((string)(obj));
            }
        }
        
        public static string Change_line_type {
            get {
                object obj = ResourceManager.GetObject("Change_line_type", resourceCulture);
                return ((string)(obj));
            }
        }
    }
}
