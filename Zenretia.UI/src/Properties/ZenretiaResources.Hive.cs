namespace Zenretia.UI.Properties {
    public partial class ZenretiaResources {
        
        public static string ConfigConnectionFailed {
            get {
                return ResourceManager.GetString("ConfigConnectionFailed", resourceCulture);
            }
        }
        
        public static string ConfigConnectionSuccess {
            get {
                return ResourceManager.GetString("ConfigConnectionSuccess", resourceCulture);
            }
        }
        
        public static string ConfigConnectionUrlPartNetHivePort {
            get {
                return ResourceManager.GetString("ConfigConnectionUrlPartNetHivePort", resourceCulture);
            }
        }
        
        public static string ConfigFilterAll {
            get {
                return ResourceManager.GetString("ConfigFilterAll", resourceCulture);
            }
        }
        
        public static string ConfigProtocolHttpPrefix {
            get {
                return ResourceManager.GetString("ConfigProtocolHttpPrefix", resourceCulture);
            }
        }
        
        public static string ConfigTestEmptyAddress {
            get {
                return ResourceManager.GetString("ConfigTestEmptyAddress", resourceCulture);
            }
        }
        
        public static string SettingName_Database {
            get {
                return ResourceManager.GetString("SettingName_Database", resourceCulture);
            }
        }
        
        public static string SettingName_MemberReductionThreshold {
            get {
                return ResourceManager.GetString("SettingName_MemberReductionThreshold", resourceCulture);
            }
        }
        
        public static string SettingName_Password {
            get {
                return ResourceManager.GetString("SettingName_Password", resourceCulture);
            }
        }
        
        public static string SettingName_Port {
            get {
                return ResourceManager.GetString("SettingName_Port", resourceCulture);
            }
        }
        
        public static string SettingName_Server {
            get {
                return ResourceManager.GetString("SettingName_Server", resourceCulture);
            }
        }
        
        public static string SettingName_Username {
            get {
                return ResourceManager.GetString("SettingName_Username", resourceCulture);
            }
        }
    }
}
