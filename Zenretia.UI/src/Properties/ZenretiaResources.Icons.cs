using System.Windows.Media;

namespace Zenretia.UI.Properties {
    // The tool icons that PathIcons.TakeToImage asks for: each is the PathIcons image of the tool's name. A tool whose
    // image has no piece in the build, or none at all, gets a blank icon.
    public partial class ZenretiaResources {
        
        private static ImageSource NoIcon => field ??= IconFactory.BuildIcon(string.Empty, false, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
        
        public static ImageSource SelectIcon() => NoIcon;
        public static ImageSource DrawIcon() => NoIcon;
        public static ImageSource PerpendicularLineIcon() => NoIcon;
        public static ImageSource MidLineIcon() => PathIcons.MidLineImage;
        public static ImageSource RectangleIcon() => PathIcons.RectangleImage;
        public static ImageSource CircleIcon() => PathIcons.CircleImage;
        public static ImageSource ArcIcon() => PathIcons.ArcImage;
        public static ImageSource RoundCornerIcon() => PathIcons.RoundCornerImage;
        public static ImageSource ParallelIcon() => NoIcon;
        public static ImageSource ChangeLineTypeIcon() => PathIcons.ChangeLineTypeImage;
        public static ImageSource PointConvertIcon() => PathIcons.PointConvertImage;
        public static ImageSource TextIcon() => PathIcons.TextImage;
        public static ImageSource SymbolIcon() => PathIcons.SymbolImage;
        public static ImageSource MoveIcon() => PathIcons.MoveImage;
        public static ImageSource RotateIcon() => PathIcons.RotateImage;
        public static ImageSource FlipIcon() => PathIcons.FlipImage;
        public static ImageSource PatternTransformIcon() => PathIcons.PatternTransformImage;
        public static ImageSource AlignIcon() => NoIcon;
        public static ImageSource PatternAlignmentIcon() => PathIcons.PatternAlignmentImage;
        public static ImageSource ScaleIcon() => PathIcons.ScaleImage;
        public static ImageSource ModifyIcon() => PathIcons.ModifyImage;
        public static ImageSource LineLengthAdjustIcon() => PathIcons.LineLengthAdjustImage;
        public static ImageSource LineLengthRatioAdjustIcon() => PathIcons.LineLengthRatioAdjustImage;
        public static ImageSource CurveSimplifyIcon() => PathIcons.CurveSimplifyImage;
        public static ImageSource CurveBlendIcon() => PathIcons.CurveBlendImage;
        public static ImageSource LineDuplicateIcon() => PathIcons.LineDuplicateImage;
        public static ImageSource MergeIcon() => PathIcons.MergeImage;
        public static ImageSource LineCutIcon() => PathIcons.LineCutImage;
        public static ImageSource TrimIcon() => PathIcons.TrimImage;
        public static ImageSource ExtendIcon() => PathIcons.ExtendImage;
        public static ImageSource LengthMeasureIcon() => PathIcons.LengthMeasureImage;
        public static ImageSource DistanceMeasureIcon() => NoIcon;
        public static ImageSource AngleMeasureIcon() => NoIcon;
        public static ImageSource DartCreateIcon() => NoIcon;
        public static ImageSource DartBlendIcon() => NoIcon;
        public static ImageSource DartFillIcon() => NoIcon;
        public static ImageSource DartInsertIcon() => NoIcon;
        public static ImageSource DartMoveIcon() => PathIcons.DartMoveImage;
        public static ImageSource OnewayPleatIcon() => PathIcons.OnewayPleatImage;
        public static ImageSource InvertedPleatIcon() => PathIcons.InvertedPleatImage;
        public static ImageSource PivotIcon() => PathIcons.PivotImage;
        public static ImageSource PatternTraceIcon() => PathIcons.PatternTraceImage;
        public static ImageSource PatternDivideIcon() => PathIcons.PatternDivideImage;
        public static ImageSource PatternCombineIcon() => PathIcons.PatternCombineImage;
        public static ImageSource PatternUnfoldIcon() => PathIcons.PatternUnfoldImage;
        public static ImageSource PatternFoldIcon() => PathIcons.PatternFoldImage;
        public static ImageSource PatternWalkingIcon() => PathIcons.PatternWalkingImage;
        public static ImageSource PatternSpreadIcon() => PathIcons.PatternSpreadImage;
        public static ImageSource PatternMergeIcon() => PathIcons.PatternMergeImage;
        public static ImageSource PatternOriginalIcon() => PathIcons.PatternOriginalImage;
        public static ImageSource ConvertBoundaryIcon() => PathIcons.ConvertBoundaryImage;
        public static ImageSource ChangeStartingPointIcon() => PathIcons.ChangeStartingPointImage;
        public static ImageSource GrainEditIcon() => PathIcons.GrainEditImage;
        public static ImageSource GrainRotateIcon() => PathIcons.GrainRotateImage;
        public static ImageSource GrainCenterAlignIcon() => PathIcons.GrainCenterAlignImage;
        public static ImageSource SeamEditIcon() => PathIcons.SeamEditImage;
        public static ImageSource SeamSwitchIcon() => NoIcon;
        public static ImageSource SeamLinkIcon() => PathIcons.SeamLinkImage;
        public static ImageSource MatchSeamIcon() => PathIcons.SeamMatchImage;
        public static ImageSource NotchSettingsIcon() => PathIcons.NotchSettingImage;
        public static ImageSource NotchEditIcon() => PathIcons.NotchEditImage;
        public static ImageSource NotchLinkIcon() => PathIcons.NotchLinkImage;
        public static ImageSource SizeLibraryIcon() => NoIcon;
        public static ImageSource LandmarkApplyIcon() => NoIcon;
        public static ImageSource GradingIcon() => PathIcons.GradingImage;
        public static ImageSource ResetAxisIcon() => NoIcon;
        public static ImageSource ParallelGradingIcon() => NoIcon;
        public static ImageSource LengthGradingIcon() => PathIcons.LengthGradingImage;
        public static ImageSource RatioGradingIcon() => PathIcons.RatioGradingImage;
        public static ImageSource ExtendGradingIcon() => PathIcons.ExtendGradingImage;
        public static ImageSource ManualGradingIcon() => NoIcon;
        public static ImageSource RuleRegisterIcon() => NoIcon;
        public static ImageSource RuleApplyIcon() => NoIcon;
        public static ImageSource AutoGradingIcon() => PathIcons.AutoGradingImage;
        public static ImageSource CopyDeltaIcon() => PathIcons.CopyDeltaImage;
        public static ImageSource DeltaFlipIcon() => PathIcons.DeltaFlipImage;
        public static ImageSource GradingAlignLineIcon() => PathIcons.AlignmentLineImage;
        public static ImageSource GradingAlignXIcon() => PathIcons.AlignmentXAxisImage;
        public static ImageSource GradingAlignYIcon() => PathIcons.AlignmentYAxisImage;
        public static ImageSource GradingAlignXYIcon() => PathIcons.AlignmentXYAxisImage;
        public static ImageSource MeasureDeltaIcon() => PathIcons.MeasureDeltaImage;
        public static ImageSource GradingAlignDefaultIcon() => PathIcons.AlignmentDefaultImage;
        public static ImageSource DragZoomIcon() => PathIcons.DragZoomImage;
        public static ImageSource EditingIcon() => PathIcons.EditingImage;
    }
}
