namespace Zenretia.UI.Properties {
    public partial class ZenretiaResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Feature.
        /// </summary>
        public static string Feature {
            get {
                return ResourceManager.GetString("Feature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file is already open..
        /// </summary>
        public static string File_already_open_message {
            get {
                return ResourceManager.GetString("File_already_open_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File already open.
        /// </summary>
        public static string File_already_open_title {
            get {
                return ResourceManager.GetString("File_already_open_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click &apos;Download files&apos; to download designs and fabrics from the designated location..
        /// </summary>
        public static string File_does_not_exist {
            get {
                return ResourceManager.GetString("File_does_not_exist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File download failed..
        /// </summary>
        public static string File_download_failed {
            get {
                return ResourceManager.GetString("File_download_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File save.
        /// </summary>
        public static string File_error {
            get {
                return ResourceManager.GetString("File_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File name.
        /// </summary>
        public static string File_name {
            get {
                return ResourceManager.GetString("File_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving failed.
        /// </summary>
        public static string File_save_failed {
            get {
                return ResourceManager.GetString("File_save_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File type.
        /// </summary>
        public static string File_type {
            get {
                return ResourceManager.GetString("File_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This file is being used.
        /// </summary>
        public static string FileUsedException {
            get {
                return ResourceManager.GetString("FileUsedException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fill.
        /// </summary>
        public static string Fill {
            get {
                return ResourceManager.GetString("Fill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finding installed printers...
        /// </summary>
        public static string Finding_installed_printers{
            get {
                return ResourceManager.GetString("Finding_installed_printers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit.
        /// </summary>
        public static string Fit {
            get {
                return ResourceManager.GetString("Fit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit to result.
        /// </summary>
        public static string Fit_to_result {
            get {
                return ResourceManager.GetString("Fit_to_result", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fixed.
        /// </summary>
        public static string Fixed {
            get {
                return ResourceManager.GetString("Fixed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fixed pattern.
        /// </summary>
        public static string Fixed_pattern {
            get {
                return ResourceManager.GetString("Fixed_pattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flip.
        /// </summary>
        public static string Flip {
            get {
                return ResourceManager.GetString("Flip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flip data.
        /// </summary>
        public static string Flip_data {
            get {
                return ResourceManager.GetString("Flip_data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flip type.
        /// </summary>
        public static string Flip_type {
            get {
                return ResourceManager.GetString("Flip_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fold.
        /// </summary>
        public static string Fold {
            get {
                return ResourceManager.GetString("Fold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fold line.
        /// </summary>
        public static string Fold_line {
            get {
                return ResourceManager.GetString("Fold_line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forward.
        /// </summary>
        public static string Forward {
            get {
                return ResourceManager.GetString("Forward", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User only Free plot 10P..
        /// </summary>
        public static string Free_User_only_plot_10 {
            get {
                return ResourceManager.GetString("Free_User_only_plot_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to French Curve.
        /// </summary>
        public static string French_curve {
            get {
                return ResourceManager.GetString("French_curve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full.
        /// </summary>
        public static string Full {
            get {
                return ResourceManager.GetString("Full", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Function key.
        /// </summary>
        public static string Function_key {
            get {
                return ResourceManager.GetString("Function_key", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gap.
        /// </summary>
        public static string Gap {
            get {
                return ResourceManager.GetString("Gap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Garment.
        /// </summary>
        public static string Garment {
            get {
                return ResourceManager.GetString("Garment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gemini API key.
        /// </summary>
        public static string Gemini_API_key {
            get {
                return ResourceManager.GetString("Gemini_API_key", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gemini API key is not configured..
        /// </summary>
        public static string Gemini_API_key_not_configured {
            get {
                return ResourceManager.GetString("Gemini_API_key_not_configured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Genders.
        /// </summary>
        public static string Genders {
            get {
                return ResourceManager.GetString("Genders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global.
        /// </summary>
        public static string Global {
            get {
                return ResourceManager.GetString("Global", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to Purchase HomePage.
        /// </summary>
        public static string Go_To_Purchase_HomePage{
            get {
                return ResourceManager.GetString("Go_To_Purchase_HomePage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to selection patterns.
        /// </summary>
        public static string Go_to_selection_patterns {
            get {
                return ResourceManager.GetString("Go_to_selection_patterns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grading.
        /// </summary>
        public static string Grading {
            get {
                return ResourceManager.GetString("Grading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grading axis.
        /// </summary>
        public static string Grading_axis {
            get {
                return ResourceManager.GetString("Grading_axis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grading axis reset.
        /// </summary>
        public static string Grading_axis_reset {
            get {
                return ResourceManager.GetString("Grading_axis_reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grading mode.
        /// </summary>
        public static string Grading_mode {
            get {
                return ResourceManager.GetString("Grading_mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grading pattern.
        /// </summary>
        public static string Grading_pattern {
            get {
                return ResourceManager.GetString("Grading_pattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grading point.
        /// </summary>
        public static string Grading_point {
            get {
                return ResourceManager.GetString("Grading_point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grading points.
        /// </summary>
        public static string Grading_points {
            get {
                return ResourceManager.GetString("Grading_points", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grading rule value.
        /// </summary>
        public static string Grading_rule_value {
            get {
                return ResourceManager.GetString("Grading_rule_value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving grading rule....
        /// </summary>
        public static string Grading_saving_message {
            get {
                return ResourceManager.GetString("Grading_saving_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to add the piece?.
        /// </summary>
        public static string GradingLibrary_add_piece_check {
            get {
                return ResourceManager.GetString("GradingLibrary_add_piece_check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grain.
        /// </summary>
        public static string Grain {
            get {
                return ResourceManager.GetString("Grain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grain center align.
        /// </summary>
        public static string Grain_center_align {
            get {
                return ResourceManager.GetString("Grain_center_align", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grain edit.
        /// </summary>
        public static string Grain_edit {
            get {
                return ResourceManager.GetString("Grain_edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grain rotate.
        /// </summary>
        public static string Grain_rotate {
            get {
                return ResourceManager.GetString("Grain_rotate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grid.
        /// </summary>
        public static string Grid {
            get {
                return ResourceManager.GetString("Grid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guide.
        /// </summary>
        public static string Guide {
            get {
                return ResourceManager.GetString("Guide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guide all.
        /// </summary>
        public static string Guide_all {
            get {
                return ResourceManager.GetString("Guide_all", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guide none.
        /// </summary>
        public static string Guide_none {
            get {
                return ResourceManager.GetString("Guide_none", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guide square.
        /// </summary>
        public static string Guide_square {
            get {
                return ResourceManager.GetString("Guide_square", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guide T.
        /// </summary>
        public static string Guide_t {
            get {
                return ResourceManager.GetString("Guide_t", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guideline.
        /// </summary>
        public static string Guideline {
            get {
                return ResourceManager.GetString("Guideline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guideline duplicate.
        /// </summary>
        public static string Guideline_duplicate {
            get {
                return ResourceManager.GetString("Guideline_duplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height.
        /// </summary>
        public static string Height {
            get {
                return ResourceManager.GetString("Height", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height(H).
        /// </summary>
        public static string Height_h {
            get {
                return ResourceManager.GetString("Height_h", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Higher version.
        /// </summary>
        public static string Higher_version {
            get {
                return ResourceManager.GetString("Higher_version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hip curve.
        /// </summary>
        public static string Hip_curve {
            get {
                return ResourceManager.GetString("Hip_curve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Horizontal.
        /// </summary>
        public static string Horizontal {
            get {
                return ResourceManager.GetString("Horizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Horizontal.
        /// </summary>
        public static string Horizontal1 {
            get {
                return ResourceManager.GetString("Horizontal1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If finished editing the text, click arrow or press Enter..
        /// </summary>
        public static string If_finished_click_mouse_right_button {
            get {
                return ResourceManager.GetString("If_finished_click_mouse_right_button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you want to reset text click mouse right button..
        /// </summary>
        public static string If_reset_text_click_mouse_right_button {
            get {
                return ResourceManager.GetString("If_reset_text_click_mouse_right_button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image.
        /// </summary>
        public static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import DXF.
        /// </summary>
        public static string Import_dxf {
            get {
                return ResourceManager.GetString("Import_dxf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import fabric library.
        /// </summary>
        public static string Import_fabric_library {
            get {
                return ResourceManager.GetString("Import_fabric_library", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import image.
        /// </summary>
        public static string Import_image {
            get {
                return ResourceManager.GetString("Import_image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import option.
        /// </summary>
        public static string Import_option {
            get {
                return ResourceManager.GetString("Import_option", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import PDF.
        /// </summary>
        public static string Import_pdf {
            get {
                return ResourceManager.GetString("Import_pdf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while exporting to PDF.
        ///Please refer to the installation details for Acrobat DC and check..
        /// </summary>
        public static string Import_pdf_fail {
            get {
                return ResourceManager.GetString("Import_pdf_fail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Photo Image.
        /// </summary>
        public static string Import_Photo_Image {
            get {
                return ResourceManager.GetString("Import_Photo_Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import POM data.
        /// </summary>
        public static string Import_pom_data {
            get {
                return ResourceManager.GetString("Import_pom_data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import rule library.
        /// </summary>
        public static string Import_rule_library {
            get {
                return ResourceManager.GetString("Import_rule_library", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import size library.
        /// </summary>
        public static string Import_size_library {
            get {
                return ResourceManager.GetString("Import_size_library", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item to import.
        /// </summary>
        public static string ImportDesignLibraryItem {
            get {
                return ResourceManager.GetString("ImportDesignLibraryItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In use.
        /// </summary>
        public static string In_use {
            get {
                return ResourceManager.GetString("In_use", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 0.25.
        /// </summary>
        public static string inch_decimal {
            get {
                return ResourceManager.GetString("inch_decimal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1/4.
        /// </summary>
        public static string inch_fraction {
            get {
                return ResourceManager.GetString("inch_fraction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include.
        /// </summary>
        public static string Include {
            get {
                return ResourceManager.GetString("Include", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include as pattern information.
        /// </summary>
        public static string Include_pattern_information {
            get {
                return ResourceManager.GetString("Include_pattern_information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Due to duplication, it was not added..
        /// </summary>
        public static string Included_in_existing_document {
            get {
                return ResourceManager.GetString("Included_in_existing_document", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indexing.
        /// </summary>
        public static string Indexing {
            get {
                return ResourceManager.GetString("Indexing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Individual.
        /// </summary>
        public static string Individual {
            get {
                return ResourceManager.GetString("Individual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information.
        /// </summary>
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input.
        /// </summary>
        public static string Input {
            get {
                return ResourceManager.GetString("Input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert.
        /// </summary>
        public static string Insert {
            get {
                return ResourceManager.GetString("Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside.
        /// </summary>
        public static string Inside {
            get {
                return ResourceManager.GetString("Inside", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interlining.
        /// </summary>
        public static string Interlining {
            get {
                return ResourceManager.GetString("Interlining", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal line.
        /// </summary>
        public static string Internal_line {
            get {
                return ResourceManager.GetString("Internal_line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal line grading.
        /// </summary>
        public static string Internal_line_grading_ID {
            get {
                return ResourceManager.GetString("Internal_line_grading_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal line keep.
        /// </summary>
        public static string Internal_line_keep {
            get {
                return ResourceManager.GetString("Internal_line_keep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal line remove.
        /// </summary>
        public static string Internal_line_remove {
            get {
                return ResourceManager.GetString("Internal_line_remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal line start point.
        /// </summary>
        public static string Internal_line_start_point {
            get {
                return ResourceManager.GetString("Internal_line_start_point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intersection point.
        /// </summary>
        public static string Intersection_point {
            get {
                return ResourceManager.GetString("Intersection_point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interval.
        /// </summary>
        public static string Interval {
            get {
                return ResourceManager.GetString("Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interval(E).
        /// </summary>
        public static string Interval_e {
            get {
                return ResourceManager.GetString("Interval_e", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file type is invalid..
        /// </summary>
        public static string Invalid_File_Type {
            get {
                return ResourceManager.GetString("Invalid_File_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inverted pleat.
        /// </summary>
        public static string Inverted_pleat {
            get {
                return ResourceManager.GetString("Inverted_pleat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Irregular delta.
        /// </summary>
        public static string Irregular_delta {
            get {
                return ResourceManager.GetString("Irregular_delta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file you selected is not an apparel DXF..
        /// </summary>
        public static string It_is_not_an_Apparel_DXF {
            get {
                return ResourceManager.GetString("It_is_not_an_Apparel_DXF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item.
        /// </summary>
        public static string Item {
            get {
                return ResourceManager.GetString("Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Landmark.
        /// </summary>
        public static string Landmark {
            get {
                return ResourceManager.GetString("Landmark", resourceCulture);
            }
        }
    }
}
