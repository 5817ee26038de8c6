namespace Zenretia.UI.Properties {
    // 이 클래스는 ResGen 또는 Visual Studio와 같은 도구를 통해 StronglyTypedResourceBuilder
    // 클래스에서 자동으로 생성되었습니다. 
    // 멤버를 추가하거나 제거하려면 .ResX 파일을 편집한 다음 /str 옵션을 사용하여 ResGen을
    // 다시 실행하십시오. 또는 VS 프로젝트를 다시 빌드하십시오.
    public partial class ZenretiaResources {
      
      /// <summary>
      ///   Personal license을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Personal_license {
          get { return ResourceManager.GetString("Personal_license", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Photo digitizer을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Photo_digitizer {
          get { return ResourceManager.GetString("Photo_digitizer", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a center point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_center_point {
          get { return ResourceManager.GetString("Pick_a_center_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a corner point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_corner_point {
          get { return ResourceManager.GetString("Pick_a_corner_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a insert point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_insert_point {
          get { return ResourceManager.GetString("Pick_a_insert_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a location을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_location {
          get { return ResourceManager.GetString("Pick_a_location", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a location point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_location_point {
          get { return ResourceManager.GetString("Pick_a_location_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a location point on the line을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_location_point_on_the_line {
          get { return ResourceManager.GetString("Pick_a_location_point_on_the_line", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a location to add을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_location_to_add {
          get { return ResourceManager.GetString("Pick_a_location_to_add", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a location to move을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_location_to_move {
          get { return ResourceManager.GetString("Pick_a_location_to_move", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a next point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_next_point {
          get { return ResourceManager.GetString("Pick_a_next_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_point {
          get { return ResourceManager.GetString("Pick_a_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a point on the line을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_point_on_the_line {
          get { return ResourceManager.GetString("Pick_a_point_on_the_line", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a point or a location to cut을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_point_or_a_location_to_cut {
          get { return ResourceManager.GetString("Pick_a_point_or_a_location_to_cut", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a point to convert을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_point_to_convert {
          get { return ResourceManager.GetString("Pick_a_point_to_convert", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a point to create notch을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_point_to_create_notch {
          get { return ResourceManager.GetString("Pick_a_point_to_create_notch", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a point to delete을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_point_to_delete {
          get { return ResourceManager.GetString("Pick_a_point_to_delete", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a point to move을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_point_to_move {
          get { return ResourceManager.GetString("Pick_a_point_to_move", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a point to rotate을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_point_to_rotate {
          get { return ResourceManager.GetString("Pick_a_point_to_rotate", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a radius point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_radius_point {
          get { return ResourceManager.GetString("Pick_a_radius_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a reference line을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_reference_line {
          get { return ResourceManager.GetString("Pick_a_reference_line", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a reference point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_reference_point {
          get { return ResourceManager.GetString("Pick_a_reference_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a start point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_start_point {
          get { return ResourceManager.GetString("Pick_a_start_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick a start point on the line을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_a_start_point_on_the_line {
          get { return ResourceManager.GetString("Pick_a_start_point_on_the_line", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick an angle point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_an_angle_point {
          get { return ResourceManager.GetString("Pick_an_angle_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick an end point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_an_end_point {
          get { return ResourceManager.GetString("Pick_an_end_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick an end point on the line을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_an_end_point_on_the_line {
          get { return ResourceManager.GetString("Pick_an_end_point_on_the_line", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick an end point or line을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_an_end_point_or_line {
          get { return ResourceManager.GetString("Pick_an_end_point_or_line", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick an other corner을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_an_other_corner {
          get { return ResourceManager.GetString("Pick_an_other_corner", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick an other reference point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_an_other_reference_point {
          get { return ResourceManager.GetString("Pick_an_other_reference_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick the location of Fold Line as a point on the line을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_the_location_of_Fold_Line_as_a_point_on_the_line {
          get { return ResourceManager.GetString("Pick_the_location_of_Fold_Line_as_a_point_on_the_line", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick the next point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_the_next_point {
          get { return ResourceManager.GetString("Pick_the_next_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick the point to move을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_the_point_to_move {
          get { return ResourceManager.GetString("Pick_the_point_to_move", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick the points to apply as a landmark을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_the_points_to_apply_as_a_landmark {
          get { return ResourceManager.GetString("Pick_the_points_to_apply_as_a_landmark", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick the points to delete as a landmark을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_the_points_to_delete_as_a_landmark {
          get { return ResourceManager.GetString("Pick_the_points_to_delete_as_a_landmark", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick the position of fixed part을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_the_position_of_fixed_part {
          get { return ResourceManager.GetString("Pick_the_position_of_fixed_part", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick the postion to parallel을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_the_postion_to_parallel {
          get { return ResourceManager.GetString("Pick_the_postion_to_parallel", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pick the reference point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pick_the_reference_point {
          get { return ResourceManager.GetString("Pick_the_reference_point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Piece bright을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Piece_bright {
          get { return ResourceManager.GetString("Piece_bright", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Piece count을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Piece_count {
          get { return ResourceManager.GetString("Piece_count", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Piece name changed을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Piece_name_changed {
          get { return ResourceManager.GetString("Piece_name_changed", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Piece not overlap을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Piece_not_overlap {
          get { return ResourceManager.GetString("Piece_not_overlap", resourceCulture);
          }
      }
      
      /// <summary>
      ///   piece size is larger than media size을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string piece_size_is_larger_than_media_size {
          get { return ResourceManager.GetString("piece_size_is_larger_than_media_size", resourceCulture);
          }
      }
      
      /// <summary>
      ///   piece size is zeor을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string piece_size_is_zeor {
          get { return ResourceManager.GetString("piece_size_is_zeor", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Piece without boundary을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Piece_without_boundary {
          get { return ResourceManager.GetString("Piece_without_boundary", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pivot을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pivot {
          get { return ResourceManager.GetString("Pivot", resourceCulture);
          }
      }
      
      /// <summary>
      ///   PlaceDirection을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string PlaceDirection {
          get { return ResourceManager.GetString("PlaceDirection", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Please check if it is being used elsewhere을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Please_check_if_it_is_being_used_elsewhere {
          get { return ResourceManager.GetString("Please_check_if_it_is_being_used_elsewhere", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Please contact us on the Q&amp;A board on the home page을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Please_contact_us_on_the_QNA_board_on_the_home_page {
          get { return ResourceManager.GetString("Please_contact_us_on_the_QNA_board_on_the_home_page", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Please select the entire pattern again을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Please_select_the_entire_pattern_again {
          get { return ResourceManager.GetString("Please_select_the_entire_pattern_again", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pleat을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pleat {
          get { return ResourceManager.GetString("Pleat", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Plot을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Plot {
          get { return ResourceManager.GetString("Plot", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Plot ac 800을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Plot_ac_800 {
          get { return ResourceManager.GetString("Plot_ac_800", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Plot all pieces을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Plot_all {
          get { return ResourceManager.GetString("Plot_all", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Plot error을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Plot_error {
          get { return ResourceManager.GetString("Plot_error", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Plot export을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Plot_export {
          get { return ResourceManager.GetString("Plot_export", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Plot method을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Plot_method {
          get { return ResourceManager.GetString("Plot_method", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Plot page을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Plot_page {
          get { return ResourceManager.GetString("Plot_page", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Plot placement을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Plot_placement {
          get { return ResourceManager.GetString("Plot_placement", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Plotter을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Plotter {
          get { return ResourceManager.GetString("Plotter", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Plotting을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Plotting {
          get { return ResourceManager.GetString("Plotting", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Plotting is not complete을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Plotting_is_not_complete {
          get { return ResourceManager.GetString("Plotting_is_not_complete", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pocket을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pocket {
          get { return ResourceManager.GetString("Pocket", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Point을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Point {
          get { return ResourceManager.GetString("Point", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Point convert을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Point_convert {
          get { return ResourceManager.GetString("Point_convert", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Point create method을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Point_create_method {
          get { return ResourceManager.GetString("Point_create_method", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Point on line curve을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Point_on_line_curve {
          get { return ResourceManager.GetString("Point_on_line_curve", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Polyline을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Polyline {
          get { return ResourceManager.GetString("Polyline", resourceCulture);
          }
      }
      
      /// <summary>
      ///   POM을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string POM {
          get { return ResourceManager.GetString("POM", resourceCulture);
          }
      }
      
      /// <summary>
      ///   POM apply seam recreate failed을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string POM_apply_seam_recreate_failed {
          get { return ResourceManager.GetString("POM_apply_seam_recreate_failed", resourceCulture);
          }
      }
      
      /// <summary>
      ///   POM data을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string POM_data {
          get { return ResourceManager.GetString("POM_data", resourceCulture);
          }
      }
      
      /// <summary>
      ///   POM table을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string POM_table {
          get { return ResourceManager.GetString("POM_table", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Position E을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Position_e {
          get { return ResourceManager.GetString("Position_e", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Press [ESC] to return to the previous step을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Press_ESC_to_return_to_the_previous_step {
          get { return ResourceManager.GetString("Press_ESC_to_return_to_the_previous_step", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Press the mode key to calculate measure data을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Press_the_mode_key_to_calculate_measure_data {
          get { return ResourceManager.GetString("Press_the_mode_key_to_calculate_measure_data", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Press the right button when you&apos;re ready to finish을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Press_the_right_button_when_you_re_ready_to_finish {
          get { return ResourceManager.GetString("Press_the_right_button_when_you_re_ready_to_finish", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Pressure을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Pressure {
          get { return ResourceManager.GetString("Pressure", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Preview을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Preview {
          get { return ResourceManager.GetString("Preview", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Previous tool을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Previous_tool {
          get { return ResourceManager.GetString("Previous_tool", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Print을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Print {
          get { return ResourceManager.GetString("Print", resourceCulture);
          }
      }
      
      /// <summary>
      ///   Printer을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string Printer {
          get { return ResourceManager.GetString("Printer", resourceCulture);
          }
      }
      
      /// <summary>
      ///   PrinterCorrection을(를) 기본값으로 사용하여 국한된 문자열 공동 변수를 기본값을 찾습니다.
      /// </summary>
      public static string PrinterCorrection {
          get { return ResourceManager.GetString("PrinterCorrection", resourceCulture);
          }
      }
    }
}
