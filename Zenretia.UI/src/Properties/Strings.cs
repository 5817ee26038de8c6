namespace Zenretia.UI.Properties {
    using System;
    
    
    /// <summary>
    ///   The file dialogs' titles and filter names (CommonDialogs).
    /// </summary>
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceManager;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceManager == null)) {
                    resourceManager = new global::System.Resources.ResourceManager("Zenretia.UI.Properties.Strings", typeof(Strings).Assembly);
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

        public static string _POMData {
            get {
                return ResourceManager.GetString("_POMData", resourceCulture);
            }
        }

        public static string AllFiles {
            get {
                return ResourceManager.GetString("AllFiles", resourceCulture);
            }
        }

        public static string CsvFiles {
            get {
                return ResourceManager.GetString("CsvFiles", resourceCulture);
            }
        }

        public static string CurveRulerFiles {
            get {
                return ResourceManager.GetString("CurveRulerFiles", resourceCulture);
            }
        }

        public static string DesignFiles {
            get {
                return ResourceManager.GetString("DesignFiles", resourceCulture);
            }
        }

        public static string DxfFiles {
            get {
                return ResourceManager.GetString("DxfFiles", resourceCulture);
            }
        }

        public static string ExportCurveRulerLibrary {
            get {
                return ResourceManager.GetString("ExportCurveRulerLibrary", resourceCulture);
            }
        }

        public static string ExportDesignLibrary {
            get {
                return ResourceManager.GetString("ExportDesignLibrary", resourceCulture);
            }
        }

        public static string ExportMaterialLibrary {
            get {
                return ResourceManager.GetString("ExportMaterialLibrary", resourceCulture);
            }
        }

        public static string ExportPdf {
            get {
                return ResourceManager.GetString("ExportPdf", resourceCulture);
            }
        }

        public static string ExportPieceInfo {
            get {
                return ResourceManager.GetString("ExportPieceInfo", resourceCulture);
            }
        }

        public static string ExportPOMData {
            get {
                return ResourceManager.GetString("ExportPOMData", resourceCulture);
            }
        }

        public static string ExportRuleLibrary {
            get {
                return ResourceManager.GetString("ExportRuleLibrary", resourceCulture);
            }
        }

        public static string ExportSizeLibrary {
            get {
                return ResourceManager.GetString("ExportSizeLibrary", resourceCulture);
            }
        }

        public static string ImportCurveRulerLibrary {
            get {
                return ResourceManager.GetString("ImportCurveRulerLibrary", resourceCulture);
            }
        }

        public static string ImportDesignLibrary {
            get {
                return ResourceManager.GetString("ImportDesignLibrary", resourceCulture);
            }
        }

        public static string ImportDxf {
            get {
                return ResourceManager.GetString("ImportDxf", resourceCulture);
            }
        }

        public static string ImportMaterialLibrary {
            get {
                return ResourceManager.GetString("ImportMaterialLibrary", resourceCulture);
            }
        }

        public static string ImportPdf {
            get {
                return ResourceManager.GetString("ImportPdf", resourceCulture);
            }
        }

        public static string ImportPOMData {
            get {
                return ResourceManager.GetString("ImportPOMData", resourceCulture);
            }
        }

        public static string ImportRuleLibrary {
            get {
                return ResourceManager.GetString("ImportRuleLibrary", resourceCulture);
            }
        }

        public static string ImportSizeLibrary {
            get {
                return ResourceManager.GetString("ImportSizeLibrary", resourceCulture);
            }
        }

        public static string JsonFiles {
            get {
                return ResourceManager.GetString("JsonFiles", resourceCulture);
            }
        }

        public static string MaterialFiles {
            get {
                return ResourceManager.GetString("MaterialFiles", resourceCulture);
            }
        }

        public static string NestFiles {
            get {
                return ResourceManager.GetString("NestFiles", resourceCulture);
            }
        }

        public static string PatternFiles {
            get {
                return ResourceManager.GetString("PatternFiles", resourceCulture);
            }
        }

        public static string PdfFiles {
            get {
                return ResourceManager.GetString("PdfFiles", resourceCulture);
            }
        }

        public static string RuleFiles {
            get {
                return ResourceManager.GetString("RuleFiles", resourceCulture);
            }
        }

        public static string SizeFiles {
            get {
                return ResourceManager.GetString("SizeFiles", resourceCulture);
            }
        }

        public static string TextFiles {
            get {
                return ResourceManager.GetString("TextFiles", resourceCulture);
            }
        }

        public static string ZenretiaFiles {
            get {
                return ResourceManager.GetString("ZenretiaFiles", resourceCulture);
            }
        }
    }
}
