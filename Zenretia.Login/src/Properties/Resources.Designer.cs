namespace Zenretia.Login.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zenretia.Login.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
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
        
        public static string A_new_version_has_been_released {
            get {
                return ResourceManager.GetString("A_new_version_has_been_released", resourceCulture);
            }
        }
        
        public static string AcquisitionFailed {
            get {
                return ResourceManager.GetString("AcquisitionFailed", resourceCulture);
            }
        }
        
        public static string AdditionalFunction {
            get {
                return ResourceManager.GetString("AdditionalFunction", resourceCulture);
            }
        }
        
        public static string AdditionFailed {
            get {
                return ResourceManager.GetString("AdditionFailed", resourceCulture);
            }
        }
        
        public static string Agree {
            get {
                return ResourceManager.GetString("Agree", resourceCulture);
            }
        }
        
        public static string AlreadyLogin {
            get {
                return ResourceManager.GetString("AlreadyLogin", resourceCulture);
            }
        }
        
        public static string ApplicationExitMessage {
            get {
                return ResourceManager.GetString("ApplicationExitMessage", resourceCulture);
            }
        }
        
        public static string Auto_login {
            get {
                return ResourceManager.GetString("Auto_login", resourceCulture);
            }
        }
        
        public static string Can_login_pro_license {
            get {
                return ResourceManager.GetString("Can_login_pro_license", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string Caps_lock_is_on {
            get {
                return ResourceManager.GetString("Caps_lock_is_on", resourceCulture);
            }
        }
        
        public static string CheckLicenseCommand {
            get {
                return ResourceManager.GetString("CheckLicenseCommand", resourceCulture);
            }
        }
        
        public static string Clear_login_history {
            get {
                return ResourceManager.GetString("Clear_login_history", resourceCulture);
            }
        }
        
        public static string Communication {
            get {
                return ResourceManager.GetString("Communication", resourceCulture);
            }
        }
        
        public static string ConnectionClosed {
            get {
                return ResourceManager.GetString("ConnectionClosed", resourceCulture);
            }
        }
        
        public static string ConnectionEnd {
            get {
                return ResourceManager.GetString("ConnectionEnd", resourceCulture);
            }
        }
        
        public static string ContactAdministrator {
            get {
                return ResourceManager.GetString("ContactAdministrator", resourceCulture);
            }
        }
        
        public static string Create_personal {
            get {
                return ResourceManager.GetString("Create_personal", resourceCulture);
            }
        }
        
        public static string days_left_to_use {
            get {
                return ResourceManager.GetString("days_left_to_use", resourceCulture);
            }
        }
        
        public static string days_update_to_use {
            get {
                return ResourceManager.GetString("days_update_to_use", resourceCulture);
            }
        }
        
        public static string Do_you_want_to_force_logout_and_use_your_current_PC {
            get {
                return ResourceManager.GetString("Do_you_want_to_force_logout_and_use_your_current_PC", resourceCulture);
            }
        }
        
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        public static string Downloaded_complete {
            get {
                return ResourceManager.GetString("Downloaded_complete", resourceCulture);
            }
        }
        
        public static string DuplicateLoginMessage {
            get {
                return ResourceManager.GetString("DuplicateLoginMessage", resourceCulture);
            }
        }
        
        public static byte[] EnglishImage {
            get {
                object obj = ResourceManager.GetObject("EnglishImage", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string ErrorConnectionDisabled {
            get {
                return ResourceManager.GetString("ErrorConnectionDisabled", resourceCulture);
            }
        }
        
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        public static string Exception {
            get {
                return ResourceManager.GetString("Exception", resourceCulture);
            }
        }
        
        public static string ExceptionGetVersion {
            get {
                return ResourceManager.GetString("ExceptionGetVersion", resourceCulture);
            }
        }
        
        public static string Find_ID_Password {
            get {
                return ResourceManager.GetString("Find_ID_Password", resourceCulture);
            }
        }
        
        public static string FinishMessage {
            get {
                return ResourceManager.GetString("FinishMessage", resourceCulture);
            }
        }
        
        public static string ForceLoginMessage {
            get {
                return ResourceManager.GetString("ForceLoginMessage", resourceCulture);
            }
        }
        
        public static string GetAddCommandAddCommand {
            get {
                return ResourceManager.GetString("GetAddCommandAddCommand", resourceCulture);
            }
        }
        
        public static string GetUpdateCommand {
            get {
                return ResourceManager.GetString("GetUpdateCommand", resourceCulture);
            }
        }
        
        public static string HandleReceiveAgreement {
            get {
                return ResourceManager.GetString("HandleReceiveAgreement", resourceCulture);
            }
        }
        
        public static string Having_Caps_Lock_on_may_cause_you_to_enter_your_password_incorrectly {
            get {
                return ResourceManager.GetString("Having_Caps_Lock_on_may_cause_you_to_enter_your_password_incorrectly", resourceCulture);
            }
        }
        
        public static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        public static byte[] Image_splash_cad {
            get {
                object obj = ResourceManager.GetObject("Image_splash_cad", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Image_splash_nest {
            get {
                object obj = ResourceManager.GetObject("Image_splash_nest", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Image_zenretia_cad {
            get {
                object obj = ResourceManager.GetObject("Image_zenretia_cad", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Image_zenretia_nest {
            get {
                object obj = ResourceManager.GetObject("Image_zenretia_nest", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Image_zenretia_spooler {
            get {
                object obj = ResourceManager.GetObject("Image_zenretia_spooler", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Image_warning {
            get {
                object obj = ResourceManager.GetObject("Image_warning", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        public static string Initializing_download {
            get {
                return ResourceManager.GetString("Initializing_download", resourceCulture);
            }
        }
        
        public static string InvalidServerResponse {
            get {
                return ResourceManager.GetString("InvalidServerResponse", resourceCulture);
            }
        }
        
        public static string It_is_using_on_another_PC {
            get {
                return ResourceManager.GetString("It_is_using_on_another_PC", resourceCulture);
            }
        }
        
        public static string It_will_be_terminated_by_logging_in_from_another_PC {
            get {
                return ResourceManager.GetString("It_will_be_terminated_by_logging_in_from_another_PC", resourceCulture);
            }
        }
        
        public static byte[] JapaneseImage {
            get {
                object obj = ResourceManager.GetObject("JapaneseImage", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] KoreanImage {
            get {
                object obj = ResourceManager.GetObject("KoreanImage", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string LicenseExpirationFormat {
            get {
                return ResourceManager.GetString("LicenseExpirationFormat", resourceCulture);
            }
        }
        
        public static string LicenseExpiredMessage {
            get {
                return ResourceManager.GetString("LicenseExpiredMessage", resourceCulture);
            }
        }
        
        public static string Licensing_for_this_product_has_expired {
            get {
                return ResourceManager.GetString("Licensing_for_this_product_has_expired", resourceCulture);
            }
        }
        
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        public static string Login_could_not_be_processed {
            get {
                return ResourceManager.GetString("Login_could_not_be_processed", resourceCulture);
            }
        }
        
        public static string LoginCommand {
            get {
                return ResourceManager.GetString("LoginCommand", resourceCulture);
            }
        }
        
        public static string Mypage_logout {
            get {
                return ResourceManager.GetString("Mypage_logout", resourceCulture);
            }
        }
        
        public static string NetworkDisabled {
            get {
                return ResourceManager.GetString("NetworkDisabled", resourceCulture);
            }
        }
        
        public static string NetworkNotOpen {
            get {
                return ResourceManager.GetString("NetworkNotOpen", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string Not_supported_version {
            get {
                return ResourceManager.GetString("Not_supported_version", resourceCulture);
            }
        }
        
        public static string Notice {
            get {
                return ResourceManager.GetString("Notice", resourceCulture);
            }
        }
        
        public static string NoUpdate {
            get {
                return ResourceManager.GetString("NoUpdate", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string Please_check_your_internet_connection_and_restart_program {
            get {
                return ResourceManager.GetString("Please_check_your_internet_connection_and_restart_program", resourceCulture);
            }
        }
        
        public static string Please_contact_the_sales_team {
            get {
                return ResourceManager.GetString("Please_contact_the_sales_team", resourceCulture);
            }
        }
        
        public static string Please_license_management_page {
            get {
                return ResourceManager.GetString("Please_license_management_page", resourceCulture);
            }
        }
        
        public static string Please_run_again {
            get {
                return ResourceManager.GetString("Please_run_again", resourceCulture);
            }
        }
        
        public static string Please_try_again_in_a_moment {
            get {
                return ResourceManager.GetString("Please_try_again_in_a_moment", resourceCulture);
            }
        }
        
        public static string Please_verify_your_email_or_password_again {
            get {
                return ResourceManager.GetString("Please_verify_your_email_or_password_again", resourceCulture);
            }
        }
        
        public static string Please_visit_the_zenretia_me_to_purchase_more {
            get {
                return ResourceManager.GetString("Please_visit_the_zenretia_me_to_purchase_more", resourceCulture);
            }
        }
        
        public static string RecieveAgreementExpression {
            get {
                return ResourceManager.GetString("RecieveAgreementExpression", resourceCulture);
            }
        }
        
        public static string RetryMessage {
            get {
                return ResourceManager.GetString("RetryMessage", resourceCulture);
            }
        }
        
        public static string SendGetVersion {
            get {
                return ResourceManager.GetString("SendGetVersion", resourceCulture);
            }
        }
        
        public static string SendReleaseAddonCommand {
            get {
                return ResourceManager.GetString("SendReleaseAddonCommand", resourceCulture);
            }
        }
        
        public static string Server_connection_failed {
            get {
                return ResourceManager.GetString("Server_connection_failed", resourceCulture);
            }
        }
        
        public static string Server_response_timed_out {
            get {
                return ResourceManager.GetString("Server_response_timed_out", resourceCulture);
            }
        }
        
        public static string Server_returned_an_error {
            get {
                return ResourceManager.GetString("Server_returned_an_error", resourceCulture);
            }
        }
        
        public static string ServerBusy {
            get {
                return ResourceManager.GetString("ServerBusy", resourceCulture);
            }
        }
        
        public static string ServiceStoppedMessage {
            get {
                return ResourceManager.GetString("ServiceStoppedMessage", resourceCulture);
            }
        }
        
        public static string SessionSynchronized {
            get {
                return ResourceManager.GetString("SessionSynchronized", resourceCulture);
            }
        }
        
        public static string Sign_up {
            get {
                return ResourceManager.GetString("Sign_up", resourceCulture);
            }
        }
        
        public static string The_connection_to_the_server_is_lost_and_the_program_terminates {
            get {
                return ResourceManager.GetString("The_connection_to_the_server_is_lost_and_the_program_terminates", resourceCulture);
            }
        }
        
        public static string Too_many_requests_login_is_limited {
            get {
                return ResourceManager.GetString("Too_many_requests_login_is_limited", resourceCulture);
            }
        }
        
        public static string UntilExpiration {
            get {
                return ResourceManager.GetString("UntilExpiration", resourceCulture);
            }
        }
        
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string UpdateExpirationFormat {
            get {
                return ResourceManager.GetString("UpdateExpirationFormat", resourceCulture);
            }
        }
        
        public static string UpdateUntilExpiration {
            get {
                return ResourceManager.GetString("UpdateUntilExpiration", resourceCulture);
            }
        }
        
        public static string UserStatus {
            get {
                return ResourceManager.GetString("UserStatus", resourceCulture);
            }
        }
        
        public static string VersionInfoProblem {
            get {
                return ResourceManager.GetString("VersionInfoProblem", resourceCulture);
            }
        }
        
        public static string Would_you_like_to_go_to_the_purchase_site {
            get {
                return ResourceManager.GetString("Would_you_like_to_go_to_the_purchase_site", resourceCulture);
            }
        }
        
        public static string Would_you_like_to_update {
            get {
                return ResourceManager.GetString("Would_you_like_to_update", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string You_have_been_logged_out_because_the_expiration_date_has_expired {
            get {
                return ResourceManager.GetString("You_have_been_logged_out_because_the_expiration_date_has_expired", resourceCulture);
            }
        }
        
        public static string You_should_press_Caps_Lock_to_turn_it_of_before_entering_your_password {
            get {
                return ResourceManager.GetString("You_should_press_Caps_Lock_to_turn_it_of_before_entering_your_password", resourceCulture);
            }
        }
    }
}
