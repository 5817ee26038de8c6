using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Zenretia.UI.Properties;

namespace Zenretia.UI {
	public static partial class PathIcons {
		public static ImageSource AIImage
		=> CadImageCache332 ??= BuildScaledImage("M50.9,105.7c-0.1-0.6-0.3-1-0.5-1.5c-1.8-4.5-7.1-6.8-11.4-4.8c-2.5,1.1-4.6,2.9-6.9,4.3c-1.4,0.9-3,1.6-4.7,1.7\n\t\t\t\t\t\t\t\t\tc-5.7,0.3-11-3.9-11.8-9.6C15,93.2,15,88.2,15,83.2c0-2.3,0-2.4,0.9-2.4c1.8,0,3.7,0,5.5,0c1,0,1.1,0,1.1,1c0,4.3,0,8.6,0,12.9\n\t\t\t\t\t\t\t\t\tc0,1,0.1,2.1,0.3,3.1c0.4,1.6,1.8,3.2,3.4,3.7c1.4,0.4,2.6,0.5,4.1,0.1c2.5-0.6,4-2.5,4.4-4.9c0.3-1.7,0.4-3.4,0.4-5.2\n\t\t\t\t\t\t\t\t\tc0-9.5,0-19,0-28.5c0-1.3,0.1-1.7,1.7-1.6c4.3,0.4,8.6,0.8,13,1.1c4.4,0.3,8.2,2.9,9.3,6.9c0.3,1,0.4,2.1,0.4,3.2\n\t\t\t\t\t\t\t\t\tc0,5.2,0,10.4,0,15.6c0,1.8,0,3.7,0.1,5.5c0.2,3.6,3.1,6.7,6.6,7c1.8,0.2,3.2-0.1,4.7-1.1c2.5-1.6,5.1-3.2,7.7-4.7\n\t\t\t\t\t\t\t\t\tc0.8-0.4,1.3-0.5,2,0c0.9,0.6,0.9,1.6,0.2,2.4c-1.4,1.4-2.9,2.6-4.5,3.7c-2.7,1.7-5.5,2.7-8.8,2.2c-5.6-0.7-9.3-5.5-9.4-11.2\n\t\t\t\t\t\t\t\t\tc-0.1-2.5-0.1-5,0-7.5c0.1-2.8-0.3-5.6-1.7-8.2c-2.5-4.5-8.2-4.3-10.8-0.8C51.4,104.2,51.2,104.9,50.9,105.7z");
		public static ImageSource SolidLineImage
		=> CadImageCache333 ??= BuildDrawingImage("M0 3 L95 3");
		public static ImageSource DottedLineImage
		=> CadImageCache334 ??= BuildDrawingImage("M3 3 L5 3"); 
		public static ImageSource DashedLineImage
		=> CadImageCache335 ??= BuildDrawingImage("M0 3 H35");
		public static ImageSource LongDashedLineImage
		=> CadImageCache336 ??= BuildDrawingImage("M0 3 H60");
		public static ImageSource DashSingleDottedLineImage
		=> CadImageCache337 ??= BuildDrawingImage("M0 3 H45 M50 3 H55"); 
		public static ImageSource DashDoubleDottedLineImage
		=> CadImageCache338 ??= BuildDrawingImage("M0 3 H30 M35 3 H42 M47 3 H55"); 
		public static ImageSource ButtonLineImage
		=> CadImageCache339 ??= BuildDrawingImage("M0 4.5 H25 M34.5 4.5 H58 M67.5 4.5 H90 M0 1.5 H25 M34.5 1.5 H58 M67.5 1.5 H90");
		public static ImageSource CircleLineImage
		=> CadImageCache340 ??= BuildDrawingImage("M50 4.5A5.5 2 90 1 1 49.999 4.5Z M90 4.5A35 16 90 1 1 50 4.5A35 16 90 1 1 90 4.5Z M130 4.5A5.5 2 90 1 1 129.999 4.5Z");
		public static ImageSource CrossLineImage
		=> CadImageCache341 ??= BuildDrawingImage("M3 8 L10 1 M3 1 L10 8 M40 8 L47 1 M40 1 L47 8 M77 8 L84 1 M77 1 L84 8");

		// Clear the cached line images so the next access re-creates them.
		public static void ClearLineImage() {
			CadImageCache333 = null;
			CadImageCache334 = null;
			CadImageCache335 = null;
			CadImageCache336 = null;
			CadImageCache338 = null;
			CadImageCache337 = null;
		}

		private static DrawingImage BuildDrawingImage(string pathString) {
			var geometry = Geometry.Parse(pathString);
			var brush = (IsDarkTheme()) ? DarkThemeLineBrush() : LightThemeLineBrush();
			var geometryDrawing = new GeometryDrawing { Geometry = geometry };
			geometryDrawing.Pen = new Pen(brush, EmbeddedArrayLoader.GetDoubleValue(8));
			geometryDrawing.Brush = LineFillBrush();
			var im = new DrawingImage(geometryDrawing);
			im.Freeze();
			return im;
		}

		private static PathGeometry BuildPathGeometry(string pathString)
		=> PathGeometry.CreateFromGeometry(Geometry.Parse(pathString));


		private static ImageSource BuildLayeredImage(List<(string PathString, string Color)> pathGeometryWithFillBrushes) {
			var drawingGroup = new DrawingGroup();
			foreach (var (pathString, color) in pathGeometryWithFillBrushes) {
				var geometry = Geometry.Parse(pathString);
				var brush = UIUtil.ToBrush((Color)ColorConverter.ConvertFromString(color));

				var geometryDrawing = new GeometryDrawing { Geometry = geometry, Brush = brush };
				drawingGroup.Children.Add(geometryDrawing);
			}
			var im = new DrawingImage();
			im.Drawing = drawingGroup;
			im.Freeze();
			return im;
		}

		private static ImageSource BuildScaledImage(string pathString, bool isFill = false, double width = 42, double height = 48) {
			pathString = BuildScaledPathData(pathString, width, height);
			var geometry = Geometry.Parse(pathString);
			GeometryDrawing geometryDrawing;
			if (!isFill) {
				var transform = new ScaleTransform(EmbeddedArrayLoader.GetDoubleValue(8), EmbeddedArrayLoader.GetDoubleValue(12), height / 2, height / 2);
				if (geometry.IsFrozen) {
					geometry = geometry.Clone();
				}
				geometry.Transform =  transform;
				geometryDrawing = new GeometryDrawing(){ Geometry = geometry, Brush = UIUtil.GetIconBrush()} ;
			}
			else {
				geometryDrawing = new GeometryDrawing { Geometry = geometry, Brush = UIUtil.GetIconBrush() };
			}

			var drawingGroup = new DrawingGroup();
			drawingGroup.Children.Add(geometryDrawing);
			var im = new DrawingImage(drawingGroup);
			im.Freeze();
			return im;
		}

		private static string BuildScaledPathData(string pathString, double width, double height) {
			var geometry = PathGeometry.CreateFromGeometry(Geometry.Parse(pathString)).GetFlattenedPathGeometry();
			var bounds = geometry.Bounds;
			var scale = width / Math.Max(bounds.Width, bounds.Height);
			var destWidth = bounds.Width * scale;
			var destHeight = bounds.Height * scale;
			var x = (height - destWidth) / 2 - bounds.X * scale;
			var y = (height - destHeight) / 2 - bounds.Y * scale;
			var transform = new MatrixTransform(scale, 0, 0, scale, x, y);
			geometry = geometry.Clone();
			geometry.Transform = transform;
			pathString = geometry.GetFlattenedPathGeometry().ToString(CultureInfo.InvariantCulture);
			pathString = PathIcons.NumberRegex.Replace(pathString, PathIcons.NumberRewriter.Instance.RewriteNumber);
			return pathString;
		}

		public static ImageSource TakeToImage(ToolIconType? toolName) {
			if(toolName == null) {
				return ZenretiaResources.SelectIcon();
			}

			switch(toolName) {
				case ToolIconType.Select:
					return ZenretiaResources.SelectIcon();
				case ToolIconType.Draw:
					return ZenretiaResources.DrawIcon();
				case ToolIconType.PerpendicularLine:
					return ZenretiaResources.PerpendicularLineIcon();
				case ToolIconType.MidLine:
					return ZenretiaResources.MidLineIcon();
				case ToolIconType.Rectangle:
					return ZenretiaResources.RectangleIcon();
				case ToolIconType.Circle:
					return ZenretiaResources.CircleIcon();
				case ToolIconType.Arc:
					return ZenretiaResources.ArcIcon();
				case ToolIconType.RoundCorner:
					return ZenretiaResources.RoundCornerIcon();
				case ToolIconType.Parallel:
					return ZenretiaResources.ParallelIcon();
				case ToolIconType.ChangeLineType:
					return ZenretiaResources.ChangeLineTypeIcon();
				case ToolIconType.PointConvert:
					return ZenretiaResources.PointConvertIcon();
				case ToolIconType.Text:
					return ZenretiaResources.TextIcon();
				case ToolIconType.Symbol:
					return ZenretiaResources.SymbolIcon();
				case ToolIconType.Move:
					return ZenretiaResources.MoveIcon();
				case ToolIconType.Rotate:
					return ZenretiaResources.RotateIcon();
				case ToolIconType.Flip:
					return ZenretiaResources.FlipIcon();
				case ToolIconType.PatternTransform:
					return ZenretiaResources.PatternTransformIcon();
				case ToolIconType.Align:
					return ZenretiaResources.AlignIcon();
				case ToolIconType.PatternAlignment:
					return ZenretiaResources.PatternAlignmentIcon();
				case ToolIconType.Scale:
					return ZenretiaResources.ScaleIcon();
				case ToolIconType.Modify:
					return ZenretiaResources.ModifyIcon();
				case ToolIconType.LineLengthAdjust:
					return ZenretiaResources.LineLengthAdjustIcon();
				case ToolIconType.LineLengthRatioAdjust:
					return ZenretiaResources.LineLengthRatioAdjustIcon();
				case ToolIconType.CurveSimplify:
					return ZenretiaResources.CurveSimplifyIcon();
				case ToolIconType.CurveBlend:
					return ZenretiaResources.CurveBlendIcon();
				case ToolIconType.LineDuplicate:
					return ZenretiaResources.LineDuplicateIcon();
				case ToolIconType.Merge:
					return ZenretiaResources.MergeIcon();
				case ToolIconType.LineCut:
					return ZenretiaResources.LineCutIcon();
				case ToolIconType.Trim:
					return ZenretiaResources.TrimIcon();
				case ToolIconType.Extend:
					return ZenretiaResources.ExtendIcon();
				case ToolIconType.LengthMeasure:
					return ZenretiaResources.LengthMeasureIcon();
				case ToolIconType.DistanceMeasure:
					return ZenretiaResources.DistanceMeasureIcon();
				case ToolIconType.AngleMeasure:
					return ZenretiaResources.AngleMeasureIcon();
				case ToolIconType.DartCreate:
					return ZenretiaResources.DartCreateIcon();
				case ToolIconType.DartBlend:
					return ZenretiaResources.DartBlendIcon();
				case ToolIconType.DartFill:
					return ZenretiaResources.DartFillIcon();
				case ToolIconType.DartInsert:
					return ZenretiaResources.DartInsertIcon();
				case ToolIconType.DartMove:
					return ZenretiaResources.DartMoveIcon();
				case ToolIconType.OnewayPleat:
					return ZenretiaResources.OnewayPleatIcon();
				case ToolIconType.InvertedPleat:
					return ZenretiaResources.InvertedPleatIcon();
				case ToolIconType.Pivot:
					return ZenretiaResources.PivotIcon();
				case ToolIconType.PatternTrace:
					return ZenretiaResources.PatternTraceIcon();
				case ToolIconType.PatternDivide:
					return ZenretiaResources.PatternDivideIcon();
				case ToolIconType.PatternCombine:
					return ZenretiaResources.PatternCombineIcon();
				case ToolIconType.PatternUnfold:
					return ZenretiaResources.PatternUnfoldIcon();
				case ToolIconType.PatternFold:
					return ZenretiaResources.PatternFoldIcon();
				case ToolIconType.PatternWalking:
					return ZenretiaResources.PatternWalkingIcon();
				case ToolIconType.PatternSpread:
					return ZenretiaResources.PatternSpreadIcon();
				case ToolIconType.PatternMerge:
					return ZenretiaResources.PatternMergeIcon();
				case ToolIconType.PatternOriginal:
					return ZenretiaResources.PatternOriginalIcon();
				case ToolIconType.ConvertBoundary:
					return ZenretiaResources.ConvertBoundaryIcon();
				case ToolIconType.ChangeStartingPoint:
					return ZenretiaResources.ChangeStartingPointIcon();
				case ToolIconType.GrainEdit:
					return ZenretiaResources.GrainEditIcon();
				case ToolIconType.GrainRotate:
					return ZenretiaResources.GrainRotateIcon();
				case ToolIconType.GrainCenterAlign:
					return ZenretiaResources.GrainCenterAlignIcon();
				case ToolIconType.SeamEdit:
					return ZenretiaResources.SeamEditIcon();
				case ToolIconType.SeamSwitch:
					return ZenretiaResources.SeamSwitchIcon();
				case ToolIconType.SeamLink:
					return ZenretiaResources.SeamLinkIcon();
				case ToolIconType.MatchSeam:
					return ZenretiaResources.MatchSeamIcon();
				case ToolIconType.NotchSettings:
					return ZenretiaResources.NotchSettingsIcon();
				case ToolIconType.NotchEdit:
					return ZenretiaResources.NotchEditIcon();
				case ToolIconType.NotchLink:
					return ZenretiaResources.NotchLinkIcon();
				case ToolIconType.SizeLibrary:
					return ZenretiaResources.SizeLibraryIcon();
				case ToolIconType.LandmarkApply:
					return ZenretiaResources.LandmarkApplyIcon();
				case ToolIconType.Grading:
					return ZenretiaResources.GradingIcon();
				case ToolIconType.ResetAxis:
					return ZenretiaResources.ResetAxisIcon();
				case ToolIconType.ParallelGrading:
					return ZenretiaResources.ParallelGradingIcon();
				case ToolIconType.LengthGrading:
					return ZenretiaResources.LengthGradingIcon();
				case ToolIconType.RatioGrading:
					return ZenretiaResources.RatioGradingIcon();
				case ToolIconType.ExtendGrading:
					return ZenretiaResources.ExtendGradingIcon();
				case ToolIconType.ManualGrading:
					return ZenretiaResources.ManualGradingIcon();
				case ToolIconType.RuleRegister:
					return ZenretiaResources.RuleRegisterIcon();
				case ToolIconType.RuleApply:
					return ZenretiaResources.RuleApplyIcon();
				case ToolIconType.AutoGrading:
					return ZenretiaResources.AutoGradingIcon();
				case ToolIconType.CopyDelta:
					return ZenretiaResources.CopyDeltaIcon();
				case ToolIconType.DeltaFlip:
					return ZenretiaResources.DeltaFlipIcon();
				case ToolIconType.GradingAlignLine:
					return ZenretiaResources.GradingAlignLineIcon();
				case ToolIconType.GradingAlignX:
					return ZenretiaResources.GradingAlignXIcon();
				case ToolIconType.GradingAlignY:
					return ZenretiaResources.GradingAlignYIcon();
				case ToolIconType.GradingAlignXY:
					return ZenretiaResources.GradingAlignXYIcon();
				case ToolIconType.MeasureDelta:
					return ZenretiaResources.MeasureDeltaIcon();
				case ToolIconType.GradingAlignDefault:
					return ZenretiaResources.GradingAlignDefaultIcon();
				case ToolIconType.DragZoom:
					return ZenretiaResources.DragZoomIcon();
				case ToolIconType.Editing:
					return ZenretiaResources.EditingIcon();
				default:
					return ZenretiaResources.SelectIcon();
			}
		}
	}
}
