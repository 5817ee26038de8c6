using System;
using System.Linq;

using SkiaSharp;
using Topten.RichTextKit;

using Zenretia.Common;
using Zenretia.Nest;
using Zenretia.Geometrics;
using Zenretia.Nest.Models;
using Zenretia.Nest.Painting;
using Zenretia.Numerics;

using static Zenretia.Nest.Configurations.LanguageSettings;

internal class MarkerLabelPdfWriter
{
    private string labelText;

    public string LabelText
    {
        get => this.labelText;
        set => this.labelText = value;
    }

    public void ExportLabel(string path, string author, MkMarker marker, MkLabelOptions options)
    {
        var pdf = new SKDocumentPdfMetadata
        {
            Author = author,
            Title = this.LabelText,
            Creation = DateTime.Now,
            Modified = DateTime.Now,
            Subject = "",
            Creator = "",
            Producer = ""
        };
        float unit = IntConstants.hat(1);
        float pageWidth = IntConstants.hat(2) * unit, pageHeight = IntConstants.hat(3) * unit, margin = IntConstants.hat(4) * unit;
        using var s = SKDocument.CreatePdf(path, pdf);

        var painter = new MkPainter();
        if (options is not null)
        {
            painter.Options.LayoutFontFamily = options.LayoutFontFamily;
            painter.Options.LabelFontFamily = options.LabelFontFamily;
            painter.Options.PartFontFamily = options.PartFontFamily;
            painter.Options.XFontFamily = options.XFontFamily;
            painter.Options.YFontFamily = options.YFontFamily;
        }

        var mainStyle = new Style
        {
            FontWeight = IntConstants.har(29),
            FontSize = IntConstants.hat(5),
            TextColor = SKColors.Black,
            FontFamily = this.GetFontFamily()
        };
        var minorStyle = new Style
        {
            FontSize = IntConstants.hat(6),
            TextColor = SKColors.Black,
            FontFamily = this.GetFontFamily()
        };
        var numberStyle = new Style
        {
            FontSize = IntConstants.hat(6),
            TextColor = SKColors.Red,
            FontFamily = this.GetFontFamily()
        };
        using var cMain = s.BeginPage(pageWidth, pageHeight);

        var spec = new PrintSpec { Title = "" };
        var file = marker.File;
        var filename = file?.Name;
        if (filename == null)
            filename = string.Concat(marker.Name, "");
        spec.FileName = filename;
        spec.Description = marker.Description;
        spec.Width = $"{marker.Width / IntConstants.hau(15)}{Math.Round(marker.Width / Units.ToMillimeters(LengthUnit.Inch), 2)}";
        spec.Length = $"{marker.Statistics.Length / IntConstants.hau(15)}{Math.Round(marker.Statistics.Length / Units.ToMillimeters(LengthUnit.Yard), 2)}";
        spec.Utilization = $"{Math.Round(marker.Statistics.Utilization * IntConstants.hau(2), 2)}";
        var length = marker.Statistics.Length;
        var bundles = SizeSystemHelpers.GetSizeClue(marker.AsEnumerable());
        spec.Consumption = $"{Math.Round(length / bundles.Sum(z => z.Value.Count) / Units.ToMillimeters(LengthUnit.Yard), 2)}";
        spec.Quantity = $"{marker.Placements.Count()}{marker.Parts.Where(part => part.IsIncluded).Sum(part => part.Quantity)}";
        var clue = SizeSystemHelpers.GetSizeClue(marker.AsEnumerable());
        spec.Sizes = string.Join("", clue.Select(z => $"{z.Key.Name}:{z.Value.Count}"));

        float lx = margin + IntConstants.hat(7), ty = margin, lh = IntConstants.hat(8), right = IntConstants.hat(0);
        this.DrawText(cMain, spec.Title ?? "", lx, ty, mainStyle);

        ty += IntConstants.hat(9);
        right = Math.Max(this.DrawText(cMain, PrintTimeLabel(), lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, FileNameLabel(), lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, DescriptionLabel(), lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, WidthLabel(), lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, LengthLabel(), lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, UtilizationLabel(), lx, ty, minorStyle), right);

        lx = right;
        ty = margin + IntConstants.hat(9);
        right = Math.Max(this.DrawText(cMain, $"{DateTime.Now}", lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.FileName, lx, ty, numberStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.Description, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.Width, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.Length, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.Utilization, lx, ty, minorStyle), right);
        ty += lh;

        var bottom = ty;
        var separatorX = right + IntConstants.hat(10);
        lx = right + IntConstants.hat(11);

        ty = margin + IntConstants.hat(9);
        right = Math.Max(this.DrawText(cMain, ConsumptionLabel(), lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, QuantityLabel(), lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, SizesLabel(), lx, ty, minorStyle), right);

        lx = right + IntConstants.hat(7);
        ty = margin + IntConstants.hat(9);
        right = Math.Max(this.DrawText(cMain, spec.Consumption, lx, ty, numberStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.Quantity, lx, ty, minorStyle), right);
        ty += lh;
        right = Math.Max(this.DrawText(cMain, spec.Sizes, lx, ty, minorStyle), right);

        var brush = new SKPaint { IsStroke = true };
        var top = margin + IntConstants.hat(10);
        cMain.DrawRect(margin, top, pageWidth - margin - margin, bottom - top, brush);
        cMain.DrawLine(separatorX, top, separatorX, bottom, brush);

        using (new SKAutoCanvasRestore(cMain))
        {
            var world = new BoundsD(IntConstants.hau(7), IntConstants.hau(7), marker.Statistics.Length, marker.Width);
            var screen = new BoundsD(margin, pageHeight / IntConstants.hau(9), pageWidth - margin, pageHeight - margin);
            var scale = Math.Min(screen.Width / world.Width, screen.Height / world.Height);
            var worldToDrawing = Matrix3x2d.Identity;
            worldToDrawing = Matrix3x2d.Multiply(worldToDrawing, Matrix3x2d.FromScale(scale, -scale));
            worldToDrawing = Matrix3x2d.Multiply(worldToDrawing, Matrix3x2d.FromTranslation(margin, pageHeight - margin));
            var mtx = worldToDrawing.ToSKMatrix();
            cMain.SetMatrix(mtx);

            painter.DrawSheet(cMain, marker.Width, marker.Margins);
            painter.DrawPieces(cMain, marker);
            if (SessionContext.Current.ShowFill)
                painter.DrawFill(cMain, marker);
            if (SessionContext.Current.ShowOutline)
                painter.DrawOutlines(cMain, marker);
            if (SessionContext.Current.ShowGrainLine)
                painter.DrawGrainLines(cMain, marker);
            if (SessionContext.Current.ShowNotches)
                painter.DrawNotches(cMain, marker);
            if (SessionContext.Current.ShowDrillHoles)
                painter.DrawDrillHoles(cMain, marker);
            if (SessionContext.Current.ShowInternalLines)
                painter.DrawInternalLines(cMain, marker);
            if (SessionContext.Current.ShowPartName)
                painter.DrawPartNames(cMain, marker);
            if (SessionContext.Current.ShowSizeName)
                painter.DrawSizeNames(cMain, marker);
            painter.DrawSplitLines(cMain, marker);
            painter.DrawDefects(cMain, marker);
            painter.DrawRulers(cMain, marker);
            cMain.Flush();
        }
        s.Close();
    }

    private float DrawText(SKCanvas canvas, string text, float x, float y, IStyle style)
    {
        if (string.IsNullOrEmpty(text))
            return x;
        var paragraph = new TextBlock();
        paragraph.AddText(text, style);
        paragraph.Paint(canvas, new SKPoint(x, y), null);
        return x + paragraph.MeasuredWidth;
    }

    private string GetFontFamily()
    {
        var fontManager = SKFontManager.Default;
        string[] names = ["Meiryo", "VerdanaPi", "ML", "SimHei", "yaHei", "ui", "YouYuan"];
        for (var i = 0; i < names.Length; i++)
        {
            var name = names[i];
            var typeface = fontManager.MatchFamily(name);
            if (typeface is not null)
            {
                if (string.Equals(typeface.FamilyName, name))
                {
                    return name;
                }
            }
        }
        return SKTypeface.Default.FamilyName;
    }
}
