namespace Zenretia.UI.Properties {
    using System;
    
    
    /// <summary>
    ///   Texts that LanguageManager and SamePieceNameDialog read; ApplyCancel is read as the name of the culture that formats numbers and dates.
    /// </summary>
    public class ThemeStrings {
        
        private static global::System.Resources.ResourceManager resourceManager;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ThemeStrings() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceManager == null)) {
                    resourceManager = new global::System.Resources.ResourceManager("Zenretia.UI.Properties.ThemeStrings", typeof(ThemeStrings).Assembly);
                }
                return resourceManager;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ApplyCancel {
            get {
                return ResourceManager.GetString("ApplyCancel", resourceCulture);
            }
        }

        public static string ExportScenario {
            get {
                return ResourceManager.GetString("ExportScenario", resourceCulture);
            }
        }

        public static string ExportScenarioTitle {
            get {
                return ResourceManager.GetString("ExportScenarioTitle", resourceCulture);
            }
        }
    }
}
